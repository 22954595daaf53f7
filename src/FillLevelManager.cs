/// <summary>
/// A SceneLevelManager whose only addition is passing "FillGame" to its base constructor.
/// </summary>
public class FillLevelManager : SceneLevelManager
{
    public FillLevelManager() : base("FillGame")
    {
    }
}
