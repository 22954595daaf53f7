/// <summary>
/// Levels come from the section's JSON list; the scene controller reads GetLevelData().
/// </summary>
public class KamiLevelManager : BaseLevelHelper<object>
{
    public KamiLevelManager(GameType gameType) : base(gameType)
    {
    }

    public override string GetSceneName()
    {
        return "KamiGame";
    }

    public override bool RefreshLevelData()
    {
        return BaseGameController.RefreshLevelData();
    }
}
