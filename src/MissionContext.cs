/*
 * Stack entry opening MissionView; it carries no other data.
 */
using Pelvavik;

public class MissionContext : BaseContext
{
    public MissionContext() : base(UIType.MissionView)
    {
    }
}
