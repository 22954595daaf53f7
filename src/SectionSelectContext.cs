using Pelvavik;

/// <summary>
/// Section list of LevelManager.gameType; focusSection -1 means no section to scroll to.
/// </summary>
public class SectionSelectContext : BaseContext
{
    public int focusSection;
    public bool fromHome;

    public SectionSelectContext(int focusSection = -1, bool fromHome = true) : base(UIType.SectionSelectView)
    {
        this.focusSection = focusSection;
        this.fromHome = fromHome;
    }
}
