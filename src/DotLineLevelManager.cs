/// <summary>
/// Levels come from the section's JSON list; the scene controller reads GetLevelData().
/// </summary>
public class DotLineLevelManager : BaseLevelHelper<object>
{
    public DotLineLevelManager(GameType gameType) : base(gameType)
    {
    }

    public override string GetSceneName()
    {
        return "DotLineGame";
    }

    public override bool RefreshLevelData()
    {
        return BaseGameController.RefreshLevelData();
    }

    /// <summary>
    /// The first level of the first section, while Dot Line is being played.
    /// </summary>
    public static bool IsGuideLevel()
    {
        return LevelManager.gameType == GameType.DOTLINE && LevelManager.currentLevel == 0 && LevelManager.IsFirstSection();
    }

    public static bool IsForceGuideLevel()
    {
        return IsGuideLevel() && !GameData.IsDotLineGuideLevelDone((int)DotLine.GameMode.Classic);
    }
}
