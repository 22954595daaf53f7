using Pelvavik;

/// <summary>
/// The "having fun" rate-us prompt: RateusView is its view (its buttons call GamePlayTimeLogic).
/// </summary>
public class HavingFunContext : BaseContext
{
    public HavingFunContext() : base(UIType.RateusView)
    {
    }
}
