public enum enTestGroup   //ABTest对照组，A组为老用户（之前版本用户），B组为新用户组
{
    /// <summary>
    /// No member is zero, so an unassigned group matches neither A nor B.
    /// </summary>
    A = 1, // 老用户
    B = 2, // 新用户
}
