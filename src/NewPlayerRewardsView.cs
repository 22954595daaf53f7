using System;
using Pelvavik;
using UnityEngine.UI;

/// <summary>
/// Today's new-player reward (NewPlayerRewardLogic.GetRewards) and the button that claims it.
/// </summary>
public class NewPlayerRewardsView : AnimateView
{
    public Text txtReward;
    private string reward;

    public override void OnEnter(BaseContext context)
    {
        reward = MonoSingleton<NewPlayerRewardLogic>.Instance.GetRewards();
        txtReward.text = reward.GetRewardDescForNewPlayer();
        SetActive(true);
        base.OnEnter(context);
    }

    protected override void OnExitAnimateEnd(BaseContext context)
    {
        SetActive(false);
    }

    /// <summary>
    /// The reward was read on enter: recording the claim moves the index on to the next day's.
    /// </summary>
    public void OnBtnClaimClicked()
    {
        GameData.DoAddRewardByStr(reward, enCoinChangeType.daily, enXpChangeType.daily);
        GameData.SetLastGetNewPlayerRewardsTime(DateTime.Now);
        UIPopSelf(UIType.NewPlayerRewardsView);
    }
}
