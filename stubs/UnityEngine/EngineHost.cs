// Stand-in for Unity's engine (not available here): the host the player and the tests drive in place of Unity's player loop.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameStep = 1f / 30;

        public static void RegisterScene(string name, Action build) => SceneManager.s_Builders[name] = build;

        public static void RunFrame() => Runtime.Frame(FrameStep);

        static bool s_Paused;

        // While the app is in the background no frame runs: only the real-time clock moves on.
        public static void Run(float seconds)
        {
            if (s_Paused)
            {
                Time.realtimeSinceStartup += seconds;
                return;
            }
            for (float t = 0; t < seconds - FrameStep / 2; t += FrameStep) RunFrame();
        }

        public static void Touch() => Input.Touch();

        public static void ReleaseKey(KeyCode key) => Input.ReleaseKey(key);

        public static void SetPaused(bool paused)
        {
            s_Paused = paused;
            if (paused)
            {
                Runtime.Broadcast("OnApplicationFocus", false);
                Runtime.Broadcast("OnApplicationPause", true);
            }
            else
            {
                Runtime.Broadcast("OnApplicationPause", false);
                Runtime.Broadcast("OnApplicationFocus", true);
            }
        }

        public static void Quit()
        {
            Runtime.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static List<GameObject> Roots() => Runtime.Roots.FindAll(g => g);
    }
}
