/*
 * Static analytics hooks for app events, purchases, start-up and channel reporting, all callable
 * without an instance; optional parameters default to null, so callers may pass only the event
 * name or amount.
 */
using System;
using System.Collections.Generic;
using Firebase.Analytics;



public class FBAnalytics
{
    public static enGameChannel enGameChannel;

    public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
    {
    }

    public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
    {
    }

    #region  init

    public static void init(Action onInit = null)
    {
    }

    #endregion



    #region  提供渠道

    public static void logAppChannel()
    {
    }

    #endregion

}
