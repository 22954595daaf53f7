// Stand-in for the Umeng analytics SDK (not available here): events and level marks are written to the log;
// the device info is that of a made-up desktop device.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("[Umeng] start, channel " + channelId); }

        public static string GetDeviceInfo() { return "{\"device_id\":\"stand-in-device\",\"os\":\"desktop\",\"model\":\"stand-in\"}"; }

        public static void Event(string eventId) { Debug.Log("[Umeng] event " + eventId); }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Debug.Log("[Umeng] event " + eventId + (attributes == null || attributes.Count == 0 ? "" : " " + string.Join(", ", attributes.Select(p => p.Key + "=" + p.Value))));
        }
    }

    public class GA : Analytics
    {
        public static void SetUserLevel(int level) { Debug.Log("[Umeng] user level " + level); }
        public static void StartLevel(string level) { Debug.Log("[Umeng] start level " + level); }
        public static void FinishLevel(string level) { Debug.Log("[Umeng] finish level " + level); }
    }
}
