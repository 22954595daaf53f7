/// <summary>
/// Starts tangram levels by loading or reloading the TangramGame scene.
/// </summary>
public class TangramLevelManager : SceneLevelManager
{
    public TangramLevelManager() : base("TangramGame")
    {
    }
}
