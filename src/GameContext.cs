using Pelvavik;

/// <summary>
/// Opens the in-level screen, which shows "SectionName - LevelId". The bare form only names the view.
/// </summary>
public class GameContext : BaseContext
{
    public string SectionName;
    public int LevelId;

    public GameContext(string sectionName = null, int levelId = 0) : base(UIType.GameView)
    {
        SectionName = sectionName;
        LevelId = levelId;
    }
}
