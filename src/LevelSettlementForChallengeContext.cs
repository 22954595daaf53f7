using Pelvavik;

/// <summary>
/// Data handed to the challenge result view; timeOut is true when the 30 s ran out.
/// </summary>
public class LevelSettlementForChallengeContext : BaseContext
{
    public bool timeOut;
    public bool canClickVideo = true;
    public bool videoWatched;

    public LevelSettlementForChallengeContext(bool timeOut) : base(UIType.LevelSettleMentForChallengeView)
    {
        this.timeOut = timeOut;
    }
}
