/*
 * Static extension helpers: string parsing for numbers, comma lists and reward codes, dictionary
 * and list lookups, circular index ranges, time and Unix conversions, and colour parsing. Reward
 * codes are letters plus digits, such as "coin100". SplitReward breaks a code into a type and a
 * value, and the icon and description methods switch on that type. They read icon names from
 * LocalGlobalSetting tables and, for coins, a coin index from ServerConfig. Parse failures are
 * logged through LogUtil and return fallback values instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
public static class CoreExtension
{
    public static int ToInt32(this string str)
    {
        // int.TryParse overwrites val on failure, so an unparsable or null string logs and returns
        // 0, not -1.
        int val = -1;
        if (!int.TryParse(str, out val)) LogUtil.LogError("toInt32 error:" + str);
        return val;
    }

    public static string Join(this ICollection collection, string splitChar)
    {
        if (collection == null || collection.Count <= 0) return string.Empty;

        StringBuilder sb = new StringBuilder();
        int len = collection.Count;
        int count = 0;
        foreach (var item in collection)
        {
            sb.Append(item);
            // The separator goes only between items: {1, 2, 3} with "," gives "1,2,3".
            if (count < len - 1) sb.Append(splitChar);
            count++;
        }
        return sb.ToString();
    }

    public static string[] ConfigSplit(this string str)
    {
        if (string.IsNullOrEmpty(str)) return new string[] { };
        // Accepts both the ASCII comma and the full-width comma and drops empty pieces: "a,,b，c"
        // gives a, b, c.
        return str.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
    }

    public static bool CheckLength(this Array array1, Array array2)
    {
        // False when either array is empty, even if both are; true only for equal non-zero
        // lengths.
        return array1.Length > 0 && array2.Length > 0 && array1.Length == array2.Length;
    }

    public static bool SplitReward(this string rewardStr, out string strType, out int value)
    {
        //解析类别
        Regex regStr = new Regex("[a-zA-Z]+");
        // The first run of ASCII letters is the type and the first run of digits anywhere is the
        // value, so "coin100" and "100coin" both give coin and 100.
        var result = regStr.Match(rewardStr);
        var isValid = false;
        strType = "unKnown";
        value = -1;
        if (result.Success)
        {
            var resultStr = result.Value;
            //解析值
            Regex regValue = new Regex("[0-9]+");
            result = regValue.Match(rewardStr);
            if (result.Success)
            {
                value = result.Value.ToInt32();
            }
            // The code is valid once letters are found, even with no digits: "xp" gives type xp
            // and value -1.
            isValid = true;
            strType = resultStr;
        }
        else
        {
            LogUtil.LogError("UnKnown rewards:" + rewardStr);
            isValid = false;
        }

        return isValid;
    }

    public static bool IsOneMoreReward(this string rewardStr)
    {
        return rewardStr.StartsWith("oneMore");
    }

    public static bool HasCoin(this string rewardStr)
    {
        // A oneMore reward also carries coins, as its descriptions show, so it counts here; both
        // prefix checks are case-sensitive.
        return rewardStr.StartsWith("coin") || IsOneMoreReward(rewardStr);
    }

    public static bool IsXp(this string rewardStr)
    {
        return rewardStr.StartsWith("xp");
    }

    public static string GetRewardIco(this string rewardStr, bool newPlayer = false)
    {
        string type;
        int value = -1;
        string ret = string.Empty;
        if (SplitReward(rewardStr, out type, out value))
        {
            switch (type)
            {
                case "coin": //金币
                    if (newPlayer)
                    {
                        // New players get only two icons: coin3 when the new-player reward's
                        // IsLastCoinIndex holds for the value, coin0 otherwise.
                        if (MonoSingleton<ServerConfig>.GetInstance().ServerData.newPlayerReward.IsLastCoinIndex(value))
                        {
                            ret = "coin3";
                        }
                        else
                        {
                            ret = "coin0";
                        }
                        ret = LocalGlobalSetting.UIRewardsIco.TryGet(ret);
                    }
                    else
                    {
                        //转出icon
                        var index = MonoSingleton<ServerConfig>.GetInstance().ServerData.timedReward.GetCoinIndex(value);
                        // The GetCoinIndex result maps to three icons: 0 to coin0, 1 or 2 to
                        // coin1, and 3 or more to coin2; a negative index leaves the result empty.
                        if (index >= 0)
                        {
                            var idx = 0;
                            if (index == 0)
                            {
                                idx = 0;
                            }
                            else if (index > 0 && index < 3)
                            {
                                idx = 1;
                            }
                            else
                            {
                                idx = 2;
                            }
                            ret = LocalGlobalSetting.UIRewardsIco.TryGet("coin" + idx);
                        }
                    }
                    break;
                case "xp": //xp
                case "halfOff": //halfoff
                case "oneMore": //oneMore
                    // These types use their own name as the icon key; a key missing from the table
                    // yields null.
                    ret = LocalGlobalSetting.UIRewardsIco.TryGet(type);
                    break;
                default:
                    LogUtil.LogError("UnKnown reward type:" + type);
                    break;
            }
        }
        return ret;
    }

    public static string GetRewardBigIco(this string rewardStr, bool newPlayer = false)
    {
        string type;
        int value = -1;
        string ret = string.Empty;
        if (SplitReward(rewardStr, out type, out value))
        {
            switch (type)
            {
                case "xp": //xp
                case "halfOff": //halfoff
                case "oneMore": //oneMore
                    ret = LocalGlobalSetting.UIRewardsBigIco.TryGet(type);
                    break;
                // Coin rewards also land here, so they are logged and get an empty string.
                default:
                    LogUtil.LogError("UnKnown reward type:" + type);
                    break;
            }
        }
        return ret;
    }

    public static string GetRewardDesc(this string rewardStr)
    {
        string type;
        int value = -1;
        string ret = string.Empty;
        if (SplitReward(rewardStr, out type, out value))
        {
            switch (type)
            {
                case "coin": //coin
                    // coin100 becomes "100 " plus the localized coin word; the oneMore text below
                    // is fixed English.
                    ret = string.Format("{0} {1}", value, MultiUtils.GetString("str_coins"));
                    break;
                case "xp": //xp
                    ret = string.Format("{0} xp", value);
                    break;
                case "halfOff": //halfoff
                    ret = MultiUtils.GetString("str_hint50off");
                    break;
                case "oneMore": //oneMore
                    ret = string.Format("OneMore & {0} coins", value);
                    break;
                default:
                    LogUtil.LogError("UnKnown reward type:" + type);
                    break;
            }
        }
        return ret;
    }

    public static string GetRewardDescForNewPlayer(this string rewardStr)
    {
        string type;
        int value = -1;
        string ret = string.Empty;
        if (SplitReward(rewardStr, out type, out value))
        {
            switch (type)
            {
                case "coin": //coin
                    // New-player coin text is the bare number, and halfOff uses a different
                    // localized key than GetRewardDesc.
                    ret = string.Format("{0}", value);
                    break;
                case "xp": //xp
                    ret = string.Format("{0} xp", value);
                    break;
                case "halfOff": //halfoff
                    ret = MultiUtils.GetString("str_50off");
                    break;
                case "oneMore": //oneMore
                    ret = string.Format("OneMore & {0} coins", value);
                    break;
                default:
                    LogUtil.LogError("UnKnown reward type:" + type);
                    break;
            }
        }
        return ret;
    }



    public static void TryAdd<TK, TV>(this Dictionary<TK, TV> dictionary, TK key, TV value)
    {
        // An existing key keeps its value, and the new value is dropped silently.
        if (!dictionary.ContainsKey(key))
        {
            dictionary.Add(key, value);
        }
    }

    public static TV TryGet<TK, TV>(this Dictionary<TK, TV> dictionary, TK key)
    {
        if (dictionary.ContainsKey(key))
        {
            return dictionary[key];
        }
        // A miss gives the type default: null for reference types, 0 for numbers.
        return default(TV);
    }

    public static TV TryGetInstance<TK, TV>(this Dictionary<TK, TV> dictionary, TK key)
    {
        if (dictionary.ContainsKey(key))
        {
            return dictionary[key];
        }
        // Needs a public parameterless constructor; the new object is stored, so later calls for
        // the same key return the same instance.
        var instance = Activator.CreateInstance<TV>();
        dictionary.Add(key, instance);
        return instance;
    }

    public static TV TryGet<TK, TV>(this Dictionary<TK, TV> dictionary, TK key, TV defaultValue)
    {
        if (dictionary.ContainsKey(key))
        {
            return dictionary[key];
        }
        return defaultValue;
    }

    public static int GetNextIndex<T>(this List<T> input, T value)
    {
        // IndexOf gives -1 for a missing value, which leads to index 0; the last item wraps too:
        // [a, b, c] with c gives 0.
        int nextIndex = input.IndexOf(value);
        nextIndex++;
        if (nextIndex >= input.Count)
        {
            nextIndex = 0;
        }
        return nextIndex;
    }

    public static int GetNextIndex<T>(this List<T> input, int currentIndex)
    {
        int nextIndex = currentIndex;
        // Only the upper end wraps: currentIndex -1 gives 0, and Count - 1 gives 0.
        nextIndex++;
        if (nextIndex >= input.Count)
        {
            nextIndex = 0;
        }
        return nextIndex;
    }

    /// <summary>
    /// 获取游标下次循环需要读取的数量
    /// </summary>
    public static int GetCursorCount(this ICollection collection, int from, int to)
    {
        var len = collection.Count;
        // The range runs from "from" inclusive to "to" exclusive and wraps past the end: length 5,
        // from 3, to 1 gives 5 - 3 + 1 = 3 (indices 3, 4, 0); when from equals to the result is 0,
        // not a full lap.
        if (from <= to)
        {
            return to - from;
        }

        return len - from + to;
    }

    /// <summary>
    /// 获得游标循环数量
    /// </summary>
    public static int[] GetCursores(this ICollection collection, int from, int to)
    {
        var len = collection.Count;
        var count = GetCursorCount(collection, from, to);
        var retArray = new int[count];
        if (from <= to)
        {
            var value = from;
            for (int i = 0; i < retArray.Length; i++)
            {
                retArray[i] = value;
                value++;
            }
        }
        else
        {
            // Fills from "from" to the end, then wraps to 0 and stops before "to": length 5, from
            // 3, to 1 gives [3, 4, 0].
            int idx = 0;
            for (var i = from; i < len; i++)
            {
                retArray[idx] = i;
                idx++;
            }
            for (var i = 0; i < to; i++)
            {
                retArray[idx] = i;
                idx++;
            }
        }

        return retArray;
    }

    public static GameType ToGameType(this string gameType)
    {
        try
        {
            // Enum.Parse is case-sensitive here; a null, empty or unknown name is logged and
            // mapped to GameType.FLOW.
            return (GameType)Enum.Parse(typeof(GameType), gameType);
        }
        catch (Exception e)
        {
            LogUtil.LogError("UnKnown game type:" + gameType + "   " + e.ToString());
            return GameType.FLOW;
        }
    }
    private static string VampZero(int value)
    {
        // Pads single digits to two characters; negatives print as "00", and 100 stays three
        // digits.
        if (value < 0)
        {
            return "00";
        }
        else if (value < 10)
        {
            return "0" + value;
        }
        else
        {
            return value.ToString();
        }
    }
    /// <summary>
    /// 把时间格式化为00：00：00
    /// </summary>
    public static string GetTimeSpanStr(this TimeSpan timeSpan)
    {

        // Only the Hours component is used, so days drop out: 1 day 2:03:04 prints "02:03:04".
        return string.Format("{0}:{1}:{2}", VampZero(timeSpan.Hours), VampZero(timeSpan.Minutes), VampZero(timeSpan.Seconds));
    }

    /// <summary>
    /// DateTime to Unix
    /// </summary>
    public static long ToUnixTime(this DateTime date)
    {
        // Converts to UTC first, subtracts the fixed tick offset and divides by 10,000,000 ticks
        // per second, truncating to whole seconds.
        return (date.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;
    }

    /// <summary>
    /// Unix to DateTime
    /// </summary>
    public static DateTime ToDateTime(this long unix)
    {
        // The seconds are added to the 1970 start converted to local time, so the result is a
        // local-time DateTime.
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return dtStart.AddSeconds(Convert.ToDouble(unix));
    }

    public static double GetToTatalDays(this DateTime d2, DateTime d1)
    {
        // A later year gives the exact fractional span, an earlier year gives 0, and the same year
        // gives the whole-day difference of day-of-year, which may be negative. For example, Mar 5
        // against Mar 1 gives 4, and Jan 2 00:00 against the previous Dec 31 12:00 gives 1.5.
        if (d2.Year - d1.Year > 0)
        {
            return (d2 - d1).TotalDays;
        }
        else if (d2.Year - d1.Year < 0)
        {
            return 0;
        }
        else
        {
            return d2.DayOfYear - d1.DayOfYear;
        }
    }

    /// <summary>
    /// 把字符串的颜色值转为UnityEngine.Color
    /// </summary>
    public static UnityEngine.Color parseColorStr(this string hexColor)
    {
        
        UnityEngine.Color c = new UnityEngine.Color();
        // The success flag is ignored, so a string that fails to parse still returns whatever
        // colour the out value holds.
        UnityEngine.ColorUtility.TryParseHtmlString(hexColor, out c);
        return c;
    }
}
