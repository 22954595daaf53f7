/// <summary>
/// Where a purchase flow was entered from: game page, home page, no_coin, promotion or other.
/// </summary>
public enum IAPFrom
{
    gamepage,
    homepage,
    no_coin,
    promotion,
    other
}
