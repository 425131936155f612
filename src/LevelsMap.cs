/*
 * Numbers the map's levels from 1 to braleTecData.maxLevel and unlocks a level once the level
 * before it has stars, reading and writing through one static IMapProgressManager that every
 * instance shares.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 关卡地图：上一关有星星后本关解锁
/// </summary>
public class LevelsMap : MonoBehaviour
{
    public static LevelsMap _instance;
    private static IMapProgressManager _mapProgressManager = new PlayerPrefsMapProgressManager();

    void Awake()
    {
        _instance = this;
    }

    public List<int> GetMapLevels()
    {
        // Enumerable.Range with a negative maxLevel throws; 0 gives an empty list.
        return Enumerable.Range(1, braleTecData.maxLevel).ToList();
    }

    public static bool IsLevelLocked(int level)
    {
        // Level 1 is never locked; level 3 stays locked while level 2 reads 0 stars.
        return level > 1 && _mapProgressManager.LoadLevelStarsCount(level - 1) == 0;
    }

    public static void CompleteLevel(int level, int starsCount)
    {
        _mapProgressManager.SaveLevelStarsCount(level, starsCount);
    }
}
