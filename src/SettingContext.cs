/*
 * Context that names the settings view for the context stack.
 */
using Pelvavik;

public class SettingContext : BaseContext
{
    public SettingContext() : base(UIType.SettingView)
    {
    }
}
