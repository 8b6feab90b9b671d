// The typed command loop of the host: what a player's taps, keys and the server's answers do, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class GameHost
{
    // A fresh world at the first scene, as the Unity player starts the game.
    public static void Start(string dataDir, bool low)
    {
        // The world is reset, the quality level set, and scenes and prefabs registered before the
        // first scene loads. Scripts in "Loading" can then find every registered scene and prefab.
        Player.Reset(dataDir);
        SysInfoManager.SysLevelHigh = !low;
        Scenes.RegisterAll();
        Prefabs.RegisterAll();
        Player.LoadScene("Loading");
    }

    public static string Run(string line)
    {
        // A token is a run of quoted sections and non-space characters, and its quotes are kept.
        // For example, `server prop 1 name "a b"` gives server, prop, 1, name and "a b" with the
        // quotes.
        string[] a = Regex.Matches(line, "(?:\"[^\"]*\"|\\S)+").Select(m => m.Value).ToArray(); // words; a quoted part stays whole
        // Blank lines and lines starting with # produce no output, so Program prints nothing for
        // them.
        if (a.Length == 0 || a[0].StartsWith("#")) return "";
        try
        {
            switch (a[0])
            {
                case "frames": Player.Frames(int.Parse(a[1])); return "";
                case "wait": Player.Wait(F(a[1])); return "";
                case "click": return Click(Need(a[1]));
                case "press":
                // One OnPress message, with true for `press` and false for `release`, then one
                // frame.
                case "release": Need(a[1]).SendMessage("OnPress", a[0] == "press", SendMessageOptions.DontRequireReceiver); Player.Frame(); return "";
                case "drag": return Drag(Need(a[1]), new Vector2(F(a[2]), F(a[3])));
                case "pinch": Finger("OnPinch", new PinchGesture { Delta = F(a[1]) }); Player.Frame(); return "";
                case "key": Input.PressKey(Key(a[1])); Player.Frame(); return "";
                // Takes the raw line rather than the tokens, so spaces and quotes survive. "  type
                // hello world" is trimmed and cut after "type", giving "hello world".
                case "type": TouchScreenKeyboard.HostType(line.Trim().Substring(4).Trim()); Player.Frame(); return "";
                case "show": return Show(a.Length > 1 ? a[1] : null);
                case "server": return Server(a.Skip(1).ToArray());
                case "download": return Downloads.Download(a.Skip(1).ToArray());
                case "bundle": return Downloads.Bundle(a.Skip(1).ToArray());
                case "video": return Video();
                case "quit": Player.QuitRequested = true; return "";
                default: return "unknown command: " + a[0];
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            return "error: " + e.Message;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any machine locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

    // The active object of that name, as a finger finds what it taps.
    public static GameObject Find(string name)
    {
        // Inactive objects are ignored. When several active objects share the name, the last one
        // in AllObjects order is chosen.
        return Player.AllObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    static GameObject Need(string name)
    {
        GameObject go = Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    // A tap as NGUI delivers it (OnClick to the object's scripts and its UIEventListener; a disabled button takes none), and as FingerGestures sees a finger.
    static string Click(GameObject go)
    {
        UIButton button = go.GetComponent<UIButton>();
        // A disabled button gets no event at all, and no frame passes.
        if (button != null && !button.isEnabled) return "disabled: " + go.name;
        // Finger events carry the screen centre, not the object's position. The whole sequence
        // runs within one frame, ending with a single Player.Frame.
        Vector2 pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
        FingerGestures.Finger f = new FingerGestures.Finger { Index = 0 };
        Finger("OnFingerDown", new FingerDownEvent { Finger = f, Position = pos });
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Finger("OnTap", new TapGesture { Position = pos });
        Finger("OnFingerUp", new FingerUpEvent { Finger = f, Position = pos });
        Player.Frame();
        return "";
    }

    // The ad SDK's messages for a video watched to its end, sent as its UnitySendMessage does: to the object named AndroidReceiver.
    static string Video()
    {
        GameObject r = Need("AndroidReceiver");
        // "completed" is sent before "hide". Need throws if no active AndroidReceiver exists.
        r.SendMessage("onVideoCompleted");
        r.SendMessage("onVideoHide");
        Player.Frame();
        return "";
    }

    static string Drag(GameObject go, Vector2 delta)
    {
        Vector2 pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // DeltaPosition carries the drag for listeners that read it from the finger.
        FingerGestures.Finger f = new FingerGestures.Finger { Index = 0, DeltaPosition = delta };
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Finger("OnFingerDown", new FingerDownEvent { Finger = f, Position = pos });
        // The touch count reads one from press to release. Press, move and release each get their
        // own frame.
        Input.SetTouches(1);
        Player.Frame();
        go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        Finger("OnFingerMove", new FingerMotionEvent { Finger = f, Position = pos + delta });
        Player.Frame();
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Finger("OnFingerUp", new FingerUpEvent { Finger = f, Position = pos + delta });
        Input.SetTouches(0);
        Player.Frame();
        return "";
    }

    // FingerGestures hands its events to every active listener by message name.
    static void Finger(string message, object e)
    {
        // The active objects are snapshotted first, so listeners that create or deactivate objects
        // do not change whom this message reaches.
        foreach (GameObject go in Player.AllObjects().Where(g => g.activeInHierarchy).ToList())
            go.SendMessage(message, e, SendMessageOptions.DontRequireReceiver);
    }

    static string Show(string name)
    {
        StringBuilder sb = new StringBuilder();
        // With no name, every active root is printed; with a name, every active object of that
        // name, each with its subtree.
        IEnumerable<GameObject> roots = name == null
            ? Player.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy)
            : Player.AllObjects().Where(g => g.activeInHierarchy && g.name == name);
        foreach (GameObject go in roots) Show(go.transform, 0, sb);
        return sb.ToString().TrimEnd();
    }

    static void Show(Transform t, int depth, StringBuilder sb)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.active) return;
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        Component[] comps = t.GetComponents<Component>().Where(c => !(c is Transform)).ToArray();
        if (comps.Length > 0) sb.Append(" [").Append(string.Join(", ", comps.Select(c => c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " off" : "")))).Append(']');
        foreach (Component c in comps)
        {
            if (c is UILabel) sb.Append(" \"").Append(((UILabel)c).text).Append('"');
            else if (c is UISprite) sb.Append(" sprite=").Append(((UISprite)c).spriteName).Append(((UISprite)c).fillAmount < 1 ? " fill=" + ((UISprite)c).fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "");
            else if (c is UIProgressBar) sb.Append(" value=").Append(((UIProgressBar)c).value.ToString("0.##", CultureInfo.InvariantCulture));
            else if (c is AudioSource) sb.Append(((AudioSource)c).isPlaying && !AudioListener.pause ? " playing" : " silent").Append(" volume=").Append(((AudioSource)c).volume.ToString("0.##", CultureInfo.InvariantCulture));
            if (c is UIWidget && ((UIWidget)c).color != Color.white) sb.Append(" color=").Append(((UIWidget)c).color);
        }
        sb.Append('\n');
        // Children are indented two spaces per level.
        for (int i = 0; i < t.GetChildCount(); i++) Show(t.GetChild(i), depth + 1, sb);
    }

    // The person at the host answers as the game server would.
    static string Server(string[] a)
    {
        switch (a[0])
        {
            case "connect": KBEngine.ServerStandIn.Connect(); break;
            case "login": KBEngine.ServerStandIn.Login(); break;
            case "prop": KBEngine.ServerStandIn.SetProp(a[1], a[2], string.Join(" ", a.Skip(3))); break;
            case "entity":
                Dictionary<string, string> props = new Dictionary<string, string>();
                // Each NAME=VALUE token after the type and id is split at its first '=', so a
                // value may itself contain '='. A repeated name keeps its last value.
                foreach (string kv in a.Skip(3)) props[kv.Substring(0, kv.IndexOf('='))] = kv.Substring(kv.IndexOf('=') + 1);
                KBEngine.ServerStandIn.CreateEntity(a[1], int.Parse(a[2]), props);
                break;
            case "player": KBEngine.ServerStandIn.SetPlayer(int.Parse(a[1])); break;
            case "destroy": KBEngine.ServerStandIn.DestroyEntity(int.Parse(a[1])); break;
            case "event": KBEngine.ServerStandIn.FireEvent(a[1], a.Skip(2).ToArray()); break;
            // The recorded calls, followed by PlayerUpdate's line; no frame passes.
            case "calls": return string.Join("\n", KBEngine.ServerStandIn.Calls.Append(KBEngine.ServerStandIn.PlayerUpdate()));
            default: return "unknown server command: " + a[0];
        }
        // One frame lets the scripts react to what the server just did.
        Player.Frame();
        return "";
    }
}
