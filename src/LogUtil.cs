/*
 * Sends log messages to the Unity console only on test clients or when logging is switched on.
 * Each call, whether shown there or not, also goes to ShowToast for the toast and Android log
 * outputs. The on switch comes from a PlayerPrefs flag or a marker file, read once in the static
 * constructor.
 */
using System;
using System.IO;
using UnityEngine;
using ILogSystem = UnityEngine.ILogger;
using LogType = UnityEngine.LogType;

public class LogUtil
{
    static bool showLog;
    static bool showToast;
    static bool showAndroidLog;

    /// <summary>
    /// Either the saved flag or a log.bin file in persistent data turns console logging on at
    /// start-up.
    /// </summary>
    static LogUtil()
    {
        showAndroidLog = true;
        // PlayerPrefs这种方式不支持子线程写入
        showLog = ((PlayerPrefs.GetInt("test_log", 0) == 1) || File.Exists(Path.Combine(UnityEngine.Application.persistentDataPath, "log.bin")));
    }

    public static bool isLogOn
    {
        get
        {
            return showLog;
        }
        set
        {
            // Saves the choice so it survives restarts.
            PlayerPrefs.SetInt("test_log", value ? 1 : 0);
            showLog = value;
        }
    }

    public static void Log(object msg)
    {
        if (ClientVersion.IsTestClient || showLog)
        {
            UnityEngine.Debug.Log(msg);
        }
        ShowToast(msg);
    }

    public static void Log(object msg, UnityEngine.Object context)
    {
        if (ClientVersion.IsTestClient || showLog)
        {
            UnityEngine.Debug.Log(msg, context);
        }
        ShowToast(msg);
    }

    public static void LogError(object msg)
    {
        if (ClientVersion.IsTestClient || showLog)
        {
            UnityEngine.Debug.LogError(msg);
        }
        ShowToast(msg);
    }

    public static void LogError(object msg, UnityEngine.Object context)
    {
        if (ClientVersion.IsTestClient || showLog)
        {
            UnityEngine.Debug.LogError(msg, context);
        }
        ShowToast(msg);
    }

    public static void LogWarning(object msg)
    {
        if (ClientVersion.IsTestClient || showLog)
        {
            UnityEngine.Debug.LogWarning(msg);
        }
        ShowToast(msg);
    }

    public static void LogException(Exception msg)
    {
        if (ClientVersion.IsTestClient || showLog)
        {
            UnityEngine.Debug.LogException(msg);
        }
        // Only the exception's message goes to the toast and Android outputs.
        ShowToast(msg.Message);
    }

    private static void ShowToast(object msg)
    {
        if (showToast)
        {
            try
            {
                // The cast works for strings and null; any other object throws
                // InvalidCastException, and a fixed notice is shown instead.
                Toast.showToast((string)msg);
            }
            catch (InvalidCastException ex)
            {
                Toast.showToast("无法转换为string进行Toast输出");
            }
        }

        if (showAndroidLog)
        {
            try
            {
                AndroidLogE.E((string)msg);
            }
            catch (InvalidCastException ex)
            {
                // This fallback still includes the message through ToString.
                AndroidLogE.E("无法转换为string进行Toast输出\t\t\t"+msg.ToString());
            }

        }

    }
}
