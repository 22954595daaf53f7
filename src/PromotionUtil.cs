/*
 * Scene-side entry point for promotions; Awake stores this object in the static instance. init
 * must run before load, IsLoaded, Show or Hide, which do nothing or return false while loadClient
 * is null. init switches SERVER to the test host in debug builds, builds the request URL, creates
 * a PromotionLoad and forwards its four events to this object's matching Actions.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class PromotionUtil : MonoBehaviour
{
    public static bool isDebugBuild;

    //PLATFORM
    public static string PLATFORM_ANDROID = "1";
    public static string PLATFORM_IOS = "2"; 

    /// <summary>
    /// Static and shared with PromotionPost, so the switch in init also changes where analytics are
    /// posted.
    /// </summary>
    public static string SERVER = "https://www.promo-api.example/api/";

    public static PromotionUtil instance;
    string requestUrl; 
    private PromotionLoad loadClient;

    public string Platform = String.Empty;
    public string Channel = String.Empty;
    /// <summary>
    /// Set by PromotionLoad from the loaded promotion's name, and read by PromotionPost for each
    /// event.
    /// </summary>
    public string Gn = String.Empty;
    public string timeStamp = String.Empty;

    public Action OnPromotionLoaded;
    public Action<string> OnPromotionFailedToLoad;
    public Action OnPromotionOpening;
    public Action OnPromotionClosed;

    private void Awake()
    {
        instance = this;
        isDebugBuild = Debug.isDebugBuild;
    }

    public void init(string channel,string platform)
    {
        if(isDebugBuild)
        {
            SERVER = "https://test.promo-api.example/api/";
        }

        Platform = platform;
        Channel = channel;
        // Example: channel "x", platform "1" gives SERVER + "getpromotion?ch=x&p=1". The values
        // are joined as given, without escaping.
        requestUrl = SERVER + "getpromotion?ch=" + channel + "&p=" + platform;
        // Calling init again replaces the client, and with it any loaded state, and hooks a fresh
        // set of forwarders.
        this.loadClient = new PromotionLoad();
        initCallback();
    }

    public void load()
    {
        if(loadClient != null)
        {
            loadClient.load(this, requestUrl);
        }
    }

    public bool IsLoaded()
    {
        if(loadClient != null)
        {
            return loadClient.IsLoaded();
        }
        return false;
    }

    public void Show()
    {
        if(loadClient != null)
        {
            loadClient.Show();
        }
    }

    public void Hide()
    {
        if (loadClient != null)
        {
            loadClient.Hide();
        }
    }

    /// <summary>
    /// Each forwarder reads this object's Action when the event fires, so handlers assigned after
    /// init are still called.
    /// </summary>
    private void initCallback()
    {
        loadClient.OnPromotionLoaded += () =>
        {
            if (this.OnPromotionLoaded != null)
            {
                OnPromotionLoaded();
            }
        };

        loadClient.OnPromotionFailedToLoad += (content) =>
        {
            if (this.OnPromotionFailedToLoad != null)
            {
                OnPromotionFailedToLoad(content);
            }
        };

        loadClient.OnPromotionOpening += () =>
        {
            if (this.OnPromotionOpening != null)
            {
                OnPromotionOpening();
            }
        };

        loadClient.OnPromotionClosed += () =>
        {
           if(this.OnPromotionClosed != null)
            {
                OnPromotionClosed();
            }
        };
    }
}
