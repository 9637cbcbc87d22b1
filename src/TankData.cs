/// <summary>
/// Gives each hero tank its display name through a singleton that is made on first use and needs no
/// scene object. TankName maps the six named tanks to fixed strings and gives an empty string for
/// anything else.
/// </summary>
public class TankData
{
    private static TankData instance;
    public static TankData Instance
    {
        get
        {
            if (TankData.instance == null)
            {
                TankData.instance = new TankData();
            }
            return TankData.instance;
        }
    }

    /// <summary>
    /// The display name of a tank, empty for none.
    /// </summary>
    public string TankName(EnumData.HeroTank _tank)
    {
        switch (_tank)
        {
            case EnumData.HeroTank.HuiXiong:
                return "灰熊";
            case EnumData.HeroTank.TianQi:
                return "天启";
            case EnumData.HeroTank.HuanYing:
                return "幻影";
            case EnumData.HeroTank.HeJin:
                return "合金";
            case EnumData.HeroTank.FeiJi:
                return "飞机";
            case EnumData.HeroTank.GangTieXia:
                return "钢铁侠";
        }
        // HeroTank.Null, and any value outside the six cases, falls through to here.
        return string.Empty;
    }
}
