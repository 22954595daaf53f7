using System.IO;

/// <summary>
/// The start: builds what the game's scenes hold, loads the first scene and runs frames, with typed
/// lines on stdin standing in for screen and touch (see README.md).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Boot();
        string line;
        while ((line = System.Console.In.ReadLine()) != null)
        {
            if (!Commands.Execute(line, System.Console.Out))
            {
                return;
            }
        }
        Commands.Execute("quit", System.Console.Out);
    }
}
