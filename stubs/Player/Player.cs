// Stand-in for the Unity player: the host's part and no more. It starts the game on the engine stand-in
// at the first scene, MainMenu, runs frames and reads typed commands, one a line:
//   show [PATH]                     the active UI: each active object's path, scripts, label/input/slider
//   click PATH | press PATH | release PATH     NGUI's click and press on the object
//   type PATH TEXT                  an UIInput's value, then submit
//   call PATH Component.Method [ARGS...]       a handler that a prefab's inspector would wire
//   axis NAME VALUE                 the battle joystick, through SimInput
//   wait SECONDS | scene NAME | quit
// quit, and Application.Quit from the scripts, end it as the Unity player ends: OnApplicationQuit, the preferences saved.
// PATH is the object's names from its root, joined by '/'.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Player
{
    /// <summary>Seconds that pass after a command that acts, as a person reads the screen before the next.</summary>
    public const float Settle = 1f;

    /// <summary>Starts the game at MainMenu with the preferences kept in this file (null: in memory), the game server's state beside it.</summary>
    public static void Boot(string prefsFile)
    {
        Engine.Reset();
        PlayerPrefs.FilePath = prefsFile;
        FreshStatics();
        Lists.Register();
        Engine.LoadScene("MainMenu");
        Engine.Run(Settle);
    }

    /// <summary>A player starts the scripts with their static fields as the initializers set them, as a new process does.</summary>
    static void FreshStatics()
    {
        foreach (Type type in typeof(BaseWin).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters || type.IsEnum) continue;
            FieldInfo[] fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => !f.IsLiteral).ToArray();
            if (fields.Length == 0) continue;
            try
            {
                foreach (FieldInfo f in fields.Where(f => !f.IsInitOnly))
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (type.TypeInitializer != null) Rerun(type.TypeInitializer);
            }
            catch (Exception e) { Console.Error.WriteLine("static fields of " + type.FullName + ": " + (e.InnerException ?? e).Message); }
        }
    }

    /// <summary>Runs a class's static initializers again (reflection's Invoke does nothing once they have run).</summary>
    static void Rerun(ConstructorInfo typeInitializer)
    {
        var method = new System.Reflection.Emit.DynamicMethod("rerun", null, Type.EmptyTypes, typeInitializer.Module, true);
        System.Reflection.Emit.ILGenerator il = method.GetILGenerator();
        il.Emit(System.Reflection.Emit.OpCodes.Call, typeInitializer);
        il.Emit(System.Reflection.Emit.OpCodes.Ret);
        ((Action)method.CreateDelegate(typeof(Action)))();
    }

    public static void Main(string[] args)
    {
        string prefs = "player.prefs";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--prefs") prefs = args[i + 1];
        Application.platform = RuntimePlatform.Android; // the game's player: the Android build
        Boot(prefs);
        Console.WriteLine("MainMenu started; type commands (show, click, press, release, type, call, axis, wait, scene, quit).");
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            string output = Run(line);
            if (output.Length > 0) Console.Write(output);
        }
        Application.Quit();
    }

    /// <summary>Carries out one typed command and hands back what it prints.</summary>
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        try
        {
            switch (words[0])
            {
                case "show": return Show(words.Length > 1 ? Find(words[1]) : null);
                case "click": UICamera.Notify(Touchable(Arg(words, 1)), "OnClick", null); break;
                case "press": UICamera.Notify(Touchable(Arg(words, 1)), "OnPress", true); break;
                case "release": UICamera.Notify(Touchable(Arg(words, 1)), "OnPress", false); break;
                case "type":
                    UIInput input = Find(Arg(words, 1)).GetComponent<UIInput>();
                    if (input == null) return "error: no UIInput at " + words[1] + "\n";
                    input.value = string.Join(" ", words.Skip(2));
                    input.Submit();
                    break;
                case "call": return Call(Find(Arg(words, 1)), Arg(words, 2), words.Skip(3).ToArray());
                case "axis":
                    Type simInput = Type.GetType("SimInput, Assembly-CSharp");
                    if (simInput == null) return "error: this build has no SimInput\n";
                    simInput.GetMethod("SetAxis").Invoke(null, new object[] { Arg(words, 1), float.Parse(Arg(words, 2), System.Globalization.CultureInfo.InvariantCulture) });
                    break;
                case "wait": Engine.Run(float.Parse(Arg(words, 1), System.Globalization.CultureInfo.InvariantCulture)); return "";
                case "scene": Application.LoadLevel(Arg(words, 1)); break;
                case "quit": Application.Quit(); return "";
                default: return "error: unknown command " + words[0] + "\n";
            }
        }
        catch (TargetInvocationException e) { return "error: " + e.InnerException.Message + "\n"; }
        catch (Exception e) { return "error: " + e.Message + "\n"; }
        Engine.Run(Settle);
        return "";
    }

    static string Arg(string[] words, int i)
    {
        if (i >= words.Length) throw new ArgumentException("missing argument " + i + " of " + words[0]);
        return words[i];
    }

    /// <summary>The object at a path of names from its root; an error when there is none.</summary>
    static Transform Find(string path)
    {
        Transform found = Engine.FindPath(path);
        if (found == null) throw new ArgumentException("no object at " + path);
        return found;
    }

    /// <summary>An object that NGUI's touch reaches: active, and not with all its colliders switched off.</summary>
    static GameObject Touchable(string path)
    {
        GameObject go = Find(path).gameObject;
        if (!go.activeInHierarchy) throw new ArgumentException(path + " is not active");
        Collider2D[] colliders = go.GetComponents<Collider2D>();
        if (colliders.Length > 0 && colliders.All(c => !c.enabled)) throw new ArgumentException(path + " does not take touches (its collider is off)");
        return go;
    }

    static string Call(Transform target, string componentMethod, string[] args)
    {
        int dot = componentMethod.LastIndexOf('.');
        if (dot < 0) return "error: write Component.Method\n";
        string typeName = componentMethod.Substring(0, dot), methodName = componentMethod.Substring(dot + 1);
        Type type = Type.GetType(typeName + ", Assembly-CSharp") ?? Type.GetType("UnityEngine." + typeName + ", UnityEngine");
        if (type == null) return "error: unknown component " + typeName + "\n";
        Component component = target.GetComponent(type);
        if (component == null) return "error: no " + typeName + " on " + target.name + "\n";
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
        if (method == null) return "error: no method " + methodName + " taking " + args.Length + " arguments on " + typeName + "\n";
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
            values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
        object result = method.Invoke(method.IsStatic ? null : component, values);
        if (result is System.Collections.IEnumerator routine && component is MonoBehaviour mb) mb.StartCoroutine(routine);
        Engine.Run(Settle);
        return "";
    }

    static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text);
        if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
        if (type == typeof(string)) return text;
        return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Each active object under the roots (or under one object): its path, scripts and what its widgets show.</summary>
    public static string Show(Transform under)
    {
        var sb = new StringBuilder();
        foreach (Transform root in under != null ? new[] { under } : Engine.Roots.Select(r => r.transform).ToArray())
            Describe(root, Engine.PathOf(root), sb);
        return sb.ToString();
    }

    static void Describe(Transform t, string path, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        sb.Append(path);
        string scripts = string.Join(",", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
        if (scripts.Length > 0) sb.Append(" (").Append(scripts).Append(')');
        UILabel label = t.GetComponents<UILabel>().FirstOrDefault();
        if (label != null && label.enabled) sb.Append(" label: \"").Append(label.text).Append('"');
        UIInput input = t.GetComponents<UIInput>().FirstOrDefault();
        if (input != null) sb.Append(" input: \"").Append(input.value).Append('"');
        UISlider slider = t.GetComponents<UISlider>().FirstOrDefault();
        if (slider != null) sb.Append(" slider: ").Append(slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
        sb.Append('\n');
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), Engine.PathOf(t.GetChild(i)), sb);
    }
}
