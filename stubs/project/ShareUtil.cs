// Stand-in for the native share sheet bridge (not available here): prints what it would share to stdout.
public static class ShareUtil
{
    public static void ShareNative(string text, string imagePath, string url, string extra, bool isSettingEnter)
    {
        System.Console.WriteLine("Share: text=" + text + " image=" + imagePath + " url=" + url);
    }
}
