using UnityEngine;

/// <summary>
/// The manager of the level map progress, based on PlayerPrefs.
/// Save/Load star counters to PPs.
/// </summary>
public class PlayerPrefsMapProgressManager : IMapProgressManager
{
    private string GetLevelKey(int number)
    {
        // Pads to three digits, e.g. level 7 gives "Level.007.StarsCount"; numbers above 999 just
        // get wider.
        return string.Format("Level.{0:000}.StarsCount", number);
    }

    public int LoadLevelStarsCount(int level)
    {
        // A level that was never saved reads as zero stars.
        return PlayerPrefs.GetInt(GetLevelKey(level), 0);
    }

    public void SaveLevelStarsCount(int level, int starsCount)
    {
        PlayerPrefs.SetInt(GetLevelKey(level), starsCount);
    }

    public void ClearLevelProgress(int level)
    {
        PlayerPrefs.DeleteKey(GetLevelKey(level));
    }
}
