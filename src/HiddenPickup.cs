using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// On player contact records its id with the GM, fills the tutorial text and can pause the game
/// behind a pop-up.
/// </summary>
public class HiddenPickup : MonoBehaviour
{
    //creates local reference variables
    private GameMaster gm;
    public AudioClip pickupSound;
    private Control_Player cplayer;
    private GameObject Player;
    private Camera_Rotate pCamera;
    private Control_Zlock zLock;
    private Slingshot slingshot;

    //variable to match GM with
    public int id;

    //UI ELEMENTS
    //container
    private GameObject UIBox;
    //top text
    private Text TopText;
    //bot text
    private Text BotText;
    //resume button
    private GameObject ResumeButton;
    private Text ButtonText;    

    //reference variables
    [SerializeField] private bool PopUpText;
    [SerializeField] private string TopString;
    [SerializeField] private string BotString;

    /// <summary>
    /// Each tutorial text object is expected to be unique in the scene, since the first found is
    /// used.
    /// </summary>
    private void Awake()
    {
        //Grab the GM object, component
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();

        //use object searching to find unique sibling objects
        TopText = FindObjectOfType<TutorialTopText>().GetComponent<Text>();
        BotText = FindObjectOfType<TutorialBottomText>().GetComponent<Text>();
        UIBox = BotText.transform.parent.gameObject;
        ResumeButton = UIBox.GetComponentInChildren<Button>().gameObject;
        //need to know what text the ui's button currently has for later
        ButtonText = ResumeButton.GetComponentInChildren<Text>();

        //reference variables
        cplayer = FindObjectOfType<Control_Player>();
        pCamera = FindObjectOfType<Camera_Rotate>();
        zLock = FindObjectOfType<Control_Zlock>();
        slingshot = FindObjectOfType<Slingshot>();

        //update player object
        Player = cplayer.gameObject;

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<Control_Player>())
        {
            //play sound
            AudioSource.PlayClipAtPoint(pickupSound, transform.position);
            //edit the GM
            CollectPickup();
            //destroy the trigger object
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Timescale 0 stops physics and scaled timers, but Update still runs, so controls are also
    /// disabled.
    /// </summary>
    public void PauseGame()
    {
        //freeze time
        Cursor.visible = true;
        Time.timeScale = 0;

        //disable controls and camera
        cplayer.enabled = false;
        pCamera.enabled = false;
        zLock.enabled = false;
        slingshot = FindObjectOfType<Slingshot>();

        //select UI button
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(ResumeButton);

        // If the slingshot exists, and it's active, deactivate it
        if (slingshot != null && slingshot.gameObject.activeInHierarchy)
        {
            slingshot.enabled = false;
        }

    }

    private void CollectPickup()
    {
        //passes on this pickup's ID to the GM
        gm.SetBool(id);
        // The text is set even when no pop-up is shown.
        SetUI();

        //IF the pickup gives intake (aka pop-up a text box), stop time and display the UI
        if (PopUpText == true)
        {
            // Overwrites the shared button label because other pop-ups may reuse the same box.
            ButtonText.text = "Resume Game";
            PauseGame();
            ActivateUI();
        }

    }

    private void SetUI()
    {
        //sets the visible text onscreen, the top and bottom boxes
        TopText.text = TopString;
        BotText.text = BotString;
    }

    private void ActivateUI()
    {
        UIBox.SetActive(true);
    }

    //resets game
    public void Resume()
    {
        //enable movement
        Cursor.visible = false;

        //disables the prompt
        UIBox.SetActive(false);

        //restarts time
        Time.timeScale = 1;

        // Reactivate the slingshot, if it exists
        slingshot = FindObjectOfType<Slingshot>();

        //reactivate player controls
        Player.GetComponent<Control_Player>().enabled = true;
        pCamera.enabled = true;
        zLock.enabled = true;

        if (slingshot != null && slingshot.gameObject.activeInHierarchy)
        {
            slingshot.enabled = true;
        }


    }
}
