/*
 * Drives the player from typed lines: Execute splits a line into a verb and an argument and maps
 * each verb onto EngineHost, Console or LevelManager calls, most of which then run one frame. Show
 * walks the active hierarchy and prints a path for each object that carries text, a button, a
 * toggle or a slider, or that is a direct child of a root. Find resolves those printed paths for
 * tap. Tap then calls the target's own pointer handlers in down, up, click order through Send,
 * which logs a handler's exception and goes on to the next handler.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed lines: show, tap PATH, wait SECONDS, console LINE, complete, key NAME, pause, resume, quit.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Runs one line; false after quit.
    /// </summary>
    public static bool Execute(string line, TextWriter output)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        // Only the first space splits the line: "tap UIRoot/My Button" gives verb "tap" and arg
        // "UIRoot/My Button", so names with spaces still reach Find. Verbs are matched
        // case-sensitively.
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (verb)
        {
            // A blank or whitespace-only line does nothing and still returns true, so the read
            // loop goes on.
            case "":
                break;
            case "show":
                foreach (GameObject root in EngineHost.Roots())
                {
                    Show(root.transform, root.name, output);
                }
                break;
            case "tap":
                GameObject target = Find(arg);
                if (target == null)
                {
                    output.WriteLine("no active object at " + arg);
                    break;
                }
                // Touch comes before the handlers, and one frame is run after them before the next
                // line is read.
                EngineHost.Touch();
                Tap(target);
                EngineHost.RunFrame();
                break;
            case "wait":
                // Parsed with the invariant culture, so "0.5" means half a second under any
                // locale. Text that is not a number makes float.Parse throw out of Execute.
                EngineHost.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "console":
                Console.Run(arg);
                EngineHost.RunFrame();
                break;
            case "complete": // the puzzle is solved: what the (unwritten) scene's controller calls on a win
                if (!PelvavikSceneManager.IsGame())
                {
                    output.WriteLine("no level is being played");
                    break;
                }
                LevelManager.levelComplete();
                EngineHost.RunFrame();
                break;
            case "key":
                // Enum.TryParse matches KeyCode names case-sensitively and also accepts a numeric
                // string.
                if (!System.Enum.TryParse(arg, out KeyCode key))
                {
                    output.WriteLine("unknown key " + arg);
                    break;
                }
                EngineHost.ReleaseKey(key);
                EngineHost.RunFrame();
                break;
            case "pause":
                // Pausing runs no frame; resume runs one at once.
                EngineHost.SetPaused(true);
                break;
            case "resume":
                EngineHost.SetPaused(false);
                EngineHost.RunFrame();
                break;
            case "quit":
                EngineHost.Quit();
                // The only case that returns false, which ends Program's read loop.
                return false;
            default:
                output.WriteLine("unknown command " + verb);
                break;
        }
        return true;
    }

    /// <summary>
    /// The active object at a path that show printed ("Root/child/child").
    /// </summary>
    public static GameObject Find(string path)
    {
        // Inactive roots are skipped. If several roots share a name, each is tried until one holds
        // the rest of the path.
        foreach (GameObject root in EngineHost.Roots().Where(r => r.activeInHierarchy))
        {
            if (path == root.name)
            {
                return root;
            }
            if (path.StartsWith(root.name + "/"))
            {
                // For "UIRoot/SettingView/btnClose" under root "UIRoot", the names are
                // ["SettingView", "btnClose"], matched one level at a time.
                Transform found = FindActive(root.transform, path.Substring(root.name.Length + 1).Split('/'), 0);
                if (found != null)
                {
                    return found.gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Depth-first with backtracking: when a same-named active child lacks the remaining path, the
    /// next sibling with that name is tried.
    /// </summary>
    static Transform FindActive(Transform parent, string[] names, int index)
    {
        foreach (Transform child in parent)
        {
            if (child.name != names[index] || !child.gameObject.activeInHierarchy)
            {
                continue;
            }
            Transform found = index == names.Length - 1 ? child : FindActive(child, names, index + 1);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// A touch on the object: its pointer handlers (down, up, click), as the event system sends them.
    /// </summary>
    public static void Tap(GameObject target)
    {
        PointerEventData data = new PointerEventData(EventSystem.current) { pointerPress = target, selectedObject = target };
        Send<IPointerDownHandler>(target, handler => handler.OnPointerDown(data));
        Send<IPointerUpHandler>(target, handler => handler.OnPointerUp(data));
        Send<IPointerClickHandler>(target, handler => handler.OnPointerClick(data));
    }

    /// <summary>
    /// As the event system does, an exception in a handler is logged and the next handler still runs.
    /// </summary>
    static void Send<T>(GameObject target, System.Action<T> call)
    {
        // Only components on the target itself are called, not those on its parents.
        foreach (T handler in target.GetComponents<T>())
        {
            try
            {
                call(handler);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    static void Show(Transform node, string path, TextWriter output)
    {
        // An inactive object hides its whole subtree, just as Find ignores inactive objects.
        if (!node.gameObject.activeInHierarchy)
        {
            return;
        }
        string values = "";
        // Only the first component of each kind is reported.
        Text text = node.GetComponents<Text>().FirstOrDefault();
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            // Newlines are escaped so each object stays on one output line.
            values += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
        }
        Button button = node.GetComponents<Button>().FirstOrDefault();
        if (button != null)
        {
            values += button.IsInteractable() ? " [button]" : " [button, not interactable]";
        }
        Toggle toggle = node.GetComponents<Toggle>().FirstOrDefault();
        if (toggle != null)
        {
            values += " toggle=" + (toggle.isOn ? "on" : "off");
        }
        Slider slider = node.GetComponents<Slider>().FirstOrDefault();
        if (slider != null)
        {
            // "0.##" prints 0.5 as "0.5", 1 as "1" and 0.333 as "0.33".
            values += " slider=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
        }
        // A screen (a child of a root, e.g. UIRoot/SettingView) is listed even when it shows nothing.
        if (values != "" || node.parent != null && node.parent.parent == null)
        {
            output.WriteLine(path + values);
        }
        foreach (Transform child in node)
        {
            Show(child, path + "/" + child.name, output);
        }
    }
}
