/// <summary>
/// Saved state of one level, kept in SaveData.levels under levelName.
/// </summary>
[System.Serializable]
public class LevelData
{
    public string levelName;
    public bool unlocked;
}
