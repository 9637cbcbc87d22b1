using UnityEngine;

public class NpcManager : MonoBehaviour
{
    // The enemies left in the round.
    public static int NpcTotalCount;
}
