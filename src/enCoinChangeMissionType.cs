/// <summary>
/// 金币添加或者减少的引起，目前只有任务
/// </summary>
public enum enCoinChangeMissionType
{
    /// <summary>
    /// Declaration order fixes the underlying values: m_lvup is 0 and nothing is 7.
    /// </summary>
    m_lvup,
    m_levelsum,
    m_unlock,
    m_daily_levelpass,
    m_daily_usehints,
    m_daily_timesum,
    m_daily_watchvideo,
    nothing
}
