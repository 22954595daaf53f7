/*
 * Sends error messages to the Unity console through Debug.LogError.
 */
using UnityEngine;

public static class PelvavikLog
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
