// The start: does the Unity player's part, as no Unity player runs here. It registers the scenes,
// loads MainMenu, runs frames and carries out the typed commands listed in README.md.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the output writer and turns each command line into calls on Player, the scene's objects
/// and PlayerPrefs.
/// </summary>
public sealed class Host
{
    readonly TextWriter output;
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    /// <summary>
    /// The writers are handed to Player before Reset, so messages from Reset, Load or the first
    /// frame reach them; Reset empties the scene registry, so Register must follow it. Afterwards
    /// MainMenu's active behaviours have had Awake and OnEnable and, through the one Frame, Start
    /// and a first Update.
    /// </summary>
    public Host(string folder, TextWriter output, TextWriter errors, TextWriter log)
    {
        this.output = output;
        Player.Out = output;
        Player.Err = errors;
        Player.Log = log;
        Player.Reset(folder);
        // A lambda, since MainMenu returns the menu object and Register takes an Action.
        Player.Register("MainMenu", () => Scenes.MainMenu());
        Player.Register("GamePlay", GamePlayScene.Build);
        Player.Register("Demo", Scenes.Demo);
        Player.Load("MainMenu");
        Player.Frame();
    }

    /// <summary>Carries out one command line; false once the run has ended.</summary>
    public bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with "#" are skipped, and once Player.Quit is set no line
        // runs.
        if (line.Length > 0 && !line.StartsWith("#") && !Player.Quit)
        {
            // rest is everything after the command word with inner spacing kept, so click and type
            // can take text with spaces.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Any exception, such as an unknown object, a bad number or a missing word, becomes
            // one "cannot do" line, and the next command still runs.
            try
            {
                Command(words[0], words.Skip(1).ToArray(), line.Substring(words[0].Length).Trim());
            }
            catch (Exception e)
            {
                output.WriteLine($"cannot do: {line} ({e.Message})");
            }
            // Prefs are written after every command that runs, failed ones included.
            PlayerPrefs.Save();
        }
        return !Player.Quit;
    }

    void Command(string name, string[] args, string rest)
    {
        switch (name)
        {
            // "click Type.Method arg": the text after the target becomes the one argument, or
            // there is none if it is empty.
            case "click": Click(args[0], rest.Substring(args[0].Length).Trim()); break;
            case "type": Find(args[0]).GetComponent<InputField>().text = rest.Substring(args[0].Length).Trim(); break;
            case "move": Move(args); break;
            case "push": Find(args[0]).GetComponent<Rigidbody>().velocity = Vector(args, 1); break;
            // KeyCode names match case-sensitively; the key counts as held in every frame of the
            // wait and is released after it.
            case "key":
                var key = Enum.Parse<KeyCode>(args[0]);
                var seconds = Number(args[1]);
                Input.held.Add(key);
                Wait(seconds);
                Input.held.Remove(key);
                break;
            case "wait": Wait(Number(args[0])); break;
            // One frame after loading gives the new scene's behaviours Start and a first Update.
            case "load":
                Player.Load(args[0]);
                Player.Frame();
                break;
            case "show": Show(); break;
            case "state": State(Find(args[0])); break;
            case "prefs":
                foreach (var pair in PlayerPrefs.All) output.WriteLine($"{pair.Key}={pair.Value}");
                break;
            default: output.WriteLine($"unknown command: {name}"); break;
        }
    }

    /// <summary>The first object of that name, active ones first.</summary>
    public GameObject Find(string name)
    {
        // OrderBy keeps creation order among equals, so the first active match wins, and otherwise
        // the first inactive one.
        var found = Player.Objects.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("unknown object " + name);
        return found;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, Invariant);
    static Vector3 Vector(string[] args, int at) => new Vector3(Number(args[at]), Number(args[at + 1]), Number(args[at + 2]));

    void Wait(float seconds)
    {
        // Frames = seconds * 60, rounded: 1.5 gives 90, 0.01 gives 1, 0.005 gives none; the loop
        // stops early once the game quits.
        for (int i = 0; i < Math.Round(seconds * 60) && !Player.Quit; i++) Player.Frame();
    }

    void Click(string target, string arg)
    {
        // With no dot, Substring throws, and the command fails as "cannot do".
        var dot = target.LastIndexOf('.');
        var typeName = target.Substring(0, dot);
        // The first component matching by simple type name, taken over active objects in creation
        // order.
        var component = Player.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>())
            .FirstOrDefault(c => c.GetType().Name == typeName);
        if (component == null) throw new ArgumentException("no active " + typeName);
        // An overload is picked by name and by taking one parameter when an argument is given,
        // none otherwise.
        var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (arg.Length > 0 ? 1 : 0));
        // An argument that parses as an int is passed as an int ("3" gives 3), and anything else
        // as the string.
        object[] values = arg.Length == 0 ? null : new object[] { int.TryParse(arg, out var n) ? n : arg };
        // An exception thrown inside the method is printed through Player.Error, like one from a
        // message, not as "cannot do".
        try { method.Invoke(component, values); }
        catch (TargetInvocationException e) { Player.Error(e.InnerException, target); }
    }

    void Move(string[] args)
    {
        var t = Find(args[0]).transform;
        // A number as the second word means absolute coordinates "x y z [yaw]"; otherwise the word
        // names a target, with optional dx, dz and yaw relative to it.
        if (float.TryParse(args[1], NumberStyles.Float, Invariant, out _))
        {
            t.position = Vector(args, 1);
            if (args.Length > 4) t.eulerAngles = new Vector3(0, Number(args[4]), 0);
            return;
        }
        var target = Find(args[1]).transform;
        float dx = args.Length > 2 ? Number(args[2]) : 0, dz = args.Length > 3 ? Number(args[3]) : 0, yaw = args.Length > 4 ? Number(args[4]) : 0;
        // Right of the target's facing: yaw 0 (forward 0, 0, 1) gives (1, 0, 0); yaw 90 gives (0,
        // 0, -1).
        var right = new Vector3(target.forward.z, 0, -target.forward.x);
        // A target at (1000, 0, 0) facing yaw 0, with dx 2 and dz 5, puts the object at (1002, 0,
        // 5).
        t.position = target.position + right * dx + target.forward * dz;
        t.eulerAngles = new Vector3(0, target.eulerAngles.y + yaw, 0);
    }

    void Show()
    {
        foreach (var o in Player.Objects.Where(o => o.activeInHierarchy))
        {
            if (o.GetComponent<Text>() is Text text) output.WriteLine($"{o.name}: {text.text}");
            if (o.GetComponent<InputField>() is InputField field) output.WriteLine($"{o.name}: {field.text}");
            // Only images that have a sprite are listed, by sprite name.
            if (o.GetComponent<Image>() is Image image && image.sprite != null) output.WriteLine($"{o.name}: [{image.sprite.name}]");
        }
        // Then the lines drawn by OnGUI in the last frame.
        foreach (var drawn in GUI.Drawn) output.WriteLine(drawn);
    }

    void State(GameObject o)
    {
        output.WriteLine(string.Format(Invariant, "{0}: active={1} position={2} yaw={3:0.##}", o.name, o.activeInHierarchy, o.transform.position, o.transform.eulerAngles.y));
        // Skip(1) leaves out the Transform, which is the first component on every object.
        foreach (var c in o.GetComponents<Component>().Skip(1))
        {
            // Public fields and properties, except indexers, properties of Unity object type and
            // those Component declares; only strings, vectors, primitives and Unity objects (by
            // name) are printed, so nulls, enums and collections drop out.
            var values = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, f.GetValue(c)))
                .Concat(c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 0 && !p.PropertyType.IsSubclassOf(typeof(UnityEngine.Object)) && p.DeclaringType != typeof(Component))
                    .Select(p => (p.Name, p.GetValue(c))))
                .Where(v => v.Item2 is string || v.Item2 is Vector3 || v.Item2 is UnityEngine.Object || (v.Item2 != null && v.Item2.GetType().IsPrimitive))
                .Select(v => $"{v.Item1}={(v.Item2 is UnityEngine.Object named ? named.name : Convert.ToString(v.Item2, Invariant))}");
            output.WriteLine($"  {c.GetType().Name}: {string.Join(" ", values)}");
        }
    }
}
