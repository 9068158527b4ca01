/*
 * Handles the main menu buttons. Each sub-screen (sound, controls, collectibles, collectible lore,
 * level select) is opened by hiding its parent panel, showing its own panel and moving focus to a
 * set button, and its exit method reverses this. The Play and level buttons reset GameMaster with
 * NewGame and then load a fixed scene by name, while Continue loads the scene that GameMaster
 * reports. The collectibles screen shows a button only for each index that GameMaster reports as
 * true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MenuButtons : MonoBehaviour
{
    private GameMaster gm;
    public GameObject mainMenuUI;
    public GameObject soundMenuUI, collectibleMenuUI,ContinueButton, ControlsMenuUI, gamepadControls, levelSelectUI;
    public GameObject[] collectibleButtons, collectibleSubUI;
    public GameObject firstSelected,soundFirstSelected, controlsFirstSelected, levelFirstSelected, collectibleFirstSelected;
    public GameObject[] subUIFirstSelected;

    public void Start()
    {
        // The cursor is made visible here because the in-game menus hide it on resume.
        Cursor.visible = true;
        gm = FindObjectOfType<GameMaster>();
        // The Continue button is only ever switched on here, never off. When DidReset is false it
        // keeps its scene state.
        if (gm.DidReset())
        {
            ContinueButton.SetActive(true);
        }
    }

    public void Continue()
    {
        // Continue skips NewGame, so GameMaster's current progress carries into the loaded scene.
        SceneManager.LoadScene(gm.GetContScene());
    }

    public void Play()
    {
        // GameMaster is reset before the Tutorial scene loads.
        gm.NewGame();
        SceneManager.LoadScene("Tutorial");
    }
    public void Credits()
    {
        SceneManager.LoadScene("Credits");
    }
    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void Collectibles()
    {
        mainMenuUI.SetActive(false);
        collectibleMenuUI.SetActive(true);
        // The buttons are redrawn each time the screen opens, so newly collected items appear.
        DrawButtons();
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(collectibleFirstSelected);
        
    }

    /// <summary>
    /// The index i picks both collectibleSubUI[i] and subUIFirstSelected[i], so the two arrays must
    /// line up and be longer than any index a button passes.
    /// </summary>
    public void CollectibleLore(int i)
    {
        collectibleMenuUI.SetActive(false);
        collectibleSubUI[i].SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(subUIFirstSelected[i]);
    }

    public void ExitCollectibleLore(int i)
    {
        collectibleSubUI[i].SetActive(false);
        collectibleMenuUI.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(collectibleFirstSelected);
    }

    public void ExitCollectibles()
    {
        mainMenuUI.SetActive(true);
        collectibleMenuUI.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstSelected);
    }
    public void Sound()
    {
        mainMenuUI.SetActive(false);
        soundMenuUI.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(soundFirstSelected);
    }
    public void ExitSound()
    {
        mainMenuUI.SetActive(true);
        soundMenuUI.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstSelected);
    }

    public void Controls()
    {
        ControlsMenuUI.SetActive(true);
        mainMenuUI.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(controlsFirstSelected);
    }
    public void ToggleControls()
    {
        // Only the gamepad layout is toggled; the rest of the controls screen stays as it is.
        if (gamepadControls.activeInHierarchy)
        {
            gamepadControls.SetActive(false);
        }
        else
        {
            gamepadControls.SetActive(true);
        }
    }

    public void ExitControls()
    {
        mainMenuUI.SetActive(true);
        ControlsMenuUI.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstSelected);
    }

    public void LevelSelect()
    {
        mainMenuUI.SetActive(false);
        levelSelectUI.SetActive(true);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(levelFirstSelected);
    }

    public void ExitLevelSelect()
    {
        mainMenuUI.SetActive(true);
        levelSelectUI.SetActive(false);
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(firstSelected);
    }

    /// <summary>
    /// Each button is hidden first and then shown again if gm.GetBool returns true for its index.
    /// If GetBool(0) is true and GetBool(1) is false, button 0 shows and button 1 stays hidden.
    /// </summary>
    void DrawButtons()
    {
        for(int i = 0; i <= collectibleButtons.Length -1; i++)
        {
            collectibleButtons[i].SetActive(false);
            if(gm.GetBool(i))
            {
                collectibleButtons[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each level button resets GameMaster and loads a scene by its literal name, which must match
    /// a scene in the build.
    /// </summary>
    public void BradLevel()
    {
        gm.NewGame();
        SceneManager.LoadScene("StarterLevel");
    }

    public void TeddyLevel()
    {
        gm.NewGame();
        SceneManager.LoadScene("TargetLevel");
    }

    public void NickLevel()
    {
        gm.NewGame();
        SceneManager.LoadScene("RealmofFire");
    }

    public void RobLevel()
    {
        gm.NewGame();
        SceneManager.LoadScene("TurretLevel");
    }

    public void BradLevelTwo()
    {
        gm.NewGame();
        SceneManager.LoadScene("PoleSwingingPeril");
    }

    public void TeddyLevelTwo()
    {
        gm.NewGame();
        SceneManager.LoadScene("MazeLevel");
    }
    public void NickLevelTwo()
    {
        gm.NewGame();
        SceneManager.LoadScene("EscapeFromBombMountain");
    }

    public void RobLevelTwo()
    {
        gm.NewGame();
        SceneManager.LoadScene("BossFight2");
    }

    public void NickLevelThree()
    {
        gm.NewGame();
        SceneManager.LoadScene("GreatyMightyLava");
    }

    public void Quit()
    {
        // Application.Quit has no effect inside the editor.
        Application.Quit();
    }
}
