/*
 * Runs the end-of-round screen once the over panel is enabled. OnEnable picks the win or loss
 * layout, applies win-only progress (level unlock, score, Lighting cost), and starts a chain of
 * Invoke calls. RefreshData credits the rewards to Global and starts the score counter;
 * RefreshScoreOver, RefreshGoldOver and RefreshDiamondOver then reveal one line each, 0.8 s apart,
 * before the continue button appears. Update animates the score and gold labels as rolling
 * counters while their flags are on. OnOverContinueCallback clears the round's tallies and returns
 * to the menus.
 */
using UnityEngine;

public class UIOver : MonoBehaviour
{

    public UILabel RankListContinueLabel;
    public UILabel scoreLabel;
    public UILabel goldLabel;
    public UILabel diamondLabel;
    public UISprite diamodIco;
    public GameObject suggestTank;
    public GameObject boundWeiWancheng;
    public UISprite title;
    public GameObject winGUI;
    public GameObject failGUI;
    public GameObject failGUIForHome;
    public GameObject up;
    public GameObject down;
    public GameObject down01;
    public GameObject continueButton;
    public GameObject effectYanHua;
    public Transform yanhuaPoint;
    public AudioClip clipV;
    public AudioClip clipF;

    /// <summary>
    /// Final score and gold computed in RefreshData. Update's counters use them to pick step sizes,
    /// and the reveal steps write them as each label's last value.
    /// </summary>
    private int scoreAmount = 0;
    private int goldAmount = 0;

    private bool refreshScore = false;
    private bool refreshGold = false;

    private int tempScore;
    private int tempGold;

    private void OnEnable()
    {
        if (Global.Instance == null)
        {
            return;
        }

        if (UIManager.Instance.ciBaoTaGUI.activeSelf)
        {
            UIManager.Instance.ciBaoTaGUI.SetActive(false);
        }

        this.scoreLabel.gameObject.SetActive(false);
        this.goldLabel.gameObject.SetActive(false);
        this.diamondLabel.gameObject.SetActive(false);
        down01.SetActive(true);

        // A tank chosen temporarily for this round becomes the current tank, and the temporary
        // slot is cleared.
        if (Global.Instance.TempCheckedTank != EnumData.HeroTank.Null)
        {
            Global.Instance.CurCheckedTank = Global.Instance.TempCheckedTank;
            Global.Instance.TempCheckedTank = EnumData.HeroTank.Null;
        }

        AudioManager.Instance.StopBG();
        switch (Global.Instance.overKind)
        {
            case EnumData.OverKind.Win:
                Global.Instance.task03LevelOverTimes++;
                this.winGUI.SetActive(true);
                this.failGUI.SetActive(false);
                this.failGUIForHome.SetActive(false);
                
                GameObject tempYanHua = (GameObject)GameObject.Instantiate(this.effectYanHua, this.yanhuaPoint.position,Quaternion.identity);
                tempYanHua.transform.parent = this.transform;

				title.spriteName = "win";

                AudioManager.Instance.Play(this.clipV, this.transform,false).Play();

                // Only clearing the furthest unlocked level unlocks the next one and adds to
                // UserScore. E.g. CurScores 1000 with TankLevelForCheck 20 adds 1000 × 1.2 = 1200.
                if (Global.Instance.CurCheckedLevel == Global.Instance.UnLockLevel)
                {
                    Global.Instance.UnLockLevel++;
                    // 本次得分  * 总得分加成
                    Global.Instance.UserScore += (int)(Global.Instance.CurScores * (1 + Global.Instance.TankLevelForCheck / 100f));
                }
                // Clearing level 14 grants the TianQi tank at level 1 if it is not owned yet.
                if (Global.Instance.CurCheckedLevel == 14 && Global.Instance.GetTankLevel(EnumData.HeroTank.TianQi) == 0)
                {
                    Global.Instance.SetTankLevel(EnumData.HeroTank.TianQi, 1);
                }

                Invoke("RefreshData", 0.5f);

                // A win costs 2 Lighting once the level's pass count has reached its maximum,
                // otherwise 1; the pass count then goes up by one.
                if (Global.Instance.MaxPassNumber(Global.Instance.CurCheckedLevel) <= Global.Instance.GetCurrentPassNumber(Global.Instance.CurCheckedLevel))
                {
                    Global.Instance.LightingCount -= 2;
                }
                else
                {
                    Global.Instance.LightingCount--;
                }

                Global.Instance.CurrentPassNumberForCheck++;

                continueButton.transform.localPosition = new Vector3(0, continueButton.transform.localPosition.y, 0);
                break;
            case EnumData.OverKind.Fail:
                {
                    // With a Hero present, the failGUIForHome layout is used and the continue
                    // button is centred; without one, the plain fail layout shows. Either way the
                    // continue button appears after 0.8 s, with no reward sequence.
                    if (Hero.Instance)
                    {
                        winGUI.SetActive(false);
                        this.failGUIForHome.SetActive(true);
                        this.failGUI.SetActive(false);

                        continueButton.transform.localPosition = new Vector3(0, continueButton.transform.localPosition.y, 0);
                    }
                    else
                    {
                        winGUI.SetActive(false);
                        this.failGUIForHome.SetActive(false);
                        
                        this.failGUI.SetActive(true);
                    }

                    this.suggestTank.SetActive(true);
                    up.SetActive(true);
                    Invoke("RefreshContinueButton", 0.8f);

                    title.spriteName = "lose";

                    AudioManager.Instance.Play(this.clipF, this.transform,false).Play();
                }
                break;
        }
        title.MakePixelPerfect();
        scoreLabel.text = "0";
        goldLabel.text = "0";
        diamondLabel.text = "0";

        boundWeiWancheng.SetActive(false);
    }
    private void OnDisable()
    {
        if (Global.Instance == null)
        {
            return;
        }
        this.suggestTank.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {
        if (refreshScore)
        { 
            // Rolling counter: each frame adds a step sized to the final value and wraps to 0 past
            // the matching cap, so the label shows the right number of digits. E.g. scoreAmount
            // 1500 counting from 0 gives step 1234 and cap 9000: 0, 1234 … 8638, then 9872 wraps
            // to 0.
            tempScore += this.GetAddValue(scoreAmount);
            
            if (tempScore > this.GetMaxValue(scoreAmount))
            {
                tempScore = 0;
            }
            scoreLabel.text = tempScore.ToString();
        }
        if (refreshGold)
        {
            tempGold += this.GetAddValue(goldAmount);

            if (tempGold > this.GetMaxValue(goldAmount))
            {
                tempGold = 0;
            }
            goldLabel.text = tempGold.ToString();
        } 
    }

    public UIOver()
    {

    }

    /// <summary>
    /// Called 0.5 s after a win. Score uses the same bonus as OnEnable's UserScore addition. Gold
    /// adds the wish's percentage points to the tank bonus, or doubles the bonused gold for
    /// GoldDouble. E.g. CurGolds 100 with TankLevelForCheck 10 gives 110 with no wish, 120 with
    /// ATK10 and 220 with GoldDouble; DoubleGold then adds another 100.
    /// </summary>
    private void RefreshData()
    {
        // 本次得分 * 总得分加成
        scoreAmount = (int)(Global.Instance.CurScores * (1 + Global.Instance.TankLevelForCheck / 100f));
        if (Global.Instance.WishGod == EnumData.Wish.ATK5.ToString())
            goldAmount = (int)(Global.Instance.CurGolds * (1 + (Global.Instance.TankLevelForCheck + 5) / 100f));
        else if (Global.Instance.WishGod == EnumData.Wish.ATK10.ToString())
            goldAmount =(int)( Global.Instance.CurGolds * (1 + (Global.Instance.TankLevelForCheck + 10f) / 100f));
        else if (Global.Instance.WishGod == EnumData.Wish.ATK20.ToString())
            goldAmount = (int)(Global.Instance.CurGolds * (1 + (Global.Instance.TankLevelForCheck + 20f) / 100f));
        else if (Global.Instance.WishGod == EnumData.Wish.GoldDouble.ToString())
            goldAmount = (int)(Global.Instance.CurGolds * (1 + Global.Instance.TankLevelForCheck / 100f) * 2f);
        else
            goldAmount = (int)(Global.Instance.CurGolds * (1 + Global.Instance.TankLevelForCheck / 100f));


        if (Global.Instance.DoubleGold)
        {
            goldAmount += Global.Instance.CurGolds;
        }

        #region 显示绑定任务状态

        // Only one bound reward is shown: the first nonzero in the order diamond, TongQiangTieBi,
        // HongZhaJi, ChaoJiDaoDan, bound gold. All of them are still credited below.
        if (Global.Instance.IsBoundTaskOver)
        {
            boundWeiWancheng.SetActive(false);
            if (Global.Instance.CurrentDiamond != 0)
            {
                this.diamodIco.spriteName = "diamond_small";
                this.diamondLabel.text = "x" + Global.Instance.CurrentDiamond.ToString();
            }
            else if (Global.Instance.CurrentTongQiangTieBi != 0)
            {
                this.diamodIco.spriteName = "tq";
                this.diamondLabel.text = "x" + Global.Instance.CurrentTongQiangTieBi.ToString();
            }
            else if (Global.Instance.CurrentHongZhaJi != 0)
            {
                this.diamodIco.spriteName = "hzj";
                this.diamondLabel.text = "x" + Global.Instance.CurrentHongZhaJi.ToString();
            }
            else if (Global.Instance.CurrentChaoJiDaoDan != 0)
            {
                this.diamodIco.spriteName = "cjdd";
                this.diamondLabel.text = "x" + Global.Instance.CurrentChaoJiDaoDan.ToString();
            }
            else if (Global.Instance.CurrentBoundGold != 0)
            {
                this.diamodIco.spriteName = "gold_small";
                this.diamondLabel.text = "x" + Global.Instance.CurrentBoundGold.ToString();
            }

            this.diamodIco.MakePixelPerfect();
        }
        else
        {
            boundWeiWancheng.SetActive(true);
            this.diamodIco.spriteName = "null";
            this.diamondLabel.text = string.Empty;
        }
        #endregion

        // Rewards are credited to Global here. OnOverContinueCallback later zeroes the per-round
        // counts so a later round cannot add them again.
        Global.Instance.GoldCount += goldAmount;
        Global.Instance.GoldCount += Global.Instance.CurrentBoundGold;
        Global.Instance.DiamondCount += Global.Instance.CurrentDiamond;
		Global.Instance.BuyedTieQiao += Global.Instance.CurrentTongQiangTieBi;
		Global.Instance.Bombers += Global.Instance.CurrentHongZhaJi;
		Global.Instance.Cannons += Global.Instance.CurrentChaoJiDaoDan;
        up.SetActive(true);


        // Starts the score counter. RefreshScoreOver stops it 0.8 s later and writes the exact
        // value, then starts the gold counter the same way.
        refreshScore = true;
        scoreLabel.gameObject.SetActive(true);
        Invoke("RefreshScoreOver", 0.8f);
    }
    private void RefreshScoreOver()
    {
        refreshScore = false;
        scoreLabel.text = scoreAmount.ToString();
        

        goldLabel.gameObject.SetActive(true);
        refreshGold = true;
        Invoke("RefreshGoldOver", 0.8f);
    }
    private void RefreshGoldOver()
    {
        refreshGold = false;
        goldLabel.text = goldAmount.ToString();
        Invoke("RefreshDiamondOver", 0.8f);
    }
    private void RefreshDiamondOver()
    {
        diamondLabel.gameObject.SetActive(true);
        // The reward icon pops from double size back to normal over 0.3 s.
        diamodIco.transform.localScale = new Vector3(2, 2, 2);

        iTween.ScaleTo(diamodIco.gameObject,  iTween.Hash("scale",  Vector3.one,
                                                                    "time", 0.3f,
                                                                    "easeType", iTween.EaseType.easeInBack
                                                                    ));

        Invoke("RefreshContinueButton", 0.8f);
    }
    private void RefreshContinueButton()
    {
        down.SetActive(true);
    }

    /// <summary>
    /// Counter cap by digit band. E.g. 1500 gives 9000, while exactly 1000 gives 900 because each
    /// test is strict; zero or negative gives 0.
    /// </summary>
    private int GetMaxValue(int _value)
    {
        if (_value > 10000000)
            return 90000000;
        else if (_value > 1000000)
            return 9000000;
        else if (_value > 100000)
            return 900000;
        else if (_value > 10000)
            return 90000;
        else if (_value > 1000)
            return 9000;
        else if (_value > 100)
            return 900;
        else if (_value > 10)
            return 90;
        else if (_value > 0)
            return 9;

        return 0;
    }
    /// <summary>
    /// Per-frame counter step in the same bands as GetMaxValue, e.g. 1234 for 1001 to 10000. Zero
    /// or negative gives 0, so the counter stays at 0.
    /// </summary>
    private int GetAddValue(int _value)
    {
        if (_value > 10000000)
            return 12345678;
        else if (_value > 1000000)
            return 1234567;
        else if (_value > 100000)
            return 123456;
        else if (_value > 10000)
            return 12345;
        else if (_value > 1000)
            return 1234;
        else if (_value > 100)
            return 123;
        else if (_value > 10)
            return 12;
        else if (_value > 0)
            return 1;

        return 0;
    }

    private void OnOverContinueCallback()
    {
        // Per-round tallies are cleared before leaving so the next round's RefreshData starts from
        // zero.
        Global.Instance.CurScores = 0;
        Global.Instance.CurGolds = 0;
        Global.Instance.CurrentDiamond = 0;
        Global.Instance.CurrentBoundGold = 0;
        Global.Instance.CurrentTongQiangTieBi = 0;
        Global.Instance.CurrentChaoJiDaoDan= 0;
        Global.Instance.CurrentHongZhaJi = 0;
        this.scoreAmount = 0;
        this.goldAmount = 0;
        this.up.SetActive(false);
        this.down.SetActive(false);
        down01.SetActive(false);
        
        NGUITools.SetActive(UIManager.Instance.overGUI, false);
                
        Application.LoadLevel("null");

        Global.Instance.WishGod = EnumData.Wish.Null.ToString();

        // After a win the rank list opens with its continue text; after a loss play returns
        // straight to level select.
        switch (Global.Instance.overKind)
        {
            case EnumData.OverKind.Win:
                NGUITools.SetActive(UIManager.Instance.listGUI, true);
                RankListContinueLabel.text = "继续";
                break;
            case EnumData.OverKind.Fail:
                NGUITools.SetActive(UIManager.Instance.levelSelectGUI, true);
                break;
        }
        NGUITools.SetActive(UIManager.Instance.uiBgGUI, true);
        if (Global.Instance.Music)
        {
            AudioManager.Instance.PlayBG(AudioManager.Instance.clipBgMenu);
        }
    }

    private void OnOverBuyGangTieWeiQiangCallback()
    {

    }
}
