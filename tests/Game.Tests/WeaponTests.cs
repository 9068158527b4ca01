/*
 * Tests the player's weapons and pickups in a built level. Each Fact creates its objects inside
 * the Play setup callback, then drives keys, gamepad sticks, animation-event messages and
 * simulated time through Host. It checks inventory, hearts and object state afterwards. The
 * helpers build enemies, vases, seed and bomb prefabs, a slingshot and a sword by hand, setting
 * only the fields the tests read. The level, sword and enemy fields are assigned inside those
 * callbacks, so they can only be read after PlayLevel or PlaySword has returned.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using Xunit;

public class WeaponTests : GameTest
{
    /// <summary>
    /// Assigned in the PlayLevel callback; Inv, Counts, To and Sling all read it, so they fail
    /// before a level has been played.
    /// </summary>
    Level level;
    Control_Inventory Inv => level.inv;
    static Keyboard Keys => Keyboard.current;
    /// <summary>
    /// Reads current hearts; the tests use it for the player and for enemies alike. A Blocker that
    /// is never hit is expected to stay at 8.
    /// </summary>
    static int Hp(Entity e) => e.myStats.curHearts;
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// The Level is created before the caller's extra setup, so that setup can attach objects to
    /// level.player and level.cam.
    /// </summary>
    void PlayLevel(System.Action more = null) => Play("Level", () => { level = new Level(); more?.Invoke(); });

    /// <summary>
    /// Creates a named object at the position with a box of the given size, a trigger unless
    /// trigger is false, and returns the added component T.
    /// </summary>
    static T Thing<T>(string name, Vector3 at, bool trigger = true, float size = 1f) where T : Component =>
        Box(Obj(name, at), size, trigger).gameObject.AddComponent<T>();

    /// <summary>
    /// Builds a solid enemy with a Head box one unit above it.
    /// </summary>
    static Enemy_Blocker Blocker(Vector3 at, bool shield = false)
    {
        Enemy_Blocker e = Thing<Enemy_Blocker>("Blocker", at, false);
        Box(Level.Child(e.gameObject, "Head"), 1f, false).transform.localPosition = Vector3.up;
        // The shield sits on local Vector3.back, the enemy's -z side, so it is between the enemy
        // and anything approaching from lower z.
        if (shield) Box(Level.Child(e.gameObject, "Shield"), 1f, false).gameObject.AddComponent<BlockerShield>().transform.localPosition = Vector3.back;
        return e;
    }

    static GameObject Vase(Vector3 at)
    {
        GameObject v = Thing<BreakWhenThrown>("Vase", at, false).gameObject;
        v.AddComponent<CarryMe>();
        v.AddComponent<Rigidbody>();
        // Breaking the vase is expected to spawn this Heart with an Item component; later tests
        // find it with FindObjectOfType<Item> to prove the break.
        v.AddComponent<VaseContain>().vaseSpawns = new[] { Host.Prefab("Heart").AddComponent<Item>().gameObject };
        return v;
    }

    static GameObject SeedPrefab()
    {
        GameObject s = Host.Prefab("Seed_Bullet");
        // The Slingshot_Seed's seed field points back at its own object, and the 0.2 box is a
        // trigger because Box's third argument is left at its default.
        s.AddComponent<Slingshot_Seed>().seed = s;
        s.AddComponent<Rigidbody>();
        Box(s, 0.2f);
        return s;
    }

    /// <summary>
    /// The slingshot is hung on the camera rather than the player. FakeBullet is the stone shown
    /// while loaded and tShot the triple-shot child. Clones of the seed prefab are what actually
    /// fly.
    /// </summary>
    Slingshot Sling()
    {
        GameObject g = Level.Child(level.cam.gameObject, "Slingshot");
        g.AddComponent<Animator>();
        Slingshot s = g.AddComponent<Slingshot>();
        s.a1 = g.AddComponent<AudioSource>();
        s.player = level.control;
        s.FakeBullet = Level.Child(g, "Stone");
        s.tShot = Level.Child(g, "Triple");
        s.seed = SeedPrefab();
        return s;
    }

    Sword sword;
    Enemy_Blocker enemy;

    /// <summary>
    /// The sword sits 1.2 units in front of the player, and the Blocker at (0, 0.5, 2) stands
    /// within that reach. The control's audio clip is the one the swing test expects to hear.
    /// </summary>
    void PlaySword(System.Action more = null) => PlayLevel(() =>
    {
        level.player.AddComponent<Animator>();
        level.control.a1.clip = new AudioClip();
        GameObject g = Level.Child(level.player, "Sword");
        g.transform.localPosition = V(0, 0, 1.2f);
        CapsuleCollider c = g.AddComponent<CapsuleCollider>();
        c.isTrigger = true;
        // The hit collider starts disabled; the shield test expects it to end disabled again after
        // a swing stops at a shield.
        c.enabled = false;
        sword = g.AddComponent<Sword>();
        enemy = Blocker(V(0, 0.5f, 2));
        more?.Invoke();
    });

    /// <summary>
    /// Delivers animation-event names by SendMessage, so a test steps through a swing without any
    /// clip playing.
    /// </summary>
    void Swing(string animationEvent) => sword.SendMessage(animationEvent);

    /// <summary>
    /// The bomb's second material is named "Fuse" and its blink set replaces it with "Blink"; tests
    /// detect blinking by reading that name.
    /// </summary>
    static Bomb BombPrefab()
    {
        GameObject g = Host.Prefab("Bomb");
        Box(g, 0.5f, false);
        g.AddComponent<Rigidbody>();
        Bomb b = g.AddComponent<Bomb>();
        b.mr = g.AddComponent<MeshRenderer>();
        b.mr.materials = b.matDefault = new[] { new Material(), new Material { name = "Fuse" } };
        b.matBlink = new[] { b.matDefault[0], new Material { name = "Blink" } };
        b.a1 = g.AddComponent<AudioSource>();
        b.blast = Level.Child(g, "Blast");
        // The blast child carries a 6-size trigger with Bomb_Explosion. It starts inactive, and
        // the tests treat it becoming active as the explosion.
        Box(b.blast, 6f).gameObject.AddComponent<Bomb_Explosion>();
        b.blast.SetActive(false);
        return b;
    }

    /// <summary>
    /// Holds the key down for exactly one frame, so code that reads a press sees it once.
    /// </summary>
    static void Press(ButtonControl key)
    {
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
    }

    (int, int, int) Counts => (Inv.GetAmmo(), Inv.GetBombs(), Hp(level.entity));

    /// <summary>
    /// Moves the player onto the component's position, so the player's body overlaps its trigger.
    /// </summary>
    void To(Component c) => MovePlayer(level, c.transform.position);

    /// <summary>
    /// Expects one ammo, one bomb and one heart pickup, after 4 damage, to yield (5, 4, 12). After
    /// 5 more damage with 17 seeds and 1 bomb, the refill platform is expected to top up to (20, 8,
    /// 12).
    /// </summary>
    [Fact]
    public void ThePlayersBodyCollectsPickupsAndTheRefillPlatform()
    {
        Component ammo = null, bombs = null, heart = null, refill = null;
        PlayLevel(() =>
        {
            ammo = Thing<AmmoPickup>("Ammo", V(4, 1, 0));
            bombs = Thing<BombPickup>("Bombs", V(8, 1, 0));
            heart = Thing<Health_Pickup>("Heart", V(12, 1, 0));
            refill = Thing<RefillPlatform>("Refill", V(16, 0.45f, 0));
            // A solid crate with a Rigidbody stands on the refill platform; the refill must still
            // apply and be consumed.
            Thing<Rigidbody>("Crate", V(16, 0.45f, 0), false);
        });
        level.entity.Damaged(4);
        To(ammo);
        To(bombs);
        To(heart);
        Assert.Equal((5, 4, 12), Counts);

        level.entity.Damaged(5);
        Inv.SetAmmo(17);
        Inv.SetBombs(1);
        To(refill);
        Assert.Equal((20, 8, 12), Counts);
        // Every pickup, the refill included, must be destroyed after use; Unity's overloaded ==
        // reports destroyed components as null.
        Assert.True(ammo == null && bombs == null && heart == null && refill == null);
    }

    [Fact]
    public void PickupsFillNearTheMaximumAndStayWhenFullOrNotTouchedByTheBody()
    {
        Component[] ammo = new Component[3], bombs = new Component[3], hearts = new Component[2];
        PlayLevel(() =>
        {
            for (int i = 0; i < 3; i++) ammo[i] = Thing<AmmoPickup>("Ammo", V(4 * i + 4, 1, 0));
            for (int i = 0; i < 3; i++) bombs[i] = Thing<BombPickup>("Bombs", V(4 * i + 4, 1, 8));
            for (int i = 0; i < 2; i++) hearts[i] = Thing<Health_Pickup>("Heart", V(4 * i + 4, 1, 16));
        });
        // A solid box covering the third ammo pickup; with seeds already at 20 by then, that
        // pickup is expected to remain.
        Box(Obj("Crate", ammo[2].transform.position), 1f, false);
        Inv.SetAmmo(14);
        Inv.SetBombs(3);
        To(ammo[0]);
        // 14 + 5 gives 19; the second ammo pickup then stops at 20 rather than 24, and bombs go 3
        // + 4 = 7.
        Assert.Equal(19, Inv.GetAmmo());
        To(ammo[1]);
        To(bombs[0]);
        Assert.Equal((20, 7, 12), Counts);
        To(bombs[1]);
        To(ammo[2]);
        To(bombs[2]);
        To(hearts[0]);
        // The first heart was touched at full health and stays; after 2 damage the second heart
        // restores 12 and is consumed.
        level.entity.Damaged(2);
        To(hearts[1]);
        Assert.Equal((20, 8, 12), Counts);
        Assert.True(ammo[2] != null && bombs[2] != null && hearts[0] != null && hearts[1] == null);
    }

    [Fact]
    public void AChestGivesItsRewardPlaysTheJingleAndShowsItself()
    {
        OpenChest chest = null;
        PlayLevel(() => chest = Chest());
        chest.Open();

        // Opening with the slingshot reward is expected to make CheckTriple true.
        Assert.True(Inv.CheckTriple());
        Assert.Contains(chest.GetComponent<AudioSource>().clip, Host.SoundsPlayed);
        Transform cam = level.cam.transform;
        // A dot product above 0.99 means the camera points within about 8 degrees of the chest.
        Assert.True(Vector3.Dot(cam.forward, (chest.transform.position - cam.position).normalized) > 0.99f);
    }

    /// <summary>
    /// Chest at (0, 1, 6) with six inactive reward children under Rewards, each carrying the
    /// component it is named after; reward starts as the slingshot.
    /// </summary>
    OpenChest Chest()
    {
        GameObject g = Obj("Chest", V(0, 1, 6));
        g.AddComponent<AudioSource>().clip = new AudioClip();
        Level.Child(g, "Look").AddComponent<LookAtThis>();
        GameObject shown = Level.Child(g, "Rewards");
        shown.AddComponent<Animator>();
        OpenChest chest = g.AddComponent<OpenChest>();
        GameObject Fake<T>() where T : Component
        {
            GameObject f = Level.Child(shown, typeof(T).Name);
            f.AddComponent<T>();
            f.SetActive(false);
            return f;
        }
        chest.reward = chest.fakeSling = Fake<Slingshot>();
        chest.fakeAmmo = Fake<AmmoPickup>();
        chest.fakeBomb = Fake<BombPickup>();
        chest.fakeBombBag = Fake<BombBag>();
        chest.fakeSeedBowl = Fake<SeedBowl>();
        chest.fakeHealthUpgrade = Fake<HealthUpgrade>();
        return chest;
    }

    [Fact]
    public void EachChestRewardAppliesItsGift()
    {
        OpenChest chest = null;
        PlayLevel(() => chest = Chest());
        (int, int, int, int) Open(GameObject reward)
        {
            chest.reward = reward;
            chest.Open();
            return (Inv.GetAmmo(), Inv.GetBombs(), Inv.maxSeeds, Inv.maxBombs);
        }

        // The first slingshot opening is not checked; the asserted values are those after the
        // second one.
        Open(chest.fakeSling);
        Assert.Equal((5, 0, 20, 8), Open(chest.fakeSling));
        // Each line adds one reward to the previous state: ammo +5 to 10, bombs +4 to 4, and the
        // bomb bag raising max bombs to 12 and bombs to 12. The seed bowl then raises max seeds
        // and ammo to 30.
        Assert.Equal((10, 0, 20, 8), Open(chest.fakeAmmo));
        Assert.Equal((10, 4, 20, 8), Open(chest.fakeBomb));
        Assert.Equal((10, 12, 20, 12), Open(chest.fakeBombBag));
        Assert.Equal((30, 12, 30, 12), Open(chest.fakeSeedBowl));
        level.entity.Damaged(2);
        Open(chest.fakeHealthUpgrade);
        // After 2 damage, the health upgrade is expected to leave maxHearts at 4 and curHearts at
        // 14.
        Assert.Equal((4, 14), (level.entity.myStats.maxHearts, Hp(level.entity)));
    }

    [Fact]
    public void TheShotKeyRaisesTheSlingshotWhoseSeedFliesWhereTheStickTurnedTheViewAndHurts()
    {
        Slingshot sling = null;
        Enemy_Blocker enemy = null;
        Gamepad pad = Host.ConnectGamepad();
        PlayLevel(() =>
        {
            (sling = Sling()).gameObject.SetActive(false);
            // The enemy stands to the player's right at x = 4, so the seed only hits if the right
            // stick turned the view.
            enemy = Blocker(V(4, 1.6f, 0));
        });
        Animator anim = sling.GetComponent<Animator>();
        Inv.SetAmmo(5);
        // With sensitivity 2, half a second of full right stick must turn the view enough for the
        // seed to reach the enemy.
        level.perspectives.SetSensitivity(2f);

        Press(pad.dpad.right);
        Assert.True(sling.gameObject.activeSelf && anim.GetBool("isReady"));
        Host.Stick(pad.rightStick, 1, 0);
        Host.Run(0.5f);
        Host.Stick(pad.rightStick, 0, 0);
        Press(pad.dpad.right);
        Assert.True(anim.GetBool("isFire"));
        // Fire is the animation event that launches a seed; within 5 frames ammo goes 5 to 4, the
        // enemy 8 to 7, and the seed is gone.
        sling.SendMessage("Fire");
        Host.Frame(5);
        Assert.Equal(4, Inv.GetAmmo());
        Assert.Equal(7, Hp(enemy));
        Assert.Null(Object.FindObjectOfType<Slingshot_Seed>());
        Assert.False(sling.FakeBullet.activeSelf);
        // The stone is expected hidden right after the shot and shown again 1.1 s later, while a
        // seed remains.
        Host.Run(1.1f);
        Assert.True(sling.FakeBullet.activeSelf);

        sling.SendMessage("PutAway");
        Assert.False(sling.gameObject.activeSelf);
        Press(pad.dpad.right);
        Assert.True(sling.gameObject.activeSelf);
    }

    [Fact]
    public void ATripleShotNeedsTheUpgradeAndThreeSeedsAndSpendsThree()
    {
        Slingshot sling = null;
        PlayLevel(() => sling = Sling());
        Animator anim = sling.GetComponent<Animator>();
        Inv.SetAmmo(5);
        // Held across frames, unlike Press, so the triple-shot input is re-read as the conditions
        // change.
        Host.Press(Keys.numpad6Key);
        Host.Frame();
        Assert.False(anim.GetBool("isFire"));

        // Without the upgrade 5 seeds do not fire, and with it 2 do not either; the shot needs
        // both the upgrade and 3 seeds.
        Inv.TripleReceived();
        Inv.SetAmmo(2);
        Host.Frame();
        Assert.False(anim.GetBool("isFire"));

        Inv.SetAmmo(3);
        Host.Frame();
        Assert.True(anim.GetBool("isFire"));
        sling.SendMessage("Fire");
        Assert.Equal(3, Object.FindObjectsOfType<Slingshot_Seed>().Length);
        Host.Release(Keys.numpad6Key);
        Host.Run(1.1f);
        Assert.Equal(0, Inv.GetAmmo());
        // All 3 seeds are spent, so the stone stays hidden even after the 1.1 s after which a
        // single shot reloads.
        Assert.False(sling.FakeBullet.activeSelf);
    }

    [Fact]
    public void WithoutAGamepadTheShotKeyFiresOnlyWithASeedWhichFliesAlongTheViewWhenItAimsAtTheSky()
    {
        Slingshot sling = null;
        PlayLevel(() => (sling = Sling()).gameObject.SetActive(false));
        Animator anim = sling.GetComponent<Animator>();
        // With no seeds, the press only readies the slingshot and isFire stays false.
        Press(Keys.numpad5Key);
        Host.Frame();
        Assert.True(anim.GetBool("isReady"));
        Assert.False(anim.GetBool("isFire"));

        Inv.SetAmmo(1);
        Press(Keys.numpad5Key);
        Assert.True(anim.GetBool("isFire"));
        sling.SendMessage("Fire");
        Vector3 flight = Object.FindObjectOfType<Slingshot_Seed>().GetComponent<Rigidbody>().velocity;
        // With nothing placed in front of the camera, the seed's velocity must point along the
        // camera's forward within the 0.99 dot threshold.
        Assert.True(Vector3.Dot(flight.normalized, level.cam.transform.forward) > 0.99f);
    }

    [Fact]
    public void HoldingTheLockKeyLocksTheNearestEnemyAheadWhomTheZSlingsSeedHitsThroughAVase()
    {
        ZSling sling = null;
        GameObject vase = null;
        Enemy_Blocker near = null, far = null;
        PlayLevel(() =>
        {
            GameObject g = Level.Child(level.player, "ZSling");
            g.AddComponent<Animator>();
            sling = g.AddComponent<ZSling>();
            sling.a1 = g.AddComponent<AudioSource>();
            sling.fakeBullet = Level.Child(g, "Stone");
            sling.seed = SeedPrefab();
            // The vase sits at (1.5, 1, 3), the midpoint in x and z between the player and the
            // near enemy, so the seed meets it first.
            vase = Vase(V(1.5f, 1, 3));
            near = Blocker(V(3, 1, 6));
            // Further than near (10 units against about 6.7), so the lock must prefer near.
            far = Blocker(V(0, 1, 10));
            // Behind the player and closer than either, yet not ahead, so it must not be locked.
            Blocker(V(0, 1, -2));
        });
        Animator anim = sling.GetComponent<Animator>();
        // The lock key is held and not pressed, because releasing it must drop both lock flags.
        Host.Press(Keys.numpad4Key);
        Host.Frame();
        Assert.True(level.control.zLocked && level.perspectives.isZlock && anim.GetBool("isReady"));
        Press(Keys.numpad5Key);
        Assert.False(anim.GetBool("isFire"));

        Inv.SetAmmo(2);
        Press(Keys.numpad5Key);
        Assert.True(anim.GetBool("isFire"));
        sling.SendMessage("Fire");
        Host.Frame(8);
        Assert.True(vase == null);
        Assert.NotNull(Object.FindObjectOfType<Item>());
        // One seed spent (2 to 1), the near enemy 8 to 7, the far one untouched at 8.
        Assert.Equal((1, 7, 8), (Inv.GetAmmo(), Hp(near), Hp(far)));
        Host.Release(Keys.numpad4Key);
        Host.Frame();
        Assert.False(level.control.zLocked || level.perspectives.isZlock);
    }

    [Fact]
    public void TheActionKeyPicksUpTheNearestVaseWhichBreaksWhereItIsThrown()
    {
        GameObject vase = null;
        PlayLevel(() =>
        {
            // At 1.2 units this vase is nearer than the one at 1.4, so the action key must pick it
            // up.
            vase = Vase(V(0, 1, 1.2f));
            Vase(V(-1.4f, 1, 0));
            Box(Obj("Wall", V(0, 2.5f, 7)), 2f, false);
            level.actions.bombPrefab = BombPrefab().gameObject;
        });
        Inv.SetBombs(1);
        Press(Keys.numpad2Key);
        Assert.Same(vase, level.actions.itemInHands);
        Press(Keys.numpad7Key);
        // While hands are full, the bomb key must not spend a bomb.
        Assert.Equal(1, Inv.GetBombs());
        MovePlayer(level, V(0, 1, 2));
        // The held vase is expected 1.5 units above the player's position.
        Assert.Equal(V(0, 2.5f, 2), vase.transform.position);

        Press(Keys.numpad2Key);
        Host.Run(0.4f);
        Assert.True(vase == null);
        // The heart must spawn past z = 5, near the wall at z = 7, so the vase breaks where the
        // throw lands, not where it left the hands.
        Assert.True(Object.FindObjectOfType<Item>().transform.position.z > 5f);
        Assert.Null(level.actions.itemInHands);
    }

    [Fact]
    public void TheBombKeyPutsALitBombFromTheBagInTheHandsWhoseThrowBlastsAnEnemy()
    {
        Enemy_Blocker enemy = null;
        PlayLevel(() =>
        {
            level.actions.bombPrefab = BombPrefab().gameObject;
            enemy = Blocker(V(0, 1.5f, 15));
        });
        // With no bombs, the bomb key must leave the hands empty.
        Press(Keys.numpad7Key);
        Assert.Null(level.actions.itemInHands);

        Inv.SetBombs(2);
        Press(Keys.numpad7Key);
        Assert.Equal(1, Inv.GetBombs());
        Bomb bomb = level.actions.itemInHands.GetComponent<Bomb>();
        Host.Run(1f);
        Press(Keys.numpad2Key);
        // About 2.6 s after pickup in total, the lit bomb must have exploded 15 units ahead and
        // taken the enemy from 8 to 5.
        Host.Run(1.6f);
        Assert.True(bomb.blast.activeSelf);
        Assert.Equal(5, Hp(enemy));
    }

    [Fact]
    public void ASwordSwingHitsTheEnemyAndTheComboKeepsThePlayerBusy()
    {
        GameObject vase = null;
        PlaySword(() => vase = Vase(V(0.9f, 1.5f, 1.2f)));

        Swing("Start_Swing");
        Assert.True(level.control.busy);
        // isDangerOn opens the damage window; within 3 frames the enemy goes 8 to 6 and the vase
        // at (0.9, 1.5, 1.2) breaks.
        Swing("isDangerOn");
        Host.Frame(3);
        Assert.Equal(6, Hp(enemy));
        Assert.True(vase == null);
        Assert.Contains(level.control.a1.clip, Host.SoundsPlayed);
        // Pressing the sword key during a swing queues the next one, so End_SwingOne keeps the
        // player busy. End_SwingTwo with nothing queued frees them.
        Press(Keys.numpad1Key);
        Swing("End_SwingOne");
        Assert.True(level.control.busy);
        Swing("End_SwingTwo");
        Assert.False(level.control.busy);
    }

    [Fact]
    public void EachSwingHitsOnceQueuesTheThirdAndStopsAtAShield()
    {
        Enemy_Blocker guarded = null;
        PlaySword(() => guarded = Blocker(V(20, 0.5f, 3.6f), true));

        Swing("Start_Swing");
        Swing("isDangerOn");
        Host.Frame(4);
        // Four frames in the damage window still cost only 2 hearts, so each swing hits a target
        // once.
        Assert.Equal(6, Hp(enemy));
        Press(Keys.numpad1Key);
        Swing("End_SwingOne");
        Host.Frame();
        Swing("isDangerOn");
        Host.Frame(4);
        Assert.Equal(4, Hp(enemy));
        Press(Keys.numpad1Key);
        Swing("End_SwingTwo");
        Assert.True(level.control.busy);
        // The third swing was queued during the second, so busy clears only at End_SwingThree.
        Swing("End_SwingThree");
        Assert.False(level.control.busy);

        // The guarded enemy's shield faces -z, and the player approaches from z = 0 through the
        // shield.
        MovePlayer(level, V(20, 1, 0));
        Swing("isDangerOn");
        MovePlayer(level, V(20, 1, 1));
        MovePlayer(level, V(20, 1, 2));
        Assert.False(sword.GetComponent<CapsuleCollider>().enabled);
        // The swing must stop with the collider disabled and the shielded enemy untouched at 8.
        Assert.Equal(8, Hp(guarded));
    }

    [Fact]
    public void ALitBombBlinksThenItsBlastHitsEverythingNearOnce()
    {
        Bomb bomb = null;
        Enemy_Blocker near = null, far = null;
        Boulder boulder = null;
        GameObject vase = null;
        Animator eye = null;
        // The "Blast" scene has no Level, so the bomb is placed and lit directly.
        Play("Blast", () =>
        {
            bomb = Object.Instantiate(BombPrefab(), V(0, 1, 0), Quaternion.identity);
            near = Blocker(V(2, 1, 0), true);
            far = Blocker(V(5, 1, 0));
            boulder = Thing<AudioSource>("Boulder", V(0, 1, 2), false).gameObject.AddComponent<Boulder>();
            boulder.gameObject.AddComponent<Animator>();
            vase = Vase(V(0, 1, -2));
            eye = Obj("Boss").AddComponent<Animator>();
            Box(Level.Child(eye.gameObject, "Eye")).gameObject.AddComponent<WeakSpot>().transform.position = V(-2, 1, 0);
        });

        bomb.LightFuse();
        Host.Run(0.3f);
        // Blinking is expected 0.3 s after lighting, by the second material's name.
        Assert.Equal("Blink", bomb.mr.materials[1].name);
        Host.Run(2.1f);
        Assert.False(bomb.blast.activeSelf);
        Host.Run(0.2f);
        // The blast is off at 2.4 s and on by 2.6 s after lighting.
        Assert.True(bomb.blast.activeSelf);
        // The shielded enemy 2 units away drops 8 to 5 and loses its shield; the one 5 units away
        // is untouched.
        Assert.Equal((5, 8), (Hp(near), Hp(far)));
        Assert.Null(near.GetComponentInChildren<BlockerShield>());
        Assert.True(boulder.GetComponent<Animator>().GetBool("isBlownUp"));
        Assert.True(vase == null);
        Assert.True(eye.GetBool("isStunned"));
        Host.Run(0.3f);
        // The bomb object itself is gone 0.3 s after exploding.
        Assert.True(bomb == null);
    }

    [Fact]
    public void LavaTheBowlTheLavaBossAndAHidingScrubEachReactToBombs()
    {
        // bomb is the prefab itself, used as the template for three instances; onLava and thrown
        // are clones.
        Bomb bomb = BombPrefab(), onLava = null, thrown = null;
        GameObject shown = null;
        AudioSource bowl = null;
        DekuScrub scrub = null;
        PlayLevel(() =>
        {
            Thing<Lava>("Lava", V(6, -0.4f, 0), false);
            // Resting on the lava, this bomb is expected to start blinking by 0.4 s without
            // LightFuse being called.
            onLava = Object.Instantiate(bomb, V(6, 0.3f, 0), Quaternion.identity);
            GameObject d = Thing<NavMeshAgent>("Scrub", V(4, 1, 0), false).gameObject;
            d.AddComponent<AudioSource>();
            scrub = d.AddComponent<DekuScrub>();
            scrub.anim = d.AddComponent<Animator>();
            scrub.shootPosition = d.transform;
            scrub.points = new[] { d.transform };
            bowl = Thing<AudioSource>("Bowl", V(-10, 1, 0));
            bowl.clip = new AudioClip();
            bowl.gameObject.AddComponent<BombBowl>().sceneTrigger = shown = Obj("SceneTrigger");
            shown.SetActive(false);
            Enemy_GML boss = Thing<Enemy_GML>("Boss", V(0, 1, 20), false, 2f);
            boss.gears = boss.gameObject.AddComponent<AudioSource>();
            boss.lavaBall = Host.Prefab("LavaBall");
            GameObject pop = Level.Child(boss.gameObject, "PopUp");
            pop.AddComponent<Animator>();
            pop.AddComponent<AudioSource>();
            pop.AddComponent<PopUpPassThrough>();
            // Thrown at +5 along x into the boss's pass-through, and expected to come back at -10.
            thrown = Object.Instantiate(bomb, V(-2, 1, 20), Quaternion.identity);
            thrown.GetComponent<Rigidbody>().velocity = V(5, 0, 0);
        });
        // Cloned after setup returns, at the bowl's position, so it lands inside the bowl trigger.
        Object.Instantiate(bomb, V(-10, 1, 0), Quaternion.identity);

        Host.Run(0.4f);
        Assert.Equal("Blink", onLava.mr.materials[1].name);
        Assert.True(shown.activeSelf);
        Assert.Contains(bowl.clip, Host.SoundsPlayed);
        Assert.Equal(V(-10, 0, 0), thrown.GetComponent<Rigidbody>().velocity);
        Assert.True(scrub.anim.GetBool("isHiding"));
        Host.Run(2.3f);
        // The scrub, 2 units from the lava bomb, is expected to hide at first and to have 5 hearts
        // once that bomb has had time to go off.
        Assert.Equal(5, Hp(scrub));
    }
}
