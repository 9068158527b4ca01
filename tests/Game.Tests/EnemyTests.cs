/*
 * Drives the enemy and boss scripts through small scenes: the patrolling, shooting and hiding
 * scrub, the wall-breaking turret, the turret whose death shows a key and exit, the lava boss and
 * the spawned tower boss. Deku and Turret build an enemy with its projectile prefab and also
 * create a fresh Level into the shared level field. They must run inside a Play build action so
 * that field and the objects belong to the loaded scene. Tests then teleport the player with
 * MovePlayer, fire animation events with SendMessage and read Animator flags and hearts to check
 * each reaction.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

public class EnemyTests : GameTest
{
    Level level;

    /// <summary>
    /// Builds the prefab an enemy spawns as its shot: a small trigger box on the Projectile layer
    /// with a Rigidbody and the given movement script T.
    /// </summary>
    static GameObject Shot<T>(string name) where T : ProjectileMovement
    {
        GameObject p = Host.Prefab(name);
        p.layer = LayerMask.NameToLayer("Projectile");
        p.AddComponent<T>();
        p.AddComponent<Rigidbody>();
        Box(p, 0.3f);
        return p;
    }

    /// <summary>
    /// Drops a one-unit explosion trigger at the point; the Rigidbody lets its trigger overlap
    /// register against the static colliders it lands on.
    /// </summary>
    static void Blast(Vector3 at) => Box(Obj("Blast", at)).gameObject.AddComponent<Rigidbody>().gameObject.AddComponent<Bomb_Explosion>();

    /// <summary>
    /// The scrub gets one patrol point, a muzzle 0.6 units ahead along +z, a nut projectile and a
    /// drop spawner that leaves a heart prefab.
    /// </summary>
    DekuScrub Deku(Vector3 at, Vector3 point)
    {
        level = new Level();
        GameObject g = Obj("Deku", at);
        Animator a = g.AddComponent<Animator>();
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<AudioSource>();
        Box(g);
        DekuScrub d = g.AddComponent<DekuScrub>();
        d.anim = a;
        d.obstacles = LayerMask.GetMask("Obstacle");
        d.points = new[] { Obj("Point", point).transform };
        d.shootPosition = Obj("Mouth", at + new Vector3(0, 0, 0.6f), g.transform).transform;
        d.projectile = Shot<ProjectileMovement>("Nut");
        d.spawn = Obj("Spawn", at, g.transform).AddComponent<SpawnOnDead>();
        d.spawn.pickups = new[] { Host.Prefab("Heart") };
        return d;
    }

    TurretBehaviour Turret(Vector3 at)
    {
        level = new Level();
        GameObject g = Obj("Turret", at);
        g.AddComponent<Animator>();
        Box(g);
        TurretBehaviour t = g.AddComponent<TurretBehaviour>();
        t.turAudio = g.AddComponent<AudioSource>();
        t.shootPosition = Obj("Muzzle", at + new Vector3(0, 0, 0.6f), g.transform).transform;
        t.projectile = Shot<PlayerProjectileTurret>("Bolt");
        return t;
    }

    [Fact]
    public void ScrubPatrolsShootsTheNearPlayerHidesAndDropsAPickupWhenBlownUp()
    {
        DekuScrub deku = null;
        Play("Woods", () => deku = Deku(new Vector3(0, 1, 30), new Vector3(5, 1, 30)));
        // Five seconds of patrolling toward the point at x = 5 must carry the scrub past x = 1.
        Host.Run(5f);
        Assert.True(deku.transform.position.x > 1f);

        // Eight units in front of the scrub, on its x, puts the player close enough to trigger an
        // attack; the Attack message stands in for the animation event that fires the nut.
        MovePlayer(level, new Vector3(deku.transform.position.x, 1, 22));
        Assert.True(deku.anim.GetBool("isAttacking"));
        deku.SendMessage("Attack");
        Host.Run(1f);
        // The nut's hit takes the player from twelve hearts to eleven.
        Assert.Equal(11, level.entity.myStats.curHearts);

        // Four units away is close enough for the scrub to hide instead of shooting.
        MovePlayer(level, deku.transform.position + new Vector3(0, 0, -4));
        Assert.True(deku.anim.GetBool("isHiding"));
        Blast(deku.transform.position);
        Host.Frame();
        Assert.True(deku.anim.GetCurrentAnimatorStateInfo(0).IsName("Flinch 0"));
        // A single blast leaves the scrub at five hearts and in the "Flinch 0" state.
        Assert.Equal(5, deku.myStats.curHearts);
        for (int i = 0; i < 2; i++)
        {
            // A frame between blasts gives each new explosion its own trigger contact.
            Host.Frame();
            Blast(deku.transform.position);
            Host.Frame();
        }
        Assert.True(deku.anim.GetBool("isDying"));
        deku.SendMessage("Disappear");
        Host.Frame();
        // Unity's overloaded equality reports a destroyed component as null, so this shows
        // Disappear removed the scrub.
        Assert.True(deku == null);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "Heart(Clone)");
    }

    [Fact]
    public void AFlinchingScrubStandsUntilItsFlinchEndsAndAHidingOneTakesNoDamage()
    {
        DekuScrub deku = null;
        Vector3 at = new Vector3(0, 1, 20);
        Play("Woods", () => deku = Deku(at, new Vector3(5, 1, 20)));
        Host.TagState(deku.anim, "Flinch 0", "1");
        deku.Damaged(2);
        // While the flinch state is playing the scrub must not move at all in 4.5 seconds; only
        // after leaving it and receiving EndFlinch does it walk again.
        Host.Run(4.5f);
        Assert.Equal(at, deku.transform.position);
        deku.anim.Play("Idle");
        deku.SendMessage("EndFlinch");
        Host.Run(1f);
        Assert.NotEqual(at, deku.transform.position);

        MovePlayer(level, deku.transform.position + new Vector3(0, 0, -4));
        Assert.True(deku.anim.GetBool("isHiding"));
        deku.Damaged(2);
        // The earlier Damaged(2) left six hearts, so an unchanged six proves the hit while hiding
        // did nothing.
        Assert.Equal(6, deku.myStats.curHearts);
    }

    [Fact]
    public void AScrubThatSeesThePlayerThroughAWallWaitsOutEachPatrolPoint()
    {
        DekuScrub deku = null;
        Play("Woods", () =>
        {
            deku = Deku(new Vector3(0, 1, 30), new Vector3(5, 1, 30));
            deku.points = new[] { deku.points[0], Obj("Point", new Vector3(-5, 1, 30)).transform };
            // The solid wall on the Obstacle layer sits at z = 25, between the player at z = 20
            // and the scrub at z = 30.
            Box(Obj("Wall", new Vector3(0, 1, 25)), 2f, false).gameObject.layer = LayerMask.NameToLayer("Obstacle");
        });
        MovePlayer(level, new Vector3(0, 1, 20));
        Host.Run(4.5f);
        NavMeshAgent agent = deku.GetComponent<NavMeshAgent>();
        // Reading the destination, stepping one frame and reading again shows the scrub is still
        // waiting at the first point, (5, 1, 30), rather than moving on to the next.
        Vector3 heading = agent.destination;
        Host.Frame();
        Assert.Equal(new Vector3(5, 1, 30), heading);
        Assert.Equal(heading, agent.destination);
    }

    [Fact]
    public void AfterItsAttackAScrubRunsFromAHitForOneCooldownThenPatrolsAgain()
    {
        DekuScrub deku = null;
        Play("Woods", () => deku = Deku(new Vector3(0, 1, 30), new Vector3(5, 1, 30)));
        MovePlayer(level, new Vector3(0, 1, 22));
        Assert.True(deku.anim.GetBool("isAttacking"));
        // Moving the player far away ends the threat, so the later RunAway state comes from the
        // earlier attack rather than from proximity.
        MovePlayer(level, new Vector3(0, 1, -30));
        Host.Run(4.5f);
        deku.SendMessage("EndFlinch");
        Host.Run(2.5f);
        Assert.True(deku.RunAway);
        Host.Run(1f);
        // RunAway is true 2.5 seconds after EndFlinch and false one second later; that window is
        // the cooldown.
        Assert.False(deku.RunAway);
    }

    [Fact]
    public void RaisedShieldStopsTheShotAndPlaysItsSound()
    {
        DekuScrub deku = null;
        AudioSource sound = null;
        Play("Woods", () =>
        {
            deku = Deku(new Vector3(0, 1, 8), new Vector3(0, 1, 8));
            // The 14-unit detector box around the scrub reaches the player at the origin, eight
            // units away, so the raised shield is noticed.
            Box(Obj("Detector", new Vector3(0, 1, 8), deku.transform), 14f).gameObject.AddComponent<ShieldDetector>();
            GameObject arm = Level.Child(level.player, "Arm");
            arm.AddComponent<Control_Shield>();
            GameObject shield = Level.Child(arm, "Shield");
            // The shield sits one unit in front of the arm so it lies between the player and the
            // scrub's shot.
            shield.transform.localPosition = new Vector3(0, 0, 1);
            shield.AddComponent<Shield>();
            Box(shield);
            sound = shield.AddComponent<AudioSource>();
        });
        Host.Press(Keyboard.current.numpad3Key);
        Host.Frame(2);
        // Holding numpad 3 for two frames raises the shield and marks the scrub as blocked.
        Assert.True(deku.isBlocked);
        deku.SendMessage("Attack");
        Host.Run(1f);
        // Hearts stay at twelve, the shield sound plays and no projectile remains, so the shield
        // absorbed and removed the nut.
        Assert.Equal(12, level.entity.myStats.curHearts);
        Assert.True(sound.isPlaying);
        Assert.Null(Object.FindObjectOfType<ProjectileMovement>());

        Host.Release(Keyboard.current.numpad3Key);
        Host.Frame();
        // Moving away for two frames takes the shield out of the detector, which clears isBlocked.
        MovePlayer(level, new Vector3(0, 1, -20), 2);
        Assert.False(deku.isBlocked);
    }

    [Fact]
    public void TurretWakesInRangeShootsThroughTheWallAndSwitchesCollidersByDistance()
    {
        TurretBehaviour turret = null;
        Collider box = null;
        GameObject wall = null;
        Play("Fort", () =>
        {
            turret = Turret(new Vector3(0, 1, 20));
            box = turret.GetComponent<Collider>();
            wall = Obj("Wall", new Vector3(0, 1, 15));
            Box(wall).gameObject.AddComponent<TurretWall>();
        });
        Assert.False(turret.animTurret.GetBool("playerDetected"));
        // The turret's own collider starts disabled while the player is out of range.
        Assert.False(box.enabled);
        // Ten units from the turret, with the wall between them at z = 15, the turret wakes and
        // enables its collider.
        MovePlayer(level, new Vector3(0, 1, 10));
        Assert.True(turret.animTurret.GetBool("attackTime"));
        Assert.True(box.enabled);
        turret.SendMessage("ShootProjectile");
        Host.Run(1.2f);
        Assert.Equal(11, level.entity.myStats.curHearts);
        // Unity's bool conversion reports destroyed objects as false: the first bolt reaches the
        // player and leaves the wall standing, and the second destroys it.
        Assert.True(wall);
        turret.SendMessage("ShootProjectile");
        Host.Run(1.2f);
        Assert.False(wall);
        MovePlayer(level, new Vector3(0, 1, 17));
        // At three units from the turret the collider is switched off again, so distance picks
        // which collider is active.
        Assert.False(box.enabled);
    }

    [Fact]
    public void KilledTurretStopsTurningThenItsKeyShowsAndTheExitOpensFourSecondsAfter()
    {
        TurretBehaviour turret = null;
        Transform head = null;
        GameObject key = null, exit = null;
        Play("Fort", () =>
        {
            turret = Turret(new Vector3(0, 1, 10));
            head = Obj("Head", new Vector3(0, 2, 10), turret.transform).transform;
            head.gameObject.AddComponent<FaceTarget>();
            key = Obj("Key");
            key.SetActive(false);
            KilltoSpawn k = Obj("Keeper").AddComponent<KilltoSpawn>();
            k.enemy = new[] { turret.gameObject };
            k.keyObject = key;
            k.look = key.AddComponent<LookAtThis>();
            k.spawnEffect = Obj("Sparkle");
            k.spawnEffect.AddComponent<Animator>();
            ExitTriggerLook e = Obj("Exit").AddComponent<ExitTriggerLook>();
            e.boss = turret.gameObject;
            e.exitLook = e.gameObject.AddComponent<LookAtThis>();
            e.effectAudio = e.gameObject.AddComponent<AudioSource>();
            e.exitTriggerEffect = exit = Obj("Portal");
        });
        Host.Frame();
        // The head faces the player at the origin, so its forward points along -z.
        Assert.True(head.forward.z < -0.99f);
        // Eight damage is enough to kill the turret and set deadTrigger.
        turret.Damaged(8);
        Assert.True(turret.animTurret.GetBool("deadTrigger"));
        turret.animTurret.Play("TurretDestroy");
        MovePlayer(level, new Vector3(20, 1, 10));
        // After death the head must keep its old heading even though the player moved sideways to
        // x = 20.
        Assert.True(head.forward.z < -0.99f);
        turret.SendMessage("RemoveObject");
        Host.Frame(2);
        Assert.True(key.activeSelf);
        // The exit is still hidden at 3.9 seconds and shown by 4.1, pinning its delay near four
        // seconds after the key appears.
        Host.Run(3.9f);
        Assert.False(exit.activeSelf);
        Host.Run(0.2f);
        Assert.True(exit.activeSelf);
    }

    [Fact]
    public void LavaBossAppearsWithItsMusicSpitsAtThePlayerAndItsBarFollowsABlast()
    {
        Enemy_GML gml = null;
        PopUpPassThrough pop = null;
        BossActivate act = null;
        Slider bar = null;
        HUDTrigger end = null;
        Play("Volcano", () =>
        {
            level = new Level();
            Box(Obj("Lava", new Vector3(50, 0, 0))).gameObject.AddComponent<Lava>();
            GameObject boss = Obj("GML", new Vector3(0, 1, 20));
            boss.AddComponent<Animator>();
            gml = boss.AddComponent<Enemy_GML>();
            gml.gears = boss.AddComponent<AudioSource>();
            gml.gears.Play();
            gml.lavaBall = Shot<MoveLavaBall>("LavaBall");
            gml.healthBar = Obj("Bar").AddComponent<BossHealthBar>();
            // The slider starts at the value the boss health bar reads from; the first assertion
            // expects 20.
            bar = gml.healthBar.slider = gml.healthBar.gameObject.AddComponent<Slider>();
            GameObject mouth = Obj("Mouth", new Vector3(0, 1, 20), boss.transform);
            mouth.AddComponent<Animator>();
            mouth.AddComponent<AudioSource>();
            // The mouth's 8-unit trigger spans z = 16 to 24, so a player at z = 16.5 is inside it
            // and gets the melee reaction.
            Box(mouth, 8f);
            pop = mouth.AddComponent<PopUpPassThrough>();
            pop.spawnPoint = mouth.transform;
            Box(Obj("Spot", new Vector3(0, 1, 22), boss.transform)).gameObject.AddComponent<WeakSpot>();
            Box(Obj("Eye", new Vector3(0, 3, 20), boss.transform)).gameObject.AddComponent<WeakspotEye>();
            GameObject hut = Obj("End", default, Obj("Huts").transform);
            Obj("Ghost", default, hut.transform);
            hut.AddComponent<SpriteRenderer>();
            hut.AddComponent<AudioSource>();
            end = hut.AddComponent<HUDTrigger>();
            // Host.Set fills the endTrigger field that has no public setter with the huts'
            // HUDTrigger, which EndLevel is later expected to activate.
            Host.Set(pop, "endTrigger", end);
            act = Box(Obj("Gate", new Vector3(0, 1, 5)), 2f).gameObject.AddComponent<BossActivate>();
            act.bossObject = boss.GetComponent<Animator>();
            act.boss = boss;
            act.look = boss.AddComponent<LookAtThis>();
            act.ringEffect = Obj("Ring");
            act.ringCollision = Obj("RingWall");
            act.bgm = Obj("Music").AddComponent<AudioSource>();
            act.bossBGM = new AudioClip();
            act.tPoint = Obj("Arena", new Vector3(0, 1, 12));
            act.player = level.control;
        });
        Assert.False(gml.gameObject.activeSelf);
        Assert.Equal(20, bar.value);
        MovePlayer(level, new Vector3(0, 1, 5));
        // Stepping onto the gate destroys the BossActivate, so act compares as null. Its plain C#
        // field bossBGM can still be read afterwards, because only engine-backed members fail on a
        // destroyed component.
        Assert.True(gml.gameObject.activeSelf && act == null);
        Assert.Equal(act.bossBGM, Host.SoundsPlayed[^1]);
        // Activation also teleports the player to the arena point at z = 12.
        Assert.Equal(new Vector3(0, 1, 12), level.player.transform.position);
        pop.SendMessage("LongFire");
        Host.Run(1f);
        Assert.Equal(11, level.entity.myStats.curHearts);
        MovePlayer(level, new Vector3(0, 1, 16.5f));
        Assert.True(pop.GetComponent<Animator>().GetBool("Melee"));
        Assert.False(gml.gears.isPlaying);
        // A seed landing on the eye at (0, 3, 20) stuns the boss.
        Box(Obj("Seed", new Vector3(0, 3, 20))).gameObject.AddComponent<Rigidbody>().gameObject.AddComponent<Slingshot_Seed>();
        Host.Frame();
        Assert.True(gml.anim.GetBool("isStunned"));
        gml.anim.SetBool("isStunned", false);
        // The flag is cleared first so the blast on the spot at z = 22 has to stun the boss again
        // on its own; that blast drops the bar from 20 to 17.
        Blast(new Vector3(0, 1, 22));
        Host.Frame();
        Assert.True(gml.anim.GetBool("isStunned"));
        Assert.Equal(17, bar.value);
        pop.SendMessage("EndLevel");
        Assert.True(end.GetActivated());
    }

    [Fact]
    public void SpawnedBossTurnsToThePlayerAndPicksItsAttackByDistance()
    {
        Animator boss = null;
        GameObject block = null;
        AudioClip track = new AudioClip();
        Play("Tower", () =>
        {
            level = new Level();
            boss = Obj("Boss", new Vector3(20, 1, 40)).AddComponent<Animator>();
            boss.gameObject.AddComponent<Rigidbody>();
            boss.gameObject.AddComponent<BossControllerToo>();
            Host.AddState(boss, "Idle", ScriptableObject.CreateInstance<BossToo_Idle>());
            // The door trigger at (0, 1, 5) spawns the boss and raises the room block when the
            // player reaches it.
            BossSpawn spawn = Box(Obj("Door", new Vector3(0, 1, 5)), 2f).gameObject.AddComponent<BossSpawn>();
            spawn.boss = boss.gameObject;
            spawn.bossRoomBlock = block = Obj("Block");
            spawn.bgm = Obj("Music").AddComponent<AudioSource>();
            spawn.bossBGM = track;
        });
        Assert.False(boss.gameObject.activeSelf || block.activeSelf);
        MovePlayer(level, new Vector3(0, 1, 5));
        Assert.True(boss.gameObject.activeSelf && block.activeSelf);
        Assert.Equal(track, Host.SoundsPlayed[^1]);
        // The BossSpawn removes itself once used, so it cannot fire twice.
        Assert.Null(Object.FindObjectOfType<BossSpawn>());
        boss.Play("Idle");
        Host.Frame();
        // From (20, 1, 40) toward the player at (0, 1, 5) the direction is (-20, 0, -35) over a
        // length of about 40.3, giving a forward x near -0.50, below -0.4.
        Assert.True(boss.transform.forward.x < -0.4f);
        // At about 40.3 units the boss chooses atk1; entering the Attack state clears that flag.
        Assert.True(boss.GetBool("atk1") && !boss.GetBool("atk2"));
        boss.Play("Attack");
        Assert.False(boss.GetBool("atk1"));
        // From (0, 1, -10) the distance grows to about 53.9 units, which makes the boss choose
        // atk2 instead.
        MovePlayer(level, new Vector3(0, 1, -10));
        boss.Play("Idle");
        Host.Frame();
        Assert.True(boss.GetBool("atk2") && !boss.GetBool("atk1"));
        boss.Play("Attack");
        Assert.False(boss.GetBool("atk2"));
    }
}
