/// <summary>
/// 解锁方式
/// </summary>
public enum enUnlockGameType
{
    /// <summary>
    /// levelup is zero and is the default unlock type value.
    /// </summary>
    levelup,
    buy,
    trial,//试玩
}
