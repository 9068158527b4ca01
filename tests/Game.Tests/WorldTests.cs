/*
 * Tests the world's mechanics in a scene named World: targets, rooms, platforms, hazards,
 * teleporters, pole triggers, camera and movement input, and small helpers that face or follow
 * things. Each Fact builds its objects inside World's setup callback. It then drives time and
 * input through Host and checks positions within 0.01 using Near, as well as material colours,
 * animator flags and hearts. Trigger gives every object a trigger box, an AudioSource and a
 * MeshRenderer, so the components under test find the parts they fetch.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Assigned in World's callback before build runs, so build itself may use level.
    /// </summary>
    Level level;
    Vector3 PlayerAt => level.player.transform.position;
    int Hearts => level.entity.myStats.curHearts;

    /// <summary>
    /// build is invoked directly, so passing null throws a NullReferenceException inside the
    /// callback.
    /// </summary>
    void World(System.Action build) => Play("World", () => { level = new Level(); build(); });

    static T Trigger<T>(string name, Vector3 at, float size = 1f) where T : Component
    {
        GameObject g = Obj(name, at);
        Box(g, size);
        g.AddComponent<AudioSource>();
        g.AddComponent<MeshRenderer>();
        return g.AddComponent<T>();
    }

    /// <summary>
    /// y defaults to 1 and z to 0, so At(10) is (10, 1, 0).
    /// </summary>
    static Vector3 At(float x, float y = 1, float z = 0) => new Vector3(x, y, z);

    static GameObject Hidden(string name)
    {
        GameObject g = Obj(name);
        g.SetActive(false);
        return g;
    }

    // A clone of a prefab (a seed, a bomb, a stone) arriving at the target.
    static void Hit(Component target, string prefab = "Seed_Bullet")
    {
        // Only the seed clone gets Slingshot_Seed; the tests expect some targets to react to a
        // stone and others only to a seed.
        GameObject p = Host.Prefab(prefab);
        p.AddComponent<Rigidbody>();
        Box(p, 0.2f);
        if (prefab == "Seed_Bullet") p.AddComponent<Slingshot_Seed>();
        Object.Instantiate(p, target.transform.position, Quaternion.identity);
    }

    static Color ColorOf(Component c) => c.GetComponent<Renderer>().material.color;

    /// <summary>
    /// The failure message shows both vectors, because the assertion itself only reports true or
    /// false.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);

    /// <summary>
    /// A 2-size trigger with a Rigidbody whose start and end transforms are set by field name;
    /// renaming those fields breaks this helper.
    /// </summary>
    static T Platform<T>(Vector3 start, Vector3 end) where T : Component
    {
        T p = Trigger<T>("Platform", start, 2f);
        p.gameObject.AddComponent<Rigidbody>();
        Host.Set(p, "startPoint", Obj("Start", start).transform);
        Host.Set(p, "endPoint", Obj("End", end).transform);
        return p;
    }

    /// <summary>
    /// normal is grey, and the freeze test expects the platform to return to grey once the freeze
    /// ends.
    /// </summary>
    static FreezePlatforms Freezer(Component platform)
    {
        FreezePlatforms f = platform.gameObject.AddComponent<FreezePlatforms>();
        f.trigger = platform.GetComponent<BoxCollider>();
        f.rb = platform.GetComponent<Rigidbody>();
        f.audioS = platform.GetComponent<AudioSource>();
        f.mr = platform.GetComponent<MeshRenderer>();
        f.hitSound = new AudioClip();
        f.normal = new Material { color = Color.grey };
        return f;
    }

    /// <summary>
    /// The hut is placed under a "Huts" parent with Ghost and Marker children; the platform test
    /// uses it as the objective activated next.
    /// </summary>
    static HUDTrigger Hut()
    {
        GameObject hut = Obj("Hut", default, Obj("Huts").transform);
        Obj("Ghost", default, hut.transform);
        Obj("Marker", default, hut.transform).AddComponent<SpriteRenderer>();
        hut.AddComponent<AudioSource>();
        return hut.AddComponent<HUDTrigger>();
    }

    [Fact]
    public void ASeedTurnsTheBarDoorTargetGreenAndOpensTheDoor()
    {
        LockedBarDoorTarget target = null;
        World(() =>
        {
            GameObject door = Obj("BarDoor", At(0, 1, 10));
            door.AddComponent<Animator>();
            target = Trigger<LockedBarDoorTarget>("Target", At(0, 3, 10));
            target.transform.parent = door.transform;
            // The door's collider starts disabled, and a seed hit is expected to enable it.
            target.doorCol = Box(door, 2f, false);
            target.doorCol.enabled = false;
            target.lookThis = door.AddComponent<LookAtThis>();
        });
        Hit(target);
        Host.Frame();

        Assert.Equal(Color.green, ColorOf(target));
        Assert.True(target.GetComponentInParent<Animator>().GetBool("targetHit"));
        Assert.True(target.doorCol.enabled);
        // After the hit the level camera is expected disabled, with the target's look pointing at
        // the door.
        Assert.False(level.cam.enabled);
    }

    [Fact]
    public void TargetsRevealWhatTheyGuard()
    {
        Target target = null;
        ShootToSpawn spawner = null;
        BombBowl bowl = null;
        TargetDoorOpenMe gate = null;
        World(() =>
        {
            target = Trigger<Target>("Target", At(-5, 3, 10));
            target.sceneTrigger = Hidden("SceneTrigger");
            spawner = Trigger<ShootToSpawn>("Spawner", At(5, 3, 10));
            spawner.keyObject = Obj("Key");
            (spawner.spawnEffect = Obj("Effect")).AddComponent<Animator>();
            spawner.look = spawner.gameObject.AddComponent<LookAtThis>();
            spawner.hitEffect = new AudioClip();
            bowl = Trigger<BombBowl>("Bowl", At(10, 3, 10));
            bowl.sceneTrigger = Hidden("BowlTrigger");
            gate = Trigger<TargetDoorOpenMe>("Gate", At(20), 2f);
            gate.gameObject.AddComponent<Animator>();
        });
        // A stone is enough for the plain target but must leave the spawner's key hidden; the
        // spawner reacts only to a seed.
        Hit(target, "Stone");
        Hit(spawner, "Stone");
        Host.Frame();
        Assert.Equal(Color.green, ColorOf(target));
        Assert.True(target.sceneTrigger.activeSelf);
        Assert.False(spawner.keyObject.activeSelf);

        Hit(spawner);
        Hit(bowl, "Bomb");
        // Moving the player also runs the frames in which the seed and bomb hits are handled,
        // before the asserts that follow.
        MovePlayer(level, gate.transform.position);
        Assert.Equal(Color.green, ColorOf(spawner));
        Assert.True(spawner.keyObject.activeSelf);
        Assert.True(spawner.spawnEffect.GetComponent<Animator>().GetBool("isActivated"));
        Assert.True(bowl.sceneTrigger.activeSelf);
        Assert.True(gate.GetComponent<Animator>().GetBool("isOpen"));
    }

    [Fact]
    public void RoomsSwitchOnlyOnceAllTheirTaggedTargetsAreGreen()
    {
        NormalTarget[] room = new NormalTarget[2], flailer = new NormalTarget[2];
        GameObject door = null, wall = null;
        AudioClip good = new AudioClip();
        World(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                (room[i] = Trigger<NormalTarget>("RoomTarget", At(i * 3, 3, 10))).tag = "Room4Targets";
                (flailer[i] = Trigger<NormalTarget>("FlailerTarget", At(i * 3, 3, 20))).tag = "FlailerTargets";
            }
            Obj("Room").AddComponent<Room4Door>().mainObject = door = Hidden("Door");
            Obj("FlailerRoom").AddComponent<FlailerTargetRoom>().mainObject = wall = Obj("Wall");
            GoodSound sound = Obj("Good").AddComponent<GoodSound>();
            sound.goodSound = good;
            // The good sound is tied to the second room target, and it must play exactly once
            // after both are hit.
            sound.DBTarget = room[1].gameObject;
        });
        Hit(room[0]);
        Hit(flailer[0]);
        Host.Frame();
        // One of two tagged targets green changes nothing: the door stays hidden and the wall
        // shown.
        Assert.False(door.activeSelf);
        Assert.True(wall.activeSelf);

        Hit(room[1]);
        Hit(flailer[1]);
        Host.Frame(5);
        Assert.True(door.activeSelf);
        Assert.False(wall.activeSelf);
        Assert.Single(Host.SoundsPlayed, c => c == good);
    }

    [Fact]
    public void APlatformStartsOnceItsEnemiesAreGoneAndASeedFreezesIt()
    {
        Vector3 start = At(0, 3, 20), end = At(0, 8, 20);
        MovingPlatform platform = null;
        PlatformBTrigger trigger = null;
        World(() =>
        {
            platform = Platform<MovingPlatform>(start, end);
            trigger = Obj("PlatformB").AddComponent<PlatformBTrigger>();
            trigger.gameObject.AddComponent<AudioSource>();
            trigger.actionComplete = new AudioClip();
            trigger.platform = platform;
            trigger.enemy = new[] { Obj("Enemy"), Obj("Enemy") };
            trigger.look = platform.gameObject.AddComponent<LookAtThis>();
            trigger.frozen = Freezer(platform);
            trigger.objectScript = Obj("Objective").AddComponent<ObjectiveObject>();
            trigger.objectScript.followingObjective = Hut();
        });
        Host.Run(1f);
        // While its enemies exist, the platform stays at its start point.
        Near(start, platform.transform.position);

        foreach (GameObject enemy in trigger.enemy) Object.Destroy(enemy);
        Host.Run(1.5f);
        // Lerp clamps its parameter to 0..1, so whenever cos(t * 0.5) is negative the expected
        // position is simply the start.
        Near(Vector3.Lerp(start, end, Mathf.Cos(Time.time * 0.5f)), platform.transform.position);
        Assert.False(level.cam.enabled);
        // Starting the platform is expected to disable the camera and activate the following
        // objective.
        Assert.True(trigger.objectScript.followingObjective.GetActivated());

        Hit(platform);
        Host.Frame();
        Vector3 held = platform.transform.position;
        Assert.Equal(Color.cyan, ColorOf(platform));
        Host.Run(3.9f);
        // A seed turns the platform cyan and holds it still for 3.9 s; by 4.1 s it follows the
        // formula again and is grey.
        Near(held, platform.transform.position);
        Host.Run(0.2f);
        Near(Vector3.Lerp(start, end, Mathf.Cos(Time.time * 0.5f)), platform.transform.position);
        Assert.Equal(Color.grey, ColorOf(platform));
    }

    [Fact]
    public void PlatformsFollowTheirFormulasAndCarryThePlayer()
    {
        MovingPlatform moving = null;
        Platformer platformer = null;
        World(() =>
        {
            moving = Platform<MovingPlatform>(At(3, 0.5f), At(0, 0.5f));
            platformer = Platform<Platformer>(At(0, 3, 20), At(4, 3, 20));
            platformer.travelTime = 4f;
            Trigger<PlatformParenting>("Parenting", At(0, 1, 10));
        });
        Host.Run(0.98f);
        // cos(1.5) is about 0.0707, so the moving platform is expected near x = 2.79. The
        // platformer, with travelTime 4, is expected halfway at (2, 3, 20).
        Near(new Vector3(3 - 3 * Mathf.Cos(1.5f), 0.5f, 0), moving.transform.position);
        Near(At(2, 3, 20), platformer.transform.position);
        // The player is expected to stand 0.5 above the moving platform.
        Near(moving.transform.position + At(0, 0.5f), PlayerAt);

        MovePlayer(level, At(0, 1, 10));
        Vector3 from = platformer.transform.position;
        Host.Run(1f);
        Assert.Equal(platformer.transform, level.player.transform.parent);
        // After the parenting trigger, the player is expected to be a child of the platformer and
        // shifted by exactly the platformer's own movement.
        Near(At(0, 1, 10) + platformer.transform.position - from, PlayerAt);
    }

    [Fact]
    public void HazardsTakeHeartsAtASteadyPaceWhileThePlayerStaysIn()
    {
        World(() =>
        {
            Trigger<Lava>("Lava", At(10), 3f);
            Trigger<DamageArch>("Arch", At(20), 3f);
        });
        MovePlayer(level, At(10));
        Host.Run(2.5f);
        // 2.5 s in the lava costs 3 hearts, 12 to 9.
        Assert.Equal(9, Hearts);
        MovePlayer(level, Vector3.up, 100);
        // Outside the hazards no hearts are lost.
        Assert.Equal(9, Hearts);
        MovePlayer(level, At(20), 75);
        // 75 steps inside the arch cost 4 more hearts, 9 to 5.
        Assert.Equal(5, Hearts);
    }

    [Fact]
    public void FlamesBurnThreeSecondsAndRestOneWithTheirCollider()
    {
        FlameWall wall = null;
        World(() =>
        {
            wall = Trigger<FlameWall>("Flames", Vector3.up, 2f);
            wall.gameObject.AddComponent<FlameDamage>();
            wall.spitterOne = wall.spitterTwo = wall.spitterThree = Obj("Spitters").AddComponent<ParticleSystem>();
        });
        BoxCollider fire = wall.GetComponent<BoxCollider>();
        Host.Run(2.9f);
        // At 2.9 s the flames are still on.
        Assert.True(fire.enabled);
        int hearts = Hearts;

        Host.Run(1f);
        Assert.False(fire.enabled);
        Assert.False(wall.spitterThree.isPlaying);
        // By 3.9 s the collider and spitters are off and no heart was lost. By 4.1 s they are back
        // on and one heart is lost.
        Assert.Equal(hearts, Hearts);
        Host.Run(0.2f);
        Assert.True(fire.enabled);
        Assert.True(wall.spitterThree.isPlaying);
        Assert.Equal(hearts - 1, Hearts);
    }

    [Fact]
    public void RespawnHurtsAndTheCrusherKillsOnlyAGroundedPlayer()
    {
        RespawnTrigger respawn = null;
        GameObject crusher = null, head = null;
        World(() =>
        {
            head = Obj("Head", At(0, 2), level.player.transform);
            head.AddComponent<SerialCrusherSensor>();
            Box(head, 0.5f);
            crusher = Trigger<SerialCrusher>("Crusher", At(0, 10, 30)).gameObject;
            respawn = Trigger<RespawnTrigger>("Pit", At(10), 2f);
            respawn.teleportPoint = Obj("Point", At(20));
            respawn.playerController = level.player.GetComponent<CharacterController>();
        });
        MovePlayer(level, At(10), 2);
        Near(At(20), PlayerAt);
        // Falling into the pit teleports the player to (20, 1, 0) for one heart and re-enables the
        // CharacterController.
        Assert.Equal(11, Hearts);
        Assert.True(respawn.playerController.enabled);

        MovePlayer(level, At(20, 5));
        crusher.transform.position = head.transform.position;
        Host.Frame();
        // A crusher touching the head while the player is airborne at y = 5 does nothing.
        Assert.Equal(11, Hearts);
        crusher.transform.position = At(0, 10, 30);
        Host.Run(1f);
        crusher.transform.position = head.transform.position;
        Host.Frame();
        // After a second to land, the same contact sets hearts to 0, shows the game-over UI and
        // disables control.
        Assert.Equal(0, Hearts);
        Assert.True(level.gameOverUI.activeSelf);
        Assert.False(level.control.enabled);
    }

    [Fact]
    public void TeleportersMoveThePlayerAndPoleTriggersClearEachOther()
    {
        MazeTeleporter wrong = null, right = null;
        PoleForward forward = null;
        PoleBackward backward = null;
        World(() =>
        {
            (wrong = Trigger<MazeTeleporter>("Wrong", At(10))).teleportLocation = Obj("Back", At(30));
            (right = Trigger<MazeTeleporter>("Right", At(20))).teleportLocation = Obj("On", At(40));
            right.gameObject.AddComponent<Correct>();
            forward = Trigger<PoleForward>("Forward", At(50), 2f);
            backward = Trigger<PoleBackward>("Backward", At(51.5f), 2f);
            forward.backward = backward;
            backward.forward = forward;
        });
        MovePlayer(level, wrong.transform.position);
        Near(At(30), PlayerAt);
        // The wrong teleporter moves the player silently; the one with Correct moves them and
        // plays its audio.
        Assert.False(wrong.GetComponent<AudioSource>().isPlaying);
        MovePlayer(level, right.transform.position);
        Near(At(40), PlayerAt);
        Assert.True(right.GetComponent<AudioSource>().isPlaying);

        MovePlayer(level, At(49));
        Assert.True(forward.inForwardTrigger);
        MovePlayer(level, At(50.2f));
        Assert.True(backward.inBackwardTrigger);
        // The pole triggers at 50 and 51.5 overlap; entering the backward one must clear the
        // forward flag.
        Assert.False(forward.inForwardTrigger);
    }

    [Fact]
    public void TheRightStickTurnsTheCameraTheLeftAndWWalkItsWayAndTheSwordKeySwingsWhenNotBusy()
    {
        World(() => level.player.AddComponent<Animator>());
        Gamepad pad = Host.ConnectGamepad();
        level.cam.SetLookSense(2f);
        Host.Stick(pad.rightStick, 1, 0);
        Host.Run(0.5f);
        Host.Stick(pad.rightStick, 0, 0);
        // With sensitivity 2, half a second of full right stick is expected to bring the camera to
        // (-5, 3, 0).
        Near(At(-5, 3), level.cam.transform.position);

        Host.Stick(pad.leftStick, 0, 1);
        Host.Run(1f);
        Host.Stick(pad.leftStick, 0, 0);
        Near(At(5), PlayerAt);
        // Full left stick forward for 1 s moves the player 5 units along +x, the camera's new
        // facing, and turns them to face it.
        Near(Vector3.right, level.player.transform.forward);

        Animator anim = level.player.GetComponent<Animator>();
        level.control.SetBusy(true);
        Host.Press(Keyboard.current.wKey);
        Host.Press(Keyboard.current.numpad1Key);
        Host.Run(0.2f);
        // While busy, neither W nor the sword key has any effect.
        Near(At(5), PlayerAt);
        Assert.False(anim.GetBool("swordChop"));
        level.control.SetBusy(false);
        Host.Press(Keyboard.current.numpad1Key);
        Host.Run(0.2f);
        Near(At(6), PlayerAt);
        // Once not busy, 0.2 s of W moves 1 unit (5 units per second) and the sword key sets
        // swordChop.
        Assert.True(anim.GetBool("swordChop"));
    }

    [Fact]
    public void TabPutsTheCameraBackBehindThePlayer()
    {
        World(() => Obj("Reset").AddComponent<Reset_Camera>().cam = level.cam);
        level.player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame();
        // Turning the player alone leaves the camera at (0, 3, -5).
        Near(At(0, 3, -5), level.cam.transform.position);

        Host.Press(KeyCode.Tab);
        Host.Frame();
        Near(At(-5, 3), level.cam.transform.position);
        // Tab is expected to move the camera behind the player at (-5, 3, 0), looking along (5,
        // -2, 0), which aims at (0, 1, 0).
        Near(At(5, -2).normalized, level.cam.transform.forward);
    }

    [Fact]
    public void HelpersTurnTowardOrFollowWhatTheyName()
    {
        GameObject canvas = null, map = null, text = null, rotator = null;
        TextUpdate update = null;
        World(() =>
        {
            (canvas = Obj("Canvas", At(0, 3, 5))).AddComponent<CanvasFacer>();
            (map = Obj("MiniMap", At(0, 50))).AddComponent<MiniMapFollow>().target = level.player.transform;
            TextReset reset = (text = Obj("Text", At(3, 3, -5))).AddComponent<TextReset>();
            reset.cam = level.cam.gameObject;
            reset.textAnim = text.AddComponent<Animator>();
            reset.eyeAudio = text.AddComponent<AudioSource>();
            (rotator = Obj("Rotator")).AddComponent<Rotator>();
            Obj("Airship", At(100, 0)).AddComponent<AirshipPassthrough>();
            update = Obj("Update").AddComponent<TextUpdate>();
            update.otherText = update.gameObject.AddComponent<Animator>();
            update.buttonUI = Hidden("Button");
        });
        MovePlayer(level, At(7, 1, 3), 100);
        Vector3 cam = level.cam.transform.position, away = text.transform.position - cam;
        // The canvas faces away from the camera, along the camera-to-canvas direction.
        Near((canvas.transform.position - cam).normalized, canvas.transform.forward);
        // The minimap takes the player's x and z but keeps its own height of 50.
        Near(At(7, 50, 3), map.transform.position);
        // The text turns away from the camera only in the horizontal plane.
        Near(At(away.x, 0, away.z).normalized, text.transform.forward);
        Near(Vector3.right, rotator.transform.forward);

        update.SendMessage("StartNewText");
        update.SendMessage("ActiveButton");
        Assert.True(update.otherText.GetBool("startText"));
        // Sending the two text events must set startText and show the button.
        Assert.True(update.buttonUI.activeSelf);
    }
}
