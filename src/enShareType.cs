public enum enShareType
{
    /// <summary>
    /// Numbering starts at 1, so zero, the default, matches no member.
    /// </summary>
    levelpass = 1,          // 关卡通关
    askfriend = 2,      // 好友分享
    setting = 3,              // 设置按钮
 }
