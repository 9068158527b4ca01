/*
 * Shared test scaffolding. GameTest resets the engine host and the game's static flags before each
 * test, and its helpers create objects, box colliders and scenes and teleport the player. Level
 * assembles what a playable scene needs: the GameMaster, HUD, menus, floor, player and camera.
 * Tests create a Level inside a scene's build action, so a reload builds a fresh one.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty engine and fresh game statics, and fails if a script threw.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Game statics such as the save flags, collectible array and pause and debug states outlive a
    /// test, so each one is cleared here. Tests also run serially because they share these statics
    /// and the single Host.
    /// </summary>
    protected GameTest()
    {
        Host.Reset();
        GameMaster.isSaved = false;
        GameMaster.isNextLevel = false;
        Array.Clear(GameMaster.curCollectibles);
        JALTAVEL_PauseMenu.gameIsPaused = false;
        JALTAVEL_DebugMenu.gameIsDebugging = false;
    }

    /// <summary>
    /// xUnit disposes each test instance after the test, so any error the Host recorded during it
    /// fails that test.
    /// </summary>
    public void Dispose() => Assert.Empty(Host.Errors);

    protected static GameObject Obj(string name, Vector3 position = default, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        // Parenting comes before the position so that the given position is in world space
        // whatever the parent is.
        g.transform.parent = parent;
        g.transform.position = position;
        return g;
    }

    protected static BoxCollider Box(GameObject g, float size = 1f, bool trigger = true)
    {
        BoxCollider box = g.AddComponent<BoxCollider>();
        // Size is the edge length on all three axes. Boxes default to triggers because most test
        // objects are detection zones; pass false for solid walls.
        box.size = Vector3.one * size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Lists a scene built by build, loads it and runs its first frame.</summary>
    protected static void Play(string name, Action build)
    {
        Host.AddScene(name, build);
        Host.Load(name);
        Host.Frame();
    }

    protected static void MovePlayer(Level level, Vector3 position, int frames = 1)
    {
        // The player is teleported by writing its transform, then frames run so scripts and
        // triggers react to the new spot.
        level.player.transform.position = position;
        Host.Frame(frames);
    }
}

/// <summary>
/// A level as the game's scenes hold it: the GM, the HUD with its pop-up, the camera rig, a floor,
/// the game-over screen and the player standing at the origin.
/// </summary>
public class Level
{
    public GameMaster gm;
    public Text objective, top, bottom, buttonLabel;
    public GameObject popup, resume, gameOverUI, player, body;
    public Control_Player control;
    public Entity_Player entity;
    public Control_Inventory inv;
    public Control_Actions actions;
    public Camera_Rotate cam;
    public Camera_Perspectives perspectives;

    public Level()
    {
        // The GM tag lets scripts locate the GameMaster by tag.
        GameObject gmObject = new GameObject("GM") { tag = "GM" };
        gm = gmObject.AddComponent<GameMaster>();
        gmObject.AddComponent<AudioSource>();
        GameObject box = new GameObject("ObjectiveBox");
        objective = box.AddComponent<Text>();
        box.AddComponent<ObjectiveBox>();
        popup = new GameObject("PopUp");
        top = Child(popup, "Top").AddComponent<Text>();
        top.gameObject.AddComponent<TutorialTopText>();
        bottom = Child(popup, "Bottom").AddComponent<Text>();
        bottom.gameObject.AddComponent<TutorialBottomText>();
        resume = Child(popup, "Resume");
        resume.AddComponent<Button>();
        resume.AddComponent<HUDTrigger>();
        buttonLabel = Child(resume, "Label").AddComponent<Text>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject over = new GameObject("GameOver");
        // The game-over UI starts hidden; tests read its activeSelf to detect a death.
        over.AddComponent<GameOverScreen>().gameOverUI = gameOverUI = Child(over, "GameOverUI");
        gameOverUI.SetActive(false);
        GameObject floor = new GameObject("Floor");
        // The one-unit-thick floor centred at y = -0.5 has its top at y = 0, so the player placed
        // at y = 1 stands above it.
        floor.transform.position = new Vector3(0, -0.5f, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        player = new GameObject("PlayerController") { layer = LayerMask.NameToLayer("Player") };
        player.transform.position = new Vector3(0, 1, 0);
        player.AddComponent<CharacterController>();
        control = player.AddComponent<Control_Player>();
        control.a1 = player.AddComponent<AudioSource>();
        entity = player.AddComponent<Entity_Player>();
        inv = player.AddComponent<Control_Inventory>();
        actions = player.AddComponent<Control_Actions>();
        player.AddComponent<Control_Zlock>();
        body = Child(player, "PlayerBody");
        // The body collider shares the Player layer so anything hit-testing it sees the player.
        body.layer = player.layer;
        body.AddComponent<BoxCollider>().size = new Vector3(0.8f, 1.8f, 0.8f);

        // The MainCamera tag is what makes Camera.main return this camera.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        cam = camera.AddComponent<Camera_Rotate>();
        perspectives = camera.AddComponent<Camera_Perspectives>();
        camera.AddComponent<Camera_Distance>();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject g = new GameObject(name);
        // Passing false keeps the child's local position at zero, so it sits exactly at its
        // parent's origin.
        g.transform.SetParent(parent.transform, false);
        return g;
    }
}
