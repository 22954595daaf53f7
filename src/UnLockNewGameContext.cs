/*
 * Carries the game-type string that UnLockNewGameView shows and refreshes.
 */
using Pelvavik;

public class UnLockNewGameContext : BaseContext
{
    public string gameType;

    public UnLockNewGameContext(string gameType) : base(UIType.UnLockNewGameView)
    {
        this.gameType = gameType;
    }
}
