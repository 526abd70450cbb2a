/// <summary>
/// Serializable save record holding the last completed level and per-level data keyed by string.
/// </summary>
[System.Serializable]
public class SaveData
{
    public string lastCompletedLevel;
    public System.Collections.Generic.Dictionary<string, LevelData> levels = new System.Collections.Generic.Dictionary<string, LevelData>();
}
