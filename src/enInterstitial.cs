public enum enInterstitial
{
    /// <summary>
    /// homepage is zero and is the default; launcher is last.
    /// </summary>
    homepage,
    gamepage,
    sectionpage,
    levelpage,
    wakeup,
    missionpage,
    slotpage,
    launcher
}
