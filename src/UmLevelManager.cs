/// <summary>
/// Passes the scene name "UmGame" to SceneLevelManager and adds nothing else.
/// </summary>
public class UmLevelManager : SceneLevelManager
{
    public UmLevelManager() : base("UmGame")
    {
    }
}
