/// <summary>
/// Levels come from the section's JSON list; the scene controller reads GetLevelData().
/// </summary>
public class NumberLinkLevelManager : BaseLevelHelper<object>
{
    public NumberLinkLevelManager(GameType gameType) : base(gameType)
    {
    }

    public override string GetSceneName()
    {
        return "NumberLinkGame";
    }

    public override bool RefreshLevelData()
    {
        return BaseGameController.RefreshLevelData();
    }

    /// <summary>
    /// The first level of the first section, while Number Link is being played.
    /// </summary>
    public static bool IsGuideLevel()
    {
        return LevelManager.gameType == GameType.NUMBERLINK && LevelManager.currentLevel == 0 && LevelManager.IsFirstSection();
    }

    public static bool IsForceGuideLevel()
    {
        return IsGuideLevel() && !GameData.IsNumberGuideLevelDone(LevelManager.currentLevel);
    }
}
