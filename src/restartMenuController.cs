using UnityEngine.SceneManagement;
using UnityEngine;

public class restartMenuController : MonoBehaviour
{
    public void NewGame()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level0_1"; // just go to the first level of the game
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

    public void RestartLevel()
    {

        // Reset first because RestartMenu left time scale at 0.
        Time.timeScale = 1f;

        // currentLevel is kept, so the same level reloads through the loading screen. An empty
        // value falls back to NewGame.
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

    public void MainMenu()
    {

        SceneManager.LoadScene("mainMenu");
    }

    public void RestartFromCheckpoint()
    {
        CheckpointManager.instance.LoadGame();
    }

}
