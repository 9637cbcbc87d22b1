using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's state, kept across level loads and read and written by the UI through Instance.
/// </summary>
public class Global : MonoBehaviour
{
    // Wins of one level past this many cost 2 lighting each.
    private const int PassLimit = 5;

    public bool GameOver;
    public bool GameDie;
    public bool Gaming;
    public bool GamePause;
    public bool SuperTank;
    public bool DoubleGold;
    public bool Music = true;
    public EnumData.OverKind overKind;
    public int CurCheckedLevel;
    public EnumData.HeroTank CurCheckedTank;
    public EnumData.HeroTank TempCheckedTank = EnumData.HeroTank.Null;
    public string WishGod = EnumData.Wish.Null.ToString();
    public int UnLockLevel;
    public int CurReviveTimes;
    public int CurScores;
    public int CurGolds;
    public int UserScore;
    public int LightingCount;
    public int GoldCount;
    public int DiamondCount;
    public int BuyedTieQiao;
    public int Bombers;
    public int Cannons;
    public int task03LevelOverTimes;

    // The round's bound rewards.
    public int CurrentDiamond;
    public int CurrentTongQiangTieBi;
    public int CurrentHongZhaJi;
    public int CurrentChaoJiDaoDan;
    public int CurrentBoundGold;

    private Dictionary<EnumData.HeroTank, int> tankLevels = new Dictionary<EnumData.HeroTank, int>();
    private Dictionary<int, int> passNumbers = new Dictionary<int, int>();

    private static Global instance;
    public static Global Instance
    {
        get
        {
            return Global.instance;
        }
    }

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The level of the current tank, a percent bonus on the round's score and gold.
    /// </summary>
    public int TankLevelForCheck
    {
        get { return GetTankLevel(CurCheckedTank); }
    }

    public int CurrentPassNumberForCheck
    {
        get { return GetCurrentPassNumber(CurCheckedLevel); }
        set { passNumbers[CurCheckedLevel] = value; }
    }

    public bool IsBoundTaskOver
    {
        get { return CurrentDiamond != 0 || CurrentTongQiangTieBi != 0 || CurrentHongZhaJi != 0 || CurrentChaoJiDaoDan != 0 || CurrentBoundGold != 0; }
    }

    /// <summary>
    /// 0 for a tank not owned.
    /// </summary>
    public int GetTankLevel(EnumData.HeroTank _tank)
    {
        int level;
        tankLevels.TryGetValue(_tank, out level);
        return level;
    }

    public void SetTankLevel(EnumData.HeroTank _tank, int _level)
    {
        tankLevels[_tank] = _level;
    }

    /// <summary>
    /// How many times the level has been passed.
    /// </summary>
    public int GetCurrentPassNumber(int _level)
    {
        int number;
        passNumbers.TryGetValue(_level, out number);
        return number;
    }

    public int MaxPassNumber(int _level)
    {
        return PassLimit;
    }

    public void AddBound(int _gold)
    {
        CurrentBoundGold += _gold;
    }
}
