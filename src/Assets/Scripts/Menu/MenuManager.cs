/*
 * Holds the main menu's button handlers, which start the game (scene at build index 1), show the
 * control panel, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private GameObject controlScene;

    private void Update()
    {
        // Escape only closes the control panel while it is open.
        if (Input.GetKeyDown(KeyCode.Escape) && controlScene.activeInHierarchy)
            controlScene.SetActive(false);
    }

    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }   
    
    public void Control()
    {
        controlScene.SetActive(true);
    } 
    
    public void Quit()
    {
        Application.Quit();
    }
}
