using UnityEngine;

/// <summary>
/// Keeps the player's map progress in PlayerPrefs.
/// </summary>
public class UnlockManager
{
    public static readonly UnlockManager instance = new UnlockManager();

    const string KEY_MAP = "UnlockedMap";
    const string KEY_COMPLETE = "LvCompleteCount";

    /// <summary>
    /// The highest map level the player may enter; level 1 is always open.
    /// </summary>
    public int GetUnlockMapLevel()
    {
        return PlayerPrefs.GetInt(KEY_MAP, 1);
    }

    public void SetMapLevel(int level)
    {
        PlayerPrefs.SetInt(KEY_MAP, level);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Counts one more finished level.
    /// </summary>
    public void SaveLvCompleteCount()
    {
        PlayerPrefs.SetInt(KEY_COMPLETE, PlayerPrefs.GetInt(KEY_COMPLETE, 0) + 1);
        PlayerPrefs.Save();
    }
}
