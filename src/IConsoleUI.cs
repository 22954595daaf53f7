/*
 * Console UI lifecycle: Init, per-frame ConsoleUpdate and ConsoleLateUpdate, opening and closing,
 * message output, and Shutdown.
 */
using UnityEngine;

public interface IConsoleUI
{
    void Init();
    void Shutdown();
    void OutputString(string message);
    bool IsOpen();
    void SetOpen(bool open);
    void SetOpenOrClose();
    void ConsoleUpdate();
    void ConsoleLateUpdate();
}
