/*
 * Decides whether a daily new-player reward is due from a table of rewards keyed by index, and
 * shows the reward dialog only from the home or game screen.
 */
using System;
using System.Collections.Generic;
using Pelvavik;
using UnityEngine;

public class NewPlayerRewardLogic : BaseMonoSingleton<NewPlayerRewardLogic>,IDiaplayDialog {

    private Dictionary<int, string> mNewPlayerRewards;

    public void Initialize( Dictionary<int,string> newPlayerRewards)
    {
        mNewPlayerRewards = newPlayerRewards;
    }

	public bool HasRewards()
	{

        if (mNewPlayerRewards == null || mNewPlayerRewards.Count <= 0)
	    {
	        return false;
	    }
	    
		// A cycle ends once every reward has been claimed, or once the table's length in days has
		// passed since the first claim and no claim fell on today's day of year; it restarts only
		// if the server's circle switch is on.
		if (GameData.GetNewPlayerRewardsTimes() >= mNewPlayerRewards.Count ||
		    (System.DateTime.Now.GetToTatalDays(GameData.GetFirstGetNewPlayerRewardsTime()) >= mNewPlayerRewards.Count
		     && GameData.GetLastGetNewPlayerRewardsTime().DayOfYear != (System.DateTime.Now).DayOfYear))
		{
		    if (!MonoSingleton<ServerConfig>.GetInstance().GetServerData().newPlayerReward.GetCircleSwitch())
		    {
		        return false;
		    }

		    GameData.ResetGetNewPlayerRewardsTimes();
		}

        if (GameData.GetNewPlayerRewardsTimes() > 0)
        {
            if (GameData.GetFirstGetNewPlayerRewardsTime() != default(System.DateTime)
                && System.DateTime.Now.GetToTatalDays(GameData.GetFirstGetNewPlayerRewardsTime()) > mNewPlayerRewards.Count)
            {
                return false;
            }
        }

        // Example: 7 rewards, 3 claims, the first 4 days ago and the last 2 days ago pass every
        // check above, and 2 >= 1 gives true.
        return System.DateTime.Now.GetToTatalDays(GameData.GetLastGetNewPlayerRewardsTime()) >= 1;
	}

	public string GetRewards()
	{
	    return mNewPlayerRewards.TryGet(GameData.GetNewPlayerRewardsIndex());
	}

    public bool NeedShow()
    {
        return HasRewards();
    }

    public bool Show()
    {
        
        if (NeedShow())
        {
            // && binds tighter than ||, so this reads as home scene with HomeContext as target, or
            // game scene with GameContext as target.
            if (PelvavikSceneManager.IsHome() && ContextManager.Instance.IsTargetContext(new HomeContext())
                || PelvavikSceneManager.IsGame() && ContextManager.Instance.IsTargetContext(new GameContext()))
            {
                ContextManager.Instance.Push(new NewPlayerRewardsContext());
                return true;
            }
        }

        return false;
    }
}
