/*
 * Tests the results panel that opens when a round ends. It covers the win and loss titles and
 * subpanels, the score count-up, and the rewards and progress credited to Global. Most tests open
 * the panel directly through Open, which sets the outcome before activating it. The first test
 * instead plays through a battle and the game-over delay.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UIOverTests : SceneTest
{
    private readonly UIOver over;

    public UIOverTests()
    {
        over = Program.Results;
    }

    // Opens the results as UIManager.GameOver does, and runs until the rewards are credited.
    private void Open(EnumData.OverKind kind)
    {
        g.overKind = kind;
        ui.overGUI.SetActive(true);
        Program.Run(0.5f);
    }

    [Fact]
    public void AWinCountsUpAndCreditsTheRound()
    {
        // Level 3 is both the newest unlocked level and the one played, and HuiXiong is only
        // chosen for this round. The win should unlock level 4, make HuiXiong the checked tank,
        // spend one lighting and record a first pass of level 3.
        g.UnLockLevel = g.CurCheckedLevel = 3;
        g.TempCheckedTank = EnumData.HeroTank.HuiXiong;
        g.SetTankLevel(EnumData.HeroTank.HuiXiong, 10);
        g.LightingCount = 5;
        Program.StartBattle();
        g.CurScores = 5000;
        g.CurGolds = 300;
        g.overKind = EnumData.OverKind.Win;
        g.GameOver = true;
        // Three seconds of game-over delay plus one frame: the panel is open, but the score label
        // is still hidden.
        Program.Run(3.0625f);
        Assert.Equal("win", over.title.spriteName);
        Assert.True(over.winGUI.activeSelf && !over.failGUI.activeSelf && !over.scoreLabel.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("UI Root/Camera/overGUI/effectYanHua(Clone)"));
        Assert.False(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(EnumData.HeroTank.HuiXiong, g.CurCheckedTank);
        Assert.Equal(EnumData.HeroTank.Null, g.TempCheckedTank);
        Assert.Equal(4, g.UnLockLevel);
        Assert.Equal(5500, g.UserScore);
        Assert.Equal(4, g.LightingCount);
        Assert.Equal(1, g.GetCurrentPassNumber(3));

        // Once the count-up ends, 300 round gold at tank level 10 shows as 330. The stored gold is
        // 456: those 330 plus the 126 bound gold from the win.
        Program.Run(4);
        Assert.Equal("5500", over.scoreLabel.text);
        Assert.Equal("330", over.goldLabel.text);
        Assert.Equal("x126", over.diamondLabel.text);
        Assert.Equal(456, g.GoldCount);
        Assert.True(over.diamondLabel.gameObject.activeSelf && over.down.activeSelf);
        Assert.Equal(Vector3.one, over.diamodIco.transform.localScale);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ALossShowsTheLoseTitleAndASuggestedTank(bool heroAlive)
    {
        // With a Hero present, failGUIForHome shows; without one, failGUI shows. The lower buttons
        // appear 0.375 s after the rest.
        if (heroAlive)
        {
            new GameObject("Hero").AddComponent<Hero>();
        }
        Open(EnumData.OverKind.Fail);
        Assert.Equal("lose", over.title.spriteName);
        Assert.True(over.suggestTank.activeSelf && over.up.activeSelf && !over.winGUI.activeSelf);
        Assert.Equal(heroAlive, over.failGUIForHome.activeSelf);
        Assert.Equal(!heroAlive, over.failGUI.activeSelf);
        Assert.False(over.down.activeSelf);

        Program.Run(0.375f);
        Assert.True(over.down.activeSelf);
    }

    [Theory]
    [InlineData(EnumData.OverKind.Win)]
    [InlineData(EnumData.OverKind.Fail)]
    public void ContinueClearsTheRoundAndGoesBackToTheMenus(EnumData.OverKind kind)
    {
        // Continue zeroes these round counters and the wish, switches to the "null" scene and
        // plays the menu music. A win moves on to the rank list with its continue label; a loss
        // goes back to level select.
        g.CurScores = g.CurGolds = g.CurrentDiamond = g.CurrentBoundGold = 7;
        g.WishGod = EnumData.Wish.ATK20.ToString();
        Open(kind);
        over.gameObject.SendMessage("OnOverContinueCallback");
        Program.Run(0.0625f);
        Assert.False(ui.overGUI.activeSelf || over.suggestTank.activeSelf || over.up.activeSelf);
        Assert.Equal(kind == EnumData.OverKind.Win, ui.listGUI.activeSelf);
        Assert.Equal(kind == EnumData.OverKind.Fail, ui.levelSelectGUI.activeSelf);
        Assert.Equal(kind == EnumData.OverKind.Win ? "继续" : null, ui.RankListContinueLabel.text);
        Assert.True(ui.uiBgGUI.activeSelf);
        Assert.Equal("null", Application.loadedLevelName);
        Assert.Same(AudioManager.Instance.clipBgMenu, AudioManager.Instance.GetComponent<AudioSource>().clip);
        Assert.Equal(0, g.CurScores + g.CurGolds + g.CurrentDiamond + g.CurrentBoundGold);
        Assert.False(g.IsBoundTaskOver);
        Assert.Equal(EnumData.Wish.Null.ToString(), g.WishGod);
    }

    /// <summary>
    /// At tank level 10, 100 round gold is credited as 110. The ATK wishes add 5, 10 or 20 on top,
    /// GoldDouble gives 220 and DoubleGold gives 210.
    /// </summary>
    [Theory]
    [InlineData(EnumData.Wish.Null, false, 110)]
    [InlineData(EnumData.Wish.ATK5, false, 115)]
    [InlineData(EnumData.Wish.ATK10, false, 120)]
    [InlineData(EnumData.Wish.ATK20, false, 130)]
    [InlineData(EnumData.Wish.GoldDouble, false, 220)]
    [InlineData(EnumData.Wish.Null, true, 210)]
    public void GoldTakesTheTankLevelTheWishAndDoubleGold(EnumData.Wish wish, bool doubleGold, int gold)
    {
        g.SetTankLevel(g.CurCheckedTank, 10);
        g.CurGolds = 100;
        g.WishGod = wish.ToString();
        g.DoubleGold = doubleGold;
        Open(EnumData.OverKind.Win);
        Assert.Equal(gold, g.GoldCount);
    }

    [Theory]
    [InlineData(5, 6, 1000)]
    [InlineData(2, 5, 0)]
    public void OnlyTheNewestLevelUnlocksAndScores(int level, int unlocked, int userScore)
    {
        // Only a win on the newest unlocked level, 5, unlocks the next level and adds the round
        // score. Replaying level 2 changes neither.
        g.UnLockLevel = 5;
        g.CurCheckedLevel = level;
        g.CurScores = 1000;
        Open(EnumData.OverKind.Win);
        Assert.Equal(unlocked, g.UnLockLevel);
        Assert.Equal(userScore, g.UserScore);
    }

    [Theory]
    [InlineData(4, 9)]
    [InlineData(5, 8)]
    public void AWinPastThePassLimitCostsTwoLighting(int passes, int lighting)
    {
        // With 4 earlier passes a win costs one lighting; with 5 it costs two. Either way the pass
        // count grows by one.
        g.LightingCount = 10;
        g.CurrentPassNumberForCheck = passes;
        Open(EnumData.OverKind.Win);
        Assert.Equal(lighting, g.LightingCount);
        Assert.Equal(passes + 1, g.CurrentPassNumberForCheck);
    }

    [Theory]
    [InlineData(14, 0, 1)]
    [InlineData(14, 3, 3)]
    [InlineData(13, 0, 0)]
    public void WinningLevel14GrantsTianQi(int level, int owned, int after)
    {
        // Winning level 14 grants TianQi at level 1 when it isn't owned and keeps an owned level
        // of 3. Winning level 13 grants nothing.
        g.CurCheckedLevel = level;
        g.SetTankLevel(EnumData.HeroTank.TianQi, owned);
        Open(EnumData.OverKind.Win);
        Assert.Equal(after, g.GetTankLevel(EnumData.HeroTank.TianQi));
    }

    [Theory]
    [InlineData("CurrentDiamond", "diamond_small")]
    [InlineData("CurrentTongQiangTieBi", "tq")]
    [InlineData("CurrentHongZhaJi", "hzj")]
    [InlineData("CurrentChaoJiDaoDan", "cjdd")]
    [InlineData("CurrentBoundGold", "gold_small")]
    public void TheBoundRewardIsShown(string reward, string sprite)
    {
        // Reflection sets one reward field, chosen by name, to 3. The panel should show that
        // reward's icon and "x3" and hide the not-completed marker.
        typeof(Global).GetField(reward).SetValue(g, 3);
        Open(EnumData.OverKind.Win);
        Assert.Equal(sprite, over.diamodIco.spriteName);
        Assert.Equal("x3", over.diamondLabel.text);
        Assert.False(over.boundWeiWancheng.activeSelf);
    }

    [Fact]
    public void WithoutABoundRewardTheTaskShowsNotCompleted()
    {
        Open(EnumData.OverKind.Win);
        Assert.True(over.boundWeiWancheng.activeSelf);
        Assert.Equal("null", over.diamodIco.spriteName);
        Assert.Equal(string.Empty, over.diamondLabel.text);
    }

    [Fact]
    public void EveryBoundRewardIsCreditedAndTheFirstIsShown()
    {
        // With every reward set, all of them are credited, and the diamond icon, first in this
        // order, is the one shown.
        g.CurrentDiamond = 1;
        g.CurrentTongQiangTieBi = 2;
        g.CurrentHongZhaJi = 3;
        g.CurrentChaoJiDaoDan = 4;
        g.CurrentBoundGold = 5;
        Open(EnumData.OverKind.Win);
        Assert.Equal("diamond_small", over.diamodIco.spriteName);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, new[] { g.DiamondCount, g.BuyedTieQiao, g.Bombers, g.Cannons, g.GoldCount });
    }

    [Theory]
    [InlineData(5000, 1234, 8638)]
    [InlineData(1000, 123, 861)]
    public void TheScoreCountsUpInStepsAndWrapsPastItsCeiling(int score, int step, int highest)
    {
        // The label climbs in fixed steps: 1234 for a score of 5000, 123 for 1000. It tops out at
        // seven steps (8638 or 861), reads 0 on the next frame, and settles on the real score once
        // the count-up ends.
        g.CurScores = score;
        Open(EnumData.OverKind.Win);
        List<int> shown = new List<int>();
        for (int i = 0; i < 12; i++)
        {
            Engine.Frame(0.0625f);
            shown.Add(int.Parse(over.scoreLabel.text));
        }
        Assert.Equal(step, shown[0]);
        Assert.Equal(highest, shown.Max());
        Assert.Equal(0, shown[shown.IndexOf(highest) + 1]);
        Program.Run(0.25f);
        Assert.Equal(score.ToString(), over.scoreLabel.text);
    }
}
