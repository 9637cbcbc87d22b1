/*
 * Central UI controller kept as a static singleton that survives scene loads. It wires the pause
 * and prop-screen buttons, switches NGUI panels on and off as the player moves between menus and
 * play, and drives the start and end of each round. StartGameScene begins an async scene load that
 * Update polls each frame; once the load completes, Update plays the start clip and hides the
 * loading panels. Update also consumes the one-shot GameOver and GameDie flags on the shared
 * Global object and schedules the GameOver method that shows the over panel. Pause state lives in
 * Global's Gaming and GamePause flags, which the callbacks here flip as a pair.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System;

public class UIManager : MonoBehaviour
{
    private const string AppID = "YOUR_APP_ID";
    private const string ChannelId = "MM";


    public UILabel RankListContinueLabel;
    public GameObject loginGUI;
    public GameObject uiBgGUI;
    public GameObject loadGUI;
    public GameObject levelSelectGUI;
    public GameObject coverGUI;
    public GameObject tankGUI;
    public GameObject propGUI;
    public GameObject gameGUI;
    public GameObject pauseGUI;
    public GameObject shopGUI;
    public GameObject overGUI;
    public GameObject helpGUI;
    public GameObject reviveGUI;
    public GameObject friendlyPrompt;
    public GameObject ciBaoTaGUI;
    public GameObject talkWindow;
    public GameObject AccountGUI;
    public GameObject inputBan;
    public GameObject goldBuZu;
    public GameObject dimondBuZu;
    public GameObject lightShangXian;
    public GameObject propShangXian;
    public GameObject quitGUI;
    public GameObject accountGuideBg;
    public GameObject accountGuideBgForLight;
    public GameObject listGUI;
    public GameObject userNameGUI;
    public GameObject activenessGUI;
    public GameObject zhanlibuzuGUI;
    public GameObject tiaoZhanCiShuBuZuGUI;
    public GameObject activenessBoundsGUI;
	public GameObject liPinGUI;
    public GameObject liPinOver;
    public GameObject liPinWin;
    public GameObject openTankGUI;
    public GameObject buyOver;
    public GameObject buyOverForFirst;
    public GameObject propBuZu;
	public GameObject propLiBao;
    public GameObject propLiBaoOver;
	public GameObject liBaoLingQuOver;
    public GameObject liBao_VIP;
    public GameObject abount;

    /// <summary>
    /// Set in Awake. Other scripts and this class's own callbacks reach the panels through it, so
    /// it is null until this component has awoken.
    /// </summary>
    private static UIManager instance = null;
    public static UIManager Instance
    {
        get
        {
            return UIManager.instance;
        }
    }

    /// <summary>
    /// Panel shown when the friendly prompt's Yes is pressed; Start sets it to the cover panel.
    /// </summary>
    private GameObject friendlyPromptNextGUI;

    private void OnDestory()
    {

    }

    private void Awake()
    {
        // Panels are switched on first because GameObject.Find only returns active objects, and
        // the buttons looked up below live inside them.
        instance = this;
        NGUITools.SetActive(coverGUI, true);
        NGUITools.SetActive(levelSelectGUI, true);
        NGUITools.SetActive(tankGUI, true);
        NGUITools.SetActive(propGUI, true);
        NGUITools.SetActive(gameGUI, true);
        NGUITools.SetActive(pauseGUI, true);
        NGUITools.SetActive(shopGUI, true);
        NGUITools.SetActive(friendlyPrompt, true);
        NGUITools.SetActive(activenessBoundsGUI, true);
        NGUITools.SetActive(openTankGUI, true);
        NGUITools.SetActive(buyOver, true);
        NGUITools.SetActive(buyOverForFirst, true);
        NGUITools.SetActive(propBuZu,true);
        GameObject propBack = GameObject.Find("UI Root/Camera/Panel_Prop/Container_down/ButtonBack");
        UIEventListener.Get(propBack).onClick = OnPropBackCallback;

        GameObject pause = GameObject.Find("UI Root/Camera/Panel_GameMenu/ButtonPause");
        UIEventListener.Get(pause).onClick = OnGamePauseCallback;

        GameObject pauseButton = GameObject.Find("UI Root/Camera/Panel_Pause/ButtonContinue");
        UIEventListener.Get(pauseButton).onClick = OnPauseContinueCallback;

        GameObject pauseQuit = GameObject.Find("UI Root/Camera/Panel_Pause/ButtonQuit");
        UIEventListener.Get(pauseQuit).onClick = OnPauseQuitCallback;
        
        // Once the handlers are attached, the panels are hidden again so none of these menus shows
        // at start; the UIEventListener components stay on the buttons while inactive.
        NGUITools.SetActive(coverGUI, false);
        NGUITools.SetActive(levelSelectGUI, false);
        NGUITools.SetActive(tankGUI, false);
        NGUITools.SetActive(propGUI, false);
        NGUITools.SetActive(gameGUI, false);
        NGUITools.SetActive(pauseGUI, false);
        NGUITools.SetActive(shopGUI, false);
        NGUITools.SetActive(overGUI, false);
        NGUITools.SetActive(helpGUI, false);
        
        NGUITools.SetActive(activenessBoundsGUI, false);
        NGUITools.SetActive(friendlyPrompt, false);
        NGUITools.SetActive(openTankGUI, false);
        NGUITools.SetActive(buyOver, false);
        NGUITools.SetActive(buyOverForFirst, false);
        NGUITools.SetActive(propBuZu, false);
    }

    void Start()
    {
        // Keeps this UI root alive across Application.LoadLevel calls, so the pause, over and load
        // panels carry into and out of each level scene; the screen is also kept awake.
        DontDestroyOnLoad(gameObject);
        Screen.sleepTimeout= SleepTimeout.NeverSleep;
        friendlyPromptNextGUI = coverGUI;
    }

    private void Update()
    {
        // Forces a full garbage collection once every 50 frames, e.g. at frames 50, 100 and 150.
        if (Time.frameCount % 50 == 0)
        {
            GC.Collect();
        }
        // Everything below reads the Global and AudioManager singletons, so the frame is skipped
        // until both exist.
        if (Global.Instance == null||AudioManager.Instance == null)
        {
            return;
        }
        // loadAsync is set by LoadLevel, and progress reaching 1 marks the new scene as loaded.
        // Clearing loadAsync afterwards makes this block run only once per load.
        if (loadAsync != null && loadAsync.progress > 0)
        {
            if (loadAsync.progress >= 1)
            {
                // With music on, the menu track stops and the level track is delayed by the start
                // clip's length so the two do not overlap; the start clip itself plays either way.
                if (Global.Instance.Music) {
                    AudioManager.Instance.StopBG();
                    Invoke("GameMusic", AudioManager.Instance.clipGameStart.length);
                }
                AudioManager.Instance.Play(AudioManager.Instance.clipGameStart, transform, false).Play();
                loadAsync = null;
                NGUITools.SetActive(propGUI, false);
                NGUITools.SetActive(AccountGUI, false);
                NGUITools.SetActive(uiBgGUI, false);
                NGUITools.SetActive(loadGUI, false);
            }
        }

        // GameOver is a one-shot flag consumed here; it is cleared before the Gaming check so a
        // late flag after leaving play is dropped, not held.
        if (Global.Instance.GameOver)
        {
            Global.Instance.GameOver = false;
            if (!Global.Instance.Gaming)
            {
                return;
            }
            // A win calls AddBound(126) and delays the over screen by 3 seconds; any other outcome
            // delays it by 1 second.
            if (Global.Instance.overKind == EnumData.OverKind.Win)
            {
                Global.Instance.AddBound(126);
                Invoke("GameOver", 3f);
            }
            else
            {
                Invoke("GameOver", 1f);
            }
        }
        
        if (Global.Instance.GameDie)
        {
            Global.Instance.GameDie = false;
            // GameDie is also one-shot: it is cleared as soon as the revive panel is shown.
            NGUITools.SetActive(reviveGUI, true);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // During play, Escape goes through the same pause callback as the on-screen button,
            // which ignores its argument, provided the hero's Hp is not negative. Outside play,
            // Escape opens the quit dialog.
            if (Global.Instance.Gaming)
            {
                if (Hero.Instance.Hp >= 0)
                {
                    OnGamePauseCallback(this.quitGUI);
                }
            }
            else
            {
                this.quitGUI.SetActive(true);
            }
            
        }
    }
    private void GameMusic()
    {
        AudioManager.Instance.PlayBG(AudioManager.Instance.clipGame);
    }
    /// <summary>
    /// Runs through Invoke from Update and ends the round. Gaming off and GamePause on stop play,
    /// the game HUD is swapped for the over panel (whose OnEnable tallies the result), and
    /// SuperTank is cleared.
    /// </summary>
    private void GameOver()
    {
        Global.Instance.Gaming = false;
        Global.Instance.GamePause = true;
        NGUITools.SetActive(UIManager.Instance.overGUI, true);
        NGUITools.SetActive(UIManager.Instance.gameGUI, false);
        Global.Instance.SuperTank = false;
    }

    private void OnPropBackCallback(GameObject _button)
    {
        NGUITools.SetActive(UIManager.Instance.propGUI, false);
        NGUITools.SetActive(UIManager.Instance.levelSelectGUI, true);
    }
    
    public void OnPropStartCallback()
    {
        StartGameScene();
    }

    /// <summary>
    /// Unpauses, hides the prop and account panels, shows the loading panel, then loads the scene
    /// whose build index is CurCheckedLevel + 1; e.g. level 0 loads scene 1. Update finishes the
    /// transition when the load completes.
    /// </summary>
    public void StartGameScene()
    {
        Global.Instance.GamePause = false;
        NGUITools.SetActive(UIManager.Instance.propGUI, false);
        NGUITools.SetActive(UIManager.Instance.AccountGUI, false);
        
        NGUITools.SetActive(UIManager.Instance.loadGUI, true);
        StartCoroutine(LoadLevel(Global.Instance.CurCheckedLevel + 1));
    }
    
    private void OnGamePauseCallback(GameObject _button)
    {
        // Pausing is refused when not playing, when no NPCs remain, when the hero's Hp is zero or
        // less, while the revive panel is up, or when a Home exists with Hp at or below zero.
        if (Global.Instance.Gaming && NpcManager.NpcTotalCount != 0 && Hero.Instance.Hp > 0 && !this.reviveGUI.activeSelf)
        {
            if (Home.Instance != null && Home.Instance.Hp <= 0)
            {
                return;
            }
        NGUITools.SetActive(UIManager.Instance.gameGUI, false);
        NGUITools.SetActive(UIManager.Instance.pauseGUI, true);
        Global.Instance.GamePause = true;
        // Gaming is cleared while paused, so Update's game-over and Escape handling treat the
        // game as not running until Continue sets it again.
        Global.Instance.Gaming = false;
    }
    }
    /// <summary>
    /// Undoes OnGamePauseCallback by restoring both flags, so Update resumes its game-over and
    /// Escape handling.
    /// </summary>
    private void OnPauseContinueCallback(GameObject _button)
    {
        NGUITools.SetActive(UIManager.Instance.pauseGUI, false);
        NGUITools.SetActive(UIManager.Instance.gameGUI, true);
        Global.Instance.Gaming = true;
        Global.Instance.GamePause = false;
    }
    /// <summary>
    /// Leaves the level: shows level select over the menu background, clears the active wish,
    /// restarts the menu music if enabled, and loads the scene named "null". A positive
    /// BuyedTieQiao count is reduced by one and never goes below zero.
    /// </summary>
    private void OnPauseQuitCallback(GameObject _button)
    {
        NGUITools.SetActive(UIManager.Instance.pauseGUI, false);
        NGUITools.SetActive(UIManager.Instance.levelSelectGUI, true);
        NGUITools.SetActive(UIManager.Instance.uiBgGUI, true);
        Global.Instance.WishGod = EnumData.Wish.Null.ToString();
        if (Global.Instance.Music)
        {
            AudioManager.Instance.PlayBG(AudioManager.Instance.clipBgMenu);
        }
        Application.LoadLevel("null");
		if (Global.Instance.BuyedTieQiao > 0) {
			Global.Instance.BuyedTieQiao--;
		}
    }
    private void OnAddCallback()
    {
        NGUITools.SetActive(shopGUI, true);
    }

    private void OnRankListCallback()
    {
        // This route sets the rank list's continue label text; the win route in UIOver sets its
        // own label field to different text.
        this.RankListContinueLabel.text = "返回";
        this.listGUI.SetActive(true);
        this.levelSelectGUI.SetActive(false);
    }
    private void OnRankListBackCallback()
    {
        this.listGUI.SetActive(false);
        this.levelSelectGUI.SetActive(true);
    }
    private void OnRankListTankFactoryCallback()
    {
        this.listGUI.SetActive(false);
        this.tankGUI.SetActive(true);
    }

    private void OnFriendlyPromptYesCallback(GameObject _button)
    {
        NGUITools.SetActive(friendlyPromptNextGUI, true);
        NGUITools.SetActive(friendlyPrompt, false);
    }
    private void OnHelpButtonCallback()
    {
        NGUITools.SetActive(helpGUI, true);
    }

    AsyncOperation loadAsync = null;
    /// <summary>
    /// Resets the revive count for the new level and stores the async operation in loadAsync before
    /// yielding, so Update can poll its progress while the coroutine waits.
    /// </summary>
    IEnumerator LoadLevel(int _level)
    {
        Global.Instance.CurReviveTimes = 0;
        loadAsync = Application.LoadLevelAsync(_level);

        yield return loadAsync;
    }
}
