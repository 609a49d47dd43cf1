// The start (stands in for Unity running the scene): builds the scene, runs the frames, and turns
// typed commands into what a player's taps, drags, tilts and typing would send to the game.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public sealed class Player
{
    bool quit;

    /// <summary>True after `quit`, or once the game asked Application.Quit.</summary>
    public bool Ended { get { return quit || EngineLoop.QuitRequested; } }

    /// <summary>A fresh engine and scene, run until the first frame has passed.</summary>
    public static Player Start()
    {
        // The engine is reset before the scene is built, and one frame runs before the Player is
        // returned, so the first command sees the scene after a frame has passed.
        EngineLoop.Reset();
        Scene.Build();
        EngineLoop.Frame();
        return new Player();
    }

    /// <summary>Runs one command of the player's table and returns what it prints ("" for none).</summary>
    public string Run(string command)
    {
        // This splits on any run of whitespace and drops empty entries, so "  click  A " gives
        // ["click", "A"]; a null or blank command returns "".
        string[] w = (command ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        // Every word after the first is parsed with the invariant culture, and a word that is not
        // a number becomes NaN, so "tilt 1 x 2" gives n = [1, NaN, 2].
        float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        // This is true only when exactly count arguments were given and all of them parsed; a
        // command that fails it breaks out of the switch to the "does not fit" reply.
        bool numbers(int count) => n.Length == count && n.All(f => !float.IsNaN(f));
        try
        {
            switch (w[0])
            {
                case "wait":
                    // Seconds become frames at 60 per second, so "wait 0.5" runs Math.Round(30) =
                    // 30 frames; a negative time does not fit.
                    if (!numbers(1) || n[0] < 0) break;
                    Frames((int)Math.Round(n[0] * 60));
                    return "";
                case "screen":
                    if (w.Length != 1) break;
                    return Screen();
                case "click":
                case "press":
                case "release":
                    if (w.Length != 2) break;
                    // click sends OnClick with no argument; press and release send OnPress with a
                    // boxed true or false, which Send passes on as the message argument.
                    return Send(w[1], w[0] == "click" ? "OnClick" : "OnPress", w[0] == "click" ? null : (object)(w[0] == "press"));
                case "drag":
                    // n[0] comes from the path word and is usually NaN, so only the two deltas are
                    // checked; "drag Slider 20 0" sends Vector2(20, 0).
                    if (w.Length != 4 || n.Skip(1).Any(float.IsNaN)) break;
                    return Send(w[1], "OnDrag", new Vector2(n[1], n[2]));
                case "type":
                    {
                        // The command is split into at most three parts so the text keeps its
                        // inner spaces: "type Name hello world" gives "hello world".
                        string[] parts = command.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length < 2) break;
                        if (Together.TGSDK.AdTimeLeft > 0f) return parts[1] + ": an ad covers the screen";
                        string error = Find(parts[1], out GameObject go);
                        if (error != null) return error;
                        UIInput input = go.GetComponent<UIInput>();
                        if (input == null) return parts[1] + ": no UIInput there";
                        // "type PATH" with no text clears the input; a frame then runs so the game
                        // sees the new value.
                        input.value = parts.Length > 2 ? parts[2] : "";
                        EngineLoop.Frame();
                        return "";
                    }
                case "where":
                    {
                        if (w.Length != 2) break;
                        string error = Find(w[1], out GameObject go);
                        // Find returns null on success, so ?? falls through to the position,
                        // printed with two decimals.
                        return error ?? w[1] + " at " + F(go.transform.localPosition);
                    }
                case "touch":
                    if (!numbers(2)) break;
                    if (Together.TGSDK.AdTimeLeft > 0f) return "touch: an ad covers the screen";
                    // A touch is a mouse press at the given screen point, followed by two frames
                    // that stop early if the game asked to quit.
                    Input.SetMousePosition(new Vector3(n[0], n[1], 0f));
                    Input.PressMouse(0);
                    Frames(2);
                    return "";
                case "tilt":
                    if (!numbers(3)) break;
                    // tilt and gyro only set the input values; no frame runs until a later command
                    // runs one.
                    Input.SetAcceleration(new Vector3(n[0], n[1], n[2]));
                    return "";
                case "gyro":
                    if (!numbers(3)) break;
                    Input.SetGyroAttitude(Quaternion.Euler(n[0], n[1], n[2]));
                    return "";
                case "quit":
                    if (w.Length != 1) break;
                    Application.Quit();
                    // Setting quit makes Ended true whether or not Application.Quit also sets
                    // EngineLoop.QuitRequested.
                    quit = true;
                    return "";
                default:
                    return "unknown command: " + w[0] + " (wait S, screen, click/press/release PATH, drag PATH DX DY, type PATH TEXT, touch X Y, tilt X Y Z, gyro X Y Z, quit)";
            }
        }
        catch (Exception e)
        {
            // The game threw, as Unity would log it; the player goes on.
            return "exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
        }
        // Every break above ends here: a known command whose arguments did not fit.
        return "does not fit: " + command.Trim();
    }

    void Frames(int count)
    {
        // The loop stops as soon as the game asks to quit, so a long wait runs no frames after
        // that.
        for (int i = 0; i < count && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
    }

    // NGUI's message to each component of the object, in order, then one frame.
    string Send(string path, string message, object value)
    {
        // While an ad's time is left, no object is looked up or messaged.
        if (Together.TGSDK.AdTimeLeft > 0f) return path + ": an ad covers the screen";
        string error = Find(path, out GameObject go);
        if (error != null) return error;
        Collider collider = go.GetComponent<Collider>();
        // An object with a disabled collider refuses the message, but an object with no collider
        // at all still gets it.
        if (collider != null && !collider.enabled) return path + ": its collider is off";
        // DontRequireReceiver lets the message go to objects with no handler without an error.
        if (value == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        else go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        EngineLoop.Frame();
        return "";
    }

    /// <summary>
    /// Every direct lookup and every Screen listing starts from the UI root that GameManager holds.
    /// </summary>
    static Transform UIRoot { get { return GameManager.instance.uiRoot.transform; } }

    // PATH below the UI root as Transform.Find takes it, or the only active object whose path ends
    // with PATH; "Name#2" is the second active sibling of that name (clones share their name).
    static string Find(string path, out GameObject go)
    {
        // The direct path below the UI root wins when it reaches an active object; otherwise the
        // scene roots are searched by path ending.
        Transform t = UIRoot.Find(path);
        if (t == null || !t.gameObject.activeInHierarchy)
        {
            // Transforms under each engine root are matched first by indexed path ("Item#2"), then
            // by plain names if no indexed path fits.
            var all = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).ToList();
            var found = all.Where(x => Ends(Path(x, null), path)).ToList();
            if (found.Count == 0) found = all.Where(x => Ends(Path(x, null, false), path)).ToList();
            // For example, with two active siblings named Item, "Item" matches no indexed path but
            // both plain ones, and the reply asks for #N.
            if (found.Count > 1) { go = null; return path + ": " + found.Count + " active objects have that path (add #N)"; }
            // When nothing matches, t keeps the Transform.Find result, so an inactive direct hit
            // yields "not active" rather than "no such object".
            t = found.FirstOrDefault() ?? t;
        }
        go = t != null ? t.gameObject : null;
        if (go == null) return path + ": no such object";
        if (!go.activeInHierarchy) return path + ": not active";
        return null;
    }

    // The path from 'below' (or the scene root), with "#k" on names that active siblings share.
    static bool Ends(string full, string path) { return full == path || full.EndsWith("/" + path); }

    /// <summary>
    /// This walks up from t until below or the scene root, leaving below itself out; with indexed,
    /// a name that active siblings share gets "#k", counted from 1 in child order.
    /// </summary>
    static string Path(Transform t, Transform below, bool indexed = true)
    {
        string p = null;
        for (Transform x = t; x != null && x != below; x = x.parent)
        {
            string name = x.name;
            if (x.parent != null && indexed)
            {
                var same = Enumerable.Range(0, x.parent.childCount).Select(i => x.parent.GetChild(i))
                    .Where(c => c.name == x.name && c.gameObject.activeInHierarchy).ToList();
                // For example, of two active siblings named Row, the first becomes "Row#1" and the
                // second "Row#2".
                if (same.Count > 1) name += "#" + (same.IndexOf(x) + 1);
            }
            // Each name is prepended because the loop walks from the leaf toward the root.
            p = p == null ? name : name + "/" + p;
        }
        return p;
    }

    /// <summary>
    /// The invariant culture keeps the dot as the decimal separator: 0.5 prints "0.50".
    /// </summary>
    static string F(float f) { return f.ToString("0.00", CultureInfo.InvariantCulture); }
    static string F(Vector3 v) { return "(" + F(v.x) + ", " + F(v.y) + ", " + F(v.z) + ")"; }

    /// <summary>What the screen shows: view, UI widgets, toasts, camera, coach, sounds, a playing ad, clipboard.</summary>
    string Screen()
    {
        var sb = new StringBuilder();
        // Each fact goes on its own line; a missing ViewManager prints "none", and the other
        // missing parts simply leave out their line.
        ViewBase view = ViewManager.instance != null ? ViewManager.instance.curView : null;
        sb.Append("view: ").Append(view != null ? view.viewType.ToString() : "none").Append('\n');
        GameObject toasts = WindLabelManager.instante != null ? WindLabelManager.instante.gameObject : null;
        foreach (Transform t in UIRoot.GetComponentsInChildren<Transform>())
        {
            // Toast objects are skipped here and listed below only while their tween runs.
            if (toasts != null && t.IsChildOf(toasts.transform)) continue;
            string values = Widget(t.gameObject);
            if (values.Length > 0) sb.Append(Path(t, UIRoot)).Append(values).Append('\n');
        }
        if (toasts != null)
            foreach (UITweener tween in toasts.GetComponentsInChildren<UITweener>())
                if (tween.enabled)
                    sb.Append("toast: ").Append(tween.GetComponent<UILabel>().text).Append('\n');
        Camera main = Camera.main;
        if (main != null)
            sb.Append("camera: ").Append(F(main.transform.position)).Append(" euler ").Append(F(main.transform.eulerAngles)).Append('\n');
        GameObject coach = CharacterManager.instance != null ? CharacterManager.instance.character : null;
        if (coach != null)
        {
            Animator animator = coach.GetComponent<Animator>();
            sb.Append("coach: ").Append(coach.name).Append(coach.activeInHierarchy ? "" : " (hidden)");
            // This prints the state name and layer 0's normalized time, so 1.50 means halfway
            // through the second play of the clip.
            if (animator != null && !string.IsNullOrEmpty(animator.currentStateName)) sb.Append(" state ").Append(animator.currentStateName).Append(' ').Append(F(animator.GetCurrentAnimatorStateInfo(0).normalizedTime));
            sb.Append('\n');
            Transform phone = Utility.FindChild(coach, "Phone");
            // The parent's name shows which bone the phone prop is attached to at the moment.
            if (phone != null && phone.gameObject.activeInHierarchy)
                sb.Append("phone: on ").Append(phone.parent.name).Append(' ').Append(F(phone.localPosition)).Append(" euler ").Append(F(phone.localEulerAngles)).Append('\n');
        }
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            if (source.isPlaying && source.clip != null)
                sb.Append("sound: ").Append(source.clip.name).Append(" volume ").Append(F(source.volume)).Append(source.mute ? " muted" : "").Append('\n');
        if (Together.TGSDK.AdTimeLeft > 0f)
            sb.Append("ad: playing, ").Append(Math.Ceiling(Together.TGSDK.AdTimeLeft)).Append(" s left\n");
        if (!string.IsNullOrEmpty(GUIUtility.systemCopyBuffer))
            sb.Append("clipboard: ").Append(GUIUtility.systemCopyBuffer).Append('\n');
        // The trailing newline is trimmed so that Main's WriteLine leaves no blank line.
        return sb.ToString().TrimEnd('\n');
    }

    // The values an object's widgets show, as " label \"...\" sprite \"...\" ...", or "".
    static string Widget(GameObject go)
    {
        var sb = new StringBuilder();
        foreach (Component c in go.GetComponents<Component>())
        {
            // Newlines in a label are escaped so each widget stays on one output line.
            if (c is UILabel label) sb.Append(" label \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            else if (c is UISprite sprite) sb.Append(" sprite \"").Append(sprite.spriteName).Append('"');
            else if (c is UITexture texture) sb.Append(" texture \"").Append(texture.mainTexture != null ? texture.mainTexture.name : "").Append('"');
            else if (c is UIToggle toggle) sb.Append(" toggle ").Append(toggle.value ? "on" : "off");
            else if (c is UIProgressBar bar) sb.Append(c is UIScrollBar ? " scrollbar " : " slider ").Append(F(bar.value));
            else if (c is UIInput input) sb.Append(" input \"").Append(input.value).Append('"');
        }
        Collider collider = go.GetComponent<Collider>();
        // An object is reported as a button when it has an enabled collider or a UIEventListener.
        if ((collider != null && collider.enabled) || go.GetComponent<UIEventListener>() != null) sb.Append(" button");
        return sb.ToString();
    }

    /// <summary>Reads one command a line from standard input and prints what it gives.</summary>
    public static void Main()
    {
        // UTF-8 output lets label and clipboard text outside ASCII print intact.
        Console.OutputEncoding = Encoding.UTF8;
        Player player = Start();
        string line;
        // The loop rechecks Ended after every command, so it stops once quit ran or the game asked
        // to quit during a frame.
        while (!player.Ended)
        {
            // The end of input closes the game as quit does (PlayerPrefs saved).
            string output = player.Run((line = Console.ReadLine()) ?? "quit");
            if (output.Length > 0) Console.WriteLine(output);
        }
    }
}
