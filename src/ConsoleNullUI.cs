/*
Default null implementation of the Console UI interface -- empty just for safety
*/
using System;

/// <summary>
/// Every member does nothing, and IsOpen always returns false.
/// </summary>
public class ConsoleNullUI : IConsoleUI
{
	public ConsoleNullUI() { }

	// Events
	public void ConsoleUpdate() { }
	public void ConsoleLateUpdate() { }

	// Control
	public void Init() { }
	public void Shutdown() { }

	public bool IsOpen()
	{
		return false;
	}
	public void OutputString(string message)
	{
	}
	public void SetOpen(bool open)
	{
	}
	public void SetOpenOrClose()
	{
	}
}
