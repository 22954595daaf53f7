using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Analytics facade: each event goes to FBAnalytics under the enum's name and to the log.
/// </summary>
public static class PbAnalytics
{
    public static void LogAppEvent(enFirebase logEvent, Dictionary<string, object> parameters)
    {
        LogAppEvent(logEvent, null, parameters);
    }

    /// <summary>
    /// The value is typed object so that a call with two nulls picks the overload below.
    /// </summary>
    public static void LogAppEvent(enFirebase logEvent, string key, object value)
    {
        LogAppEvent(logEvent, null, new Dictionary<string, object> { { key, value } });
    }

    public static void LogAppEvent(enFirebase logEvent, float? valueToSum, Dictionary<string, object> param)
    {
        FBAnalytics.LogAppEvent(logEvent.ToString(), valueToSum, param);
        string text = param == null ? string.Empty : string.Join(", ", param.Select(p => p.Key + "=" + p.Value));
        Debug.Log(string.Format("[Analytics] {0}{1} {{{2}}}", logEvent, valueToSum.HasValue ? " " + valueToSum.Value : string.Empty, text));
    }
}
