using UnityEngine.SceneManagement;
using UnityEngine;

public class mainMenuController : MonoBehaviour
{
    public Texture2D cursorTexture;

    void Start()
    {
        // Same top-left hotspot cursor as the level menu.
        Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
    }

    public void ContinueGame()
    { 
        // Reset because the game screens can leave time scale at 0.
        Time.timeScale = 1f;
        // An empty currentLevel falls through to NewGame. Otherwise the stored level is loaded
        // again without changing it.
        if (GameManager.instance.currentLevel != string.Empty) // Reload the level we were last in (Could be a new game or existing game)
        {
            // Reset the cursor, load the new level
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
        }
        else
        {
            // Go through the first level of the game
            NewGame();
        }
    }

    // This button is essentially the same as ContinueGame, but it forces the game to start on level0_1 each time this gets called.
    public void LoadGame()
    {
        // This gives the same result as NewGame and always starts at level0_1.
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level0_1"; 
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

    public void NewGame()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level0_1"; // just go to the first level of the game
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

    public void Options()
    {
        SceneManager.LoadScene("optionsMenu");
    }
    public void MainMenu()
    {
        SceneManager.LoadScene("mainMenu");
    }
    public void LevelMenu()
    {
        SceneManager.LoadScene("levelMenu");
    }
    public void ExitGame()
    {
        Application.Quit();
    }
    public void Credits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void Controls()
    {
        SceneManager.LoadScene("controlsMenu");
    }

    public void ShowPCImage()
    {
        // GameObject.Find walks these full hierarchy paths, so renaming or moving the overlays
        // breaks these buttons.
        GameObject.Find("Canvas/Controller Overlays/Keyboard Image").SetActive(true);
        GameObject.Find("Canvas/Controller Overlays/Close Overlay").SetActive(true);
    }

    public void ShowGamepadImage()
    {
        GameObject.Find("Canvas/Controller Overlays/Gamepad Image").SetActive(true);
        GameObject.Find("Canvas/Controller Overlays/Close Overlay").SetActive(true);
    }

    public void RemoveControlOverlay()
    {
        Debug.Log("hi");
        // Hides all three overlays, whichever one was shown.
        GameObject.Find("Canvas/Controller Overlays/Keyboard Image").SetActive(false);
        GameObject.Find("Canvas/Controller Overlays/Gamepad Image").SetActive(false);
        GameObject.Find("Canvas/Controller Overlays/Close Overlay").SetActive(false);
    }

}
