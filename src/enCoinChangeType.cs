public enum enCoinChangeType
{
    /// <summary>
    /// compensation is zero and so is the default; levelup is 1.
    /// </summary>
    compensation,
    levelup,//关卡升级
    shop,   //商城
    chest,  //开酒宝箱
    daily,  //每日奖励
    hint,   //激励视频回复提示
    hint_half,   //购买金币回复提示
    unlock, //解锁关卡
    video, //看视频获得金币 更新此处注释保持总量统一
    mission, //任务获得金币
    levelup_double,//升级双倍，这个应该把XP做同样处理比较方便
    unlock_section, //解锁章节
    challenge,//挑战赛
    timeReward,//18:00宝箱
}
