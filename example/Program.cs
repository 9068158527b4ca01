// The example does the engine's part for a small level: it builds the scene's objects, runs frames
// and holds the D key to walk the player through an ammo pickup, lava and two objective huts, the
// second of which ends the level. Everything else is done by the game's own classes.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// BuildCommon reassigns this each time it runs, so after the level change Report reads the new
    /// scene's player rather than the first one.
    /// </summary>
    static GameObject player;
    static Text objective;

    /// <summary>
    /// The object is parented with worldPositionStays false and then given its position, so that
    /// position is in world space even under a parent. The components are added in the order
    /// listed.
    /// </summary>
    static GameObject Make(string name, Vector3 position, Transform parent, params Type[] components)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.position = position;
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    /// <summary>
    /// Adds a cube trigger with sides of the given length, so the player walks through it rather
    /// than being stopped.
    /// </summary>
    static void Trigger(GameObject g, float size)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        box.size = Vector3.one * size;
        box.isTrigger = true;
    }

    /// <summary>What every level holds: the GM, the HUD, the camera rig, the floor and the player.</summary>
    static void BuildCommon()
    {
        Make("GM", Vector3.zero, null, typeof(GameMaster), typeof(AudioSource)).tag = "GM";
        objective = Make("ObjectiveBox", Vector3.zero, null, typeof(Text), typeof(ObjectiveBox)).GetComponent<Text>();
        GameObject popup = Make("PopUp", Vector3.zero, null);
        Make("TopText", Vector3.zero, popup.transform, typeof(Text), typeof(TutorialTopText));
        Make("BottomText", Vector3.zero, popup.transform, typeof(Text), typeof(TutorialBottomText));
        GameObject button = Make("ResumeButton", Vector3.zero, popup.transform, typeof(Button), typeof(HUDTrigger));
        Make("Label", Vector3.zero, button.transform, typeof(Text));
        Make("EventSystem", Vector3.zero, null, typeof(EventSystem));
        // The floor is centred at y -0.5 with a height of 1, so its top is at y 0, which the
        // player at y 1 falls onto through its CharacterController.
        Make("Floor", new Vector3(0, -0.5f, 0), null, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        player = Make("PlayerController", new Vector3(0, 1, 0), null, typeof(CharacterController), typeof(Control_Player),
                      typeof(Entity_Player), typeof(Control_Inventory), typeof(Control_Actions), typeof(Control_Zlock));
        Make("PlayerBody", new Vector3(0, 1, 0), player.transform, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(0.8f, 1.8f, 0.8f);
        // The MainCamera tag makes Camera.main return this camera, and Control_Player walks
        // relative to it. With the camera behind a player facing +z, D moves the player along +x
        // toward the level's objects.
        Make("Main Camera", Vector3.zero, null, typeof(Camera), typeof(Camera_Rotate), typeof(Camera_Perspectives), typeof(Camera_Distance)).tag = "MainCamera";
    }

    static void Hut(Transform huts, string name, Vector3 position, string objectiveText)
    {
        GameObject hut = Make(name, position, huts, typeof(AudioSource), typeof(SpriteRenderer), typeof(HUDTrigger));
        Trigger(hut, 2f);
        Make(name + " Ghost", position, hut.transform);
        hut.GetComponent<HUDTrigger>().CheckPointName = name;
        hut.GetComponent<HUDTrigger>().ObjString = objectiveText;
    }

    static void BuildMeadow()
    {
        BuildCommon();
        // The ammo, lava and huts lie 5 units apart along +x, and at walkSpeed 5 each one-second
        // hold of D covers about that gap.
        Trigger(Make("Ammo", new Vector3(5, 1, 0), null, typeof(AmmoPickup)), 1f);
        Trigger(Make("Lava", new Vector3(10, 1, 0), null, typeof(Lava)), 2f);
        Transform huts = Make("Huts", Vector3.zero, null).transform;
        Hut(huts, "First Hut", new Vector3(15, 1, 0), "Reach the second hut");
        Hut(huts, "Second Hut", new Vector3(20, 1, 0), "Level complete");
        // Child 1 is the second hut, because children keep the order in which Hut parented them.
        HUDTrigger last = huts.GetChild(1).GetComponent<HUDTrigger>();
        Host.Set(last, "EndLevel", true);
        Host.Set(last, "NextLevel", "Canyon");
    }

    static void Report(string step)
    {
        Entity_Player hearts = player.GetComponent<Entity_Player>();
        Console.WriteLine($"-- {step}");
        // Hearts count quarters, so the maximum is maxHearts times 4; a player with 3 heart
        // containers prints 12/12 at full health.
        Console.WriteLine($"   hearts {hearts.myStats.curHearts}/{hearts.myStats.maxHearts * 4} quarters, seeds {player.GetComponent<Control_Inventory>().GetAmmo()}");
        Console.WriteLine($"   objective \"{objective.text}\"");
        Console.WriteLine($"   saved: {(GameMaster.isSaved ? "yes" : "no")}, scene \"{GameMaster.savedScene}\", at {GameMaster.savedPlayerPos}");
    }

    /// <summary>Holds D, which walks the player to the camera's right, then lets go and waits.</summary>
    static void Walk(string step, float seconds, float wait)
    {
        Host.Press(Keyboard.current.dKey);
        Host.Run(seconds);
        Host.Release(Keyboard.current.dKey);
        Host.Run(wait);
        Report(step);
    }

    static void Main()
    {
        Host.Reset();
        Host.AddScene("Meadow", BuildMeadow);
        // Canyon is built from the common objects only, so it holds no ammo, lava or huts.
        Host.AddScene("Canyon", BuildCommon);
        Host.Load("Meadow");
        Host.Frame();
        Report("the level starts in \"" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\"");
        Walk("the player walks right over the ammo pickup", 1f, 0.2f);
        Walk("the player walks into the lava and stands in it for 2 seconds", 1f, 2f);
        Walk("the player walks on to the first hut", 1f, 1.5f);
        Host.Press(Keyboard.current.dKey);
        // Keeps D held frame by frame until GameMaster.isNextLevel turns true. The cap of 100
        // frames stops the walk even if the flag never turns true.
        for (int frame = 0; frame < 100 && !GameMaster.isNextLevel; frame++) Host.Frame();
        Host.Release(Keyboard.current.dKey);
        Console.WriteLine("-- the player walks on to the second hut, which ends the level");
        Console.WriteLine($"   saved: scene \"{GameMaster.savedScene}\", at {GameMaster.savedPlayerPos}, next level flag {GameMaster.isNextLevel}");
        Host.Frame();
        // The statics now hold Canyon's player and objective text, and that player's
        // Control_Player.Start calls SaveNewLevel when the GameMaster reports a next level.
        Report("the next level \"" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\" has started and its player recorded the new level");
        // A nonzero exit code lets a caller see that errors were recorded during the run.
        if (Host.Errors.Count > 0) Environment.Exit(1);
    }
}
