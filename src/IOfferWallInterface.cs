using System;

/// <summary>
/// The flow is Init, RequestOfferWall, IsReadyForOfferWall, then ShowOfferWall; results arrive
/// through the callbacks, not through return values.
/// </summary>
public interface IOfferWallInterface
{
    /// <summary>
    /// 是否已经初始化了 version 1.1.1
    /// </summary>
    bool IsInit { get; }
    /// <summary>
    /// 第一个参数表示是否有任务，如果为false，请看第二个参数的错误信息
    /// </summary>  
    Action<bool, ErrorForOfferWall> OnRequestOfferWalled { get; set; }
    /// <summary>
    /// offerwall 打开
    /// </summary>
    Action OnOfferWallShow { get; set; }
    /// <summary>
    /// offerwall 关闭
    /// </summary>
    Action<bool, string> OnOfferWallClose { get; set; }
    /// <summary>
    /// 第一个参数表示是否成功，存在为true; 第二个参数，奖励信息
    /// </summary>
    Action<VirtualCurrencyForOfferWall, ErrorForOfferWall> OnRequestRewarded { get; set; }

    /// <summary>
    /// Call once before any request; IsInit reports whether initialisation is done.
    /// </summary>
    void Init();

    /// <summary>
    /// 是否正在请求，如果请求了RequestOfferWall 或者RequestReward 此方法会返回true
    /// </summary>
    /// <returns></returns>
    bool IsRequesting();
    /// <summary>
    /// 请求offerwall
    /// </summary>
    void RequestOfferWall();
    /// <summary>
    /// 是否可以打开offerwall，前提为RequestOfferWall 请求offerwall成功后的情况下
    /// </summary>
    /// <returns>bool返回值</returns>
    bool IsReadyForOfferWall();
    /// <summary>
    /// 打开offerwall
    /// </summary>
    void ShowOfferWall();
    /// <summary>
    /// 请求奖励
    /// </summary>
    void RequestReward();
}
