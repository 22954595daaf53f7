/*
 * Wraps Unity PlayerPrefs with typed access under a fixed set of key constants. SetValue picks the
 * storage slot from the runtime type of the value, while GetValue picks it from the requested type
 * T, so a value must be read back with the same type it was written with. Strings and longs share
 * the string slot, and ints and bools share the int slot. Any other non-null type is stored as
 * JSON text through JsonHelper.
 */
using UnityEngine;
using System;

public sealed class HPrefs
{
    /// <summary>
    /// Keys are stored verbatim in PlayerPrefs, and only some carry the PUZZLEBOX_ prefix, so
    /// renaming any constant leaves data saved under the old key unreachable.
    /// </summary>
    public const string KEY_GAMEDATA = "PUZZLEBOX_GAMEDATA";
    public const string KEY_GAME_PLAYTIME = "PUZZLEBOX_GAMEDATA_PLAYTIME";
    public const string KEY_RATE_US = "PUZZLEBOX_RATE_US";

    public const string KEY_IS_RECHARGE_USER = "PUZZLEBOX_IS_RECHARGE_USER";
    public const string KEY_RECHARGE_AMOUNT = "PUZZLEBOX_RECHARGE_AMOUNT";
    public const string KEY_LAST_RECHARGE_TIME = "PUZZLEBOX_LAST_RECHARGE_TIME";
    public const string KEY_IS_COINTIP_USER = "PUZZLEBOX_IS_COINTIP_USER";

    public const string KEY_LAST_GOT_TIMEREWARD = "PUZZLEBOX_LAST_GOT_TIMEREWARD";
    public const string KEY_LAST_AD_REWARDVIDEO = "PUZZLEBOX_LAST_AD_REWARDVIDEO";

    public const string KEY_SOUND_EFFECT = "PUZZLEBOX_SOUND_EFFECT";
    public const string KEY_NO_AD_BOUGHT = "PUZZLEBOX_NO_AD_BOUGHT";

    public const string KEY_VIDEO_AD_DAY = "PUZZLEBOX_VIDEO_AD_DAY";
    public const string KEY_VIDEO_AD_COUNT = "PUZZLEBOX_VIDEO_AD_COUNT";
    public const string KEY_VIDEO_AD_WATCH_COUNT = "PUZZLEBOX_VIDEO_AD_WATCH_COUNT";
    public const string KEY_NUMBER_GUIDE_LEVEL = "PUZZLEBOX_NUMBER_GUIDE_LEVEL";
    public const string KEY_TASK_DATA = "PUZZLEBOX_TASK_DATA";
    public const string KEY_TASK_LEVELUP_STAR = "KEY_TASK_LEVELUP_STAR";
    public const string KEY_TASK_LEVELCOMPLETE_STAR = "KEY_TASK_LEVELCOMPLETE_STAR";
    public const string KEY_MISSION_CLICKED = "KEY_MISSION_CLICKED";
    public const string KEY_HONOR_CLICKED = "KEY_HONOR_CLICKED";

    public const string KEY_NOTIFICATION_SWITCH = "PUZZLEBOX_NOTIFICATION_SWITCH";

    public const string KEY_LAST_DISCOUNTVIEW_SHOWTIME = "PUZZLEBOX_LAST_DISCOUNTVIEW_SHOWTIME";
    public const string KEY_LAST_PROMOTION_SHOWTIME = "PUZZLEBOX_LAST_PROMOTION_SHOWTIME";

    public const string KEY_TODAY_ONLINETIME = "PUZZLEBOX_TODAY_ONLINETIME";
    public const string KEY_TODAY_ONLINEMOMENT = "PUZZLEBOX_TODAY_ONLINEMOMENT";

    public const string KEY_DOTLINE_GUIDE_LEVEL_MODE = "KEY_DOTLINE_GUIDE_LEVEL_MODE";
    public const string KEY_DOTLINE_GUIDE_LEVEL_DONE = "KEY_DOTLINE_GUIDE_LEVEL_DONE";

    public const string KEY_PLAYER_ACTIVEDATA = "PUZZLEBOX_PLAYER_ACTIVEDATA";

    public const string KEY_BLENDOKU_GUIDE_RECORD = "KEY_BLENDOKU_GUIDE_RECORD";

    public const string KEY_NEW_GAME_SHOWN = "PUZZLEBOX_NEW_GAME_SHOWN";

    public const string KEY_GAME_LOCK_DATA = "KEY_GAME_LOCK_DATA";
    public const string KEY_GAME_VIDEO_LOCK_DATA = "KEY_GAME_VIDEO_LOCK_DATA";
    public const string KEY_GAME_TEMP_UNLOCK_GAME_DATA = "KEY_GAME_TEMP_UNLOCK_GAME_DATA";
    public const string KEY_GAME_TEMP_UNLOCK_SECTION_DATA = "KEY_GAME_TEMP_UNLOCK_SECTION_DATA";

    public const string KEY_BLENDOKU_HINT_SHOW_TIMES = "KEY_BLENDOKU_HINT_SHOW_TIMES";

    public const string KEY_CHALLENGE_LEVEL_DATA = "KEY_CHALLENGE_LEVEL_DATA";

    public const string KEY_DELAY_DIALOG_DISPLAY = "KEY_DELAY_DIALOG_DISPLAY";

    public const string KEY_NEED_RED_DOT = "KEY_NEED_RED_DOT";
    
    public const string KEY_PAUSE_SECTION = "KEY_PAUSE_SECTION";
    public const string KEY_PAUSE_ASK_FRIEND = "KEY_PAUSE_ASK_FRIEND";
    public const string KEY_LAST_PLAY_SECTION = "KEY_LAST_PLAY_SECTION";
    public const string KEY_LAST_PLAY_LEVEL = "KEY_LAST_PLAY_LEVEL";

    public const string KEY_NIGHT_MODE = "KEY_NIGHT_MODE";

    public const string KEY_SLOT_LEVEL_INTERVAL = "KEY_SLOT_LEVEL_INTERVAL";
    public const string KEY_SLOT_CUMULATIVE_LEVEL_COUNT = "KEY_SLOT_CUMULATIVE_LEVEL_COUNT";
    public const string KEY_SLOT_COUNT = "KEY_SLOT_COUNT";
    
    public const string KEY_SLOT_T_OR_BOX_F = "KEY_SLOT_T_OR_BOX_F";

    public const string KEY_TIME_REWARD_TODAY_COUNT = "KEY_TIME_REWARD_TODAY_COUNT";

    /// <summary>
    /// A null value has no runtime type, so nothing is stored and an error is logged with the
    /// static type T. Because the runtime type is tested, SetValue&lt;object&gt;(key, 5) still
    /// lands in the int slot, and an enum value falls through to the JSON branch.
    /// </summary>
    public static void SetValue<T>(string key, T value)  
    {
        Type vType = value == null ? null : value.GetType();
        if (vType == typeof(string))
        {
            PlayerPrefs.SetString(key, value.ToString());
        }
        else if (vType == typeof(float))
        {
            PlayerPrefs.SetFloat(key, Convert.ToSingle(value));
        }
        else if (vType == typeof(int))
        {
            PlayerPrefs.SetInt(key, Convert.ToInt32(value));
        }
        else if (vType == typeof(long))
        {
            // long values go to the string slot as decimal text, so a long must be read back with
            // GetValue<long>, which also reads the string slot.
            PlayerPrefs.SetString(key, value.ToString());
        }
        else if (vType == typeof(bool))
        {
            // true converts to 1 and false to 0, so a bool key's int slot only ever holds 1 or 0.
            PlayerPrefs.SetInt(key, Convert.ToInt32(value) > 0 ? 1 : 0);
        }
        else if (vType != null)
        {
            PlayerPrefs.SetString(key, JsonHelper.SerializeObject(value));
        }
        else
        {
            LogUtil.LogError("key:" + key + " type:" + typeof(T));
        }
    }

    /// <summary>
    /// A missing key yields that slot's default: an empty string, 0f, 0, false, 0L through the "0"
    /// fallback, or default(T) for JSON types.
    /// </summary>
    public static T GetValue<T>(string key)
    {
        Type vType = typeof(T);
        if (vType == typeof(string))
        {
            return (T)Convert.ChangeType(PlayerPrefs.GetString(key, System.String.Empty), vType);
        }
        else if (vType == typeof(float))
        {
            return (T)Convert.ChangeType(PlayerPrefs.GetFloat(key, 0f), vType);
        }
        else if (vType == typeof(int))
        {
            return (T)Convert.ChangeType(PlayerPrefs.GetInt(key), vType);
        }
        else if (vType == typeof(bool))
        {
            return (T)Convert.ChangeType(PlayerPrefs.GetInt(key) > 0, vType);
        }
        else if (vType == typeof(long))
        {
            // If the stored string for this key is not a decimal number, for example text written
            // with SetValue<string>, long.Parse throws.
            return (T)Convert.ChangeType(long.Parse(PlayerPrefs.GetString(key, "0")), vType);
        }
        else if (vType != null)
        {
            string json = PlayerPrefs.GetString(key, string.Empty);
            // An empty slot returns default(T), such as null for a class type, instead of passing
            // an empty string to JsonHelper.
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            else
            {
                return JsonHelper.DeserializeObject<T>(json);
            }
        }
        return default(T);
    }

    /// <summary>
    /// The default is returned only when the key is absent; a present key is always read through
    /// the typed GetValue above.
    /// </summary>
    public static T GetValue<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
            return defaultValue;

        return GetValue<T>(key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
}
