/*
 * Names the entry point a video click came from, such as the game page, shop, missions or the
 * settlement reward box.
 */
using UnityEngine;

public enum VideoClickFrom
{
    gamepage,
    gamepage_Settle,
    gamepage_Slot,
    shop,
    sevenday_reward,
    slotmachine_pop,
    slotmachine_icon,
    mission,
    levelup_double,
    preview,
    promotion_shopclose,
    trial_section,
    Challenge_continue,
    home_addChallengeCount,
    /// <summary>
    /// 结算领取奖励宝箱 
    /// </summary>
    levelSettleMent_Box,
}
