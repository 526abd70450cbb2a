/*
 * Runs the level-select menu. Start sets the custom cursor and makes a button interactable for
 * each level whose save data exists and is marked unlocked. Each LevelNNN handler resets time and
 * the cursor, records the level's scene key and display name on the GameManager, and loads the
 * loading-screen scene. Button i is paired with levels[i], so the two arrays must stay in the same
 * order.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class levelMenuController : MonoBehaviour
{
    public Texture2D cursorTexture;

    /// <summary>
    /// Start only turns interactable on, never off, so a level without unlocked save data keeps
    /// whatever state its button has in the scene.
    /// </summary>
    public Button[] buttons;

    // Define level names in order to change the level on click and screen loading
    string[] levels = {"level 001", "level 002", "level 003", "level 004",  // These are the map names 
    "level 005", "level 006", "level 007", "level 008",
	"level 009", "level 010", "level 011",
    "level 012", "level 013", "level 014", "level 015",
    "level 016", "level 017", "level 018"};

    // Load cursor and lock levels.
    void Start()
    {
        // Vector2.zero puts the cursor hotspot at the texture's top-left corner.
        Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);

        // Walks levels by index so that the same index selects the matching button.
        for (int levelInd = 0; levelInd < levels.Length; levelInd++)
        {
            // A level with no save data is skipped before GetLevel is called, which leaves its
            // button untouched.
            if (SaveGameManager.GetInstance().HasLevelSaveData(levels[levelInd])) // To check if player has played that particular level
            {
                LevelData levelData = SaveGameManager.GetInstance().GetLevel(levels[levelInd]);
                // Save data alone is not enough: a stored level whose unlocked flag is false stays
                // locked.
                if (levelData.unlocked) // Checks whether the current level is unlocked 
                {
                    buttons[levelInd].interactable = true; // Checks all the corresponding buttons and makes the level interactable
                }
            }
        }
    }

    // Each level method is the same as the mainMenuContoller level method but with different levels to load. Must follow this structure for new levels in menu.
    public void Level001()
    {
        // timeScale carries over between scenes, so setting it to 1 keeps the chosen level from
        // starting paused if the menu was reached with time stopped.
        Time.timeScale = 1f;
        // A null texture restores the default system cursor in place of the menu cursor set in
        // Start.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // Same string as levels[0], the entry whose save data unlocked button 0.
        GameManager.instance.currentLevel = "level 001";
		// Display name kept alongside the scene key; change the two together when a level is
		// renamed or reordered.
		GameManager.instance.currentLevelName = "Initialize";
        // The level itself is not loaded here; the loading-screen scene opens, and the choice
        // travels in the two GameManager fields set above.
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }


    public void Level002()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // "level 002" is levels[1], paired with buttons[1].
        GameManager.instance.currentLevel = "level 002";
		GameManager.instance.currentLevelName = "Overcharge";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

    public void Level003()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 003";
		GameManager.instance.currentLevelName = "First Encounter";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level004()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // Matches levels[3], so this handler belongs on buttons[3].
        GameManager.instance.currentLevel = "level 004";
		GameManager.instance.currentLevelName = "Put it to the test";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level005()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 005";
		GameManager.instance.currentLevelName = "Let’s Roll";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level006()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // Index 5 in levels; keep this key identical to that entry.
        GameManager.instance.currentLevel = "level 006";
		GameManager.instance.currentLevelName = "Airborn";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level007()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 007";
		GameManager.instance.currentLevelName = "Air isn't just for breathing";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level008()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // levels[7] and buttons[7] share this key.
        GameManager.instance.currentLevel = "level 008";
		GameManager.instance.currentLevelName = "Never enough Air";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level009()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 009";
		GameManager.instance.currentLevelName = "A new Current";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level010()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 010";
		GameManager.instance.currentLevelName = "Stand your Ground";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level011()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // Key for levels[10], the eleventh button.
        GameManager.instance.currentLevel = "level 011";
		GameManager.instance.currentLevelName = "It Burns";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level012()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 012";
		GameManager.instance.currentLevelName = "Don’t get it twisted";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level013()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 013";
		GameManager.instance.currentLevelName = "Diamonds are forEVA";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level014()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        // Must equal levels[13] for its button's unlock check to apply.
        GameManager.instance.currentLevel = "level 014";
		GameManager.instance.currentLevelName = "Close Contact";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level015()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 015";
		GameManager.instance.currentLevelName = "Doorlock";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level016()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 016";
		GameManager.instance.currentLevelName = "Heavy Forces";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level017()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 017";
		GameManager.instance.currentLevelName = "Around the Corner";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

	public void Level018()
    {
        Time.timeScale = 1f;
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        GameManager.instance.currentLevel = "level 018";
		// Last entry, levels[17], paired with the final button.
		GameManager.instance.currentLevelName = "Heavy Metal";
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

    public void MainMenu()
    {
        // Unlike the level handlers, this leaves timeScale and the cursor unchanged.
        SceneManager.LoadScene("mainMenu");
    }

}
