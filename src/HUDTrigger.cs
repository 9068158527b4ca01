using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Checkpoint trigger. Siblings under one parent form the objective list in child order. Completing
/// one advances the arrow and marker, saves the checkpoint, and may summon an airship, pause with a
/// pop-up or load the next level. An instance on the pop-up's Button only carries NextLevel and
/// EndLevel for Resume.
/// </summary>
public class HUDTrigger : MonoBehaviour
{
    private HUDTrigger [] Checkpoints;
    public string CheckPointName; 
    private GameMaster gm;
    private ArrowRotate ArrowControl;
    private AudioSource aSource;
    /// <summary>
    /// Static, so one flag is shared by every instance. Each Awake sets it true and the first Start
    /// clears it, so the HUD reset in Start runs once per scene load.
    /// </summary>
    private static bool firstRun = true;

    // PLAYER LOCK ON
    private Control_Player cplayer;
    private GameObject Player;
    private Camera_Rotate pCamera;
    private Control_Zlock zLock;

    // Slingshot
    private Slingshot slingshot;

    // Camera Perspectives
    private Camera_Perspectives camPer;

    // UI Pop-Up obj + txt
    private GameObject UIBox;
    private Text TopText; //Text box for Title
    private Text BotText; //Text box for description
    private GameObject ResumeButton; //buttons
    private Text ButtonText; //The text on the button that changes to "Next Level"

    // Objective Box
    private Text ObjBox;
    [SerializeField]
    public string ObjString = " ";
    private float ObSwitchTime = 0f;
    private bool ObSwitching;
    public Color Neutral;
    public Color Complete;
    [SerializeField]
    private bool EndLevel = false;
    [SerializeField]
    private bool SummonAirship = false;

    // UI info
    [SerializeField]
    private bool PopUpText;
    [SerializeField]
    private string TopString;
    [SerializeField]
    private string BotString;
    [SerializeField]
    private string NextLevel;

    // Summoning Airship
    GameObject EndGhost;
    Animator Airship;
    [SerializeField]
    private string AnimToPlay;
    [SerializeField]
    private bool UseCamPos;

    [SerializeField]
    private Transform EndCamPos;


    // HIT-CHECKPOINTS 
    [SerializeField]
    private bool DefeatEnemies;
    public Entity_Enemy[] defeatFirst;
    [SerializeField]
    private Entity hitFirstOVERRIDE; // only use this for ones that use enemy script (they aren't hard-coded)
    /// <summary>
    /// True when completion comes from the linked entity through EnemyWasHit, which stops the
    /// polling in Update.
    /// </summary>
    private bool HitCheckpoint = false;

    // Trigger Checks
    [SerializeField]
    private bool activated = false;
    private SpriteRenderer [] ObjMarker;

    public bool GetActivated()
    {
        return activated;
    }
    public void SetActivated(bool b)
    {
        activated = b;
    }

    void Awake()
    {
        firstRun = true;
        ArrowControl = FindObjectOfType<ArrowRotate>();
        // Requires an object tagged "GM" that carries GameMaster.
        gm = GameObject.FindGameObjectWithTag("GM").GetComponent<GameMaster>();

        // HUD text
        TopText = FindObjectOfType<TutorialTopText>().GetComponent<Text>();
        BotText = FindObjectOfType<TutorialBottomText>().GetComponent<Text>();
        UIBox = BotText.transform.parent.gameObject;
        // The pop-up is the parent of the bottom text. Its first Button is the resume button, and
        // the first Text under that is its label.
        ResumeButton = UIBox.GetComponentInChildren<Button>().gameObject;
        ButtonText = ResumeButton.GetComponentInChildren<Text>();
        ObjBox = FindObjectOfType<ObjectiveBox>().GetComponent<Text>();

        // Components/islands         
        cplayer = FindObjectOfType<Control_Player>();
        pCamera = FindObjectOfType<Camera_Rotate>();
        camPer = pCamera.GetComponent<Camera_Perspectives>();
        zLock = FindObjectOfType<Control_Zlock>();
        slingshot = FindObjectOfType<Slingshot>();
        Player = cplayer.gameObject;
        aSource = GetComponent<AudioSource>();

        EndGhost = transform.GetChild(0).gameObject; // endlevel ghost (must be the first child of parent object)

        // should summon airship?
        if (SummonAirship)
        {
            Airship = FindObjectOfType<AirshipPassthrough>()?.GetComponent<Animator>();

            if (Airship == null)
            {
                Debug.Log("Airship not found!");
                // Falls back to non-airship behaviour and also hides this trigger's Rotator child.
                GetComponentInChildren<Rotator>().gameObject.SetActive(false); // disables visual airship for this puzzle as well
                SummonAirship = false;
            }
        }

        // adjust Hit-Checkpoint override
        if (hitFirstOVERRIDE != null)
        {
            HitCheckpoint = true;
            // Registers this trigger so the entity can call EnemyWasHit.
            hitFirstOVERRIDE.AmHitCheckpoint(this);
        }
    }

    void Start()
    {
        // Normal HUD Trigger
        if (!GetComponent<Button>())
        {
            EndGhost.SetActive(false);
            if (firstRun)
            {
                firstRun = false;
                ObjBox.text = " ";

                if (UIBox.activeInHierarchy)
                {
                    UIBox.SetActive(false);
                }

              gm.StartGM(transform);
            }

            // Connecting other checkpoints to THIS checkpoint
            Checkpoints = transform.parent.GetComponentsInChildren<HUDTrigger>();
            ObjMarker = transform.parent.GetComponentsInChildren<SpriteRenderer>();

            // Both arrays are rebuilt by child index, making sibling order the objective order.
            // Every child of the parent needs a HUDTrigger with one SpriteRenderer, or the two
            // arrays fall out of step.
            for (int i = 0; i <= Checkpoints.Length - 1; i++)
            {
                Checkpoints[i] = transform.parent.GetChild(i).GetComponent<HUDTrigger>();
                ObjMarker[i] = Checkpoints[i].GetComponentInChildren<SpriteRenderer>(); 
            }

            // change arrow target, if exists
            if (ArrowControl != null)
            {
                // The arrow starts on the first child.
                ArrowControl.SetTarget(Checkpoints[0].transform);
            }
        }

        // If only one HUDTrigger is present, the pop-up starts hidden.
        if (UIBox.activeInHierarchy && FindObjectsOfType<HUDTrigger>().Length == 1)
        {
            UIBox.SetActive(false);
        }
        gm.StartGM(transform);
    }

    void Update()
    {
        // Checks if collider was hit
        if (!HitCheckpoint)
        {
            // Polls only while not linked to a hit entity and not yet completed.
            if (!activated)
            {
                if (DefeatEnemies)
                {
                    // start the check if enemies are defeated

                    
                        KilledEm();
                    
                }
            }
        }

        // conditions for switching the text
        if (ObSwitching)
        {
            ObSwitchCount();
        }
   }

    private void KilledEm()
    {
        // Null entries count as defeated, while any enemy still active and enabled blocks
        // completion. An empty array completes on the first check.
        for (int i = 0; i <= defeatFirst.Length - 1; i++)
        {
            if (defeatFirst[i] != null)
            {
                if (defeatFirst[i].isActiveAndEnabled)
                    return;
            }
        }
        ObjectiveComplete();  // objective complete is here if enemies are defeated
    }

    // Called from Entity.cs OR KilledEm() once all enemies are defeated
    public void EnemyWasHit()
    {
        ObjectiveComplete();
    }

    void OnTriggerStay(Collider other)
    {
        if (DefeatEnemies) { }// DO NOTHING}

        else
        {
            if (other.gameObject == Player) // objective complete used here for non-enemy check points
            {
                if (!activated) // only update the shrine text once
                {
                    // The player must be on the ground unless this ends the level, so passing
                    // through mid-jump does not count. Only the exact player object qualifies.
                    if (cplayer.onGround || EndLevel)
                    {
                        ObjectiveComplete();
                    }
                }
            }
        }           
    }

    public void ObjectiveComplete()
    {
        // Changing Arrow UI
        int index = -1; //To be used to change markers

        // index stays -1 if this trigger is not among Checkpoints, in which case no earlier
        // checkpoint is marked complete.
        for (int i = 0; i <= Checkpoints.Length - 1; i++) // Checks which trigger is active
        {
            if (gameObject == Checkpoints[i].gameObject) //Gets array pos of the object script 
            {
                index = i;
                // With 4 checkpoints, completing index 1 points the arrow at index 2 and shows its
                // marker. Completing index 3 hides the arrow.
                if (index < Checkpoints.Length - 1) //If not last check point
                {
                    if (ArrowControl != null)
                    {
                        ArrowControl.SetTarget(Checkpoints[index + 1].transform); //Sets the next trigger to be the target
                    }
                    ObjMarker[i].enabled = false; //Hides Prev. objective marker
                    ObjMarker[index + 1].enabled = true; //Shows current objective marker
                }
                else
                {
                    if (ArrowControl != null)
                    {
                        ArrowControl.gameObject.SetActive(false); //Disables UI Arrow
                    }
                    ObjMarker[i].enabled = false; //Hides Prev. objective marker
                }
            }
        }

        // Earlier checkpoints are marked done as well, so skipped ones never fire later.
        for (int i = 0; i <= index; i++) //Goes through all check points and sets them as complete
        {
            Checkpoints[i].activated = true; 
        }

        activated = true;
        UpdateObjectiveTxt(); // Updating text after objective is complete

        // Adding named text to pop-up UI
        SetUI();

        // Saved before any level load below.
        gm.SaveCheckpoint(transform);

        // Plays checkpoint audio
        aSource.Play();

        // DOES THE THING
        if (SummonAirship)
        {
            Debug.Log("Summoning Airship");
            // Player control and lock-on are turned off for the fly-in.
            // AirshipPassthrough.EndLevel loads the next level when the animation ends.
            cplayer.zLocked = false;
            cplayer.enabled = false;
            zLock.enabled = false;

            if (UseCamPos)
            {
                camPer.StartEndSequence(Airship.gameObject, EndCamPos);
            }
            else
            {
                camPer.StartEndSequence(Airship.gameObject);
            }

            Airship.Play(AnimToPlay);
            Airship.GetComponent<AirshipPassthrough>().SetEndLevel(this);
        }
        else if(PopUpText)
        {
            if(EndLevel)
            {
                // Changes the label only. The button instance's EndLevel, set in ActivateUI,
                // decides what Resume does.
                ButtonText.text = "Next Level";
            }
            PauseGame();
            ActivateUI();
        }
        else if(EndLevel)
        {
            LoadNextLevel();
        }
    }

    //----Objective Box Functions
    void UpdateObjectiveTxt()
    {
        ObSwitching = true; //Switching Text
        // Shows the Complete colour for 1 second, then swaps to ObjString. The countdown uses
        // scaled time, so it stalls while the game is paused.
        ObSwitchTime = 1f; //Change this time to adjust how long it should switch text colors

        ObjBox.color = Complete; //Changed color to 
    }

    void ObSwitchCount()
    {
        if (ObSwitchTime > 0)
        {
            ObSwitchTime -= Time.deltaTime;
        }
        else
        {
            ObjBox.color = Neutral; //Back to normal color
            ObjBox.text = ObjString;
            ObSwitching = false;
        }
    }
    //---------------

    //UI Pop-Up Functions
    public void PauseGame()
    {
        Cursor.visible = true; //Mouse not locked during pause
        // With timeScale 0, physics and scaled deltaTime stop, but Update keeps running.
        Time.timeScale = 0f; //Pause Time
        cplayer.enabled = false;
        pCamera.enabled = false;
        zLock.enabled = false;
        slingshot = FindObjectOfType<Slingshot>();
        // Clearing the selection first makes reselecting the resume button take effect for
        // keyboard or gamepad navigation.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(ResumeButton);

        if (slingshot != null && slingshot.gameObject.activeInHierarchy)
        {
            slingshot.enabled = false;
        }
    }

    void SetUI()  
    {
        TopText.text = TopString;
        BotText.text = BotString;
    }

    void ActivateUI()
    {                                                                      
       UIBox.SetActive(true); //Sets UI to active                                     
       // Resume runs on the button's instance, so the level data must be copied to it here.
       UIBox.GetComponentInChildren<HUDTrigger>().SetNextLevel(NextLevel);
       UIBox.GetComponentInChildren<HUDTrigger>().SetEndLevel(EndLevel); //Send info regarding scene loading for the end of level
    }

    public void Resume()
    {
        //If its a normal checkpoint hut
        if (!EndLevel)
        {
            Cursor.visible = false;
            UIBox.SetActive(false);
            Time.timeScale = 1f; //Resume Time
            slingshot = FindObjectOfType<Slingshot>();
            Player.GetComponent<Control_Player>().enabled = true;
            pCamera.enabled = true;
            zLock.enabled = true;
            if (slingshot != null && slingshot.gameObject.activeInHierarchy)
            {
                slingshot.enabled = true;
            }
        }
        //In the case that the end of huts are reached after pop-up clicked
        else
        {
            // timeScale carries across scene loads, so it is restored before loading.
            Time.timeScale = 1f;
            LoadNextLevel();
        }
      
    }
    //----------------------

    //Called in Resume
    public void LoadNextLevel() //Called once resume button is clicked
    {
        // Flags the level change before the scene loads.
        gm.SetNextLevel(true);
        SceneManager.LoadScene(NextLevel);
    }

    public void SetNextLevel(string name)  //Sets the next level to be loaded
    {
        NextLevel = name;                    
    }

    public void SetObjText()//Called to send info to other level
    {
        ObjBox.text = ObjString;
    }

    public void SetEndLevel(bool b)
    {
        EndLevel = b; // Send info that scene is at the end of the level
    }
    //--------
}
