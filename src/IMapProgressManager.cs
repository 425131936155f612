/// <summary>
/// 关卡星星进度存取
/// </summary>
public interface IMapProgressManager
{
    /// <summary>
    /// LevelsMap reads 0 stars for the previous level as locked.
    /// </summary>
    int LoadLevelStarsCount(int level);
    void SaveLevelStarsCount(int level, int starsCount);
    void ClearLevelProgress(int level);
}
