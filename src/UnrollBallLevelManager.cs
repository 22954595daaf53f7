/// <summary>
/// Levels come from the section's JSON list; the scene controller reads GetLevelData().
/// </summary>
public class UnrollBallLevelManager : BaseLevelHelper<object>
{
    public UnrollBallLevelManager(GameType gameType) : base(gameType)
    {
    }

    public override string GetSceneName()
    {
        return "UnrollBallGame";
    }

    public override bool RefreshLevelData()
    {
        return BaseGameController.RefreshLevelData();
    }
}
