// The player's commands, turned into what Unity would do: a button's method call, typing into a field,
// a tap on an object, a key, and a look at the screen. `wait` and `quit` belong to the caller's loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Scripts are looked up by simple name in the assembly that holds UI_ManagerSnake.
    /// </summary>
    static readonly Assembly Game = typeof(UI_ManagerSnake).Assembly;

    /// <summary>Runs one command on the frame loop's thread and prints what the player sees.</summary>
    public static void Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        // A missing argument, as in a bare "tap", throws IndexOutOfRangeException on parts[1], and
        // the second handler prints it as a "?" line.
        try
        {
            switch (parts[0])
            {
                case "click": Click(parts); break;
                case "type": Type(parts); break;
                case "tap": Tap(parts[1]); break;
                case "key":
                    if (parts[1] != "escape") throw new ArgumentException("only the escape key is known");
                    Input.Press(KeyCode.Escape);
                    break;
                case "show": Engine.Print(Show()); break;
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                default: throw new ArgumentException("unknown command " + parts[0]);
            }
        }
        catch (TargetInvocationException e)
        {
            // Exceptions raised inside a script method called by Invoke arrive wrapped, and they
            // are reported as errors with the inner stack; exception types not caught here leave
            // Execute.
            Engine.Error(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            Engine.Print("? " + e.Message);
        }
    }

    /// <summary>The object of that name, active ones first; "name#2" is the second active one of that name.</summary>
    static GameObject Find(string name)
    {
        // A suffix is split off only when '#' is not the first character and the rest parses. A
        // failed TryParse leaves nth at 0, hence the reset to 1.
        int nth = 1, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth)) name = name.Substring(0, hash);
        else nth = 1;
        GameObject found = null;
        foreach (GameObject go in Engine.AllObjects())
        {
            if (go.name != name) continue;
            // Only active matches count down nth. The first inactive match is the fallback, so
            // with fewer active matches than nth an inactive object is returned, and the error
            // comes only if there is no such object at all.
            if (go.activeInHierarchy && --nth == 0) return go;
            if (found == null && !go.activeInHierarchy) found = go;
        }
        if (found == null) throw new ArgumentException("no object named " + name);
        return found;
    }

    static void Click(string[] parts)
    {
        int dot = parts[1].LastIndexOf('.');
        if (dot < 0) throw new ArgumentException("click Type.method [args]");
        string typeName = parts[1].Substring(0, dot), method = parts[1].Substring(dot + 1);
        Type type = Game.GetTypes().FirstOrDefault(t => t.Name == typeName);
        if (type == null) throw new ArgumentException("no script named " + typeName);
        Component target = null;
        // An active carrier of the script wins; an inactive one is used only when no active object
        // has the script.
        foreach (GameObject go in Engine.AllObjects())
        {
            Component c = go.GetComponent(type);
            if (c == null) continue;
            if (go.activeInHierarchy) { target = c; break; }
            if (target == null) target = c;
        }
        if (target == null) throw new ArgumentException("no " + typeName + " in the scene");
        string[] args = parts.Skip(2).ToArray();
        // A method qualifies when the argument count lies between its required and total parameter
        // counts; the first such public instance method is taken, whatever its parameter types.
        MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length);
        if (m == null) throw new ArgumentException(typeName + " has no button method " + method + " taking " + args.Length + " values");
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        // Missing trailing arguments take their declared defaults, e.g. one argument to a method
        // with an optional second parameter fills that second parameter with its default.
        for (int i = 0; i < ps.Length; i++) values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
        m.Invoke(target, values);
    }

    static object Convert(string arg, Type type)
    {
        // "@name" passes the scene object itself, or its component of the parameter's type.
        if (arg.StartsWith("@"))
        {
            GameObject go = Find(arg.Substring(1));
            if (type == typeof(GameObject)) return go;
            Component c = go.GetComponent(type);
            if (c == null) throw new ArgumentException(go.name + " has no " + type.Name);
            return c;
        }
        // Invariant culture keeps "0.5" as one half on any locale; a malformed number throws
        // FormatException, which is shown as "?".
        if (type == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(float)) return float.Parse(arg, CultureInfo.InvariantCulture);
        if (type == typeof(bool)) return bool.Parse(arg);
        if (type == typeof(string)) return arg;
        throw new ArgumentException("cannot pass " + arg + " as " + type.Name);
    }

    static void Type(string[] parts)
    {
        // An InputField takes precedence over a Text. The words are rejoined with single spaces,
        // so no words gives an empty text.
        GameObject go = Find(parts[1]);
        string text = string.Join(" ", parts.Skip(2));
        InputField f = go.GetComponent<InputField>();
        if (f != null) { f.text = text; return; }
        Text t = go.GetComponent<Text>();
        if (t == null) throw new ArgumentException(parts[1] + " takes no text");
        t.text = text;
    }

    /// <summary>A press of the mouse on the object's place on the screen, for one frame; a button is clicked.</summary>
    static void Tap(string name)
    {
        GameObject go = Find(name);
        Input.Tap(Camera.main.WorldToScreenPoint(go.transform.position));
        Button b = go.GetComponent<Button>();
        // The Button is invoked directly, and only when it is active and enabled.
        if (b != null && b.isActiveAndEnabled) b.onClick.Invoke();
    }

    /// <summary>
    /// Face labels are indexed like DiceFace's reference rotations, so both must keep the same
    /// order.
    /// </summary>
    static readonly string[] Faces = { "4", "6", "3", "1", "2", "5" };

    /// <summary>Every active object that shows text, with its text; pieces with their cell; the dice's face.</summary>
    public static string Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Engine.AllObjects())
        {
            // activeInHierarchy also skips objects under inactive parents; one object can add
            // several lines.
            if (!go.activeInHierarchy) continue;
            Text t = go.GetComponent<Text>();
            if (t != null && t.enabled && t.text != string.Empty) lines.Add(go.name + ": " + t.text);
            InputField f = go.GetComponent<InputField>();
            if (f != null) lines.Add(go.name + " [" + f.text + "]");
            TextMesh tm = go.GetComponent<TextMesh>();
            if (tm != null && tm.text != string.Empty) lines.Add(go.name + ": " + tm.text);
            Image img = go.GetComponent<Image>();
            // Images on objects that also hold a Text are left out, so a label adds only one line.
            if (img != null && img.sprite != null && go.GetComponent<Text>() == null) lines.Add(go.name + " <" + img.sprite.name + ">");
            Snake.puckSnake pk = go.GetComponent<Snake.puckSnake>();
            // A previousCount of 0 prints "cell 1".
            if (pk != null) lines.Add(go.name + ": " + (pk.isOpen ? "cell " + (pk.previousCount + 1) : "not on the board"));
            if (go.GetComponent<dice3D>() != null) lines.Add("dice: " + DiceFace(go.transform.eulerAngles));
        }
        return string.Join("\n", lines);
    }

    static string DiceFace(Vector3 e)
    {
        Vector3[] angles = { new Vector3(0, 0, 0), new Vector3(90, 0, 0), new Vector3(180, 0, 0), new Vector3(270, 0, 0), new Vector3(0, 270, 0), new Vector3(90, 90, 0) };
        for (int i = 0; i < angles.Length; i++)
        {
            // The first reference rotation within tolerance names the face; if none matches, as
            // while the dice is turning, the result is "rolling".
            if (Same(Quaternion.Euler(angles[i]), Quaternion.Euler(e))) return "shows " + Faces[i];
        }
        return "rolling";
    }

    static bool Same(Quaternion a, Quaternion b)
    {
        // q and -q are the same rotation, hence the absolute dot product; e.g. Euler(0, 360, 0) is
        // (0, 0, 0, -1), which has dot -1 with the identity and still matches index 0.
        float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        return Math.Abs(Math.Abs(dot) - 1) < 1e-4;
    }
}
