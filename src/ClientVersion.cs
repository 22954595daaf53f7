/// <summary>
/// Static holder for client build flags. It records whether this is a test client, set through
/// IsTestClient, and upgrade state, which SetUpgrade writes in one call with the from and to
/// version strings and reports through LogUtil.LogError.
/// </summary>
public class ClientVersion
{
    /// <summary>
    /// 是否是测试包(不跳转市场)
    /// </summary>
    private static bool isTestClient = false;
    public static bool isUpgrade = false;
    public static string fromVersion = string.Empty;
    public static string toVersion = string.Empty;

    public static bool IsTestClient
    {
        get { return isTestClient; }
        set { isTestClient = value; }
    }

    public static void SetUpgrade(bool _isUpgrage, string _fromVersion, string _toVersion)
    {
        ClientVersion.isUpgrade = _isUpgrage;
        ClientVersion.fromVersion = _fromVersion;
        ClientVersion.toVersion = _toVersion;
        LogUtil.LogError(string.Format("ClientVersion.SetUpgrade:{0},{1},{2}", _isUpgrage, _fromVersion, _toVersion));
    }
}
