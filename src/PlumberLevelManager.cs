/// <summary>
/// Starts plumber levels by loading or reloading the PlumberGame scene.
/// </summary>
public class PlumberLevelManager : SceneLevelManager
{
    public PlumberLevelManager() : base("PlumberGame")
    {
    }
}
