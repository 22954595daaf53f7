// Stand-in for Unity's engine (not available here): scenes; a scene's objects are made by the builder the player registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> s_Async = new List<KeyValuePair<string, AsyncOperation>>();
        static Scene s_Active = new Scene { m_Name = "" };
        static string s_Pending;
        static bool s_Loading;

        public static Scene GetActiveScene() => s_Active;

        // Inside a frame or a scene load, the load happens at the end of the (next) frame, as Unity loads on the next
        // frame; otherwise (the player starting) at once.
        public static void LoadScene(string sceneName)
        {
            if (Runtime.InFrame || s_Loading) s_Pending = sceneName;
            else Load(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            s_Async.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void Update(bool endOfFrame)
        {
            if (endOfFrame)
            {
                var name = s_Pending;
                s_Pending = null;
                if (name != null) Load(name);
                return;
            }
            foreach (var a in s_Async.ToArray())
            {
                s_Async.Remove(a);
                Load(a.Key);
                a.Value.m_Done = true;
            }
        }

        static void Load(string name)
        {
            foreach (var root in Runtime.Roots.ToArray())
                if (!root.m_Keep) Runtime.DestroyNow(root);
            s_Active = new Scene { m_Name = name };
            if (!s_Builders.TryGetValue(name, out var build)) return;
            s_Loading = true;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_Loading = false; }
        }
    }
}
