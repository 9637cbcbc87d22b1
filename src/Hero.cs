using UnityEngine;

/// <summary>
/// The player's tank in a battle.
/// </summary>
public class Hero : MonoBehaviour
{
    public int Hp;

    private static Hero instance;
    public static Hero Instance
    {
        get
        {
            return Hero.instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
