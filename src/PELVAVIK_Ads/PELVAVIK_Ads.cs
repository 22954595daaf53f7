/*
 * Defines the JSON payloads exchanged with the Android ad adapter. Protocol_ID carries the app
 * key, ad unit ids, package and debug flag for onCreate. Protocol_CallBackStr carries an ad type
 * and penetrate string for requests and callbacks, plus the callback target object and method
 * names for initInterface.
 */
using UnityEngine;
namespace PELVAVIK_Ads
{
    [SerializeField]
    public class Protocol_ID
    {
        public string app_key;
        public string banner_ad_unitid;
        public string[] native_banner_ad_unitid;
        public string intersitial_ad_unitid;
        public string reward_ad_unitid;
        public string testDeviceID_FaceBook;
        public string testDeviceID_ADMob;
        public string adMob_Key;
        public string app_package;//应用包名

        public bool openDebugMode;

    }

    [SerializeField]
    public class Protocol_CallBackStr
    {

        public string gameObjectName;//游戏对象名称 回调用
        public string penetrate;//透传字符
        public int ad_type;//广告类型

        public string onAdLoadSuccess;
        public string onAdLoadFailed;

        public string onAdShow;//广告被显示时的回调

        public string onAdShowFinish;
        public string onAdClicked;

        public string onAdOpen;

        public string onAdClosed;//广告关闭时的回调

    }



}
