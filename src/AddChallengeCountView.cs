using Pelvavik;

/// <summary>
/// No challenge entry is left today: a reward video adds one (starting the day's list over when it
/// is used up).
/// </summary>
public class AddChallengeCountView : RewardVideoView
{
    protected override string VideoFrom => VideoClickFrom.home_addChallengeCount.ToString();

    protected override void OnVideoWatched()
    {
        ChallengeLevelData data = ChallengeController.LevelData;
        if (data.index >= data.gameTypes.Count)
        {
            data.ResetForToday();
        }
        data.countByToDay++;
        data.Save();
        UIPopSelf(UIType.AddChallengeCountView);
    }

    public void OnBtnCloseClicked()
    {
        UIPopSelf(UIType.AddChallengeCountView);
    }
}
