// The host's part: builds the game's scene, runs frames and passes on typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Frame(); // the first frame is drawn before a touch can reach it
        Console.WriteLine("scene loaded: " + string.Join(", ", Engine.Roots().Select(r => r.name)));
        Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try
            {
                switch (w[0])
                {
                    case "frames": Engine.Frames(int.Parse(w[1])); break;
                    case "down": Engine.KeyDown(Enum.Parse<KeyCode>(w[1])); break;
                    case "up": Engine.KeyUp(Enum.Parse<KeyCode>(w[1])); break;
                    case "send": Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                    case "slide": Engine.Find(w[1]).GetComponent<UISlider>().value = float.Parse(w[2], CultureInfo.InvariantCulture); break;
                    case "labels": Console.WriteLine(Labels()); break;
                    case "show": Console.WriteLine(Show(w[1])); break;
                    case "objects": Console.WriteLine(string.Join("\n", Engine.Roots().Select(r => r.name))); break;
                    case "quit": return;
                    default: Console.WriteLine("commands: frames N, down KEY, up KEY, send OBJECT METHOD [ARG], slide SLIDER VALUE, labels, show OBJECT, objects, quit"); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Report();
            if (Engine.QuitRequested)
            {
                Console.WriteLine("the game quit");
                return;
            }
        }
    }

    static int s_DeviceCalls, s_Urls, s_Level = -1;
    static string s_LevelName;

    /// <summary>
    /// What the game asked of the device since the last report: its calls, the URLs it opened and
    /// a level it loaded, a line each.
    /// </summary>
    static void Report()
    {
        foreach (string call in Engine.DeviceCalls.Skip(s_DeviceCalls)) Console.WriteLine("device: " + call);
        foreach (string url in Engine.OpenedUrls.Skip(s_Urls)) Console.WriteLine("url opened: " + url);
        s_DeviceCalls = Engine.DeviceCalls.Count;
        s_Urls = Engine.OpenedUrls.Count;
        if (Engine.LoadedLevel != s_Level || Engine.LoadedLevelName != s_LevelName)
            Console.WriteLine("level " + (Engine.LoadedLevelName ?? Engine.LoadedLevel.ToString()) + " loaded");
        s_Level = Engine.LoadedLevel;
        s_LevelName = Engine.LoadedLevelName;
    }

    /// <summary>
    /// A button a touch can reach: active, and at no zero scale on the way up.
    /// </summary>
    static bool OnScreen(GameObject go)
    {
        Vector3 scale = go.transform.lossyScale;
        return go.activeInHierarchy && scale.x != 0 && scale.y != 0;
    }

    /// <summary>
    /// A Vector2 or Vector3 from "x,y" or "x,y,z".
    /// </summary>
    static object Vector(Type type, string arg)
    {
        float[] n = arg.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        return type == typeof(Vector2) ? new Vector2(n[0], n[1]) : new Vector3(n[0], n[1], n[2]);
    }

    /// <summary>
    /// Sends a message as a button or a plug-in's callback would, the argument converted to the
    /// receiving method's parameter.
    /// </summary>
    public static void Send(string objectName, string method, string arg)
    {
        GameObject go = Engine.Find(objectName);
        if (!go) throw new ArgumentException("no object " + objectName);
        if (method == "OnClick" && go.GetComponent<UIButton>() && !OnScreen(go))
        {
            Console.WriteLine(objectName + " is not on screen");
            return;
        }
        if (arg == null)
        {
            go.SendMessage(method);
            return;
        }
        Type type = go.GetComponents<Component>()
            .SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            .Where(m => m.Name == method && m.GetParameters().Length == 1)
            .Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault() ?? typeof(string);
        object value = type.IsEnum ? Enum.Parse(type, arg)
            : type == typeof(string) ? arg
            : type == typeof(Vector2) || type == typeof(Vector3) ? Vector(type, arg)
            : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        go.SendMessage(method, value);
    }

    /// <summary>
    /// The screen: every active label with its object's name, then what GUI.Label drew, then the
    /// buttons on screen.
    /// </summary>
    public static string Labels()
    {
        var lines = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<UILabel>())
            .Where(l => l.text.Length > 0).Select(l => l.name + ": " + l.text.Replace("\n", " / "));
        var buttons = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<UIButton>())
            .Where(b => OnScreen(b.gameObject)).Select(b => b.name);
        return string.Join("\n", lines.Concat(Engine.GuiLabels.Select(g => "GUI: " + g)).Append("buttons: " + string.Join(", ", buttons)));
    }

    /// <summary>
    /// The inspector: the object's position, rotation (Euler angles) and scale, and its components'
    /// simple public fields, a material by its colour.
    /// </summary>
    public static string Show(string objectName)
    {
        // Each object of that name, as a spawned clone shares its name with the others.
        string s = "";
        foreach (GameObject go in Engine.AllObjects().FindAll(g => g.name == objectName))
        {
            s += (s == "" ? "" : "\n") + go.name + (go.activeInHierarchy ? "" : " (inactive)") + " at " + go.transform.position
                + " rotation " + go.transform.eulerAngles + " scale " + go.transform.localScale;
            foreach (Component c in go.GetComponents<Component>())
            {
                s += "\n  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : "") + ":";
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type t = f.FieldType;
                    if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
                        s += " " + f.Name + "=" + f.GetValue(c);
                    else if (f.GetValue(c) is Material m && m)
                        s += " " + f.Name + ".color=" + m.color;
                }
                if (c is UITexture ui && ui.mainTexture) s += " mainTexture=" + ui.mainTexture.width + "x" + ui.mainTexture.height;
            }
        }
        return s == "" ? "no object " + objectName : s;
    }
}
