/*
 * Stack entry opening PauseView; it carries no other data.
 */
using Pelvavik;

public class PauseContext : BaseContext
{
    public PauseContext() : base(UIType.PauseView)
    {
    }
}
