/*
 * Stack entry opening NewFeaturesView; it carries no other data.
 */
using Pelvavik;

public class NewFeaturesContext : BaseContext
{
    public NewFeaturesContext() : base(UIType.NewFeaturesView)
    {
    }
}
