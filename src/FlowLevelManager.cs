/// <summary>
/// A SceneLevelManager whose only addition is passing "FlowGame" to its base constructor.
/// </summary>
public class FlowLevelManager : SceneLevelManager
{
    public FlowLevelManager() : base("FlowGame")
    {
    }
}
