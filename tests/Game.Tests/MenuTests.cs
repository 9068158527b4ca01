/*
 * Tests the main menu scene, the in-level pause and debug menus, the sound settings and the
 * game-over screen. MainMenu and Menus register scene build actions that write the created
 * components into fields, so every load or reload refreshes those fields. Each panel holds a first
 * child, and Shows checks both that the panel is open and that the EventSystem selected that
 * child. Scene asserts read the active scene's name after a frame, because loads finish on the
 * next frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Action = System.Action;

public class MenuTests : GameTest
{
    MenuButtons menu;
    GameMaster gm;
    GameObject main, sound, collect, controls, levelUI, cont, opened, pauseUI, soundUI, controlsUI, page1, page2, debugUI, sShot;
    Level level;
    JALTAVEL_PauseMenu pause;
    JALTAVEL_DebugMenu debug;
    Slider first, third, bg, sfx;
    JALTAVEL_SoundSettings settings;
    readonly AudioMixer mixer = new AudioMixer();

    /// <summary>
    /// Every panel gets a child named First at index 0, which F returns and which menus are
    /// expected to select when the panel opens.
    /// </summary>
    static GameObject Panel(string name, GameObject parent = null, bool on = false)
    {
        GameObject p = Obj(name, default, parent?.transform);
        Level.Child(p, "First");
        p.SetActive(on);
        return p;
    }

    static GameObject F(GameObject panel) => panel.transform.GetChild(0).gameObject;
    static void Shows(GameObject panel) { Assert.True(panel.activeSelf); Assert.Same(F(panel), EventSystem.current.currentSelectedGameObject); }
    static string Scene => SceneManager.GetActiveScene().name;
    static ButtonControl Esc => Keyboard.current.escapeKey;
    static ButtonControl Tick => Keyboard.current.backquoteKey;
    static void Key(ButtonControl key) { Host.Press(key); Host.Frame(); }
    static void Load(string scene) { Host.Load(scene); Host.Frame(); }
    /// <summary>
    /// Single throws if no transform or more than one has the name, so each spawned clone must be
    /// unique.
    /// </summary>
    static Vector3 At(string name) => Object.FindObjectsOfType<Transform>().Single(t => t.name == name).position;

    void MainMenu()
    {
        // Scenes are listed in the order UI_Element, Tutorial, Level, StarterLevel. Loading by
        // index therefore maps 0 to the menu and 3 to StarterLevel.
        Host.AddScene("UI_Element", () =>
        {
            GameObject m = Obj("Menu");
            gm = m.AddComponent<GameMaster>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            menu = m.AddComponent<MenuButtons>();
            menu.firstSelected = F(menu.mainMenuUI = main = Panel("Main", null, true));
            menu.soundFirstSelected = F(menu.soundMenuUI = sound = Panel("Sound"));
            menu.collectibleFirstSelected = F(menu.collectibleMenuUI = collect = Panel("Items"));
            menu.collectibleButtons = new[] { Level.Child(collect, "A"), Level.Child(collect, "B"), Level.Child(collect, "C") };
            menu.controlsFirstSelected = F(menu.ControlsMenuUI = controls = Panel("Controls"));
            menu.levelFirstSelected = F(menu.levelSelectUI = levelUI = Panel("Levels"));
            menu.ContinueButton = cont = Panel("Continue", main);
            ControlOpener opener = m.AddComponent<ControlOpener>();
            opener.firstSelected = F(opener.Panel = opened = Panel("Credits"));
            m.AddComponent<UIManger>();
            m.AddComponent<LoadMainMenu>().bgm = m.AddComponent<AudioSource>();
        });
        Host.AddScene("Tutorial");
        Host.AddScene("Level");
        Host.AddScene("StarterLevel");
        Load("UI_Element");
    }

    [Fact]
    public void MainMenuOffersContinueAfterASaveAndShowsCollectedItems()
    {
        GameMaster.isSaved = true;
        GameMaster.savedScene = "Level";
        // Time is frozen before the menu loads to check that the menu restores timeScale to 1.
        Time.timeScale = 0f;
        MainMenu();
        Assert.True(Time.timeScale == 1f && menu.GetComponent<LoadMainMenu>().bgm.isPlaying);
        Assert.True(cont.activeSelf);
        gm.UpdateCollectibles(0);
        gm.UpdateCollectibles(2);
        // Collectibles 0 and 2 were recorded, so buttons A and C show and B stays hidden.
        menu.Collectibles();
        Shows(collect);
        Assert.Equal(new[] { true, false, true }, menu.collectibleButtons.Select(b => b.activeSelf));
        menu.Continue();
        Host.Frame();
        Assert.Equal("Level", Scene);
    }

    [Fact]
    public void ContinueHiddenWithoutASaveAndButtonsLoadTheirScenes()
    {
        MainMenu();
        Assert.False(cont.activeSelf);
        foreach (var (handler, scene) in new[] { ("Play", "Tutorial"), ("BradLevel", "StarterLevel") })
        {
            Load("UI_Element");
            // The save flag is set before each button so the check shows that starting a level
            // clears it.
            GameMaster.isSaved = true;
            menu.SendMessage(handler);
            Host.Frame();
            Assert.Equal(scene, Scene);
            Assert.False(GameMaster.isSaved);
        }
        Load("UI_Element");
        // NavigateTo(3) loads the fourth listed scene, StarterLevel, before Quit is called; Quit
        // then only requests the application exit.
        menu.GetComponent<UIManger>().NavigateTo(3);
        menu.Quit();
        Host.Frame();
        Assert.Equal("StarterLevel", Scene);
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MenuPanelsSwapAndMoveTheSelection()
    {
        MainMenu();
        foreach (var (handler, panel) in new[] { ("Sound", sound), ("Controls", controls), ("LevelSelect", levelUI), ("Collectibles", collect) })
        {
            menu.SendMessage(handler);
            Shows(panel);
            Assert.False(main.activeSelf);
            // Each panel's handler has a matching "Exit" handler that must hide the panel and
            // reselect the main menu's first child.
            menu.SendMessage("Exit" + handler);
            Shows(main);
            Assert.False(panel.activeSelf);
        }
        ControlOpener opener = menu.GetComponent<ControlOpener>();
        opener.OpenPanel();
        Shows(opened);
        // A second OpenPanel closes the panel, so the call toggles.
        opener.OpenPanel();
        Assert.False(opened.activeSelf);
    }

    // A level with both menus, a slingshot out, two enemies, a checkpoint and lava.
    void Menus()
    {
        Host.AddScene("UI_Element");
        Play("Level", () =>
        {
            level = new Level();
            Box(Obj("Checkpoint", new Vector3(10, 1, 0)), 2f).gameObject.AddComponent<Checkpoint>();
            Obj("Blocker", new Vector3(-8, 1, 0)).AddComponent<Enemy_Blocker>();
            Obj("Blocker", new Vector3(-8, 1, 4)).AddComponent<Enemy_Blocker>();
            GameObject p = Obj("PauseMenu"), d = Obj("DebugMenu");
            pauseUI = Level.Child(p, "PauseMenuUI");
            // Four active panels fill the pause UI's first slots, so F(pauseUI) is Main0 and the
            // pause menu's first button is Main0's First child.
            for (int i = 0; i < 4; i++) Panel("Main" + i, pauseUI, true);
            Box(Obj("Lava", new Vector3(0, 1, -8)), 2f).gameObject.AddComponent<Lava>();
            pause = p.AddComponent<JALTAVEL_PauseMenu>();
            debug = d.AddComponent<JALTAVEL_DebugMenu>();
            pause.pausedFirstButton = F(F(pause.pauseMenuUI = debug.pauseMenuUI = pauseUI));
            pause.soundFirstbutton = F(pause.soundMenuUI = debug.soundMenuUI = soundUI = Panel("Sound", pauseUI));
            (pause.FirstSense = first = Level.Child(soundUI, "1st").AddComponent<Slider>()).maxValue = 10;
            (pause.ThirdSense = third = Level.Child(soundUI, "3rd").AddComponent<Slider>()).maxValue = 10;
            pause.controlsFirstButton = F(pause.controlsMenuUI = controlsUI = Panel("Controls", pauseUI));
            pause.ControlsUIone = page1 = Level.Child(controlsUI, "Page1");
            pause.ControlsUItwo = page2 = Panel("Page2", controlsUI);
            debug.firstSelected = F(pause.debugMenuUI = debug.debugMenuUI = debugUI = Panel("DebugMenuUI", d));
            // The slingshot hangs off the camera rig, and both menus must disable and re-enable
            // it.
            pause.sShot = debug.sShot = sShot = Level.Child(level.cam.gameObject, "Slingshot");
            sShot.AddComponent<Slingshot>();
            pause.pauseSound = p.AddComponent<AudioSource>();
            debug.teleportPoint = Obj("Teleport", new Vector3(5, 1, 3));
            debug.playerController = level.player.GetComponent<CharacterController>();
            debug.health = Host.Prefab("Health");
            debug.ammo = Host.Prefab("Ammo");
            debug.bombObject = Host.Prefab("Bomb");
            debug.lavaObject = Host.Prefab("Lava");
            // The pause UI is hidden at start, as the pause key is what opens it.
            pauseUI.SetActive(false);
        });
    }

    void Running(bool on)
    {
        Assert.Equal(on ? 1f : 0f, Time.timeScale);
        // Pausing must stop time and disable player control, camera rotation, Z-lock and the
        // slingshot together; resuming must restore all four.
        Behaviour[] parts = { level.control, level.cam, level.player.GetComponent<Control_Zlock>(), sShot.GetComponent<Slingshot>() };
        Assert.All(parts, b => Assert.Equal(on, b.enabled));
    }

    [Fact]
    public void EscapePausesTheGameAndStartResumesIt()
    {
        // The gamepad is connected before the scene loads so Gamepad.current exists for the Start
        // button later.
        Host.ConnectGamepad();
        Menus();
        Key(Esc);
        Running(false);
        Assert.True(JALTAVEL_PauseMenu.gameIsPaused && pauseUI.activeSelf);
        Shows(F(pauseUI));
        Key(Gamepad.current.startButton);
        Running(true);
        Assert.False(JALTAVEL_PauseMenu.gameIsPaused || pauseUI.activeSelf);
    }

    [Fact]
    public void PauseSubmenusApplySensitivitiesTurnPagesAndQuit()
    {
        Menus();
        level.perspectives.SetSensitivity(2);
        level.cam.SetLookSense(3);
        Key(Esc);
        pause.Sound();
        Shows(soundUI);
        // Opening the sound page copies the current first- and third-person sensitivities into the
        // sliders, and leaving it writes the slider values back.
        Assert.Equal((2f, 3f), (first.value, third.value));
        first.value = 4;
        third.value = 5;
        pause.ExitSound();
        Shows(F(pauseUI));
        Assert.Equal((4f, 5f), (level.perspectives.GetSensitivity(), level.cam.GetLookSense()));
        pause.OpenControls();
        Shows(controlsUI);
        pause.ToggleControls();
        Assert.Equal((false, true), (page1.activeSelf, page2.activeSelf));
        pause.ToggleControls();
        Assert.Equal((true, false), (page1.activeSelf, page2.activeSelf));
        pause.CloseControls();
        Shows(F(pauseUI));
        pause.QuitGame();
        Host.Frame();
        Assert.Equal("UI_Element", Scene);
        // Quitting to the menu must also unfreeze time and clear the paused flag.
        Assert.False(Time.timeScale == 0f || JALTAVEL_PauseMenu.gameIsPaused);
    }

    [Fact]
    public void EachMenuKeyIsIgnoredWhileTheOtherMenuIsOpen()
    {
        Menus();
        // The first Tick opens the debug menu, so the Esc that follows must not pause. The second
        // Tick closes it, Esc then pauses, and the last Tick must not open the debug menu over the
        // pause menu.
        Key(Tick);
        Key(Esc);
        Assert.False(JALTAVEL_PauseMenu.gameIsPaused || pauseUI.activeSelf);
        Key(Tick);
        Key(Esc);
        Key(Tick);
        Assert.False(JALTAVEL_DebugMenu.gameIsDebugging || debugUI.activeSelf);
        Assert.True(JALTAVEL_PauseMenu.gameIsPaused);
    }

    /// <summary>
    /// Every debug action is reached by opening the menu with the backquote key, pressing the
    /// button and letting a frame run.
    /// </summary>
    void Debug(Action button)
    {
        Key(Tick);
        button();
        Host.Frame();
    }

    [Fact]
    public void BackquoteOpensDebugMenuWhoseDealDamageHurts()
    {
        Menus();
        Key(Tick);
        Running(false);
        Assert.True(JALTAVEL_DebugMenu.gameIsDebugging);
        Shows(debugUI);
        debug.DealDamage();
        Running(true);
        Assert.False(debugUI.activeSelf);
        // Running a debug action closes the menu and resumes play; DealDamage takes the player
        // from twelve hearts to eleven.
        Assert.Equal(11, level.entity.myStats.curHearts);
    }

    [Fact]
    public void DebugButtonsProtectKillTeleportAndSpawn()
    {
        Menus();
        Debug(debug.Invulnerable);
        Debug(debug.DealDamage);
        // The first Invulnerable press protects the player and the second removes protection, so
        // only the second DealDamage costs a heart.
        Assert.Equal(12, level.entity.myStats.curHearts);
        Debug(debug.Invulnerable);
        Debug(debug.DealDamage);
        Assert.Equal(11, level.entity.myStats.curHearts);
        Debug(debug.KillEnemies);
        // Killing enemies disables the two blocker components rather than removing them.
        Assert.Equal(2, Object.FindObjectsOfType<Enemy_Blocker>().Count(e => !e.enabled));
        Debug(debug.Teleport);
        Assert.Equal(new Vector3(5, 1, 3), level.player.transform.position);
        foreach (Action spawn in new Action[] { debug.HealthSpawn, debug.AmmoSpawn, debug.BombSpawn, debug.SpawnSomeLava }) Debug(spawn);
        // The player stands at (5, 1, 3) after the teleport. Pickups appear at (5, 2, 4), one unit
        // up and one ahead, and lava at (5, 1, 8), five units ahead.
        foreach (string name in new[] { "Health", "Ammo", "Bomb" }) Assert.Equal(new Vector3(5, 2, 4), At(name + "(Clone)"));
        Assert.Equal(new Vector3(5, 1, 8), At("Lava(Clone)"));
        Debug(debug.KillPlayer);
        Assert.True(level.gameOverUI.activeSelf);
    }

    [Fact]
    public void DebugCheckpointLoadRestoresTheSaveReloadStartsAfresh()
    {
        Menus();
        // Two frames at the checkpoint let it record the save before the player moves away.
        MovePlayer(level, new Vector3(10, 1, 0), 2);
        MovePlayer(level, new Vector3(-5, 1, 0));
        Debug(debug.CheckpointLoad);
        Host.Frame();
        Assert.Equal(new Vector3(10, 1, 0), level.player.transform.position);
        Debug(debug.ReloadLevel);
        Host.Frame();
        // A full reload rebuilds the Level, whose player starts at (0, 1, 0), so the checkpoint is
        // ignored.
        Assert.Equal(new Vector3(0, 1, 0), level.player.transform.position);
    }

    void Sounds()
    {
        GameObject s = Obj("Sound");
        settings = s.AddComponent<JALTAVEL_SoundSettings>();
        settings.audioMixer = mixer;
        (bg = settings.backgroundSlider = Level.Child(s, "BG").AddComponent<Slider>()).minValue = -80;
        (sfx = settings.soundEffectsSlider = Level.Child(s, "SFX").AddComponent<Slider>()).minValue = -80;
    }

    [Fact]
    public void SoundStoresMinusFiveFirstDrivesTheMixerAndLoadsLater()
    {
        Play("Options", Sounds);
        // With no stored preferences, loading the options stores -5 for both volumes and sets both
        // sliders to it.
        Assert.Equal((-5f, -5f), (bg.value, sfx.value));
        Assert.Equal((-5f, -5f), (PlayerPrefs.GetFloat("BackgroundPref"), PlayerPrefs.GetFloat("SoundEffectsPref")));
        bg.value = -20;
        sfx.value = -30;
        settings.SetVolume();
        settings.SetVolSFX();
        Assert.True(mixer.GetFloat("volume", out float v) && v == -20);
        Assert.True(mixer.GetFloat("SFXvolume", out v) && v == -30);
        Host.Focus(false);
        settings.SaveSFXSettings();
        bg.value = -40;
        // The -40 set after the save is not what the reload shows, so only values saved while
        // focus was lost survive.
        Host.Focus(true);
        Load("Options");
        Assert.Equal((-20f, -30f), (bg.value, sfx.value));
    }

    [Fact]
    public void DeathShowsGameOverRetryAndMainMenuLoadByIndex()
    {
        Menus();
        level.entity.myStats.curHearts = 1;
        // With one heart left, two frames standing in the lava at (0, 1, -8) kill the player and
        // show the game-over UI.
        MovePlayer(level, new Vector3(0, 1, -8), 2);
        Assert.True(level.gameOverUI.activeSelf);
        Level dead = level;
        Object.FindObjectOfType<GameOverScreen>().Retry();
        Assert.False(dead.gameOverUI.activeSelf);
        Host.Frame();
        // Retry reloads the scene, and its build action assigns a new Level to the field, so the
        // old instance no longer matches.
        Assert.NotSame(dead, level);
        Assert.Equal("Level", Scene);
        Object.FindObjectOfType<GameOverScreen>().MainMenu();
        Host.Frame();
        Assert.Equal("UI_Element", Scene);
    }
}
