/// <summary>
/// Layout direction: vertical or horizontal.
/// </summary>
public enum Orientation
{
    Vertical,
    Horizontal
}
