/// <summary>
/// The three outcomes of an intersection test: No, YES and ONLINE.
/// </summary>
public enum IntersectResult
{
    Intersetct_No,
    Intersetct_YES,
    Intersetct_ONLINE,
}
