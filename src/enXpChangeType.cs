/// <summary>
/// Source of an XP change: level completion, daily or chest.
/// </summary>
public enum enXpChangeType
{
    level_complete,
    daily,
    chest,
}
