using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static fields outlive scene loads and hold the save. Instance fields are rebuilt per scene
/// through StartGM.
/// </summary>
public class GameMaster : MonoBehaviour
{
    HUDTrigger[] Checkpoints;

    public AudioSource blip;
    //variables that should not be altered 
    /*current collectible, set of ones that are collectible(as in the 1st, 
    removed already) should be fixed/max(#) */
    public static bool[] curCollectibles = new bool[9];
    /// <summary>
    /// Static, so collectibles are cleared only on the first Awake in the session and stay
    /// collected across reloads.
    /// </summary>
    private static bool arrayInit = false;
    int arraySlot = 0;

    private static string ObjString = " ";

    private Text ObjBox;

    Transform playerT;
    Entity_Player pEnt;
    Control_Inventory inv;

    public Entity_Enemy[] enemies; //Has a manuallly created array of all the enemies
    private static bool[] curDefeats; // current defeats uses the indexes of the gameobject array
    public Locked[] Locks; // has manually created array of all the locks
    private static bool[] curLocks; // current locks uses the indexes of the gameobjectarray

    //variables that should not be altered 
    // checkpoint bool and name
    public static bool isSaved;
    static string CheckpointID;
    //LoadLevel Booleans
    public static bool isNextLevel;

    //saved data
    public static string savedScene;
    public static Vector3 savedPlayerPos;

    //player stats
    public static int curHearts;
    public static int ammoSeeds;
    public static int bombs;
    public static bool hasTripleShot;
    public static int maxAmmo;
    public static int maxBombs;
    public static int maxHealth;

    //levelstatus
    private static bool[] savedDefeats; // array that asserts which enemies are dead
    private static bool[] savedLocks; // array that asserts which locks are open

    private void Awake()
    {
        if (!arrayInit)
        {
            arrayInit = true;
            for (int i = 0; i <= curCollectibles.Length - 1; i++)
            {
                curCollectibles[i] = false;
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void StartGM(Transform t)
    {
        // When t is a Button, the checkpoint list is left as it was.
        if(!t.GetComponent<Button>())
        {
            Checkpoints = t.parent.GetComponentsInChildren<HUDTrigger>();

            for (int i = 0; i <= Checkpoints.Length - 1; i++)
            {
                // Entry i becomes the i-th child's HUDTrigger, so the parent's first children must
                // be the triggers, in order.
                Checkpoints[i] = t.parent.GetChild(i).GetComponent<HUDTrigger>();
            }

        }

        

        //initalizes the slot of each enemy
        AssignEnemySlots();
        AssignLockSlots();
        // Reallocated on every StartGM, so defeats and opened locks since the last save are
        // dropped; after a checkpoint reload they start as saved. Indexes follow the order of the
        // enemies and Locks arrays.
        curDefeats = DidReset() ? (bool[])savedDefeats.Clone() : new bool[enemies.Length];
        curLocks = DidReset() ? (bool[])savedLocks.Clone() : new bool[Locks.Length];

        // With no player in the scene, inv and pEnt stay unset and SaveCheckpoint cannot run.
        if(FindObjectOfType<Control_Player>()) // finds player and inventory if exists
        {
            inv = FindObjectOfType<Control_Inventory>(); // is control inventory, 
            pEnt = inv.GetComponent<Entity_Player>();
            playerT = inv.GetComponent<Transform>();
        }
        // gets audio and Objective box
        blip = GetComponent<AudioSource>();
        ObjBox = FindObjectOfType<ObjectiveBox>().GetComponent<Text>();
    }

    /// <summary>
    /// i must be 0 to 8, the fixed size of curCollectibles.
    /// </summary>
    public bool GetBool(int i) { return curCollectibles[i]; } // returns based on array
    public void SetBool(int i) { curCollectibles[i] = true; }
    public void NewGame() { //sets static variabked back to initial 
        isSaved = false;
        isNextLevel = false;
    }
    public string GetContScene() // used for continue game
    {
        return savedScene;
    }

    /// <summary>
    /// Respawn is the trigger's own position, not the player's. ObjString changes only for a
    /// HUDTrigger.
    /// </summary>
    public void SaveCheckpoint(Transform cp)
    {
        // set save to true
        isSaved = true;
        //checks if you entered a checkpoint or a scene transition
        if (cp.GetComponent<Checkpoint>())
        {
            //saves checkpoint name
            CheckpointID = cp.GetComponent<Checkpoint>().CheckPointName;
        }
        
         else if (cp.GetComponent<HUDTrigger>())
        {
            //Sets CheckpointID and ObjString for the objective box
            CheckpointID = cp.GetComponent<HUDTrigger>().CheckPointName;
            ObjString = cp.GetComponent<HUDTrigger>().ObjString;
        }
        //saves current scene
        savedScene = SceneManager.GetActiveScene().name;
        //saves player pos
        savedPlayerPos = cp.position;
        //sets static values for player in UNCHANGING ones

        //player stats
        curHearts =  pEnt.myStats.curHearts;
        ammoSeeds = inv.GetAmmo();
        bombs = inv.GetBombs();
        hasTripleShot = inv.CheckTriple();
        maxAmmo = inv.maxSeeds;
        maxBombs = inv.maxBombs;
        maxHealth = pEnt.myStats.maxHearts;
        //resets defeats and locks, then sets the current array into the constant array
        savedDefeats = new bool[enemies.Length];
        savedLocks = new bool[Locks.Length];

        // Copied element by element so later defeats and unlocks don't change the saved snapshot.
        for (int i = 0; i <= enemies.Length - 1; i++)
        {
            savedDefeats[i] = curDefeats[i];
        }

        for (int y = 0; y <= Locks.Length - 1; y++)
        {
            savedLocks[y] = curLocks[y];
        }
        //for audio cue
        blip.Play();
    }

    // Loads to last known checkpoint
    public void LoadCheckpoint()
    {
        //if there's a saved version
        if (isSaved)
        {
            //Loads scene
            SceneManager.LoadScene(savedScene);
        }
        //else reload current scene
        else
        {
            // With no save, the current scene restarts from its initial state.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    /// <summary>
    /// True only when a save exists and this load is not a level transition.
    /// </summary>
    public bool DidReset()
    {
        if(!isNextLevel)
        {
            return isSaved;
        }
        return false;
    }

    public void SetNextLevel(bool a)
    {
        isNextLevel = a;
    }
    public bool NextLevel()
    {
        return isNextLevel;
    }

    /// <summary>
    /// Player stats are left as the exit trigger saved them, so they carry into the new level.
    /// </summary>
    public void SaveNewLevel()
    {
        //Find player to get position
        inv = FindObjectOfType<Control_Inventory>();
        playerT = inv.GetComponent<Transform>();

        //saves player pos
        savedPlayerPos = playerT.position;
        //saves current scene
        savedScene = SceneManager.GetActiveScene().name;

        // Cleared so later reloads in this level count as checkpoint resets.
        isNextLevel = false;
        //resets defeats and locks
        AssignEnemySlots();
        AssignLockSlots();
        // Fresh all-false arrays: nothing counts as defeated or opened in the new level.
        savedDefeats = new bool[enemies.Length];
        savedLocks = new bool[Locks.Length];

    }

    public void PlayerCheckpoint(GameObject player)
    {
        //Moves player to proper spot, bypassing the usual character controller
        player.GetComponent<Control_Player>().NotOnGround();
        // An enabled CharacterController overrides direct position writes, so it is off during the
        // move.
        player.GetComponent<CharacterController>().enabled = false;
        player.transform.position = savedPlayerPos;

        player.GetComponent<CharacterController>().enabled = true;


        // Taken from the given player because references from the previous scene no longer exist.
        pEnt = player.GetComponent<Entity_Player>();
        inv = player.GetComponent<Control_Inventory>();

        
        //Loads the character data
        AssignEnemySlots();
        AssignLockSlots();

        //sets player stats
        pEnt.myStats.maxHearts = maxHealth;
        print("Maximum full heart containers set to " + pEnt.myStats.maxHearts);

        pEnt.myStats.curHearts = curHearts;
        print("curHearts is set to " + pEnt.myStats.curHearts);

        inv.SetMaxBombs(maxBombs);
        inv.SetMaxSeeds(maxAmmo);
        inv.SetAmmo(ammoSeeds);
        inv.SetBombs(bombs);

        // Triple shot is only granted here, never removed.
        if (hasTripleShot)
        {
            inv.TripleReceived();
        }
        SetWorldStatus();

    }

    public void SetWorldStatus()
    {
        // Deactivates Defeated Ememyies
        if (FindObjectOfType<Entity_Enemy>())
        {
            for (int i = 0; i <= enemies.Length - 1; i++)
            {
                if (savedDefeats[i])
                {
                    Destroy(enemies[i].gameObject);
                }
            }
        }

        //Opens Manually-placed Locks
        for (int i = 0; i <= Locks.Length - 1; i++)
        {
            // savedLocks is null until SaveCheckpoint or SaveNewLevel has run, and must match
            // Locks in length.
            if (savedLocks[i])
            {
                Locks[i].ForceOpen();
            }
        }

        ObjBox = FindObjectOfType<ObjectiveBox>().GetComponent<Text>();
        ObjBox.text = ObjString;
    }

    public void AssignEnemySlots()
    {
        //Assigns each enemy with their array slot in the manually created array
        for (int i = 0; i <= enemies.Length - 1; i++)
        {
            // The slot is the inspector array position that UpdateDefeats receives later.
            enemies[i].AssignArraySlot(i);

        }
    }

    /// <summary>
    /// Marks only the current run; it becomes saved at the next SaveCheckpoint.
    /// </summary>
    public void UpdateDefeats(int i)
    {
        curDefeats[i] = true;
    }

    public void AssignLockSlots()
    {
        //Assigns each lock with their array slot in the manually created array
        for (int i = 0; i <= Locks.Length - 1; i++)
        {
            Locks[i].AssignArraySlot(i);
        }
    }

    public void UpdateLocks(int i)
    {
        curLocks[i] = true;
    }

    public void UpdateCollectibles(int i)
    {
        curCollectibles[i] = true;
    }
}
