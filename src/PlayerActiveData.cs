/*
 * Tracks a player's daily activity: a per-date counter of level plays and a streak of consecutive
 * active days, persisted together as one object through HPrefs. UpdateLevelsHistory bumps today's
 * counter, and both it and UpdateLastOnlineTime first call clearLevelsHistoryForTimeError, which
 * trims history entries before the latest break in date continuity. The streak compares the
 * current time with LastOnlineTime through the GetToTatalDays offset, and then extends it, resets
 * it or leaves it alone.
 */
using System;
using System.Collections.Generic;
using Pelvavik;
public class PlayerActiveData
{
    /// <summary>
    /// Streak length; it is set to 1 on any reset and incremented only when the offset to
    /// LastOnlineTime is exactly 1.
    /// </summary>
    public int          ContinuousActiveDays;
    public DateTime     LastOnlineTime      = new DateTime();
    
    /// <summary>
    /// One entry per date. Lookups compare with DateTime.Today by exact DateTime equality, so only
    /// midnight-valued dates match today's entry.
    /// </summary>
    public List<ActiveLevelsData> levelsHistory = new List<ActiveLevelsData>();

    // solve time error
    public void clearLevelsHistoryForTimeError()
    {
        if (levelsHistory.Count <= 0)
        {
            return;
        }
        DateTime today = DateTime.Today;
        List<ActiveLevelsData> needClear = new List<ActiveLevelsData>();
        int count = 0;
        // Works on a copy so that a placeholder for today can join the scan without being stored
        // in levelsHistory.
        List<ActiveLevelsData> historyWithToday = new List<ActiveLevelsData>(levelsHistory);
        ActiveLevelsData lastDay = levelsHistory.Find(s => s.dateTime == today);
        if(lastDay == null)
        {
            lastDay = new ActiveLevelsData(today, 0);
            historyWithToday.Add(lastDay);
        }
        
        int lastRight = -1;
        // Walks backwards over adjacent pairs. lastRight ends at the highest index whose offset
        // from its predecessor is above 1 or negative, and stays -1 if no pair breaks.
        for(int i = historyWithToday.Count - 1; i > 0; i--)
        {
            double offset = historyWithToday[i].dateTime.GetToTatalDays(historyWithToday[i-1].dateTime);
            if(offset > 1 || offset < 0)
            {
                if(lastRight < i)
                {
                    lastRight = i;
                }
            }
        }
        // Everything before that break is cleared except today's entry. For example, a break only
        // between indices 2 and 3 gives lastRight 3 and clears indices 0 to 2, while lastRight -1
        // clears nothing.
        for (int i = 0; i < lastRight; i++)
        {
            ActiveLevelsData d = historyWithToday[i];
            if(d != null && d.dateTime != today)
            {
                needClear.Add(d);
            }
        }

        foreach (ActiveLevelsData d in needClear)
        {
            LogUtil.LogError("clear a:"+d.dateTime);
            // Remove matches through ActiveLevelsData.Equals, so it compares by date only.
            if (levelsHistory.Remove(d))
            {
                count++;
            }
        }

        // save
        if (count > 0)
        {
            save();
        }
    }
    
    // update level history
    public void UpdateLevelsHistory()
    {
        DateTime today = DateTime.Today;
        
        // update level history
        ActiveLevelsData todayLevel = levelsHistory.Find(s => s.dateTime == today);
        if (todayLevel == null)
        {
            todayLevel = new ActiveLevelsData(today,1);
            levelsHistory.Add(todayLevel);
        }
        else
        {
            todayLevel.count++;
        }
        clearLevelsHistoryForTimeError();
        save();
    }

    public void UpdateLastOnlineTime()
    {
        clearLevelsHistoryForTimeError();
        double offset = DateTime.Now.GetToTatalDays(LastOnlineTime);
        // An offset of exactly 0 falls through every branch, which leaves the streak and
        // LastOnlineTime untouched and skips save.
        if(offset > 1)
        {
            LastOnlineTime = DateTime.Now;
            ContinuousActiveDays = 1;
            save();
            LogUtil.LogError(" UpdateLastOnlineTime reset onlineTime");
        }
        else if(offset == 1)
        {
            LastOnlineTime = DateTime.Now;
            ContinuousActiveDays++;
            save();
            LogUtil.LogError("UpdateLastOnlineTime add continuousDays:" + ContinuousActiveDays);
        }
        else if(offset != 0)
        {
            LastOnlineTime = DateTime.Now;
            ContinuousActiveDays = 1;
            save();
            LogUtil.LogError(" UpdateLastOnlineTime reset ContinuousActiveDays  to one");
        }
    }

    /// <summary>
    /// Persists the whole object under one key, so the streak fields and levelsHistory are always
    /// written together.
    /// </summary>
    void save()
    {
        HPrefs.SetValue("PUZZLEBOX_PLAYER_ACTIVEDATA", this);
        LogUtil.LogError("UpdateLevelsHistory:" + JsonHelper.SerializeObject(this));
    }
    //////////////////////////////////////////////////////////////////////////
    /// inner class
    public class ActiveLevelsData
    {
        public DateTime dateTime;
        public int count;

        public ActiveLevelsData(DateTime _dateTime, int _count)
        {
            dateTime = _dateTime;
            count   = _count;
        }

        /// <summary>
        /// Equality compares dates only and ignores count.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(obj==null)
            {
                return false;
            }
            ActiveLevelsData ald = obj as ActiveLevelsData;
            return ald.dateTime.Equals(this.dateTime);
        }
    }
}
