/// <summary>
/// Role of an item: none, answer or select.
/// </summary>
public enum ItemType
{
    NONE,
    ANSWER,
    SELECT
}
