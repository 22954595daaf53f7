/// <summary>
/// Which purchase page to open: the shop or the promotion page.
/// </summary>
public enum IAPPage
{
    Shop,
    Promotion
}
