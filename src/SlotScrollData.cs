/// <summary>
/// Data for one slot cell: the reward string, which is shown as text and used to look up the cell's
/// icon.
/// </summary>
public class SlotScrollData
{
    public string RewardStr;
}
