/// <summary>
/// A SceneLevelManager whose only addition is passing "BlocksGame" to its base constructor.
/// </summary>
public class BlocksLevelManager : SceneLevelManager
{
    public BlocksLevelManager() : base("BlocksGame")
    {
    }
}
