// The host: plays the engine's player. Loads the first scene, then carries out the commands
// (wait, tap, gui, type, key, show) one a line; tests drive the same class in-process.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public sealed class Host
{
    readonly LayoutLoader layouts;
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        System.Reflection.Assembly.Load("Assembly-CSharp");
        layouts = new LayoutLoader(Path.Combine(AppContext.BaseDirectory, "Layouts"));
        Engine.Reset();
        Engine.Output = line => { output.WriteLine(line); output.Flush(); };
        Engine.BuildScene = layouts.BuildScene;
        Engine.LoadResource = layouts.Load;
    }

    public bool Quit => Engine.QuitRequested;

    public void Start(string scene) => Engine.LoadLevelNow(scene);

    public void Frames(int count) { for (int i = 0; i < count && !Quit; i++) Engine.Step(); }

    /// <summary>Carries out one command line.</summary>
    public void Run(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return;
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Unlike a Unity player, where time runs with the device, `wait` turns the seconds
                // into a rounded count of Engine.FrameTime steps, and then runs them at once.
                Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameTime));
                break;
            case "tap":
                Tap(arg);
                break;
            case "gui":
                GUI.Click(arg);
                Frames(1);
                break;
            case "type":
                if (!TouchScreenKeyboard.Type(arg)) output.WriteLine("no keyboard is open");
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                Frames(1);
                break;
            case "show":
                Show(arg);
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    void Tap(string arg)
    {
        string[] parts = arg.Split(' ');
        float dy = parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
        GameObject go = GameObject.Find(parts[0]);
        var control = go ? go.GetComponent<AutoSpriteControlBase>() : null;
        if (control == null) { output.WriteLine("nothing to tap at " + parts[0]); return; }
        // Unlike device input, no raycast picks the control: the object found by name is tapped at
        // its position raised by dy, and an exception from the tap is logged and does not stop the
        // command.
        try { UIManager.instance.Tap(control, go.transform.position + new Vector3(0, dy, 0)); }
        catch (Exception e) { Debug.LogException(e); }
        Frames(1);
    }

    void Show(string path)
    {
        var text = new StringBuilder();
        if (path.Length > 0)
        {
            GameObject go = GameObject.Find(path);
            if (go) Describe(go.transform, 0, text); else text.AppendLine("nothing at " + path);
        }
        else
            foreach (GameObject go in Engine.SceneObjects.Where(o => o.transform.parent == null).ToList())
                Describe(go.transform, 0, text);
        foreach (string drawn in GUI.LastFrame) text.AppendLine("gui " + drawn);
        output.Write(text.ToString());
    }

    static void Describe(Transform t, int depth, StringBuilder text)
    {
        if (!t.gameObject.active) return;
        text.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
        foreach (Component c in t.gameObject.GetComponentsInChildren<Component>().Where(c => c.gameObject == t.gameObject))
            text.Append(Shows(c));
        Vector3 p = t.position;
        text.AppendLine(FormattableString.Invariant($" pos=({p.x:0.#},{p.y:0.#},{p.z:0.#})"));
        foreach (Transform child in t) Describe(child, depth + 1, text);
    }

    static string Shows(Component c) => c switch
    {
        SpriteText s => " text=\"" + s.Text + "\"" + (s.font != null ? " font=" + s.font.name : "") + (s.IsHidden() ? " hidden" : ""),
        UITextField f => " text=\"" + f.Text + "\"",
        UIProgressBar b => FormattableString.Invariant($" value={b.Value:0.##}"),
        SpriteBase s => (s.IsHidden() ? " hidden" : "") + " frame=" + s.FrameIndex + FormattableString.Invariant($" alpha={s.color.a:0.##}"),
        SpriteRoot s => (s.IsHidden() ? " hidden" : "") + FormattableString.Invariant($" alpha={s.color.a:0.##}"),
        Renderer r when r.sharedMaterial?.mainTexture != null => " texture=" + r.sharedMaterial.mainTexture.name,
        _ => "",
    };
}
