using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The typed commands that drive the game: each one acts as a player would (a click on a menu
/// button, a finger on the screen, typing, the back key, leaving and returning to the app) and
/// runs the frames that follow, then returns what it prints.
/// </summary>
public static class Commands
{
    public const string Usage = "commands: frames N | click NAME | touch down X Y | touch move X Y | touch up | tap NAME"
        + " | type TEXT | key escape | scroll NAME VALUE | suspend | return | show | quit";

    static Vector2 s_finger;
    static bool s_suspended;

    // A new start has no finger down and is in the foreground.
    internal static void Clear()
    {
        s_finger = Vector2.zero;
        s_suspended = false;
    }

    public static string Run(string line)
    {
        string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string cmd = a.Length > 0 ? a[0] : "";
        if (s_suspended && (cmd == "click" || cmd == "touch" || cmd == "tap" || cmd == "type" || cmd == "key"))
        {
            return "the app is in the background (return brings it back)";
        }
        try
        {
            switch (cmd)
            {
                case "frames":
                    Frames(int.Parse(a[1]));
                    return "";
                case "click":
                    return Click(Arg(line));
                case "touch":
                    if (a[1] == "up")
                    {
                        return Touch(TouchPhase.Ended, s_finger);
                    }
                    Vector2 p = new Vector2(Num(a[2]), Num(a[3]));
                    if (a[1] == "down")
                    {
                        return Touch(TouchPhase.Began, p);
                    }
                    return a[1] == "move" ? Touch(TouchPhase.Moved, p) : Usage;
                case "tap":
                    return Tap(Arg(line));
                case "type":
                    // The keyboard takes the text in one frame and reports done in the next.
                    Engine.Type(Arg(line));
                    Frames(2);
                    return "";
                case "key":
                    if (a[1] != "escape")
                    {
                        return Usage;
                    }
                    Engine.KeyDown(KeyCode.Escape);
                    Frames(1);
                    return "";
                case "scroll":
                    return Scroll(a[1], Num(a[2]));
                case "suspend":
                case "return":
                    s_suspended = cmd == "suspend";
                    Engine.ApplicationPause(cmd == "suspend");
                    Engine.ApplicationFocus(cmd == "return");
                    Frames(1);
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Engine.ApplicationQuit();
                    return "bye";
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
        }
        return Usage;
    }

    /// <summary>
    /// Runs frames at the fixed step. The game's requests go to the server in real time, so while
    /// one is waiting a frame also lets a little real time pass, as a frame on a device would.
    /// </summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            if (NetWorkController.httpResponseList.Count > 0)
            {
                System.Threading.Thread.Sleep(2);
            }
            Engine.Step();
        }
    }

    static string Arg(string line)
    {
        string t = line.Trim();
        int i = t.IndexOf(' ');
        return i < 0 ? "" : t.Substring(i + 1).Trim();
    }

    static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static string Touch(TouchPhase phase, Vector2 pos)
    {
        s_finger = pos;
        Engine.Touch(phase, pos);
        Frames(1);
        return "";
    }

    // A click reaches the button as NGUI's click list would: only on screen and only when enabled.
    static string Click(string name)
    {
        GameObject go = Find(name, IsButton);
        if (go == null)
        {
            return "no button " + name + " on screen";
        }
        UIButton ub = go.GetComponent<UIButton>();
        if (ub != null && !ub.isEnabled)
        {
            return name + " is disabled";
        }
        // A handler's exception is logged and play goes on, as in the engine.
        try
        {
            if (go.GetComponent<Nbutton>() != null)
            {
                go.GetComponent<Nbutton>().onClick_Item();
            }
            else if (go.GetComponent<NSelectButton>() != null)
            {
                go.GetComponent<NSelectButton>().OnClickSelect_Item();
            }
            else if (go.GetComponent<NChangeButton>() != null)
            {
                go.GetComponent<NChangeButton>().OnClickChange_Item();
            }
            else
            {
                go.GetComponent<NSlideButton>().OnClickSlide_Item();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("[Exception] " + e);
        }
        Frames(1);
        return "";
    }

    // Touches the object where it shows on the screen: finger down, a frame, finger up, a frame.
    static string Tap(string name)
    {
        GameObject go = Find(name, g => g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled);
        if (go == null)
        {
            return "no " + name + " to touch";
        }
        Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
        if (s.z <= 0 || s.x < 0 || s.y < 0 || s.x > Screen.width || s.y > Screen.height)
        {
            return name + " is not on the screen";
        }
        Touch(TouchPhase.Began, new Vector2(s.x, s.y));
        return Touch(TouchPhase.Ended, new Vector2(s.x, s.y));
    }

    // Drags the named scroll bar to a value from 0 (top) to 1 (bottom), as a finger on it would.
    static string Scroll(string name, float value)
    {
        GameObject go = Find(name, g => g.GetComponent<UIScrollBar>() != null);
        if (go == null)
        {
            return "no scroll bar " + name + " on screen";
        }
        go.GetComponent<UIScrollBar>().value = Mathf.Clamp01(value);
        Frames(1);
        return "";
    }

    static string Show()
    {
        var sb = new StringBuilder("screens:");
        foreach (GameObject p in GameScene.Panels)
        {
            Renderer r = p.GetComponent<Renderer>();
            if (p.activeInHierarchy && (r == null || r.enabled))
            {
                sb.Append(' ').Append(p.name);
            }
        }
        sb.Append("\nbuttons:");
        foreach (GameObject go in All())
        {
            if (go.activeInHierarchy && IsButton(go))
            {
                UIButton ub = go.GetComponent<UIButton>();
                sb.Append(' ').Append(go.name).Append(ub != null && !ub.isEnabled ? "(off)" : "");
            }
        }
        App app = App.singleton;
        sb.Append("\nstate: ").Append(app.isPlaying ? "playing" : app.isPause ? "paused" : "menu");
        if (Zoo3.singleton.isGameOver && !app.isDoNothing)
        {
            sb.Append(", round over");
        }
        if (AudioListener.volume == 0)
        {
            sb.Append(", sound off");
        }
        foreach (GameObject go in All())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            if (go.GetComponent<RankItem>() != null)
            {
                // A leaderboard row reads as one line: rank, name, time.
                sb.Append("\n  ").Append(go.name).Append(':');
                foreach (UILabel cl in go.GetComponentsInChildren<UILabel>())
                {
                    sb.Append(' ').Append(cl.text).Append(" |");
                }
                continue;
            }
            UILabel l = go.GetComponent<UILabel>();
            if (l != null && l.enabled && l.text.Length > 0 && go.transform.parent.GetComponent<RankItem>() == null)
            {
                // Tab captions are all named "Tittle", so they go by their tab's name.
                sb.Append("\n  ").Append(go.name == "Tittle" ? go.transform.parent.name : go.name).Append(": ").Append(l.text);
            }
            TextMesh tm = go.GetComponent<TextMesh>();
            Renderer tr = go.GetComponent<Renderer>();
            if (tm != null && (tr == null || tr.enabled) && tm.text.Length > 0 && go.name != "shadow")
            {
                sb.Append("\n  ").Append(go.name).Append(" (3D): ").Append(tm.text);
            }
        }
        var flies = new List<Z3Actor>();
        foreach (GameObject go in All())
        {
            Z3Actor z = go.GetComponent<Z3Actor>();
            if (z != null && go.activeInHierarchy && z.hp > 0)
            {
                flies.Add(z);
            }
        }
        sb.Append("\nflies: ").Append(flies.Count).Append(" alive");
        foreach (Z3Actor z in flies)
        {
            Vector3 s = Camera.main.WorldToScreenPoint(z.transform.position);
            sb.Append("\n  ").Append(z.name).Append(" at (").Append((int)s.x).Append(", ").Append((int)s.y).Append(")");
            Vector2 d = Aim(z.transform.position);
            sb.Append(", aim: drag (").Append((int)d.x).Append(", ").Append((int)d.y).Append(") from the touch-down point");
        }
        return sb.ToString();
    }

    // The drag from the touch-down point that turns the spray towards a point: the spray leaves
    // along the gun's forward plus the drag scaled by the fire pad's dirScale.
    static Vector2 Aim(Vector3 target)
    {
        MyActor1 gun = (MyActor1)MyActor.singleton;
        Z3Input pad = UnityEngine.Object.FindObjectOfType(typeof(Z3Input)) as Z3Input;
        Vector3 f = gun.transform.forward, d = target - gun.bullet.transform.position;
        if (pad == null || d.z <= 0.01f)
        {
            return Vector2.zero;
        }
        float k = f.z / d.z;
        return new Vector2((k * d.x - f.x) / pad.dirScaleX, (k * d.y - f.y) / pad.dirScaleY);
    }

    static bool IsButton(GameObject g)
    {
        return g.GetComponent<Nbutton>() != null || g.GetComponent<NSelectButton>() != null
            || g.GetComponent<NChangeButton>() != null || g.GetComponent<NSlideButton>() != null;
    }

    // Prefers an object that is active in the scene; an inactive one counts as not found.
    static GameObject Find(string name, Predicate<GameObject> fits)
    {
        foreach (GameObject go in All())
        {
            if (go.name == name && go.activeInHierarchy && fits(go))
            {
                return go;
            }
        }
        return null;
    }

    static IEnumerable<GameObject> All()
    {
        var stack = new Stack<Transform>();
        var roots = new List<GameObject>(Engine.Roots);
        for (int i = roots.Count - 1; i >= 0; i--)
        {
            stack.Push(roots[i].transform);
        }
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                stack.Push(t.GetChild(i));
            }
        }
    }
}
