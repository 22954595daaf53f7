using Pelvavik;

public class NoAdsContent : BaseContext
{
    public NoAdsContent() : base(UIType.NoAdsView)
    {
    }

    /// <summary>
    /// Once a day, from LocalData's level on, until ad removal is bought.
    /// </summary>
    public static bool NeedShowView()
    {
        return !GameData.HasBoughtNoAd()
            && GameData.GetAllCompletedLevels() >= LocalData.Instance.NoAdsDialog_FromLevelStart
            && !DateTimeManager.Instance.IsToDay(DateTimeManager.KEY_NoAdDialogLastDate);
    }
}
