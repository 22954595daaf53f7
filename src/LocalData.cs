/*
 * Holds inspector-edited tuning values for ads, promotions, new-game markers and video-only
 * unlocks. They are loaded from the LocalDataConfig asset in Resources through the lazy Instance
 * property.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[CreateAssetMenu(menuName = "Tools/LocalDataConfig")]
public class LocalData : ScriptableObject
{

	private static LocalData m_instance;
	public static LocalData Instance
	{
		get
		{
			// When the asset is missing, the error is logged and null is returned. Because
			// m_instance stays null, every later access retries the load and logs again.
			if (m_instance == null)
			{
				m_instance = Resources.Load<LocalData>("LocalDataConfig");
				if (m_instance == null)
				{
					Debug.LogError("没有在Resources中加载到LocalDataConfig.asset文件! \nLocalData.Instance将为空");
				}
			}
			return m_instance;
		}
	}

	/// <summary>
	/// Seven weekday labels starting with Sunday, in the same order as System.DayOfWeek values 0 to
	/// 6.
	/// </summary>
	public static string[] WeekStr = new string[]{ "日", "一", "二", "三", "四", "五", "六" };

	[Header("任务窗口领取奖励的插屏的间隔时间")]
	[SerializeField]
	public float TeskReceiveAwardInterstitialIntervals;

	[Header("忽略插页在服务器配置的间隔时间的界面")]
	[SerializeField]
	public List<enInterstitial> pageByIgnoreInterstitialServerIntervals;
	
    [SerializeField]
    public float nativeBannerDisplayInterstitialTime;   //打开界面多少时间后显示插屏广告

	[Header("新游戏的类型和对应出现的什么版本(及以下)")]
	[SerializeField]
	public List<LocalData_NewFeaturesVersionAndType> versionAndTypes;

	[SerializeField]
	public bool[] PromotionDialogDateTime;

	[SerializeField]
	public float VideoADPromo_LastRewardAdInterval;    //上次观看广告结束到现在，不能小于该时间，才会弹出促销信息， 用激励视频广告结束时间作为每次游戏使用的开始时间

	[SerializeField]
	public float VideoADPromo_LastShowInterval;       //上次观看广告促销信息出现时间到现在，不能小于该时间，才会弹出促销信息，每隔一段时间才弹出促销信息

	[SerializeField]
	public int NoAdsDialog_FromLevelStart;
	
	[Header("仅可以用激励视频解锁的游戏的类型和对应的视频次数")]
	[SerializeField]
	public List<LocalData_OnlyVideoUnlockGame> OnlyVideoUnlockGames;

	[SerializeField]
	public Pelvavik.ResponseGameInfo gameInfo;

	public IDConfig idConfig;
}

[Serializable]
public class LocalData_NewFeaturesVersionAndType{
	public GameType gameType;
	public string versionString;
}

[Serializable]
public class LocalData_OnlyVideoUnlockGame{
	public GameType gameType;
	public int videoCount;
}
