/*
 * Holds the context for the slot view: an auto-play flag, a close callback, and the timed rewards
 * read from server config when it is constructed.
 */
using System;
using System.Collections.Generic;
using Pelvavik;
using UnityEngine;

public class SlotContext : BaseContext
{
	public bool autoPlay;

	public Action onclose;

	public List<TimeRewardItem> rewards;

	public bool secondTime;

	public bool watchBtnClicked;

	public SlotContext(bool autoPlay = false, Action OnClose = null) : base(UIType.SlotView)
	{
		this.autoPlay = autoPlay;
		onclose = OnClose;
		rewards = MonoSingleton<ServerConfig>.GetInstance().ServerData.timedReward.GetRewards();
	}

	public static bool HasCount()
	{
		// True only when the stored slot count is positive.
		return HPrefs.GetValue<int>(HPrefs.KEY_SLOT_COUNT) > 0;
	}
}
