/// <summary>
/// Names the screens and moments an interstitial ad can be tied to. Values follow declaration
/// order, so only appending new entries keeps existing values stable.
/// </summary>
public enum enInterstitial
{
    homepage,
    gamepage,
    sectionpage,
    levelpage,
    wakeup, //退回桌面再回来弹广告!
    missionpage,
    slotpage,
    groupPage,
    home,
    award,
    timeup,
    progress,
    briefintro,
    levelcomplete,
    newScene,//新界面之一,但木有播放一次的处理(在此做处理)
    gameInterval,//程序内部,检查是否使用此插页通知入口,这个是游戏开始/结束插页广告,必须播放
    invitefriendwindow,//程序内部!!!只在邀请好友点击插页广告按钮中播放
    launcher
}
