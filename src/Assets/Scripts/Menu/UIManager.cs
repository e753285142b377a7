/*
 * Controls the pause and game over panels and the time scale. Escape toggles pause, which freezes
 * or resumes game time, and the buttons restart through GameModel, load scene 0 or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    [Header("Game Over")]
    [SerializeField]
    private GameObject gameOverScreen;

    [Header("Pause")]
    [SerializeField]
    private GameObject pauseScreen;

    private void Awake()
    {
        gameOverScreen.SetActive(false);
        pauseScreen.SetActive(false);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the pause panel if it is showing and opens it otherwise.
            if (pauseScreen.activeInHierarchy)
                PauseGame(false);
            else
                PauseGame(true);
        }
    }

    public void Restart()
    {
        FindAnyObjectByType<GameModel>().NewGame();
    }   
    
    public void MainMenu()
    {
        Time.timeScale = 1;
        // Time scale is global and stays the same across scene loads, so it is reset first to keep
        // the menu from loading frozen.
        SceneManager.LoadScene(0);
    }    
    
    public void Quit()
    {
        Application.Quit();
    }

    public void PauseGame(bool status)
    {
        pauseScreen.SetActive(status);

        if (status)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
