/*
 * Context that names the player level view for the context stack.
 */
using Pelvavik;

public class PlayerLevelContext : BaseContext
{
    public PlayerLevelContext() : base(UIType.PlayerLevelView)
    {
    }
}
