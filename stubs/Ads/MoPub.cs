// Stand-in for the MoPub SDK types src names (not available here). The ad controller itself is the project's own
// stand-in (stubs/project/MopubController.cs).
public class MoPubBase
{
    public enum LogLevel { Debug, Info, None }
}
