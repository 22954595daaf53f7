/*
 * Tracks a player's honor rank, derived from player level through a fixed threshold table, and the
 * number of players the user has passed, fetched from a remote endpoint. getUserExceed downloads
 * that count and stores it through HPrefs, and getPassedPlayers and getLastPassedPlayers read
 * persisted counts that default to 1. The last honor and the honor-changed flag live only in
 * static fields, so they are not saved across restarts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HonorManager
{
    public HonorManager()
    {
    }
    private static string URL_TEST = "http://test.puzzle-api.example/api/puzzlebox/userexceed?did={0}&grade={1}";
    private static string URL_PRODUCTION =
        "http://test.puzzle-api.example/api/puzzlebox/userexceed?did={0}&grade={1}";

	private static string KEY_PASSED_PLAYER = "KEY_PASSED_PLAYER";
	private static string KEY_PASSED_PLAYER_RISE = "KEY_PASSED_PLAYER_RISE";
    private static int LAST_HONOR = -1;
	private static string KEY_LAST_PASSED_USER = "KEY_LAST_PASSED_USER";
	private static bool HONOR_CHANGED = false; 
    /// <summary>
    /// Ascending level thresholds: the index of the highest threshold not above the player level is
    /// the honor rank, from 0 to 11.
    /// </summary>
    private static List<int> honorLevels = new List<int>
	{
		0,
		3,
		5,
		9,
		15,
		20,
		25,
		30,
		35,
		40,
		45,
		50
	};


    #region 得到等级信息
	/// <summary>
	/// 得到当前的榜位
	/// </summary>
	/// <returns>The honor.</returns>
    public static int getCurrentHonor()
    {
        int playerLevel = GameData.GetPlayerData().Level;
        // Scanning from the top finds the highest reached threshold first. Level 12 skips 50 down
        // to 15 and stops at 9, giving rank 3, and level 50 or more gives 11. Because the first
        // threshold is 0, the fallback 0 is reached only for a negative level.
        for (int i = honorLevels.Count - 1; i >= 0; i--)
        {
            if (playerLevel >= honorLevels[i])
            {
                return i;
            }
        }
        return 0;
    }

	/// <summary>
	/// 得到榜位对应的等级
	/// </summary>
	/// <returns>The honor levels.</returns>
    public static List<int> getHonorLevels()
    {
        // Returns the shared list itself, so a caller that edits it changes the thresholds
        // getCurrentHonor uses.
        return honorLevels;
    }
    #endregion

    #region 大区用户信息
    /// <summary>
    /// 在大区中战胜的用户
    /// </summary>
    /// <returns>The passed players.</returns>
	public static int getPassedPlayers()
    {
		return HPrefs.GetValue<int>(KEY_PASSED_PLAYER, 1);
    }

	/// <summary>
	/// Sets the passed players.
	/// </summary>
	/// <param name="passedPlayersCount">Passed players count.</param>
	public static void setPassedPlayers(int passedPlayersCount)
    {
        HPrefs.SetValue(KEY_PASSED_PLAYER, passedPlayersCount);
    }

    //获取上次大奖赛战胜的人数，用于比较新结果，判断是否改变	
	public static int getLastPassedPlayers()
    {
		return HPrefs.GetValue<int>(KEY_LAST_PASSED_USER, 1);
    }

	/// <summary>
	/// 声明当前已战胜的玩家数量
	/// </summary>
	/// <param name="lastPassedPlayers">Last passed players.</param>
	public static void setLastPassedPlayers(int lastPassedPlayers)
    {
        HPrefs.SetValue(KEY_LAST_PASSED_USER, lastPassedPlayers);
    }
		
	/// <summary>
	/// 获取榜位是否发生变化， 实现在登陆时进行榜位信息验证
	/// </summary>
	/// <returns><c>true</c>, if change was gotten, <c>false</c> otherwise.</returns>
	public static bool getHonorChanged()
    {
		return HONOR_CHANGED;
    }

	/// <summary>
	/// 声明当前榜位是否发生变化
	/// </summary>
	/// <param name="honorChanged"><c>true</c> if honor changed; otherwise, <c>false</c>.</param>
	public static void setHonorChanged(bool honorChanged)
    {
		HONOR_CHANGED = honorChanged;
    }

	/// <summary>
	/// 获取上次的榜位
	/// </summary>
	/// <returns>The last honor.</returns>
	public static int getLastHonor()
    {
		// -1 marks an unset value. The first read fills it with the current rank, and later reads
		// return that snapshot until setLastHonor replaces it.
		if (LAST_HONOR == -1)
		{
			LAST_HONOR = getCurrentHonor ();
		}
		return LAST_HONOR;
    }

	/// <summary>
	/// 声明上次的榜位
	/// </summary>
	/// <param name="lastHonor">Last honor.</param>
	public static void setLastHonor(int lastHonor)
    {
		LAST_HONOR = lastHonor;
    }
    #endregion

    #region 请求网络
	/// <summary>
	/// 获取大区排名战胜玩家数
	/// </summary>
	/// <param name="onFinish">On finish.</param>
	public static void getUserExceed(System.Action<bool> onFinish)
    {
		string url = ClientVersion.IsTestClient ? URL_TEST : URL_PRODUCTION;
		// The device id is lower-cased and the player level is sent as the grade parameter.
		url = String.Format(url, SystemInfo.deviceUniqueIdentifier.ToLower(), GameData.GetPlayerData().Level);
		NetManager.Get(url, (_url, _data) =>
        {
            // This is set before onFinish(true) so that an exception thrown inside that callback
            // does not also make the catch block report false.
            bool reported = false;
            try
            {
				String json = System.Text.Encoding.UTF8.GetString(_data);
				LogUtil.Log("获取世界排名数据： " + json);
                var result = JsonHelper.DeserializeObject<UserExceedData>(json);
                // The count is stored only when the parsed response has a data map with an exceed
                // entry. Otherwise the caller gets false and the stored count is left unchanged.
                if (result != null && result.data != null && result.data.ContainsKey("exceed"))
                {
                    int exceed = result.data["exceed"];
					LogUtil.Log("得到数据： " + exceed);
                    setPassedPlayers(exceed);
                    if (onFinish != null)
                    {
						reported = true;
						onFinish(true);
                    }
                }
                else
                {
					LogUtil.Log("获取世界排名数据出错1");
                    if (onFinish != null)
                    {
						onFinish(false);
                    }
                }
            }
            catch (Exception)
            {
                // Malformed JSON or a decoding failure lands here and reports false, unless
                // success was already reported.
                if (onFinish != null && !reported)
                {
					onFinish(false);
                }
            }
        }, (_url, _error) =>
        {
			// Request failure path: reports false without touching the stored count.
			LogUtil.Log("获取世界排名数据出错2" + _error);
			if (onFinish != null)
            {
				onFinish(false);
            }

        });
    }
    #endregion

	//类型
	class UserExceedData
    {
        /// <summary>
        /// Expected response shape: a numeric code and a data map from names to integers, which is
        /// read for its exceed key.
        /// </summary>
        public int code;
        public Dictionary<string, int> data;
    }
}
