using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Script of the loading screen scene: shows the chosen level's name and opens that level.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public Text levelNameText;

    void Start()
    {
        // Without a name the text keeps what the scene gives it.
        if (!string.IsNullOrEmpty(GameManager.instance.currentLevelName))
        {
            levelNameText.text = GameManager.instance.currentLevelName;
            GameManager.instance.currentLevelName = null;
        }
        // The load happens at the end of the frame, so this screen shows while the level loads.
        SceneManager.LoadScene(GameManager.instance.currentLevel);
    }
}
