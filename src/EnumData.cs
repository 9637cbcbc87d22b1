/// <summary>
/// Enumerations shared by the scripts: how a round ended, which hero tank is chosen, and which wish
/// is active; Global keeps the wish as its ToString name.
/// </summary>
public class EnumData
{
    public enum OverKind
    {
        Win,
        Fail
    }

    public enum HeroTank
    {
        Null,
        HuiXiong,
        TianQi,
        HuanYing,
        HeJin,
        FeiJi,
        GangTieXia
    }

    public enum Wish
    {
        Null,
        ATK5,
        ATK10,
        ATK20,
        GoldDouble
    }
}
