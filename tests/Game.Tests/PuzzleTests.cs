/*
 * Checks pushable blocks, floor buttons, the button time trial and climbable ledges, with every
 * scene built in code. Block wires a block's side triggers and STOP rays into scripts by field
 * name through Host.Set; NewPushable and ClimbLevel both rely on it. Button wires a floor button
 * to its door, camera, locks and four music sources, and keeps them in fields the checks read.
 * PushLevel and ClimbLevel set the input before moving the player, so the player already presses
 * into the block when placed. Time is advanced with Host.Run, and each threshold is pinned by
 * asserting just before and just after it.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class PuzzleTests : GameTest
{
    /// <summary>
    /// sides and names are parallel: index i pairs a direction with the field-name prefix Block
    /// sets, e.g. 1 pairs Vector3.right with "rightTrigger" and "rightStop".
    /// </summary>
    static readonly Vector3[] sides = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
    static readonly string[] names = { "forward", "right", "back", "left" };
    Level level;
    FloorButton button;
    Animator doorAnim;
    /// <summary>
    /// Index 0 to 3 hold normal, fast, fastest and end music, in the order Button assigns them.
    /// </summary>
    AudioSource[] music = new AudioSource[4];

    /// <summary>Gives g a trigger around it, four side triggers facing it, and STOP with three
    /// outward rays from the face opposite each side; the scripts get the side triggers.</summary>
    static GameObject Block(GameObject g, params MonoBehaviour[] scripts)
    {
        Vector3 at = g.transform.position;
        Box(g, 1.5f);
        g.AddComponent<Rigidbody>();
        g.AddComponent<AudioSource>();
        Level.Child(g, "Mesh").AddComponent<MeshRenderer>();
        STOP stop = Level.Child(g, "Stop").AddComponent<STOP>();
        for (int i = 0; i < 4; i++)
        {
            // Each side trigger sits one unit out from the centre and LookRotation(-side) turns
            // its forward back toward the block.
            GameObject side = Obj(names[i], at + sides[i], g.transform);
            side.transform.rotation = Quaternion.LookRotation(-sides[i]);
            Box(side).gameObject.AddComponent<RotateToFace>();
            // Every script gets the same side objects that STOP gets.
            foreach (Object s in scripts) Host.Set(s, names[i] + "Trigger", side);
            Host.Set(stop, names[i] + "Trigger", side);
            for (int k = 1; k <= 3; k++)
            {
                // Rays start 0.6 behind the centre on the face opposite side i, at heights -0.3, 0
                // and +0.3 for k = 1, 2, 3. They share the side's rotation, so they point the way
                // a push from that side moves the block.
                GameObject ray = Obj("Ray", at - sides[i] * 0.6f + Vector3.up * 0.3f * (k - 2), stop.transform);
                ray.transform.rotation = side.transform.rotation;
                // k = 1 fills e.g. "forwardStop"; k = 2 and 3 fill "forwardStop2" and
                // "forwardStop3".
                Host.Set(stop, names[i] + "Stop" + (k > 1 ? k.ToString() : ""), ray);
            }
        }
        return g;
    }

    static Pushable NewPushable(Vector3 at)
    {
        GameObject g = Obj("NewPushable", at);
        Pushable box = g.AddComponent<Pushable>();
        Block(g, box);
        return box;
    }

    /// <summary>A floor button at (10,0,0) with its bar door and the trial music.</summary>
    void Button()
    {
        GameObject b = Obj("FloorButton", new Vector3(10, 0.5f, 0));
        Box(b, 2f);
        b.AddComponent<Animator>();
        button = b.AddComponent<FloorButton>();
        GameObject barDoor = Obj("BarDoor", new Vector3(10, 1, -6));
        doorAnim = barDoor.AddComponent<Animator>();
        // The door target is a child of the bar door at the same spot, and the door collider is
        // the bar door's own box.
        button.door = Obj("DoorTarget", barDoor.transform.position, barDoor.transform).AddComponent<LockedBarDoorTarget>();
        button.door.doorCol = Box(barDoor, 1f, false);
        // One LookAtThis on the bar door serves both the button and the door target; the platform
        // check also hands it to PlatformATrigger.
        button.door.lookThis = button.look = barDoor.AddComponent<LookAtThis>();
        button.ctrl = level.actions;
        button.camRot = level.cam;
        button.target = Obj("Target", new Vector3(10, 1, 5)).transform;
        // One Lock object at the button centre serves as both the player lock and the pushable
        // lock.
        button.playerLock = button.pushableLock = Obj("Lock", new Vector3(10, 1, 0));
        // Each music source gets its own "Music" child of the button.
        for (int i = 0; i < 4; i++) music[i] = Level.Child(b, "Music").AddComponent<AudioSource>();
        button.timeTrialNormal = music[0];
        button.timeTrialFast = music[1];
        button.timeTrialFastest = music[2];
        button.timeTrialEnd = music[3];
    }

    void ButtonLevel(System.Action more) => Play("Button", () =>
    {
        level = new Level();
        Button();
        more();
    });

    /// <summary>A gamepad, a box at blockAt and more; the player walks into its left side with the stick forward.</summary>
    Pushable PushLevel(Vector3 blockAt, System.Action more)
    {
        Pushable box = null;
        Host.ConnectGamepad();
        Play("Push", () =>
        {
            level = new Level();
            box = NewPushable(blockAt);
            more();
        });
        // The stick stays forward after this returns, so callers start with push input already
        // held.
        Host.Stick(Gamepad.current.leftStick, 0, 1);
        MovePlayer(level, blockAt + new Vector3(-1.2f, 0, 0), 2);
        return box;
    }

    /// <summary>
    /// Allows 0.2 units of error and prints the actual position on failure.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.2f, actual.ToString());

    [Fact]
    public void BoxHeldStillOnTheButtonOpensTheDoorAndFreesThePlatform()
    {
        Pushable box = null;
        Rigidbody platform = null;
        ButtonLevel(() =>
        {
            box = NewPushable(new Vector3(10, 1, 4));
            GameObject p = Obj("Platform", new Vector3(20, 1, 0));
            platform = p.AddComponent<Rigidbody>();
            Box(p, 2f, false);
            PlatformATrigger trigger = button.gameObject.AddComponent<PlatformATrigger>();
            trigger.platform = p.AddComponent<MovingPlatform>();
            trigger.platform.startPoint = trigger.platform.endPoint = p.transform;
            trigger.frozen = p.AddComponent<FreezePlatforms>();
            trigger.look = button.look;
        });

        // The box is placed straight onto the button. It is not engaged at 0.9 s but is locked in
        // by 1.1 s, and the platform is freed at that point while the door is still shut.
        box.transform.position = new Vector3(10, 1, 0);
        Host.Run(0.9f);
        Assert.False(button.buttonEngaged);
        Host.Run(0.2f);
        Assert.True(box.lockedIn);
        Assert.Equal(RigidbodyConstraints.None, platform.constraints);
        Assert.True(platform.GetComponent<BoxCollider>().enabled);
        Assert.False(doorAnim.GetBool("targetHit"));

        // Two seconds later the button is down, the door opens, and the camera is off and aimed at
        // the door; a dot product over 0.99 means within about 8 degrees.
        Host.Run(2f);
        Assert.True(button.GetComponent<Animator>().GetBool("buttonDown"));
        Assert.True(doorAnim.GetBool("targetHit"));
        Assert.False(level.cam.enabled);
        Transform cam = level.cam.transform;
        Assert.True(Vector3.Dot(cam.forward, (doorAnim.transform.position - cam.position).normalized) > 0.99f);
    }

    [Fact]
    public void PlayerOnTheButtonRunsTheTimeTrialUntilTheDoorCloses()
    {
        ButtonLevel(() => button.isTimeTrial = true);
        MovePlayer(level, new Vector3(10, 1, 0));
        // After 3.5 s on the button the trial runs with normal music and an open door. The later
        // windows of 10, 5 and 5 s step to fast, fastest, then end music as the door closes.
        Host.Run(3.5f);
        Assert.True(button.trialActive);
        Assert.True(music[0].isPlaying);
        Assert.True(doorAnim.GetBool("targetHit"));

        Host.Run(10f);
        Assert.False(music[0].isPlaying);
        Assert.True(music[1].isPlaying);
        Host.Run(5f);
        Assert.False(music[1].isPlaying);
        Assert.True(music[2].isPlaying);
        Host.Run(5f);
        Assert.False(button.trialActive);
        Assert.False(music[2].isPlaying);
        Assert.True(music[3].isPlaying);
        Assert.False(doorAnim.GetBool("targetHit"));

        // With isTimeTrial off, 4.5 s on the button presses it without starting a trial or music.
        button.isTimeTrial = false;
        Host.Run(4.5f);
        Assert.True(button.GetComponent<Animator>().GetBool("buttonDown"));
        Assert.False(button.trialActive || music[0].isPlaying);
    }

    [Fact]
    public void ButtonCountsOnlyTheTimeThePushedBoxStaysStillAndItsLockShowsTheTarget()
    {
        GameObject target = null;
        Pushable box = PushLevel(new Vector3(7, 1, 0), () =>
        {
            Button();
            TargetEnabled shows = Obj("Shows").AddComponent<TargetEnabled>();
            shows.locked = Object.FindObjectOfType<Pushable>();
            shows.target = target = Obj("Target");
        });
        // The stick sequence holds still 0.9 s, moves 0.1 s, then holds still 0.9 s. That is 1.8 s
        // still in total, yet the button is not engaged, so moving restarts the count; 0.2 s more
        // gives the lock.
        Host.Run(0.7f);
        Assert.True(button.boxInTrigger);
        Host.Stick(Gamepad.current.leftStick, 0, 0);
        Host.Run(0.9f);
        Host.Stick(Gamepad.current.leftStick, 0, 1);
        Host.Run(0.1f);
        Host.Stick(Gamepad.current.leftStick, 0, 0);
        Host.Run(0.9f);
        Assert.False(button.buttonEngaged);
        Host.Run(0.2f);
        Assert.True(box.lockedIn);
        // TargetEnabled shows its target between 2.8 s and 3.0 s after the lock.
        Host.Run(2.8f);
        Assert.False(target.activeSelf);
        Host.Run(0.2f);
        Assert.True(target.activeSelf);
    }

    [Fact]
    public void PlayerAtASideOfATurnedBlockStartsAPushThatLeavingEnds()
    {
        // The block is turned 90 degrees, and one second of pushing still moves it from x 3 to
        // about 6 with the player 1.2 behind.
        Pushable box = PushLevel(new Vector3(3, 1, 0), () => Object.FindObjectOfType<Pushable>().transform.rotation = Quaternion.Euler(0, 90, 0));
        Assert.True(level.actions.isPushing);
        Assert.True(box.isActivated);
        Host.Run(1f);
        Near(new Vector3(6, 1, 0), box.transform.position);
        Near(new Vector3(4.8f, 1, 0), level.player.transform.position);

        // Walking away ends the push at once, and the block's x does not change afterwards.
        MovePlayer(level, new Vector3(-5, 1, 0), 2);
        float x = box.transform.position.x;
        Host.Run(0.5f);
        Assert.Equal(x, box.transform.position.x);
        Assert.False(box.isActivated);
        Assert.False(level.actions.isPushing);

        // The player comes back turned 70 degrees; the renewed push must move the block more than
        // a unit and snap the player to face +x.
        level.player.transform.rotation = Quaternion.Euler(0, 70, 0);
        MovePlayer(level, box.transform.position + new Vector3(-1.2f, 0, 0), 2);
        Host.Run(0.5f);
        Assert.True(box.transform.position.x > x + 1f);
        Near(Vector3.right, level.player.transform.forward);
    }

    [Fact]
    public void WallAheadStopsThePushFromThatSideThenAnotherSidePushesToALowWallBehindACrate()
    {
        Pushable box = PushLevel(new Vector3(3, 1, 0), () =>
        {
            // The wall at x 9 stops the block near 5.9, 3.1 short, and ends the push while the
            // stick is still held.
            Box(Obj("Wall", new Vector3(9, 1, 0)), 1f, false).gameObject.AddComponent<MeWall>();
            BoxCollider low = Box(Obj("LowWall", new Vector3(6, 1.15f, 5)), 1f, false);
            low.size = new Vector3(1, 0.4f, 1);
            low.gameObject.AddComponent<MeWall>();
            // A thin crate sits just in front of the low wall and lower than it; pushing along +z
            // stops near z 1.9, again 3.1 short of the low wall at z 5.
            Box(Obj("Crate", new Vector3(6, 0.7f, 4.4f)), 1f, false).size = new Vector3(1, 0.2f, 0.1f);
        });
        Host.Run(2f);
        Assert.False(level.actions.isPushing);
        Assert.False(box.isActivated);
        Assert.Equal(5.9f, box.transform.position.x, 0.2f);

        // The player moves to the -z side of the block to push it along +z.
        MovePlayer(level, box.transform.position + new Vector3(0, 0, -1.2f));
        Host.Run(0.8f);
        Assert.Equal(1.9f, box.transform.position.z, 0.2f);
    }

    /// <summary>A ledge (a PushMe block when pushMe) that the player walks into with W held, or the stick forward.</summary>
    void ClimbLevel(bool pushMe, bool stick = false)
    {
        if (stick) Host.ConnectGamepad();
        Play("Climb", () =>
        {
            level = new Level();
            GameObject ledge = Obj("Ledge", new Vector3(0, 1, 3));
            Box(ledge, 1f, false);
            ClimbMe climb = ledge.AddComponent<ClimbMe>();
            // With pushMe, ClimbMe and PushMe both receive the side triggers.
            Block(ledge, pushMe ? new MonoBehaviour[] { climb, ledge.AddComponent<PushMe>() } : new[] { climb });
        });
        if (stick) Host.Stick(Gamepad.current.leftStick, 0, 1);
        else Host.Press(Keyboard.current.wKey);
        // The player ends 1.2 short of the ledge at z 3 while pressing forward.
        MovePlayer(level, new Vector3(0, 1, 1.8f), 5);
    }

    [Fact]
    public void PlayerHeldAgainstALedgeClimbsOntoIt()
    {
        ClimbLevel(false, true);
        // Height stays 1 on arrival and is 2.5 after 0.3 s pressed against the ledge.
        Assert.Equal(1f, level.player.transform.position.y);
        Host.Run(0.3f);
        Assert.Equal(2.5f, level.player.transform.position.y);
    }

    [Fact]
    public void PushMeBlockShowsTheClimbPromptWhichLeavingClearsAndTheActionKeyClimbs()
    {
        ClimbLevel(true);
        Host.Run(0.3f);
        // A PushMe block only offers the climb prompt; the player neither pushes nor climbs until
        // the action key.
        Assert.Equal(Control_Actions.ButtonState.Climb, level.actions.curState);
        Assert.False(level.actions.isPushing);
        Assert.Equal(1f, level.player.transform.position.y);

        MovePlayer(level, new Vector3(0, 1, -2), 2);
        // Stepping back to z -2 clears the prompt.
        Assert.Equal(Control_Actions.ButtonState.None, level.actions.curState);

        MovePlayer(level, new Vector3(0, 1, 1.8f), 2);
        Host.Press(Keyboard.current.numpad2Key);
        Host.Frame();
        // The numpad 2 key climbs the player onto the ledge top at (0, 2.5, 3).
        Assert.Equal(new Vector3(0, 2.5f, 3), level.player.transform.position);
    }
}
