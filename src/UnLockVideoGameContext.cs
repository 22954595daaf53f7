/*
 * Context that opens UnLockVideoGameView; it carries no data of its own.
 */
using Pelvavik;

public class UnLockVideoGameContext : BaseContext
{
    public UnLockVideoGameContext() : base(UIType.UnLockVideoGameView)
    {
    }
}
