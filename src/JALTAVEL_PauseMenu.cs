/*
 * Runs the in-game pause menu, toggled by Escape or the gamepad Start button with a sound each
 * way, and ignored while the debug menu is open. Pause freezes time and disables player control,
 * camera, lock-on and, if present, the slingshot. It then shows the four main panels and focuses
 * the first button. The Controls and Sound screens hide those four panels while open and restore
 * them on exit. The Sound screen copies both camera sensitivities into sliders on open and writes
 * them back on exit. The static gameIsPaused flag records the state, and QuitGame resets it along
 * with timeScale before leaving for another scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JALTAVEL_PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag persists across scene loads. It is cleared in Resume and QuitGame.
    /// </summary>
    public static bool gameIsPaused = false;
    /// <summary>
    /// Captured once in Awake. If it is null there, only Escape toggles the menu.
    /// </summary>
    public Gamepad gamepad;
    public GameObject pauseMenuUI;
    private Camera_Rotate camRot;
    private Camera_Perspectives camPer;
    /// <summary>
    /// FirstSense mirrors the Camera_Perspectives sensitivity, and ThirdSense mirrors the
    /// Camera_Rotate look sensitivity.
    /// </summary>
    public Slider ThirdSense, FirstSense;

    public Control_Player player;
    public Camera_Rotate pCamera;
    public Control_Zlock zLock;
    public Slingshot slingshot;
    public GameObject sShot;
    public GameObject mainMenuUI1, mainMenuUI2, mainMenuUI3, mainMenuUI4, soundMenuUI, debugMenuUI, controlsMenuUI, ControlsUIone, ControlsUItwo;

    private GameObject UIPopUpBox;

    [SerializeField] public AudioSource pauseSound;
    /// <summary>
    /// Any inspector value for PopResumeButton is overwritten in Awake by the button found under
    /// the pop-up box.
    /// </summary>
    [SerializeField] public GameObject pausedFirstButton, soundFirstbutton, debugFirstButton, gameOverFirstButton, controlsFirstButton, PopResumeButton;

    public void Awake()
    {
        gamepad = Gamepad.current;

        // Awake needs a TutorialTopText in the scene and a Button under its parent; otherwise
        // these lookups throw.
        UIPopUpBox = FindObjectOfType<TutorialTopText>().transform.parent.gameObject;
        PopResumeButton = UIPopUpBox.GetComponentInChildren<Button>().gameObject;
        camPer = FindObjectOfType<Camera_Perspectives>();
        camRot = FindObjectOfType<Camera_Rotate>();
        // The main panels are the first four children of this object's first child. Reordering
        // that hierarchy changes which panels are toggled.
        mainMenuUI1 = transform.GetChild(0).GetChild(0).gameObject;
        mainMenuUI2 = transform.GetChild(0).GetChild(1).gameObject;
        mainMenuUI3 = transform.GetChild(0).GetChild(2).gameObject;
        mainMenuUI4 = transform.GetChild(0).GetChild(3).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // While the debug menu is open, the press falls into this empty branch and is ignored.
        if ((Keyboard.current.escapeKey.wasPressedThisFrame || (gamepad != null && gamepad.startButton.wasPressedThisFrame)) && debugMenuUI.activeInHierarchy)
        {

        }
        else if ((Keyboard.current.escapeKey.wasPressedThisFrame || (gamepad != null && gamepad.startButton.wasPressedThisFrame)) && !debugMenuUI.activeInHierarchy)
        {
            if (gameIsPaused)
            {
                // The same sound plays for both pausing and resuming.
                pauseSound.Play();
                Resume();
            }

            else
            {
                pauseSound.Play();
                Pause();

            }
        }

    }


    public void Resume()
    {
        // References are found again on each resume so they match the current scene's objects.
        player = FindObjectOfType<Control_Player>();
        pCamera = FindObjectOfType<Camera_Rotate>();
        slingshot = FindObjectOfType<Slingshot>();
        zLock = FindObjectOfType<Control_Zlock>();
        Cursor.visible = false;
        // The Sound and Controls sub-screens are hidden too, so resuming from inside either one
        // closes everything. Because this path skips ExitSound, slider changes are not applied.
        pauseMenuUI.SetActive(false);
        soundMenuUI.SetActive(false);
        controlsMenuUI.SetActive(false);
        
        Time.timeScale = 1f;
        gameIsPaused = false;
        player.enabled = true;
        pCamera.enabled = true;
        zLock.enabled = true;
        // If the tutorial pop-up is showing, focus moves to its button so a gamepad can dismiss
        // it.
        if (UIPopUpBox.activeInHierarchy)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(PopResumeButton);
        }
        // The slingshot is only re-enabled while sShot is active.
        if (sShot.activeInHierarchy)
            slingshot.enabled = true;
        else
        { }
    }

    public void Pause()
    {

        player = FindObjectOfType<Control_Player>();
        pCamera = FindObjectOfType<Camera_Rotate>();
        zLock = FindObjectOfType<Control_Zlock>();
        slingshot = FindObjectOfType<Slingshot>();
        Cursor.visible = true;
        pauseMenuUI.SetActive(true);
        // The main panels are switched on explicitly because a resume from Controls or Sound left
        // them hidden.
        mainMenuUI1.SetActive(true);
        mainMenuUI2.SetActive(true);
        mainMenuUI3.SetActive(true);
        mainMenuUI4.SetActive(true);
        // Update ignores timeScale, so Escape still resumes while time is frozen.
        Time.timeScale = 0f;
        gameIsPaused = true;
        player.enabled = false;
        pCamera.enabled = false;
        zLock.enabled = false;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(pausedFirstButton);
        if (sShot.activeInHierarchy)
            slingshot.enabled = false;
        else
        { }
    }

    /// <summary>
    /// The Controls screen replaces the four main panels. CloseControls reverses this.
    /// </summary>
    public void OpenControls()
    {
        mainMenuUI1.SetActive(false);
        mainMenuUI2.SetActive(false);
        mainMenuUI3.SetActive(false);
        mainMenuUI4.SetActive(false);
        controlsMenuUI.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(controlsFirstButton);

    }

    public void CloseControls()
    {
        controlsMenuUI.SetActive(false);
        mainMenuUI1.SetActive(true);
        mainMenuUI2.SetActive(true);
        mainMenuUI3.SetActive(true);
        mainMenuUI4.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(pausedFirstButton);
    }
    
    /// <summary>
    /// Flips between the two controls pages. If neither page is active, page two is shown.
    /// </summary>
    public void ToggleControls()
    {
        if(ControlsUItwo.activeInHierarchy)
        {
            ControlsUItwo.SetActive(false);
            ControlsUIone.SetActive(true);
        }
        else
        {
            ControlsUIone.SetActive(false);
            ControlsUItwo.SetActive(true);
        }    
    }

    public void Sound()
    {
        mainMenuUI1.SetActive(false);
        mainMenuUI2.SetActive(false);
        mainMenuUI3.SetActive(false);
        mainMenuUI4.SetActive(false);
        soundMenuUI.SetActive(true);
        // The sliders are loaded from the cameras each time the screen opens, so they show the
        // current values.
        FirstSense.value = camPer.GetSensitivity();
        ThirdSense.value = camRot.GetLookSense();
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(soundFirstbutton);
    }
    public void QuitGame()
    {
        // Time.timeScale is global and the flag is static, so both are reset before the scene
        // load; otherwise the next scene would start frozen.
        Time.timeScale = 1f;
        pauseMenuUI.SetActive(false);
        gameIsPaused = false;
        SceneManager.LoadScene("UI_Element");
    }

    public void ExitSound()
    {
        mainMenuUI1.SetActive(true);
        mainMenuUI2.SetActive(true);
        mainMenuUI3.SetActive(true);
        mainMenuUI4.SetActive(true);
        soundMenuUI.SetActive(false);
        // The slider values reach the cameras only here, when leaving the Sound screen.
        camPer.SetSensitivity(FirstSense.value);
        camRot.SetLookSense(ThirdSense.value);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(pausedFirstButton);
    }
}
