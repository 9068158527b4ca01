/*
 * Plays background music on start, restores normal time scale, and loads the UI_Element scene on
 * request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainMenu : MonoBehaviour
{
    public AudioSource bgm;
    public void Start()
    {
        PlayMusic();
        Time.timeScale = 1;
    }

    public void MainMenu(){
        SceneManager.LoadScene("UI_Element");
    }
    
    public void PlayMusic(){
        bgm.Play();
    }
}
