/*
 * Stack entry opening NewPlayerRewardsView, with no data of its own.
 */
using Pelvavik;

public class NewPlayerRewardsContext : BaseContext
{
    public NewPlayerRewardsContext() : base(UIType.NewPlayerRewardsView)
    {
    }
}
