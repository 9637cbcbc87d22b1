/*
 * Shows the model of a newly unlocked tank. SetOpenTank pauses the game, hides every entry in
 * tanks, sets the name label from TankData, and reactivates the entry whose object name matches
 * the chosen tank's model name. Disabling the panel unpauses the game again.
 */
using UnityEngine;

public class UIOpenTank :MonoBehaviour
{
    public GameObject[] tanks;

    public UILabel tankname;
    
    string huixiongName = "TK_M1";//灰熊
    string tianqiName = "TK_shanmao";//天启
    string huanyingName = "KT_T90";//幻影
    string hejinName = "TK_hejin";//合金
    string feijiName = "TK_feiji";//飞机
    string gangtiexiaName = "TK_gangtiexia";//钢铁侠

    string showTankName = string.Empty;

    private static UIOpenTank instance;
    public static UIOpenTank Instance
    {
        get
        {
            return UIOpenTank.instance;
        }
    }

    public void SetOpenTank(EnumData.HeroTank _tank)
    {
        Global.Instance.GamePause = true;
        for (int i = 0; i < tanks.Length;i++)
        {
            tanks[i].SetActive(false);
        }

        this.tankname.text = TankData.Instance.TankName(_tank);

        // Cleared first so a tank with no case here leaves every model hidden. Matching uses the
        // exact GameObject name, so renaming a model object breaks its lookup.
        showTankName = string.Empty;
        switch (_tank)
        {
            case EnumData.HeroTank.HuiXiong:
                showTankName = huixiongName;
                break;
            case EnumData.HeroTank.TianQi:
                showTankName = tianqiName;
                break;
            case EnumData.HeroTank.HuanYing:
                showTankName = huanyingName;
                break;
            case EnumData.HeroTank.HeJin:
                showTankName = hejinName;
                break;
            case EnumData.HeroTank.FeiJi:
                showTankName = feijiName;
                break;
            case EnumData.HeroTank.GangTieXia:
                showTankName = gangtiexiaName;
                break;
        }
        for (int i = 0; i < tanks.Length; i++)
        {
            if (tanks[i].name == showTankName)
            {
                tanks[i].SetActive(true);
            }
        }
    }

    // Use this for initialization
    void Awake ()
    {
        instance = this;
    }

    /// <summary>
    /// Undoes the pause set by SetOpenTank; the Global check skips this when no Global exists.
    /// </summary>
    void OnDisable()
    {
        if (Global.Instance)
        {
            Global.Instance.GamePause = false;
        }
    }

	// Update is called once per frame
	void Update ()
    {
	}

}
