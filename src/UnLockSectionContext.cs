/*
 * Carries the section id and whether the level's trial is over, for UnLockSectionView.
 */
using Pelvavik;

public class UnLockSectionContext : BaseContext
{
    public int SectionId;
    public bool IsTempUnlock;

    public UnLockSectionContext(int sectionId, bool isTempUnlock) : base(UIType.UnLockSectionView)
    {
        SectionId = sectionId;
        IsTempUnlock = isTempUnlock;
    }
}
