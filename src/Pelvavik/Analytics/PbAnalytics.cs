using System.Collections.Generic;

namespace Pelvavik.Analytics
{
    /// <summary>
    /// The same facade under the Pelvavik.Analytics name; it hands on to the global one.
    /// </summary>
    public static class PbAnalytics
    {
        public static void LogAppEvent(enFirebase logEvent, Dictionary<string, object> parameters)
        {
            global::PbAnalytics.LogAppEvent(logEvent, parameters);
        }
    }
}
