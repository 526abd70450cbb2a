using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton in the level that remembers the latest checkpoint reached and brings the player back
/// to it.
/// </summary>
public class CheckpointManager : MonoBehaviour
{
    public static CheckpointManager instance;

    private Checkpoint latestCheckpoint;

    void Awake()
    {
        instance = this;
    }

    public void setLatestCheckpoint(Checkpoint checkpoint)
    {
        latestCheckpoint = checkpoint;
    }

    /// <summary>
    /// Puts the player at the latest checkpoint with full health and closes the restart screen.
    /// With no checkpoint yet the level restarts through the loading screen.
    /// </summary>
    public void LoadGame()
    {
        if (latestCheckpoint == null)
        {
            // The restart screen left time scale at 0.
            Time.timeScale = 1f;
            GameManager.instance.currentLevel = SceneManager.GetActiveScene().name;
            SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
            return;
        }

        PlayerController player = GameManager.instance.GetPlayer();
        player.transform.position = latestCheckpoint.transform.position;
        player.ResetHealth();
        UIController.instance.ClearMenu();
        UIController.instance.ResetSegments();
    }
}
