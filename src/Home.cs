using UnityEngine;

/// <summary>
/// The player's base in a battle.
/// </summary>
public class Home : MonoBehaviour
{
    public int Hp;

    private static Home instance;
    public static Home Instance
    {
        get
        {
            return Home.instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }
}
