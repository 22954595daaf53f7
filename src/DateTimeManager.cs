/*
 * One shared access point for client time, backed lazily by LocalDateTime. It also holds
 * PlayerPrefs helpers that store moments as DateTime strings and later compare them with Now or
 * subtract them from it. The stored strings come from DateTime.ToString and are read back with
 * Convert.ToDateTime, so both rely on the current culture's format. Now can be DateTime.MinValue
 * when the clock is flagged, and every helper that reads Now inherits that value.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// 统一获取客户端时间
/// </summary>
public class DateTimeManager
{
    static DateTimeManager _instance;

    public const string KEY_TimeOfLastBuyOfDiscount = "KEY_TimeOfBuyOfDiscount";
    public const string KEY_DiscountDialog = "KEY_DiscountDialog";

    public const string KEY_NoAdDialogLastDate = "KEY_NoAdDialogLastDate";
    public const string KEY_HavingFunLastDate = "KEY_HavingFunLastDate";
    public const string KEY_VideoADPromoLastDate = "KEY_VideoADPromoLastDate";
    public const string KEY_ChallengeLevelDataUpDate = "KEY_ChallengeLevelDataUpDate";
    public const string KEY_TimeRewardButton = "KEY_TimeRewardButton";

    /// <summary>
    /// JSON payload for purchase keys: the time of the last purchase and the running purchase
    /// count.
    /// </summary>
    public class TimeAndCount
    {
        public string time;
        public int count;
    }

    public DateTimeManager()
    {

    }

    /// <summary>
    /// Created on first access and kept for the rest of the process.
    /// </summary>
    public static DateTimeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DateTimeManager();
            }
            return _instance;
        }
    }

    IDateTime _datetime;
    IDateTime DateTimeI
    {
        get
        {
            if (_datetime == null)
            {
                // Local Time
                _datetime = new LocalDateTime();
            }
            return _datetime;
        }
    }

    public bool IsException
    {
        get
        {
            return DateTimeI.IsException;
        }
    }

    public DateTime Now
    {
        get
        {
            return DateTimeI.Now;
        }
    }

    public bool TimeFromPrefsByKeyInDiscount(string key, IAPConfig.DiscountType discountType, out int count)
    {
        count = 0;
        switch (discountType)
        {
            case IAPConfig.DiscountType.None:
                //没有触发状态
                return false;
            case IAPConfig.DiscountType.Friday:
                var date = DateTime.MinValue;
                if (PlayerPrefs.HasKey(key))
                {
                    // Only the Friday discount reads the key; a missing key leaves date at
                    // MinValue and count at 0.
                    var tmp = JsonHelper.DeserializeObject<TimeAndCount>(PlayerPrefs.GetString(key));
                    date = Convert.ToDateTime(tmp.time);
                    count = tmp.count;
                }
                // True when the saved purchase falls on the current calendar day; the time of day
                // is ignored.
                return date.ToString("yyyy-MM-dd").Equals(Now.ToString("yyyy-MM-dd"));
            default:
                return false;
        }
    }
    public void SetBuyTimeToNow(string key)
    {
        int count = 0;
        if (PlayerPrefs.HasKey(key))
        {
            var tmp = JsonHelper.DeserializeObject<TimeAndCount>(PlayerPrefs.GetString(key));
            count = tmp.count;
        }
        // The count keeps growing across days, and only the stored time is replaced.
        count++;
        var s = JsonHelper.SerializeObject(new TimeAndCount() { time = Instance.Now.ToString(), count = count });
        PlayerPrefs.SetString(key, s);
    }

    /// <summary>
    /// 保存时间
    /// </summary>
    /// <param name="h">当前时间加的小时数</param>
    public void SaveTime(string key, float h = 0)
    {
        // h shifts the saved moment: SaveTime(key, 24) stores a point one day ahead, and
        // GetTimeSpanFromNowToPrefs can later read it as a countdown.
        PlayerPrefs.SetString(key, Now.AddHours(h).ToString());
    }

    /// <summary>
    /// 获得时间
    /// </summary>
    public DateTime GetTime(string key)
    {
        var val = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(val))
        {
            // A missing or empty value gives default(DateTime), not Now.
            return default(DateTime);
        }
        return Convert.ToDateTime(val);
    }

    /// <summary>
    /// 从当前到prefs存储的时间还有多久
    /// </summary>
    public TimeSpan GetTimeSpanFromNowToPrefs(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // Positive while the stored moment is still ahead and negative once it has passed; a
            // missing key gives zero.
            return Convert.ToDateTime(PlayerPrefs.GetString(key)) - Now;
        }
        return TimeSpan.Zero;
    }

    /// <summary>
    /// 从prefs存储的结点到现在的时间
    /// </summary>
    public TimeSpan GetTimeSpanFromPrefsToNow(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return Now - Convert.ToDateTime(PlayerPrefs.GetString(key));
        }
        return TimeSpan.Zero;
    }

    /// <summary>
    /// 判断今天
    /// </summary>
    /// <param name="h">prefs存储的时间要减去相应的小时数</param>
    public bool IsToDay(string key, float h = 0)
    {
        if (PlayerPrefs.HasKey(key))
        {
            // h is taken off the stored time before the dates are compared: a stored 01:00 with h
            // = 2 counts as the previous day.
            return Convert.ToDateTime(PlayerPrefs.GetString(key)).AddHours(-h).ToString("yyyy-MM-dd").Equals(Now.ToString("yyyy-MM-dd"));
        }
        return false;
    }

    public enum FormatType
    {
        HHMMSS,
        MMSS,
        SS
    }

    public string FormatTime(TimeSpan timeSpan, FormatType formatType)
    {
        //天要转为小时
        var sb = new StringBuilder();

        if (formatType == FormatType.HHMMSS)
        {
            // Days fold into hours: 1 d 2 h 3 m 4 s formats as "26:03:04"; D2 pads to at least two
            // digits without cutting longer values.
            sb.AppendFormat("{0:D2}", timeSpan.Days * 24 + timeSpan.Hours);
            sb.Append(":");
            sb.AppendFormat("{0:D2}", timeSpan.Minutes);
        }
        else if (formatType == FormatType.MMSS)
        {
            // Hours fold into minutes while days are dropped: 1 h 5 m 7 s gives "65:07".
            sb.AppendFormat("{0:D2}", timeSpan.Hours * 60 + timeSpan.Minutes);
        }
        else if (formatType == FormatType.SS)
        {
            // Returns early without a colon: 2 m 5 s gives "125", and hours and days are dropped.
            sb.AppendFormat("{0:D2}", timeSpan.Minutes * 60 + timeSpan.Seconds);
            return sb.ToString();
        }

        sb.Append(":");
        sb.AppendFormat("{0:D2}", timeSpan.Seconds);

        return sb.ToString();
    }
}
