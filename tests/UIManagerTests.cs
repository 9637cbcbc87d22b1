/*
 * Tests the scene's UIManager: panel switching and game-flow handling. Each test starts from the
 * fresh scene SceneTest builds. It drives that scene through button taps, SendMessage callbacks,
 * single key frames and timed Program.Run calls, then checks which panels are active and what
 * Global holds. The delays passed to Program.Run mark the waits the manager keeps, such as the
 * pause before a round's results appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UIManagerTests : SceneTest
{
    /// <summary>
    /// Scene paths of the tapped buttons: pause sits on the in-game menu panel, continue and quit
    /// on the pause panel.
    /// </summary>
    private const string PauseButton = "UI Root/Camera/Panel_GameMenu/ButtonPause";
    private const string ContinueButton = "UI Root/Camera/Panel_Pause/ButtonContinue";
    private const string QuitButton = "UI Root/Camera/Panel_Pause/ButtonQuit";

    [Fact]
    public void StartUpHidesEveryPanel()
    {
        Assert.Same(ui, UIManager.Instance);
        // Reflection gathers every public GameObject field of UIManager, so any panel held in such
        // a field is covered without editing the test.
        Assert.DoesNotContain(typeof(UIManager).GetFields().Where(f => f.FieldType == typeof(GameObject)), f => ((GameObject)f.GetValue(ui)).activeSelf);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void StartingALevelLoadsItThenPlaysTheJingleAndTheGameMusic()
    {
        // Level 4 is expected to load scene index 5. Starting a level also resets the revive count
        // set here to 0.
        g.CurCheckedLevel = 4;
        g.CurReviveTimes = 2;
        ui.propGUI.SetActive(true);
        ui.gameObject.SendMessage("OnPropStartCallback");
        Assert.True(ui.loadGUI.activeSelf);
        Assert.False(ui.propGUI.activeSelf);
        Assert.Equal(0, g.CurReviveTimes);

        // After an eighth of a second the level is loaded and the loading panel is gone. Only the
        // start jingle is playing; the looping game music begins within the next two seconds.
        Program.Run(0.125f);
        Assert.Equal(5, Application.loadedLevel);
        Assert.False(ui.loadGUI.activeSelf);
        Assert.True(GameObject.Find("UI Root/GameStart").GetComponent<AudioSource>().isPlaying);
        AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.False(music.isPlaying);

        Program.Run(2);
        Assert.True(music.isPlaying && music.loop);
        Assert.Same(AudioManager.Instance.clipGame, music.clip);
    }

    [Fact]
    public void PropBackReturnsToLevelSelect()
    {
        ui.propGUI.SetActive(true);
        Program.Tap("UI Root/Camera/Panel_Prop/Container_down/ButtonBack");
        Assert.False(ui.propGUI.activeSelf);
        Assert.True(ui.levelSelectGUI.activeSelf);
    }

    [Fact]
    public void PauseContinueAndQuit()
    {
        Program.StartBattle();
        Program.Tap(PauseButton);
        Assert.True(ui.pauseGUI.activeSelf && !ui.gameGUI.activeSelf);
        Assert.True(g.GamePause && !g.Gaming);

        Program.Tap(ContinueButton);
        Assert.True(ui.gameGUI.activeSelf && !ui.pauseGUI.activeSelf);
        Assert.True(g.Gaming && !g.GamePause);

        // Quitting a battle is expected to do several things: clear the wish and the bought item
        // count, switch to the scene named "null", remove the hero and bring back the menu music.
        g.BuyedTieQiao = 1;
        g.WishGod = EnumData.Wish.ATK5.ToString();
        Program.Tap(PauseButton);
        Program.Tap(QuitButton);
        Program.Run(0.0625f);
        Assert.True(ui.levelSelectGUI.activeSelf && ui.uiBgGUI.activeSelf && !ui.pauseGUI.activeSelf);
        Assert.Equal("null", Application.loadedLevelName);
        Assert.False(Hero.Instance);
        Assert.Same(AudioManager.Instance.clipBgMenu, AudioManager.Instance.GetComponent<AudioSource>().clip);
        Assert.Equal(EnumData.Wish.Null.ToString(), g.WishGod);
        Assert.Equal(0, g.BuyedTieQiao);

        // Here the pause panel is opened with no battle running. Quitting from it still leaves the
        // count at zero.
        ui.pauseGUI.SetActive(true);
        Program.Tap(QuitButton);
        Assert.Equal(0, g.BuyedTieQiao);
    }

    [Theory]
    [InlineData("no enemies left")]
    [InlineData("hero dead")]
    [InlineData("base destroyed")]
    [InlineData("revive panel open")]
    public void PauseIsRefused(string when)
    {
        Program.StartBattle();
        // Each case makes true one condition under which the pause button is ignored and the
        // battle keeps running.
        switch (when)
        {
            case "no enemies left":
                NpcManager.NpcTotalCount = 0;
                break;
            case "hero dead":
                Hero.Instance.Hp = 0;
                break;
            case "base destroyed":
                Home.Instance.Hp = 0;
                break;
            default:
                ui.reviveGUI.SetActive(true);
                break;
        }
        Program.Tap(PauseButton);
        Assert.False(ui.pauseGUI.activeSelf);
        Assert.True(g.Gaming && !g.GamePause);
    }

    [Theory]
    [InlineData(EnumData.OverKind.Win, 3f, 126)]
    [InlineData(EnumData.OverKind.Fail, 1f, 0)]
    public void GameOverShowsTheResultsAfterADelay(EnumData.OverKind kind, float delay, int bound)
    {
        Program.StartBattle();
        // A win waits three seconds and credits 126 bound gold; a loss waits one second and
        // credits none. The results panel appears one frame after the flag clears, and only then
        // is the game paused and SuperTank reset.
        g.SuperTank = true;
        g.overKind = kind;
        g.GameOver = true;
        Program.Run(delay);
        Assert.False(g.GameOver);
        Assert.False(ui.overGUI.activeSelf);
        Assert.Equal(bound, g.CurrentBoundGold);

        Program.Run(0.0625f);
        Assert.True(ui.overGUI.activeSelf && !ui.gameGUI.activeSelf);
        Assert.True(g.GamePause && !g.Gaming && !g.SuperTank);
    }

    [Fact]
    public void GameOverOutsideABattleIsDropped()
    {
        // Without StartBattle the flag is still cleared within four seconds, but no results open
        // and no bound gold is given.
        g.GameOver = true;
        Program.Run(4);
        Assert.False(g.GameOver);
        Assert.False(ui.overGUI.activeSelf);
        Assert.Equal(0, g.CurrentBoundGold);
    }

    [Fact]
    public void GameDieOpensTheRevivePanel()
    {
        Program.StartBattle();
        g.GameDie = true;
        Program.Run(0.0625f);
        Assert.False(g.GameDie);
        Assert.True(ui.reviveGUI.activeSelf);
    }

    [Fact]
    public void EscapePausesABattleAndElseOpensTheQuitDialog()
    {
        // Escape outside a battle opens the quit dialog. Inside a battle it opens the pause panel
        // instead.
        Engine.Frame(0.0625f, KeyCode.Escape);
        Assert.True(ui.quitGUI.activeSelf);

        ui.quitGUI.SetActive(false);
        Program.StartBattle();
        Engine.Frame(0.0625f, KeyCode.Escape);
        Assert.True(ui.pauseGUI.activeSelf && g.GamePause);
        Assert.False(ui.quitGUI.activeSelf);
    }

    [Fact]
    public void MenuButtons()
    {
        ui.gameObject.SendMessage("OnRankListCallback");
        Assert.Equal("返回", ui.RankListContinueLabel.text);
        Assert.True(ui.listGUI.activeSelf && !ui.levelSelectGUI.activeSelf);

        ui.gameObject.SendMessage("OnRankListBackCallback");
        Assert.True(ui.levelSelectGUI.activeSelf && !ui.listGUI.activeSelf);

        ui.gameObject.SendMessage("OnRankListCallback");
        ui.gameObject.SendMessage("OnRankListTankFactoryCallback");
        Assert.True(ui.tankGUI.activeSelf && !ui.listGUI.activeSelf);

        ui.gameObject.SendMessage("OnAddCallback");
        ui.gameObject.SendMessage("OnHelpButtonCallback");
        Assert.True(ui.shopGUI.activeSelf && ui.helpGUI.activeSelf);

        // The prompt object is passed as the message argument. Confirming closes the prompt and
        // opens the cover panel.
        ui.friendlyPrompt.SetActive(true);
        ui.gameObject.SendMessage("OnFriendlyPromptYesCallback", ui.friendlyPrompt);
        Assert.True(ui.coverGUI.activeSelf && !ui.friendlyPrompt.activeSelf);
    }
}
