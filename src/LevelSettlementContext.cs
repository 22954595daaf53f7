/// <summary>
/// Holds the inputs of the level settlement popup, namely game type, section, level and whether the
/// level was newly completed, plus mutable flags for added coins, a watched video and video
/// clickability.
/// </summary>
public class LevelSettlementContext : Pelvavik.BaseContext
{
    public int SectionId;
    public int LevelId;
    public bool CompletedNewLevel;
    public bool videoWatched;
    public GameType GameType;
    public int addedCoin;
    public bool canClickVideo = true;

    public LevelSettlementContext(GameType gameType , int sectionId, int levelId, bool completedNewLevel) : base(Pelvavik.UIType.LevelSettleMentView)
    {
        GameType = gameType;
        SectionId = sectionId;
        LevelId = levelId;
        CompletedNewLevel = completedNewLevel;
    }
}
