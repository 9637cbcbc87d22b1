// The start. Unity loads src/'s scripts from a scene; this program does the engine's and the
// scene's part through the stand-in in stubs/: it builds the UI scene that the scripts expect,
// taps buttons as a player would, runs frames and prints what a player would see.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set by BuildScene and read by Show, Chapter and Outcome; each holds a script from the scene
    /// that was built last.
    /// </summary>
    public static UIManager Ui;
    public static UIOver Results;
    public static UIMove Pager;

    /// <summary>
    /// Each step builds on the state left by the steps before it, so their order matters; Show
    /// prints what is visible after each step.
    /// </summary>
    public static void Main()
    {
        // BuildScene clears the engine, resets Time.time to 0 and creates Global, so
        // Global.Instance is only set once it has run.
        BuildScene();
        Global global = Global.Instance;
        // 4 frames of 1/16 s, in which each awake, enabled script gets Start once and then Update.
        Run(0.25f);
        Show("1. Start", "screen sleep: " + (Screen.sleepTimeout == SleepTimeout.NeverSleep ? "never" : "on"));
        global.UnLockLevel = 16;
        // The cover's start button, which is not in src/, opens level select.
        Ui.levelSelectGUI.SetActive(true);
        Show("Level select, level 16 unlocked", Chapter());
        // SendMessage calls the method of that name on every script on the object, private ones
        // included, and passes the value only to a method that takes a parameter.
        Pager.gameObject.SendMessage("OnPress", true);
        Pager.gameObject.SendMessage("OnDrag", new Vector2(-8, 0));
        Run(0.25f);
        Show("Swipe left, 0.25 s later", Chapter());
        Run(1);
        Show("1 s later", Chapter());
        Pager.gameObject.SendMessage("OnRight");
        Pager.gameObject.SendMessage("OnRight");
        Run(2);
        Show("Right arrow twice", Chapter());
        for (int i = 0; i < 3; i++)
        {
            Pager.gameObject.SendMessage("OnLeft");
        }
        Run(2);
        Show("Left arrow three times", Chapter());

        Ui.openTankGUI.SetActive(true);
        UIOpenTank.Instance.SetOpenTank(EnumData.HeroTank.HuanYing);
        // Lists the reveal's models that are switched on themselves (activeSelf), by the object
        // names BuildScene gave them.
        Show("2. Tank reveal: HuanYing", "paused: " + global.GamePause, "models shown: " + string.Join(", ", UIOpenTank.Instance.tanks.Where(t => t.activeSelf).Select(t => t.name)), "name: " + UIOpenTank.Instance.tankname.text);
        Ui.openTankGUI.SetActive(false);
        Show("Reveal closed", "paused: " + global.GamePause);

        Ui.gameObject.SendMessage("OnRankListCallback");
        Show("3. Rank list", "its button: " + Ui.RankListContinueLabel.text);
        Ui.gameObject.SendMessage("OnRankListBackCallback");
        Show("Rank list back");
        Ui.gameObject.SendMessage("OnRankListCallback");
        Ui.gameObject.SendMessage("OnRankListTankFactoryCallback");
        Show("Rank list, tank factory");
        Ui.gameObject.SendMessage("OnAddCallback");
        Show("Shop");
        Ui.gameObject.SendMessage("OnHelpButtonCallback");
        Show("Help");
        Ui.friendlyPrompt.SetActive(true);
        // The prompt object itself is the argument, for a handler that takes one.
        Ui.gameObject.SendMessage("OnFriendlyPromptYesCallback", Ui.friendlyPrompt);
        Show("Friendly prompt, yes");
        // The panels' own close buttons are not in src/.
        foreach (GameObject panel in new[] { Ui.tankGUI, Ui.shopGUI, Ui.helpGUI, Ui.coverGUI })
        {
            panel.SetActive(false);
        }

        // A level button, not in src/, opens the prop panel.
        Ui.levelSelectGUI.SetActive(false);
        Ui.propGUI.SetActive(true);
        // Tap finds only objects active in the hierarchy, so the prop panel is shown first; for a
        // hidden button Find gives null and the send throws.
        Tap("UI Root/Camera/Panel_Prop/Container_down/ButtonBack");
        Show("4. Prop panel, back");
        global.CurCheckedLevel = 2;
        Ui.levelSelectGUI.SetActive(false);
        Ui.propGUI.SetActive(true);
        Ui.gameObject.SendMessage("OnPropStartCallback");
        Show("Prop panel, start level 2");
        Run(0.125f);
        // AudioManager.Play names each new source object after its clip, and BuildScene names the
        // start clip GameStart with a length of 2 s; a non-looping source reports playing only
        // while Time.time is under its start time plus that length.
        Show("0.125 s later", "start jingle playing: " + GameObject.Find("UI Root/GameStart").GetComponent<AudioSource>().isPlaying);
        Run(2);
        Show("2 s later", "start jingle playing: " + GameObject.Find("UI Root/GameStart").GetComponent<AudioSource>().isPlaying);

        EnterBattle();
        Show("5. Battle");
        // The pause buttons are found only while their panels are shown; EnterBattle shows the
        // game menu.
        Tap("UI Root/Camera/Panel_GameMenu/ButtonPause");
        Show("Pause button", "paused: " + global.GamePause);
        Tap("UI Root/Camera/Panel_Pause/ButtonContinue");
        Show("Continue", "paused: " + global.GamePause);
        // One frame with Escape held; GetKeyDown sees it only in this frame, because Frame clears
        // the keys at its end.
        Engine.Frame(0.0625f, KeyCode.Escape);
        Show("Escape", "paused: " + global.GamePause);
        // Set to 2 so that the Quit line shows what quitting leaves of it.
        global.BuyedTieQiao = 2;
        Tap("UI Root/Camera/Panel_Pause/ButtonQuit");
        // If the quit loads a level, Hero, a root object not kept by DontDestroyOnLoad, is
        // destroyed at the next frame, and !Hero.Instance turns true through the implicit bool of
        // a destroyed object.
        Run(0.125f);
        Show("Quit", "bought TieQiao: 2 -> " + global.BuyedTieQiao, "hero gone: " + !Hero.Instance);

        // The battle is on the highest unlocked level, 16, with tank HuiXiong at level 10.
        global.CurCheckedLevel = global.UnLockLevel;
        global.CurCheckedTank = EnumData.HeroTank.HuiXiong;
        global.SetTankLevel(EnumData.HeroTank.HuiXiong, 10);
        global.LightingCount = 10;
        global.GoldCount = 1000;
        global.WishGod = EnumData.Wish.ATK10.ToString();
        StartBattle();
        // The round's figures and its outcome are set directly on Global before GameOver, as a
        // battle would leave them.
        global.CurScores = 5000;
        global.CurGolds = 300;
        global.overKind = EnumData.OverKind.Win;
        global.GameOver = true;
        // 40 frames; the later steps sample the results screen at 3.5, 4, 6 and 7 s after
        // GameOver.
        Run(2.5f);
        Show("6. Win of level 16 (score 5000, gold 300, tank level 10, wish ATK10), 2.5 s later");
        Run(1);
        Show("1 s later", Outcome());
        Run(0.5f);
        Show("0.5 s later", Outcome());
        Run(2);
        Show("2 s later", Outcome());
        Run(1);
        Show("1 s later", Outcome(), Figures());
        Results.gameObject.SendMessage("OnOverContinueCallback");
        Run(0.125f);
        Show("Continue", "rank list button: " + Ui.RankListContinueLabel.text, Figures());

        Ui.gameObject.SendMessage("OnRankListBackCallback");
        StartBattle();
        global.GameDie = true;
        Run(0.125f);
        Show("7. Hero down in a new battle");
        // The revive panel's own buttons are not in src/.
        Ui.reviveGUI.SetActive(false);
        // Home.Instance is the Home made by the latest EnterBattle, because each Awake replaces
        // the static instance.
        Home.Instance.Hp = 0;
        global.overKind = EnumData.OverKind.Fail;
        global.GameOver = true;
        // 12 frames here, then 20 more.
        Run(0.75f);
        Show("Base lost, 0.75 s later");
        Run(1.25f);
        Show("1.25 s later", Outcome());
        Results.gameObject.SendMessage("OnOverContinueCallback");
        Run(0.125f);
        Show("Continue");
        Engine.Frame(0.0625f, KeyCode.Escape);
        Show("Escape outside a battle");
    }

    /// <summary>
    /// Builds the UI scene: the fields of each script are set before its Awake, as Unity sets
    /// serialized fields, so the root is switched on last.
    /// </summary>
    public static void BuildScene()
    {
        // Destroys every object, drops pending Invoke calls and coroutines, loads level 0 and
        // resets Time.time, so the scene starts empty.
        Engine.Clear();
        // Global's object is active, so its Awake runs inside AddComponent and sets
        // Global.Instance at once.
        new GameObject("Global").AddComponent<Global>();
        // AudioManager's Awake also runs at once and adds the AudioSource that Show reads; the
        // clips are assigned afterwards.
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.clipGameStart = Clip("GameStart", 2);
        audio.clipGame = Clip("Game", 90);
        audio.clipBgMenu = Clip("BgMenu", 60);

        GameObject root = new GameObject("UI Root");
        // Switched off before any script is added, so no Awake under the root runs until the root
        // is switched on at the end.
        root.SetActive(false);
        GameObject camera = Child(root, "Camera");
        Ui = root.AddComponent<UIManager>();
        Ui.propGUI = Child(camera, "Panel_Prop");
        Ui.gameGUI = Child(camera, "Panel_GameMenu");
        Ui.pauseGUI = Child(camera, "Panel_Pause");
        Child(Child(Ui.propGUI, "Container_down"), "ButtonBack");
        Child(Ui.gameGUI, "ButtonPause");
        Child(Ui.pauseGUI, "ButtonContinue");
        Child(Ui.pauseGUI, "ButtonQuit");
        // Creates an object under Camera for each public field that UIManager declares and has
        // left null.
        Fill(Ui, camera);
        // The label made for UIManager is moved under the rank list panel; the parent setter keeps
        // its world position.
        Ui.RankListContinueLabel.transform.parent = Ui.listGUI.transform;

        Results = Ui.overGUI.AddComponent<UIOver>();
        // Results gets UIManager's label before Fill, so Fill leaves that field alone and both
        // scripts hold the same UILabel.
        Results.RankListContinueLabel = Ui.RankListContinueLabel;
        Fill(Results, Ui.overGUI);

        Pager = Child(Ui.levelSelectGUI, "Chapters").AddComponent<UIMove>();
        Pager.gameObject.AddComponent<BoxCollider>();
        Fill(Pager, Pager.gameObject);

        UIOpenTank reveal = Ui.openTankGUI.AddComponent<UIOpenTank>();
        // Six model objects, made under the reveal panel in this order, become its tanks array
        // before Fill, which then skips that field.
        reveal.tanks = new[] { "TK_M1", "TK_shanmao", "KT_T90", "TK_hejin", "TK_feiji", "TK_gangtiexia" }.Select(n => Child(Ui.openTankGUI, n)).ToArray();
        Fill(reveal, Ui.openTankGUI);
        // Wakes the scripts under the root, each of which finds all its fields filled by now.
        root.SetActive(true);
    }

    // Opens the prop panel, starts level CurCheckedLevel and enters its battle.
    public static void StartBattle()
    {
        Ui.levelSelectGUI.SetActive(false);
        Ui.propGUI.SetActive(true);
        Ui.gameObject.SendMessage("OnPropStartCallback");
        // 40 frames, which runs past the end of the 2-second GameStart clip.
        Run(2.5f);
        EnterBattle();
    }

    // What the battle scene would set up.
    private static void EnterBattle()
    {
        // These are root objects without DontDestroyOnLoad, so a later level load destroys them;
        // their Awake methods set Hero.Instance and Home.Instance.
        new GameObject("Hero").AddComponent<Hero>().Hp = 100;
        new GameObject("Home").AddComponent<Home>().Hp = 100;
        NpcManager.NpcTotalCount = 20;
        Global.Instance.Gaming = true;
        Ui.gameGUI.SetActive(true);
    }

    // Frames of 1/16 s.
    public static void Run(float seconds)
    {
        // Runs frames of 0.0625 s while i < seconds × 16: 0.25 gives 4 frames, 2.5 gives 40, and
        // 0.1 gives 2, since a fractional count rounds up.
        for (int i = 0; i < seconds * 16; i++)
        {
            Engine.Frame(0.0625f);
        }
    }

    public static void Tap(string path)
    {
        GameObject.Find(path).SendMessage("OnClick");
    }

    // Gives each unset field of a script an object under parent: hidden for a GameObject, shown
    // with its widget for a label or sprite; an AudioClip gets a clip of one second.
    private static void Fill(MonoBehaviour script, GameObject parent)
    {
        // Because of DeclaredOnly, fields inherited from a base class are left as they are.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // A field that was set beforehand, as in BuildScene, is kept.
            if (field.GetValue(script) != null)
            {
                continue;
            }
            if (field.FieldType == typeof(AudioClip))
            {
                // A one-second clip named after the field.
                field.SetValue(script, Clip(field.Name, 1));
                continue;
            }
            GameObject go = Child(parent, field.Name);
            if (field.FieldType == typeof(GameObject))
            {
                // Hidden before it is assigned.
                go.SetActive(false);
                field.SetValue(script, go);
            }
            else if (field.FieldType == typeof(Transform))
            {
                field.SetValue(script, go.transform);
            }
            else
            {
                // Adds a component of the field's own type, so every other field type must be a
                // Component with a parameterless constructor, or MakeGenericMethod throws.
                field.SetValue(script, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(go, null));
            }
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Setting parent also runs Refresh, which wakes scripts only once the object is active in
        // the hierarchy.
        go.transform.parent = parent.transform;
        return go;
    }

    private static AudioClip Clip(string name, int seconds)
    {
        // At 44100 samples a second on one channel, the clip's length comes out as the given
        // number of seconds.
        return AudioClip.Create(name, seconds * 44100, 1, 44100, false);
    }

    private static void Show(string step, params string[] seen)
    {
        // The first AudioSource on AudioManager's object, which is the one its Awake added for
        // background music.
        AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
        Console.WriteLine(step);
        Console.WriteLine("  panels shown: " + string.Join(", ", Shown(Ui)));
        // A level loaded by index has no name in the stub, so the index is printed instead; right
        // after BuildScene it prints 0.
        Console.WriteLine("  music: " + (music.isPlaying ? music.clip.name : "none") + "; level loaded: " + (Application.loadedLevelName ?? Application.loadedLevel.ToString()));
        foreach (string line in seen)
        {
            Console.WriteLine("  " + line);
        }
    }

    // The names of a script's GameObject fields that are shown.
    private static string[] Shown(MonoBehaviour script)
    {
        // Unlike Fill, GetFields here also includes inherited public fields; a GameObject field
        // that is still null would throw on activeSelf.
        return script.GetType().GetFields().Where(f => f.FieldType == typeof(GameObject) && ((GameObject)f.GetValue(script)).activeSelf).Select(f => f.Name).ToArray();
    }

    private static string Chapter()
    {
        UISprite[] dots = { Pager.point01, Pager.point02, Pager.point03, Pager.point04 };
        // The page is the 1-based index of the dot whose sprite is choose_2, so it is 0 when no
        // dot has it; with only point02 on choose_2 the page is 2.
        return string.Format("page {0} of 4 \"{1}\" (dots {2}), strip at x {3}; shown: {4}", Array.FindIndex(dots, d => d.spriteName == "choose_2") + 1, Pager.levelName.text, string.Join(" ", dots.Select(d => d.spriteName)), Pager.transform.localPosition.x, string.Join(", ", Shown(Pager)));
    }

    private static string Outcome()
    {
        // The icon's localScale prints with one decimal through Vector3.ToString.
        return string.Format("title {0}; score {1}; gold {2}; reward {3} {4} (icon scale {5}); shown: {6}", Results.title.spriteName, Results.scoreLabel.text, Results.goldLabel.text, Results.diamodIco.spriteName, Results.diamondLabel.text, Results.diamodIco.transform.localScale, string.Join(", ", Shown(Results)));
    }

    private static string Figures()
    {
        Global g = Global.Instance;
        // A level never passed prints 0, because GetCurrentPassNumber falls back to the default
        // value.
        return string.Format("unlocked level {0}, user score {1}, gold {2}, lighting {3}, passes of level 16: {4}", g.UnLockLevel, g.UserScore, g.GoldCount, g.LightingCount, g.GetCurrentPassNumber(16));
    }
}
