/*
 * Reads the device clock through IDateTime and flags it as an exception when it reads earlier than
 * the last time saved to PlayerPrefs; in that case Now gives DateTime.MinValue.
 */
using System;
using UnityEngine;

public class LocalDateTime : IDateTime
{
    const string Key_DateTime = "LocalDateTime_DateTime";
    public LocalDateTime()
    {
        if (IsException)
        {
            SaveNow();
        }
    }

    public bool IsException
    {
        get
        {
            if (!PlayerPrefs.HasKey(Key_DateTime))
            {
                SaveNow();
                return false;
            }

            var time = Convert.ToDateTime(PlayerPrefs.GetString(Key_DateTime));
            var span = System.DateTime.Now - time;
            // Each read at or after the saved time stores the current time again, so the next
            // check compares against the newest reading.
            if (span.TotalMinutes >= 0)
            {
                SaveNow();
                return false;
            }
            return true;
        }
    }
    public DateTime Now
    {
        get
        {
            return IsException ? DateTime.MinValue : System.DateTime.Now;
        }
    }

    void SaveNow()
    {
        PlayerPrefs.SetString(Key_DateTime, System.DateTime.Now.ToString());
    }
}
