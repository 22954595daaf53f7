/*
 * Names the events passed through the UI event system: game view button actions, player data
 * changes, timers, task updates, cutout refresh and section unlocks. Values follow declaration
 * order from None = 0, so inserting an entry shifts every later value.
 */
using UnityEngine;

public enum enUIEventID
{
	None,

	UI_Game_Reset,
	UI_Game_Hint,
	UI_Game_Undo,
    UI_Game_Completed,
    UI_Set_GameHitButtonInteractable,             //提示按钮可交互设置
    UI_Set_UndoButtonInteractable,                //撤销按钮可交互设置
    UI_Game_Skip,                                 //娱乐关卡的跳过功能
    UI_OnLoad_GameScene,
    UI_Skip_NewbieGuide,                                                   //跳过新手引导页

    UI_Disable_GameViewButtons,                                      //禁止游戏界面所有按钮的点击事件（针对新手引导阶段）
    UI_Enable_GameViewUndoButton,                                   //充许游戏界面撤销按钮可点击（针对新手引导阶段）
    UI_Reset_CountDown_Challenge,                                   //重置挑战赛卡倒计时界面
    UI_Close_Shop,                                      //关闭商店

    Data_PlayerExp_Changed,
	Data_PlayerExp_ChangeLog,
	Data_PlayerCoin_Changed,
	Data_PlayerLevel_Changed,
    Data_HalfOverTime_Changed,                                             //金币回复倒计时
    Data_UnLockNewGame,


    UI_Refresh_UnLockGame,//更新主页解锁游戏

    Time_SingleGamePlayTime,
    Time_GamePlayTime,

    TASK_GAME_TIME_UPDATE,
    TASK_GAME_VIDEO_UPDATE,
    TASK_NEW_REWARD,
    TASK_NEXT_REWARD_ITEM,

    UI_UPDATE_CUTOUT,
    UI_PAUSE_RED_DOT,

    Data_UnLockSection,
    /// <summary>
    /// MAX_Tag stays last, so its value equals the number of IDs declared before it.
    /// </summary>
    MAX_Tag,  // 最大消息按钮数量  
}
