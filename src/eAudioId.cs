/// <summary>
/// Identifies each sound effect by name. Declaration order sets the integer values, so audio_btn is
/// 0 and inserting an entry shifts every later value. The entries cover shared UI, coin and reward
/// sounds, numbered logic link and connect steps, and per-game sets for plumber, shape, fill, ball,
/// block, sudoku and weave play. The list ends with the level-up box, honor, section unlock and
/// heoduko_success cues.
/// </summary>
public enum eAudioId
{
    audio_btn,
    unlock,
    jiasu,
    jiansu,
    coin,
    win,
    levelup,
    audio_Slide,
    audio_pause_in,
    audio_pause_out,
    hint,
    slot_machine_Ding,
    slotmachine_uniform_01,
    firework,
    audio_plumber_move1,
    audio_plumber_link_up,
    audio_shape_Choice,
    audio_shape_complete1,
    audio_logic_link1,
    audio_logic_link2,
    audio_logic_link3,
    audio_logic_link4,
    audio_logic_link5,
    audio_logic_link6,
    audio_logic_link7,
    audio_logic_link8,
    audio_logic_cancel,
    audio_shikaku_link1,
    audio_sokoban_qiu,
    audio_Cancel_connection,
    connect1,
    connect2,
    connect3,
    connect4,
    connect5,
    connect6,
    connect7,
    audio_fill_link,
    audio_fill_complete,
    audio_unblock_move_end1,
    audio_ball_start,        // 弹球游戏小球启动
    audio_ball_move,        // 弹球游戏小球滚动
    audio_ball_over,        // 弹球游戏结束
    audio_block_move,      // 木块移动
    audio_block_static,       // 木块静止
    audio_ball_goal,       // 小球通关
    sudoku_number,
    sudoku_win,
    coin_drop,
    coin_collect,
    get_tool_reward,
    slotmachine_popup_01,   //奖励打开声
    video_popup,
    star,
    mission_complete,
    dailyreward_getcoin,
    weave_dot,//浮木引导点击音效
    weave_exchange,       //浮木交换音效
    weave_win,             //浮木过关音效
    levelUp_box,//升级宝箱音效
    honor_up,//荣誉等级升级
    unlock_section,//解锁章节
    heoduko_success,//数独通关
}
