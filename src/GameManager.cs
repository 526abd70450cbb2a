using UnityEngine;

/// <summary>
/// Singleton kept across scenes: remembers the chosen level and the mode, finds the level's player
/// and tells listeners when an enemy dies.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool hardcore;

    // Scene to open through the loading screen; empty until a level is chosen.
    public string currentLevel = string.Empty;
    public string currentLevelName;
    public string loadingScreenLevel = "loadingScreen";

    public GameManager.OnEnemyDied onEnemyDied;

    private PlayerController player;

    void Awake()
    {
        // The copy from an earlier scene is kept; a later scene's copy removes itself.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public PlayerController GetPlayer()
    {
        // The player is destroyed with its scene, so it is found again after a scene load.
        if (player == null)
            player = FindObjectOfType<PlayerController>();
        return player;
    }

    public void EnemyDied()
    {
        if (onEnemyDied != null)
            onEnemyDied();
    }

    public delegate void OnEnemyDied();
}
