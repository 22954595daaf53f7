public enum enFirebase
{
    /// <summary>
    /// Values are implicit from 0 here; blank lines group members but do not restart numbering, so
    /// inserting anywhere shifts every later value.
    /// </summary>
    homepage_settings,//主页设置按钮
    homepage_chest,//主页开宝箱
    homepage_shop,//主页商城金币不足弹出，主页琥珀不足弹出
    homepage_gamelist,//主页游戏列表点击
    
    gameplay_LevelComplete,//关卡完成
    gameplay_EnterLevel,//进入关卡
    gameplay_hint,//使用提示
    gameplay_AddCoin,//得到金币
    gameplay_CostCoin,//花费金币
    gameplay_missioncomplete,//完成任务
    gameplay_通关时长,
    gamelplay_GuideComplete,//引导完成界面
    share,//点击分享按钮
    gameplay_reset,//重置
    gameplay_pause,
    gameplay_undo,
    gamepaly_homepage,
    pause_levelselect,//选择关卡
    pause_sound,//点击声音
    pause_home,//回到首页
    pause_resume,//继续游戏
    
    contact,//联系我们
    ads_video_failed ,//广告loadfail video
    ads_viedo ,//视频广告观看完毕
    ads_insert_failed,//广告加载失败
    ads_insert,//插页广告加载完毕
    ads_request,//发起广告请求
    ads_banner,
    ads_interstitial_click,//广告点击
    ads_banner_click,//baner广告点击
    ads_reward_click,//奖励广告点击
    
    facebookfanpage,//facebook官网
    setting_rateus,//rate us
    POPUP_havingfun,//弹出havingfun弹窗
    POPUP_rateus, //rateUs弹窗出现
    POPUP_discount,//折扣弹窗
    POPUP_unlock,//unlock
    POPUP_locked,// locked

    /// <summary>
    /// This group continues the numbering from POPUP_locked.
    /// </summary>
    gameplay_AddXp,//增加经验
    purchase_success,//购买成功
    gameplay_lvup,// 升级
    mission_click,//点击Mission
    video_click,//视频入口点击
    slotmachinePopup,//弹框
    LoadingSucceed,//加载完成
    dailyRewardPopup,//7日登录弹出
    setup_notification_state,//通知是否开启
    slotmachine_icon_show,//弹框
    slotmachine_icon_click,//弹框
    gamemode_usage,//游戏Tab点击率
    gameplay_lvup_popup,//升级弹窗
    unlock_game,//解锁的游戏
    /// <summary>
    /// unlock_section also exists in enCoinChangeType; the two enums are unrelated types.
    /// </summary>
    unlock_section,
    guidePopUp,//引导窗口完成数
    honor_click,//荣誉窗口点击
    language_click,//语言选择点击
    shop,//商城
    Pause_click,//暂停按钮点击
    homepage_enter,
    on_begin_loading,
    on_end_loading,
    AppsFlyer_conversionData
}
