/// <summary>
///关卡进行状态
/// </summary>
public enum Step
{
    /// <summary>
    /// Values match the counts: One is 1, and so on up to Six at 6.
    /// </summary>
    None,
    One,
    Two,
    Three,
    Four,
    Five,
    Six
}
