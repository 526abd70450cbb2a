using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Holds the save data and writes it to a file in Application.persistentDataPath, which is read
/// back on the next run.
/// </summary>
public class SaveGameManager
{
    static SaveGameManager instance;

    SaveData saveData = new SaveData();

    public static SaveGameManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SaveGameManager();
        }
        return instance;
    }

    // Loads the save file if there is one.
    public SaveGameManager()
    {
        if (File.Exists(SavePath()))
        {
            using (FileStream file = File.OpenRead(SavePath()))
            {
                saveData = (SaveData)new DataContractSerializer(typeof(SaveData)).ReadObject(file);
            }
        }
    }

    // Stores the data under its level name, replacing what was there, and writes the file.
    public void SaveLevel(LevelData data)
    {
        saveData.levels[data.levelName] = data;
        using (FileStream file = File.Create(SavePath()))
        {
            new DataContractSerializer(typeof(SaveData)).WriteObject(file, saveData);
        }
    }

    public bool HasLevelSaveData(string levelName)
    {
        return saveData.levels.ContainsKey(levelName);
    }

    public LevelData GetLevel(string levelName)
    {
        return saveData.levels[levelName];
    }

    static string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, "savegame.dat");
    }
}
