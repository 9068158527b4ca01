/*
 * Runs an in-game debug overlay toggled by the backquote key or the gamepad Select button. Opening
 * it freezes time, shows the cursor and menu, and disables player control, camera rotation,
 * lock-on and, if present, the slingshot. Most button handlers apply one cheat, such as toggling
 * invincibility, dealing damage, killing the player or enemies, teleporting or spawning a pickup,
 * and then call ResumeGame to undo the freeze. ReloadLevel and CheckpointLoad restore part of that
 * state themselves before handing off to GameMaster. The handlers use the player reference that
 * Debugging looked up when the menu opened.
 */
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.AI;

public class JALTAVEL_DebugMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag survives scene loads. ResumeGame, ReloadLevel and CheckpointLoad set it
    /// back to false.
    /// </summary>
    public static bool gameIsDebugging = false;
    public GameObject debugMenuUI;
    /// <summary>
    /// Read once in Start. If no gamepad is connected at that moment it stays null, and only the
    /// keyboard toggles the menu.
    /// </summary>
    Gamepad gamepad;

public Control_Player player;
    public Camera_Rotate pCamera;
    public Entity_Player killPlayer;
    public Slingshot slingshot;
    public GameObject sShot;
    public Control_Zlock zLock;

    /// <summary>
    /// This is the parent of the TutorialTopText object. When it is showing on resume, navigation
    /// focus is moved to its button.
    /// </summary>
    private GameObject UIPopUpBox;
    private GameObject PopResumeButton;


    public GameObject pauseMenuUI, soundMenuUI, health, ammo, bombObject, lavaObject;
    public bool invulnerable = false;
    public Entity_Enemy[] enemies;
    public GameObject teleportPoint;
    public CharacterController playerController;

    private GameMaster gm;

    public GameObject firstSelected;

    private void Awake()
    {
        // Awake needs a TutorialTopText in the scene and a Button somewhere under its parent, or
        // these lookups throw.
        UIPopUpBox = FindObjectOfType<TutorialTopText>().transform.parent.gameObject;
        PopResumeButton = UIPopUpBox.GetComponentInChildren<Button>().gameObject;
    }

    void Start()
    {
        gm = FindObjectOfType<GameMaster>();
        gamepad = Gamepad.current;
    }

    // Update is called once per frame
    void Update()
    {
        // While the pause menu is open, a toggle press lands in this empty branch and is ignored,
        // so the two menus never open together.
        if ((Keyboard.current.backquoteKey.wasPressedThisFrame || (gamepad != null && gamepad.selectButton.wasPressedThisFrame)) && pauseMenuUI.activeInHierarchy)
        {

        }
        else if ((Keyboard.current.backquoteKey.wasPressedThisFrame || (gamepad != null && gamepad.selectButton.wasPressedThisFrame)) && !pauseMenuUI.activeInHierarchy)
        {
            if (gameIsDebugging)
            {
                ResumeGame();
            }
            else
            {
                Debugging();
            }
        }
    }

    public void ResumeGame()
    {
        // The references are looked up again on every resume, so they point at the instances in
        // the current scene rather than only at inspector links.
        player = FindObjectOfType<Control_Player>();
        pCamera = FindObjectOfType<Camera_Rotate>();
        zLock = FindObjectOfType<Control_Zlock>();
        slingshot = FindObjectOfType<Slingshot>();
        Cursor.visible = false;
        debugMenuUI.SetActive(false);
        Time.timeScale = 1f;
        gameIsDebugging = false;
        player.enabled = true;
        pCamera.enabled = true;
        zLock.enabled = true;
        // This re-enables the CharacterController that Teleport switches off before moving the
        // player.
        player.gameObject.GetComponent<CharacterController>().enabled = true;
        if (UIPopUpBox.activeInHierarchy)
        {
            // Clearing the selection first makes the event system treat the pop-up button as newly
            // selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(PopResumeButton);
        }
        // The Slingshot is only switched back on while sShot is active; otherwise its enabled
        // state is left as it is.
        if (sShot.activeInHierarchy)
            slingshot.enabled = true;
        else
        { }
    }

    public void Debugging()
    {

        player = FindObjectOfType<Control_Player>();
        pCamera = FindObjectOfType<Camera_Rotate>();
        slingshot = FindObjectOfType<Slingshot>();
        zLock = FindObjectOfType<Control_Zlock>();
        Cursor.visible = true;
        debugMenuUI.SetActive(true);
        // Update still runs at timeScale 0, so the toggle keeps working while everything
        // time-scaled is frozen.
        Time.timeScale = 0f;
        gameIsDebugging = true;
        // The CharacterController is not disabled here; only the control scripts are.
        player.enabled = false;
        pCamera.enabled = false;
        zLock.enabled = false;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstSelected);
        if (sShot.activeInHierarchy)
            slingshot.enabled = false;
        else
        { }
    }

    public void Invulnerable()
    {
        // ToggleInvincibility flips the state, so pressing the button twice returns to normal.
        player.GetComponent<Entity>().ToggleInvincibility();
        ResumeGame();
    }

    public void DealDamage()
    {
        Debug.Log("Placeholder Button to Deal Damage to Player");
        // Applies one hit through the player's Entity component, with both arguments set to 1.
        player.GetComponent<Entity>().Damaged(1,1);
        ResumeGame();
    }

    public void KillPlayer()
    {
        killPlayer = FindObjectOfType<Entity_Player>();
        killPlayer.Die();
        ResumeGame();
        // ResumeGame hides the cursor, so it is shown again here and stays visible after the
        // player dies.
        Cursor.visible = true;
    }

    public void KillEnemies()
    {
        // Only active enemies are found. If there are none, the array is empty and the loop does
        // nothing.
        enemies = FindObjectsOfType<Entity_Enemy>();
        Debug.Log("enemies array is "+ enemies.Length+ " entries long");
        for(int i = 0; i <= enemies.Length -1; i++)
        {
            Debug.Log("Killing enemy number " + i);
            enemies[i].Die();
        }
        Debug.Log("resuming game");
        ResumeGame();
    }

    public void Teleport()
    {
        // The CharacterController is disabled so the direct position write takes effect.
        // ResumeGame re-enables the controller on the player's object.
        playerController.enabled = false;
        player.transform.position = teleportPoint.transform.position;
        ResumeGame();
    }

    public void ReloadLevel()
    {
        Cursor.visible = false;
        debugMenuUI.SetActive(false);
        Time.timeScale = 1f;
        gameIsDebugging = false;
        player.enabled = true;
        pCamera.enabled = true;
        // GameMaster resets its state before the active scene reloads by name. gm was found in
        // Start.
        gm.NewGame();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void CheckpointLoad()
    {
        Cursor.visible = false;
        debugMenuUI.SetActive(false);
        Time.timeScale = 1f;
        gameIsDebugging = false;
        player.enabled = true;
        pCamera.enabled = true;
        // Scene loading is left to gm.LoadCheckpoint. The lock-on and slingshot are not touched
        // here.
        gm.LoadCheckpoint();
    }

    public void HealthSpawn()
    {
        // The spawn point is 1 unit up and 1 unit along world +z from the player, whatever way the
        // player faces. A player at (0,0,0) gets the item at (0,1,1), using this menu object's
        // rotation.
        Instantiate(health, new Vector3(player.transform.position.x, player.transform.position.y + 1f, player.transform.position.z + 1f), transform.rotation);
        ResumeGame();
    }
    public void AmmoSpawn()
    {
        Instantiate(ammo, new Vector3(player.transform.position.x, player.transform.position.y + 1f, player.transform.position.z + 1f), transform.rotation);
        ResumeGame();
    }
    public void BombSpawn()
    {
        Instantiate(bombObject, new Vector3(player.transform.position.x, player.transform.position.y + 1f, player.transform.position.z + 1f), transform.rotation);
        ResumeGame();

    }
    public void SpawnSomeLava()
    {
        // Lava appears at the player's height, 5 units along world +z. A player at (2,0,3) gets it
        // at (2,0,8).
        Instantiate(lavaObject, new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z + 5f), transform.rotation);
        ResumeGame();
    }
}
