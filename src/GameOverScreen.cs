/*
 * Game-over buttons: Retry loads scene 1 and hides the cursor, and MainMenu loads scene 0. Both
 * hide the panel.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameOverScreen : MonoBehaviour
{
    public GameObject gameOverUI;

    public void Retry(){
       SceneManager.LoadScene(1);
       gameOverUI.SetActive(false);
       Cursor.visible = false;
    }

    public void MainMenu(){
       gameOverUI.SetActive(false);
       SceneManager.LoadScene(0);
    }
}
