/// <summary>
/// Level manager that hands the scene name OneStrokeGame to SceneLevelManager.
/// </summary>
public class OneStrokeLevelManager : SceneLevelManager
{
    public OneStrokeLevelManager() : base("OneStrokeGame")
    {
    }
}
