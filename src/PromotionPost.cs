/*
 * Queues promotion analytics events and posts them one at a time, in the order they were added.
 * Each event copies PromotionUtil's channel, platform, name and timestamp at the moment it is
 * queued. A single coroutine, run on the NetManager singleton, drains the queue; isRunning stops a
 * second one from starting. Every post is a form sent to SERVER + "feedprom".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PromotionPost
{
    //show 1
    //click 2
    //close 3
    public static string EVENT_TYPE_SHOW = "1";
    public static string EVENT_TYPE_CLICK = "2";
    public static string EVENT_TYPE_CLOSE = "3";

    private class PromotionLogData
    {
        public string channel;
        public string platform;
        public string gn;
        public string eventType;
        public string timeStamp;
    }

    private static List<PromotionLogData> datas = new List<PromotionLogData>();

    private static bool isRunning = false;
    private static object Purchaser;

    public static void postPromotionLogData(string type)
    {
        PromotionLogData promotionLogData = new PromotionLogData();
        promotionLogData.channel = PromotionUtil.instance.Channel;
        promotionLogData.platform = PromotionUtil.instance.Platform;
        promotionLogData.gn = PromotionUtil.instance.Gn;
        promotionLogData.timeStamp = PromotionUtil.instance.timeStamp;
        promotionLogData.eventType = type;

        // Added before the check below, so an event queued while the sender is running is picked
        // up by its loop.
        datas.Add(promotionLogData);

        if(!isRunning)
        {
            MonoSingleton<NetManager>.GetInstance().StartCoroutine(SendPost());
        }
    }

    private static IEnumerator SendPost()
    {
        isRunning = true;

        int failCount = 0;

        while(datas.Count > 0)
        {
            WWWForm form = new WWWForm();
            form.AddField("did", SystemInfo.deviceUniqueIdentifier);
            form.AddField("ch", datas[0].channel);
            form.AddField("p", datas[0].platform);
            form.AddField("gn", datas[0].gn);
            form.AddField("ev", datas[0].eventType);
            form.AddField("ts", datas[0].timeStamp);


            string url = PromotionUtil.SERVER + "feedprom";

            WWW postData = new WWW(url, form);

            yield return postData;
            if (postData.error != null)
            {
                postData.Dispose();
                failCount++;
                // After three failures in a row, the head event is dropped and the count reset, so
                // one failing event cannot block the queue forever. Until then the same event is
                // retried at once, with no delay.
                if(failCount == 3)
                {
                    datas.RemoveAt(0);
                    failCount = 0;
                }
                continue;
            }
            else
            {
                postData.Dispose();
                datas.RemoveAt(0);
                failCount = 0;
            }
        }

        // Cleared only once the queue is empty. The next postPromotionLogData then starts a new
        // sender.
        isRunning = false;
    }

}
