// Stand-in for the AppsFlyer SDK (not available here): setup calls and events are written to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppID(string appleAppId) { Debug.Log("[AppsFlyer] app id " + appleAppId); }
    public static void init(string devKey, string callbackObjectName) { Debug.Log("[AppsFlyer] init, callbacks to " + callbackObjectName); }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Debug.Log("[AppsFlyer] event " + eventName + (eventValues == null || eventValues.Count == 0 ? "" : " " + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value))));
    }
}

// The SDK's namespaces, which src imports without using a type of them (an internal type makes a namespace exist).
namespace AppsflyerSDK { internal class Imported { } }
namespace AppsflyerPlugin { internal class Imported { } }
