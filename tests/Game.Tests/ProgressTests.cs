/*
 * Checks level progression by building each scene in code through Play, then moving the player or
 * advancing frames and asserting on the result. The areas covered are checkpoints, scene exits,
 * objective huts, pop-ups, hidden pickups, keys and coins. Start creates the Level handle before
 * any extra setup runs, so setup lambdas can already use level.gm and level.player. Huts builds on
 * Start and leaves the huts and the arrow in fields that later assertions read. Many checks read
 * static GameMaster fields such as savedPlayerPos, savedScene, ammoSeeds and isNextLevel, so they
 * observe state that outlives a scene load.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Reassigned whenever a scene setup creates a new Level, as the "Next" registration in the
    /// exit check does, so after a load it refers to the new scene's objects.
    /// </summary>
    Level level;
    HUDTrigger[] huts;
    ArrowRotate arrow;

    /// <summary>
    /// more runs only after level is assigned and inside the scene setup, which lets callers wire
    /// objects into level.gm before the scene starts running.
    /// </summary>
    void Start(Action more = null) => Play("Level", () => { level = new Level(); more?.Invoke(); });

    /// <summary>
    /// Places a named object, gives it a size-2 box through Box and adds T to the object that box
    /// sits on; the component is returned so callers can fill its fields.
    /// </summary>
    static T Trigger<T>(string name, Vector3 at) where T : Component => Box(Obj(name, at), 2f).gameObject.AddComponent<T>();

    /// <summary>
    /// Every foe sits at (0,1,40), far from each point the player is moved to in these checks, so
    /// only Damaged removes them.
    /// </summary>
    static Enemy_Blocker Foe(string name) => Obj(name, new Vector3(0, 1, 40)).AddComponent<Enemy_Blocker>();

    /// <summary>
    /// Compares two unit vectors; a gap under 0.01 between the forward vector and the direction to
    /// the target means they agree to within roughly half a degree.
    /// </summary>
    static bool Faces(Component who, Component what) =>
        Vector3.Distance(who.transform.forward, (what.transform.position - who.transform.position).normalized) < 0.01f;

    static string Scene() => SceneManager.GetActiveScene().name;

    // Huts at x = 10, 20, ... under one parent: ghost first, marker shown on the first hut only.
    void Huts(int count, Action<HUDTrigger[]> set = null) => Start(() =>
    {
        arrow = Obj("Arrow").AddComponent<ArrowRotate>();
        Transform parent = Obj("Huts").transform;
        huts = new HUDTrigger[count];
        for (int i = 0; i < count; i++)
        {
            // Hut i sits at x = 10*(i+1), so three huts land at x 10, 20 and 30, all at height 1.
            GameObject hut = Obj("Hut" + i, new Vector3(10 * (i + 1), 1, 0), parent);
            Level.Child(hut, "Ghost");
            // Only hut 0 starts with its marker on; the hut checks expect completing a hut to hand
            // this marker to the next one.
            hut.AddComponent<SpriteRenderer>().enabled = i == 0;
            hut.AddComponent<AudioSource>();
            Box(hut, 2f);
            huts[i] = hut.AddComponent<HUDTrigger>();
            huts[i].ObjString = "Objective " + i;
            huts[i].Complete = Color.green;
            huts[i].Neutral = Color.white;
        }
        // set runs after all huts exist, so it can move a hut or mark the last one as the level
        // end.
        set?.Invoke(huts);
    });

    void Enter(HUDTrigger hut) => MovePlayer(level, hut.transform.position, 2);

    [Fact]
    public void ACheckpointKeepsTheDefeatsAndLocksBeforeItThroughAReload()
    {
        Enemy_Blocker[] foes = null;
        Locked[] locks = null;
        Huts(1, hut =>
        {
            // An objective hut built after the player runs StartGM after the player's Start.
            hut[0].transform.position = new Vector3(0, 1, -30);
            foes = new[] { Foe("Foe0"), Foe("Foe1") };
            locks = new[] { Trigger<Locked>("Lock0", new Vector3(-10, 1, 0)), Trigger<Locked>("Lock1", new Vector3(0, 1, 10)) };
            locks[0].keyDisplay = locks[1].keyDisplay = Obj("KeyDisplay");
            level.gm.enemies = foes;
            level.gm.Locks = locks;
            Trigger<Checkpoint>("Checkpoint", new Vector3(10, 1, 0));
        });
        // Damaged(8) is expected to remove a foe; foes[1] falls before the checkpoint at (10,1,0)
        // is touched and foes[0] only after, which is why the reload brings back only foes[0].
        foes[1].Damaged(8);
        // Lock1 at (0,1,10) turns off when touched before the checkpoint; Lock0 at (-10,1,0) is
        // never visited, so it must still be active after the reload.
        MovePlayer(level, new Vector3(0, 1, 10));
        Assert.False(locks[1].gameObject.activeSelf);
        MovePlayer(level, new Vector3(10, 1, 0));
        foes[0].Damaged(8);

        // Two frames let the reload settle; the second LoadCheckpoint at the end shows the saved
        // defeats and locks hold across repeated reloads, not just one.
        level.gm.LoadCheckpoint();
        Host.Frame(2);

        Assert.Equal(new Vector3(10, 1, 0), level.player.transform.position);
        Assert.True(foes[1] == null);
        Assert.True(foes[0] != null && foes[0].enabled);
        Assert.False(locks[1].gameObject.activeSelf);
        Assert.True(locks[0].gameObject.activeSelf);

        level.gm.LoadCheckpoint();
        Host.Frame(2);
        Assert.True(foes[1] == null);
        Assert.False(locks[1].gameObject.activeSelf);
    }

    [Fact]
    public void OnlyACheckpointMarkedDontDestroyStaysAndSavesAgain()
    {
        Checkpoint once = null, again = null;
        Start(() =>
        {
            once = Trigger<Checkpoint>("Once", new Vector3(10, 1, 0));
            again = Trigger<Checkpoint>("Again", new Vector3(-10, 1, 0));
            again.gameObject.AddComponent<DontDestroy>();
        });
        // DidReset stays false until a checkpoint is touched; touching "Once" must both destroy it
        // and flip DidReset.
        Assert.False(level.gm.DidReset());
        MovePlayer(level, new Vector3(10, 1, 0));
        Assert.True(once == null);
        Assert.True(level.gm.DidReset());

        // "Again" carries DontDestroy, so visiting it, stepping away, setting ammo to 5 and
        // revisiting checks that it survives and saves again, writing 5 and (-10,1,0) into the
        // static fields.
        MovePlayer(level, new Vector3(-10, 1, 0));
        MovePlayer(level, Vector3.zero);
        level.inv.SetAmmo(5);
        MovePlayer(level, new Vector3(-10, 1, 0));
        Assert.True(again != null);
        Assert.Equal(5, GameMaster.ammoSeeds);
        Assert.Equal(new Vector3(-10, 1, 0), GameMaster.savedPlayerPos);
    }

    [Fact]
    public void ALevelExitSavesAndLoadsTheNamedSceneWhoseStartRecordsTheNewLevel()
    {
        Start(() => Trigger<LoadLevel>("Exit", new Vector3(10, 1, 0)).loadThis = "Next");
        // The setup given here reassigns level, so level.gm after the load belongs to the new
        // scene.
        Host.AddScene("Next", () => level = new Level());
        MovePlayer(level, new Vector3(10, 1, 0));
        Assert.Equal("Next", Scene());
        Assert.Equal("Level", GameMaster.savedScene);
        Assert.True(GameMaster.isSaved && GameMaster.isNextLevel);
        // Straight after the load no frame has run in "Next", so savedScene still names "Level";
        // one frame later the new scene has cleared isNextLevel, recorded "Next" and reports
        // DidReset.
        Assert.False(level.gm.DidReset());

        Host.Frame();
        Assert.False(GameMaster.isNextLevel);
        Assert.Equal("Next", GameMaster.savedScene);
        Assert.True(level.gm.DidReset());
    }

    [Theory]
    [InlineData(typeof(NextLevelTrigger), "Level2")]
    [InlineData(typeof(BombWallABL), "BombWall")]
    [InlineData(typeof(ClimbableABL), "Climbable")]
    [InlineData(typeof(LeaveABL), "MetricsScene")]
    [InlineData(typeof(RangedDuelABL), "RangedDuel")]
    public void EachExitLoadsItsSceneForThePlayerOnly(Type exit, string scene)
    {
        // Each exit type from the data rows is added to a size-2 box at (10,1,0).
        Start(() => Box(Obj("Exit", new Vector3(10, 1, 0)), 2f).gameObject.AddComponent(exit));
        Host.AddScene(scene);
        // The crate overlaps the exit with a size-1 box built with false; the frame after it must
        // leave the scene at "Level", so only the player starts a load.
        Box(Obj("Crate", new Vector3(10, 1, 0)), 1f, false);
        Host.Frame();
        Assert.Equal("Level", Scene());
        MovePlayer(level, new Vector3(10, 1, 0));
        Assert.Equal(scene, Scene());
        Assert.True(GameMaster.isNextLevel);
        // savedPlayerPos must hold the exit point the player was moved to.
        Assert.Equal(new Vector3(10, 1, 0), GameMaster.savedPlayerPos);
    }

    [Fact]
    public void CompletingAHutMovesTheArrowAndMarkerAndShowsItsObjectiveAfterASecond()
    {
        Huts(2);
        // Before any hut is done the arrow points at hut 0.
        Assert.True(Faces(arrow, huts[0]));
        Enter(huts[0]);
        Assert.True(huts[0].GetActivated());
        Assert.True(Faces(arrow, huts[1]));
        Assert.False(huts[0].GetComponent<SpriteRenderer>().enabled);
        Assert.True(huts[1].GetComponent<SpriteRenderer>().enabled);
        // The label takes hut 0's Complete colour at once, and the player position is saved at the
        // hut.
        Assert.Equal(Color.green, level.objective.color);
        Assert.Equal(huts[0].transform.position, GameMaster.savedPlayerPos);

        // At 0.9 s the text is still " " and by 1.1 s it shows hut 0's ObjString in its Neutral
        // colour, so the delay falls between those times.
        Host.Run(0.9f);
        Assert.Equal(" ", level.objective.text);
        Host.Run(0.2f);
        Assert.Equal("Objective 0", level.objective.text);
        Assert.Equal(Color.white, level.objective.color);
    }

    [Fact]
    public void AHutCountsOnceThePlayerLandsAndMarksEarlierOnesDoneAndAnEndLevelHutLoadsTheNextLevel()
    {
        // h[2] becomes the last hut, an end hut that loads "Next".
        Huts(3, h => { Host.Set(h[2], "EndLevel", true); Host.Set(h[2], "NextLevel", "Next"); });
        Host.AddScene("Next");
        // The player starts 4 units above hut 1, and the hut must not count while the player is
        // still in the air.
        MovePlayer(level, huts[1].transform.position + Vector3.up * 4, 15);
        Assert.False(huts[1].GetActivated());
        // After ten frames the player has landed and both huts 0 and 1 count, so reaching a later
        // hut also marks the earlier ones done; hut 2's marker then shows.
        Host.Frame(10);
        Assert.True(huts[0].GetActivated() && huts[1].GetActivated());
        Assert.True(huts[2].GetComponent<SpriteRenderer>().enabled);

        Enter(huts[2]);
        Assert.Equal("Next", Scene());
        Assert.True(GameMaster.isNextLevel);
    }

    [Fact]
    public void APopUpHutPausesUntilResumeAndAnEndLevelOneLoadsTheNextLevelOnResume()
    {
        Huts(2, h =>
        {
            Host.Set(h[0], "PopUpText", true);
            Host.Set(h[0], "TopString", "Well done");
            Host.Set(h[1], "PopUpText", true);
            Host.Set(h[1], "EndLevel", true);
            Host.Set(h[1], "NextLevel", "Next");
        });
        Host.AddScene("Next");
        // The resume button's HUDTrigger; calling Resume on it stands in for pressing the button.
        HUDTrigger resume = level.resume.GetComponent<HUDTrigger>();
        // A pop-up hut sets timeScale to 0, shows its TopString, turns off player control and
        // camera, and selects the resume button in the EventSystem.
        Enter(huts[0]);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(level.popup.activeSelf);
        Assert.Equal("Well done", level.top.text);
        Assert.False(level.control.enabled || level.cam.enabled);
        Assert.Same(level.resume, EventSystem.current.currentSelectedGameObject);

        resume.Resume();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(level.popup.activeSelf);
        Assert.True(level.control.enabled && level.cam.enabled);

        // For an end hut with a pop-up the button reads "Next Level", and the scene changes only
        // after Resume and one frame, with time running again.
        Enter(huts[1]);
        Assert.Equal("Next Level", level.buttonLabel.text);
        Assert.Equal("Level", Scene());
        resume.Resume();
        Host.Frame();
        Assert.Equal("Next", Scene());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void DefeatAndHitHutsCompleteWhenTheirEnemiesAreGoneOrHitAndTheLastHidesTheArrow()
    {
        Enemy_Blocker guard = null, dummy = null;
        Huts(3, h =>
        {
            guard = Foe("Guard");
            dummy = Foe("Dummy");
            Host.Set(h[0], "DefeatEnemies", true);
            // Hut 0 waits for its defeatFirst list to be gone, while hut 1's hitFirstOVERRIDE
            // completes it on a single hit of 1.
            h[0].defeatFirst = new Entity_Enemy[] { guard };
            Host.Set(h[1], "hitFirstOVERRIDE", dummy);
        });
        // Reaching hut 0 alone does not complete it while the guard still stands.
        Enter(huts[0]);
        Assert.False(huts[0].GetActivated());
        guard.Damaged(8);
        Host.Frame();
        Assert.True(huts[0].GetActivated());
        Assert.False(huts[1].GetActivated());
        dummy.Damaged(1);
        Host.Frame();
        Assert.True(huts[1].GetActivated());
        Assert.True(Faces(arrow, huts[2]));
        Enter(huts[2]);
        // Entering the final hut turns the arrow off.
        Assert.False(arrow.gameObject.activeSelf);
    }

    [Fact]
    public void AnAirshipHutEndsTheLevelWhenTheAirshipSendsEndLevel()
    {
        Animator ship = null;
        Rotator visual = null;
        Huts(1, h =>
        {
            ship = Obj("Airship", new Vector3(0, 20, 0)).AddComponent<Animator>();
            ship.gameObject.AddComponent<AirshipPassthrough>();
            // The "Visual" child's Rotator is expected to turn with the camera toward the ship
            // once the hut is entered.
            visual = Level.Child(h[0].gameObject, "Visual").AddComponent<Rotator>();
            Host.Set(h[0], "SummonAirship", true);
            Host.Set(h[0], "AnimToPlay", "FlyIn");
            Host.Set(h[0], "NextLevel", "Next");
        });
        Host.AddScene("Next");
        Enter(huts[0]);
        Host.Frame();
        Assert.True(ship.GetCurrentAnimatorStateInfo(0).IsName("FlyIn"));
        Assert.False(level.control.enabled || level.cam.enabled);
        Assert.True(Faces(level.cam, ship) && Faces(visual, ship));
        // The level does not end on entering; the scene stays "Level" until the ship reports the
        // end.
        Assert.Equal("Level", Scene());

        // SendMessage calls EndLevel on each component of the ship object that has it, which
        // includes the AirshipPassthrough added above.
        ship.gameObject.SendMessage("EndLevel");
        Host.Frame();
        Assert.Equal("Next", Scene());
        Assert.True(GameMaster.isNextLevel);
    }

    [Fact]
    public void AHiddenPickupIsRecordedPausesBehindItsPopUpAndShowsInTheMenu()
    {
        Start(() =>
        {
            HiddenPickup pickup = Trigger<HiddenPickup>("Pickup", new Vector3(10, 1, 0));
            // id 3 is the slot GetBool(3) checks, and it matches buttons[3] in the menu.
            pickup.id = 3;
            Host.Set(pickup, "PopUpText", true);
            Host.Set(pickup, "TopString", "Old map");
            Host.Set(pickup, "BotString", "A torn page");
        });
        MovePlayer(level, new Vector3(10, 1, 0));
        Assert.True(level.gm.GetBool(3));
        Assert.Equal("Old map", level.top.text);
        Assert.Equal("A torn page", level.bottom.text);
        Assert.Equal("Resume Game", level.buttonLabel.text);
        Assert.True(level.popup.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(level.control.enabled || level.cam.enabled);
        // Collecting the pickup also destroys it.
        Assert.True(UnityEngine.Object.FindObjectOfType<HiddenPickup>() == null);

        level.resume.GetComponent<HUDTrigger>().Resume();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(level.control.enabled && level.cam.enabled);

        MenuButtons menu = null;
        GameObject[] buttons = null;
        // A fresh "Menu" scene with its own tagged GameMaster; since buttons[3] turns on and
        // buttons[0] stays off, the pickup record set in the level must still be there.
        Play("Menu", () =>
        {
            new GameObject("GM") { tag = "GM" }.AddComponent<GameMaster>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            menu = Obj("Menu").AddComponent<MenuButtons>();
            menu.mainMenuUI = Obj("Main");
            menu.collectibleMenuUI = Obj("Collectibles");
            menu.collectibleButtons = buttons = new[] { Obj("Lore0"), Obj("Lore1"), Obj("Lore2"), Obj("Lore3") };
        });
        menu.Collectibles();
        Assert.True(buttons[3].activeSelf);
        Assert.False(buttons[0].activeSelf);
    }

    [Fact]
    public void AKeyShowsItsDisplayAndCoinsGoWhenTouchedUntilTheTeleporterOpens()
    {
        KeyObject key = null;
        Coin[] coins = null;
        GameObject teleporter = null, hint = null;
        Start(() =>
        {
            key = Trigger<KeyObject>("Key", new Vector3(10, 1, 0));
            key.gameObject.AddComponent<AudioSource>();
            key.rend = key.gameObject.AddComponent<MeshRenderer>();
            key.keyDisplay = Obj("KeyDisplay");
            coins = new[] { Trigger<Coin>("Coin0", new Vector3(-10, 1, 0)), Trigger<Coin>("Coin1", new Vector3(0, 1, -10)), Trigger<Coin>("Coin2", new Vector3(0, 1, -20)) };
            CollectCoins all = Obj("Coins").AddComponent<CollectCoins>();
            all.colCoins = coins;
            (all.teleporter = teleporter = Obj("Teleporter")).SetActive(false);
            all.sText = Obj("Sign").AddComponent<ShowText>();
            all.sText.text = hint = Obj("Hint");
            Box(Obj("Crate", new Vector3(0, 1, -20)), 1f, false);
        });
        // The key display stays hidden until the key is touched; touching hides the key's
        // renderer, and the key object goes between 0.9 s and 1.1 s later.
        Assert.False(key.keyDisplay.activeSelf);
        MovePlayer(level, new Vector3(10, 1, 0));
        Assert.False(key.rend.enabled);
        Assert.True(key.keyDisplay.activeSelf);
        Host.Run(0.9f);
        Assert.True(key != null);
        Host.Run(0.2f);
        Assert.True(key == null);

        // Coin0 goes when the player touches it; a Bomb prefab copy placed on Coin1 removes it,
        // while the crate sitting on Coin2 does not.
        MovePlayer(level, new Vector3(-10, 1, 0));
        UnityEngine.Object.Instantiate(Box(Host.Prefab("Bomb"), 1f, false).gameObject.AddComponent<Rigidbody>(), coins[1].transform.position, Quaternion.identity);
        Host.Frame(2);
        Assert.True(coins[0] == null && coins[1] == null && coins[2] != null);
        Assert.False(teleporter.activeSelf);

        // A Seed_Bullet copy on the last coin clears all three, which must activate the teleporter
        // and hide the sign's hint object.
        UnityEngine.Object.Instantiate(Box(Host.Prefab("Seed_Bullet"), 1f, false).gameObject.AddComponent<Rigidbody>(), coins[2].transform.position, Quaternion.identity);
        Host.Frame(2);
        Assert.True(teleporter.activeSelf);
        Assert.False(hint.activeSelf);
    }
}
