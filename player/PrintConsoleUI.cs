/// <summary>
/// The debug console's UI in the player: its output lines go to stdout.
/// </summary>
public class PrintConsoleUI : IConsoleUI
{
    private bool mOpen;

    public void Init() { }
    public void Shutdown() { }
    public void OutputString(string message) { System.Console.Out.WriteLine("console: " + message); }
    public bool IsOpen() { return mOpen; }
    public void SetOpen(bool open) { mOpen = open; System.Console.Out.WriteLine("console: " + (open ? "open" : "closed")); }
    public void SetOpenOrClose() { SetOpen(!mOpen); }
    public void ConsoleUpdate() { }
    public void ConsoleLateUpdate() { }
}
