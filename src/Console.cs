using System;
using System.Collections.Generic;

/// <summary>
/// In-game debug console: named commands typed as a line, "name arg1 arg2 ...". Output goes to the
/// console UI, which does nothing until one is set.
/// </summary>
public static class Console
{
    public delegate void MethodDelegate(string[] args);

    private static readonly Dictionary<string, MethodDelegate> sCommands = new Dictionary<string, MethodDelegate>();

    private static IConsoleUI sUI = new ConsoleNullUI();

    public static IConsoleUI UI
    {
        get { return sUI; }
        set
        {
            sUI.Shutdown();
            sUI = value ?? new ConsoleNullUI();
            sUI.Init();
        }
    }

    public static void AddCommand(string name, MethodDelegate method, string help)
    {
        sCommands[name] = method;
    }

    public static void OutputLog(string message)
    {
        sUI.OutputString(message);
    }

    public static void OutputError(string message)
    {
        sUI.OutputString("Error: " + message);
    }

    public static void SetOpen(bool open)
    {
        sUI.SetOpen(open);
    }

    /// <summary>
    /// Runs a typed line. An unknown command or one that throws is reported as an error.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string name = words[0];
        MethodDelegate method;
        if (!sCommands.TryGetValue(name, out method))
        {
            OutputError("unknown command " + name);
            return;
        }
        try
        {
            method(words[1..]);
        }
        catch (Exception e)
        {
            OutputError(e.Message);
        }
    }
}
