/// <summary>
/// Error lines for the device log (logcat); off the device they go to standard error.
/// </summary>
public static class AndroidLogE
{
    public static void E(string message)
    {
        System.Console.Error.WriteLine("E/Unity: " + message);
    }
}
