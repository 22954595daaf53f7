/// <summary>
/// Holds a player level value from before and after a change.
/// </summary>
public struct PlayerLevelValueChange
{
    public int BeforeValue;
    public int AfterValue;
}
