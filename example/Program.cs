// The start: loads "MainMenu" and plays the scenes from typed commands, one a line from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const string Help = @"Commands (one a line; # starts a comment):
  hold KEY [FRAMES]     hold a key (W, A, S, D, Space, LeftShift, E, C, F, Q, Tab, Escape, 1-8, LeftArrow ...) for FRAMES frames (1)
  click [left|right]    press a mouse button for one frame
  mouse DX DY [FRAMES]  move the mouse by DX, DY each frame, for FRAMES frames (1)
  point X Y             put the mouse pointer at screen position X, Y
  scroll DY             turn the scroll wheel by DY for one frame
  face NAME             turn the player and camera toward an object, as the mouse would
  set NAME VALUE        set a UI control: a field's text (one word), a toggle (on/off), a dropdown's index
  button NAME           press a UI button
  wait SECONDS          let the game run
  show NAME             print an object's state and its components' public fields
  quit                  end the program";

    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Console.WriteLine("Scene MainMenu. Type help for the commands.");
        string line;
        // The loop ends at the end of input (ReadLine gives null) or once a command such as quit
        // has asked the application to quit. A failing command only prints its exception's
        // message, so one bad line never ends the session.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are dropped before the echo, so they neither
            // print nor run.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Run(line); }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
    }

    /// <summary>
    /// Steps the engine up to n frames but stops early once a quit is requested. An n of 0 or less
    /// steps nothing.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n && !Application.QuitRequested; i++) Engine.Step(); }

    public static void Run(string line)
    {
        // Main passes only trimmed, non-empty lines, so words[0] is the command. Runs of spaces
        // count as one separator.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest is everything after the first space, so names that hold spaces stay whole: "show
        // Trade Point 1" gives rest "Trade Point 1". This relies on the line being trimmed, so the
        // first space follows the command.
        string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
        // Parses word i with the invariant culture, so a dot is the decimal mark. A missing word
        // gives the fallback. A word that is not a number throws, and Main prints the error.
        float Number(int i, float fallback) => words.Length > i ? float.Parse(words[i], CultureInfo.InvariantCulture) : fallback;
        switch (words[0].ToLowerInvariant())
        {
            case "help": Console.WriteLine(Help); break;
            case "hold":
                // The key is held for FRAMES frames, and one more frame runs after release so the
                // release is seen. "hold W 30" gives 30 frames down and 1 up. The cast truncates,
                // so "hold W 2.7" holds 2 frames.
                var key = Key(words[1]);
                Input.SetKey(key, true);
                Frames((int)Number(2, 1));
                Input.SetKey(key, false);
                Frames(1);
                break;
            case "click":
                // Only the exact lowercase word "right" picks button 1. Anything else, or no word,
                // presses the left button (0).
                int button = words.Length > 1 && words[1] == "right" ? 1 : 0;
                Input.SetMouseButton(button, true);
                Frames(1);
                // The button is released without another frame, so the next command's frames see
                // it up.
                Input.SetMouseButton(button, false);
                break;
            case "mouse":
                // The delta is set again before every frame. "mouse 10 0 3" runs three frames,
                // each with delta (10, 0).
                for (int i = 0; i < Number(3, 1); i++) { Input.mouseDelta = new Vector2(Number(1, 0), Number(2, 0)); Frames(1); }
                break;
            case "point": Input.mousePosition = new Vector3(Number(1, 0), Number(2, 0)); Frames(1); break;
            case "scroll": Input.mouseScrollDelta = new Vector2(0, Number(1, 0)); Frames(1); break;
            case "face": Face(Find(rest)); Frames(1); break;
            // The last word is the value and the words between it and the command form the name.
            // "set Cheat Index 5" sets "Cheat Index" to "5", so a value can't hold spaces.
            case "set": Set(string.Join(" ", words[1..^1]), words[^1]); Frames(1); break;
            case "button":
                var target = Find(rest);
                // The object must be active in the hierarchy and carry a Button. onClick.Invoke
                // calls the listeners directly, bypassing the pointer events a real click would go
                // through.
                if (!target.activeInHierarchy || !target.GetComponent<Button>()) throw new ArgumentException("No active button " + rest);
                target.GetComponent<Button>().onClick.Invoke();
                Frames(1);
                break;
            // With no number, the game runs for 1 second.
            case "wait": Engine.RunSeconds(Number(1, 1)); break;
            case "show": Console.WriteLine(Show(Find(rest))); break;
            case "quit": Application.Quit(); break;
            default: throw new ArgumentException("Unknown command: " + words[0] + ". Type help.");
        }
    }

    /// <summary>
    /// A single digit maps onto Unity's consecutive Alpha keys, so "1" gives Alpha1. Any other name
    /// is parsed without regard to case, so "space" gives KeyCode.Space.
    /// </summary>
    static KeyCode Key(string name) => name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : Enum.Parse<KeyCode>(name, true);

    /// <summary>An object of the scene by name, active ones first; a copy made at play ends in "(Clone)".</summary>
    public static GameObject Find(string name)
    {
        // OrderBy is stable, so among the active matches, and then among the inactive ones,
        // Engine.Objects' own order decides which is returned.
        var all = Engine.Objects.Where(g => g.name == name || g.name == name + "(Clone)").OrderBy(g => g.activeInHierarchy ? 0 : 1);
        return all.FirstOrDefault() ?? throw new ArgumentException("No object named " + name);
    }

    /// <summary>Moves the mouse so that FirstPersonLook turns the body and camera to look at the object.</summary>
    public static void Face(GameObject target)
    {
        // Face relies on the main camera's parent being the body that yaws. The camera's local x
        // angle is the pitch.
        var cam = Camera.main.transform;
        var look = cam.GetComponent<FirstPersonLook>();
        var collider = target.GetComponentInChildren<Collider>();
        // The collider's bounds centre is aimed at rather than the pivot. This matters because a
        // Scatter root's pivot sits at the foot of its box.
        var dir = (collider ? collider.bounds.center : target.transform.position) - cam.position;
        // The yaw follows Unity's convention, where 0 faces +z: a target straight along +x gives
        // yaw 90. The pitch is negated because a positive x rotation looks down.
        float yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg, pitch = -Mathf.Atan2(dir.y, new Vector2(dir.x, dir.z).magnitude) * Mathf.Rad2Deg;
        // Maps the stored 0–360 angle to −180..180, so 350 becomes −10 and pitch differences stay
        // small.
        float currentPitch = cam.localEulerAngles.x > 180 ? cam.localEulerAngles.x - 360 : cam.localEulerAngles.x;
        // turn is the shortest signed turn. For example, with yaw 90 and body 300: 90 − 300 + 180
        // = −30, Repeat gives 330, minus 180 gives 150, and 300 + 150 lands on 90. A missing look
        // or a sensitivity of zero uses 1, so the division can't be by zero.
        float turn = Mathf.Repeat(yaw - cam.parent.eulerAngles.y + 180, 360) - 180, sensitivity = look && look.sensitivity != 0 ? look.sensitivity : 1;
        Input.mouseDelta = new Vector2(turn / sensitivity, -(pitch - currentPitch) / sensitivity);
    }

    static void Set(string name, string value)
    {
        var g = Find(name);
        // Only "on", "true" and "1", all case-sensitive, switch a toggle on; any other value,
        // including "On", switches it off.
        bool on = value == "on" || value == "true" || value == "1";
        // The component checks run in this order, so an object with both an InputField and a
        // Toggle gets its text set.
        if (g.GetComponent<InputField>() is InputField field) field.text = value;
        else if (g.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = on;
        else if (g.GetComponent<Dropdown>() is Dropdown dropdown) dropdown.value = int.Parse(value);
        else if (g.GetComponent<TMP_Dropdown>() is TMP_Dropdown tmp) tmp.value = int.Parse(value);
        else if (g.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else throw new ArgumentException(name + " is no UI control");
    }

    /// <summary>The object's state and each component's public fields, as the inspector shows them.</summary>
    public static string Show(GameObject g)
    {
        var t = g.transform;
        var text = $"{g.name}: active {g.activeSelf} (in hierarchy {g.activeInHierarchy}), tag {g.tag}, layer {g.layer}, position {t.position}, rotation {t.eulerAngles}, children {t.childCount}";
        // The Transform is skipped because the header line already gives its position, rotation
        // and child count.
        foreach (var c in g.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            text += "\n  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : "");
            // Walks from the runtime type up the base classes, stopping at Behaviour or Component
            // so engine base members aren't listed. DeclaredOnly lists each field once, at the
            // class that declares it.
            for (var type = c.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsDefined(typeof(HideInInspector))) || f.IsDefined(typeof(SerializeField)))
                        text += $"\n    {f.Name}: {Format(f.GetValue(c))}";
                // The engine's own components show their properties too (a slider's value, a toggle's isOn).
                if (type.Assembly != typeof(Component).Assembly) continue;
                // Reading material or materials on a renderer makes it its own material copy, so
                // those two are skipped; sharedMaterial still shows. Indexers are skipped because
                // they need arguments.
                foreach (var p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (p.GetIndexParameters().Length == 0 && p.Name != "material" && p.Name != "materials")
                        text += $"\n    {p.Name}: {Format(p.GetValue(c))}";
            }
        }
        return text;
    }

    static string Format(object v)
    {
        // The case order matters: Material and Mesh come before the general engine Object case.
        // string comes before IEnumerable, since a string is a sequence of chars. IDictionary
        // comes before IEnumerable.
        switch (v)
        {
            case null: return "null";
            case Material m: return m.name + " " + Format(m.floats) + " " + Format(m.colors);
            case Mesh mesh: return $"mesh of {mesh.vertices.Length} vertices";
            // Unity's bool conversion on an engine object is false once it is destroyed, so a
            // destroyed reference prints "null".
            case UnityEngine.Object o: return o ? o.name : "null";
            case string s: return "\"" + s + "\"";
            case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
            case IDictionary d: return "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Format(d[k]))) + "}";
            case IEnumerable e:
                var items = e.Cast<object>().ToList();
                // Shows at most 12 items: a 20-item array prints 12 items, then ", ... (20 in
                // all)".
                return "[" + string.Join(", ", items.Take(12).Select(Format)) + (items.Count > 12 ? $", ... ({items.Count} in all)" : "") + "]";
        }
        var type = v.GetType();
        // Serializable classes print their public fields, formatted recursively. Structs such as
        // Vector3 fall through to Convert.ToString, which uses their ToString.
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            return "{" + string.Join(", ", type.GetFields().Select(f => f.Name + ": " + Format(f.GetValue(v)))) + "}";
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
