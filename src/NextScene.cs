/*
 * When activated, marks the target level as unlocked in the save, stores it as the current level,
 * and loads the loading-screen scene rather than the target itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextScene : Switchable
{

    public string nextSceneName;

    public override void Activate()
    {
        Save();
        GameManager.instance.currentLevel = nextSceneName;
        SceneManager.LoadScene(GameManager.instance.loadingScreenLevel);
    }

    public void Save()
    {
        LevelData data = new LevelData();
        data.levelName = nextSceneName;
        data.unlocked = true;

        SaveGameManager saveGameManager = SaveGameManager.GetInstance();
        saveGameManager.SaveLevel(data);
    }
}
