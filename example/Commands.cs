/*
 * Turns typed command lines into engine actions and printed results. Start resets the engine,
 * hands it the scene names and builder, and loads scene 0. Run cuts off any # comment, splits the
 * rest on whitespace and dispatches on the first word, turning each exception into an "error:"
 * line. Calls and reads go through reflection: Find resolves a type by simple name, FirstActive
 * fetches a live component of it, and Show walks a dotted path of fields, properties and list
 * indices from that type.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The typed commands of the example: each does what a player, a UI button or the editor would.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Used with DeclaredOnly in Member, which searches each base type in turn, so private fields
    /// declared on a base class can still be reached.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>A fresh engine with the build list, on scene 0.</summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.Setup(Scenes.Names, Scenes.Build);
        Load(0);
    }

    /// <summary>Loads the scene and runs its first frame, as the player does straight after a load.</summary>
    static void Load(int index)
    {
        Engine.Load(index);
        // One frame runs straight after the load, so the next command sees the scene as it stands
        // after its first frame.
        Engine.Step();
    }

    /// <summary>Runs one command line; returns what it prints, or null.</summary>
    public static string Run(string line)
    {
        // Everything from the first # on is ignored; "wait 2 # settle" leaves the words wait and
        // 2.
        int hash = line.IndexOf('#');
        // A null separator splits on any whitespace, and RemoveEmptyEntries drops runs of spaces,
        // so a blank or comment-only line yields no words.
        string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return null;
        string result = null;
        try
        {
            // A missing argument or a malformed number throws here and is reported below as an
            // error line, so the input loop keeps going.
            switch (w[0])
            {
                case "load": Load(int.Parse(w[1])); break;
                case "call": Call(w[1], w.Skip(2).ToArray()); break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                case "press": Input.PressButton(w[1]); break;
                // Only the exact text 1 means down; 0, true or anything else releases.
                case "hold": Input.SetButton(w[1], w[2] == "1"); break;
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "1"); break;
                case "setactive": Named(w[1]).SetActive(w[2] == "1"); break;
                case "wait": Engine.Run(Number(w[1])); break;
                case "show": result = w[1] + " = " + Text(Show(w[1])); break;
                case "active": result = w[1] + " active = " + Named(w[1]).activeInHierarchy; break;
                case "pref": result = w[1] + " = " + PlayerPrefs.GetInt(w[1]); break;
                default: throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e)
        {
            // Reflection wraps whatever the invoked method throws in TargetInvocationException;
            // unwrapping it reports the game's own message.
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            result = "error: " + e.Message;
        }
        // Flushed on errors too, so the command's log output comes out before its result is
        // printed.
        Debug.Flush();
        return result;
    }

    static float Number(string s)
    {
        // The invariant culture always reads '.' as the decimal point, so 0.5 parses whatever the
        // machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Named(string name)
    {
        // Matches the exact name and takes the first in Engine.objects, so when names repeat,
        // later objects can't be reached.
        GameObject g = Engine.objects.FirstOrDefault(o => o.name == name);
        if (g == null)
            throw new ArgumentException("no object named " + name);
        return g;
    }

    static Type Find(string name)
    {
        // The game's assembly is searched before the engine's, and matching is by simple Name, so
        // the namespace is ignored: "EnemyManager" finds FENRARA.EnemyManager.
        Type type = new[] { typeof(LevelManager).Assembly, typeof(GameObject).Assembly }
            .SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name);
        if (type == null)
            throw new ArgumentException("no type " + name);
        return type;
    }

    static object FirstActive(Type type)
    {
        // The type is only known at run time, so the generic FindObjectOfType is closed over it by
        // reflection.
        object found = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        if (found == null)
            throw new ArgumentException("no active " + type.Name);
        return found;
    }

    /// <summary>A button press: the public method on the first active component of the type.</summary>
    static void Call(string target, string[] args)
    {
        // The method name follows the last dot; a target with no dot gives -1, Substring then
        // throws, and the command reports an error.
        int dot = target.LastIndexOf('.');
        Type type = Find(target.Substring(0, dot));
        // Overloads are told apart only by argument count; "call LevelManager.X 3" takes the first
        // X with one parameter.
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length);
        if (method == null)
            throw new ArgumentException("no method " + target + " taking " + args.Length + " argument(s)");
        object[] values = method.GetParameters().Select((p, i) => Argument(p.ParameterType, args[i])).ToArray();
        // A static method is invoked with no instance; an instance method runs on the first active
        // component of the type.
        method.Invoke(method.IsStatic ? null : FirstActive(type), values);
    }

    /// <summary>Converts a typed argument; a Vector3 is written x,y,z.</summary>
    static object Argument(Type type, string text)
    {
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (type == typeof(Vector3))
        {
            // "1,2.5,0" becomes (1, 2.5, 0); fewer than three parts throws.
            float[] v = text.Split(',').Select(Number).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        // Ints, floats, bools and strings go through ChangeType with the invariant culture; a bool
        // must be written True or False.
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Reads Type.member[.member or [i]]...: a static member of Type, else one of its first active component.</summary>
    public static object Show(string path)
    {
        // Indices become parts of their own: "LevelManager.Levels[1].LevelTime" splits into
        // LevelManager, Levels, [1] and LevelTime.
        string[] parts = path.Replace("[", ".[").Split('.');
        Type type = Find(parts[0]);
        object value = null;
        for (int i = 1; i < parts.Length; i++)
        {
            string part = parts[i];
            if (part.StartsWith("["))
            {
                // The index applies to the value read so far, cast to IList, so arrays and List<T>
                // both work.
                value = ((System.Collections.IList)value)[int.Parse(part.Trim('[', ']'))];
                continue;
            }
            if (i == 1)
            {
                // The first member is looked up as a static, including inherited public and
                // protected statics; only when none exists is it read from the first active
                // component.
                MemberInfo member = type.GetMember(part, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy).FirstOrDefault();
                value = member != null ? Get(member, null) : Get(Member(type, part), FirstActive(type));
            }
            else
            {
                // An error naming the member replaces a NullReferenceException when an earlier
                // step gave null.
                if (value == null)
                    throw new ArgumentException(part + " of null");
                value = Get(Member(value.GetType(), part), value);
            }
        }
        return value;
    }

    static MemberInfo Member(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            // Only fields and properties count, so a method with the same name is skipped.
            MemberInfo member = t.GetMember(name, Members | BindingFlags.DeclaredOnly).FirstOrDefault(m => m is FieldInfo || m is PropertyInfo);
            if (member != null)
                return member;
        }
        throw new ArgumentException("no member " + name + " on " + type.Name);
    }

    static object Get(MemberInfo member, object target)
    {
        return member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
    }

    static string Text(object value)
    {
        // UnityEngine.Object's bool conversion decides, so an object that tests false prints null
        // rather than its name.
        if (value is UnityEngine.Object o)
            return o ? o.name : "null";
        if (value is float f)
            return f.ToString(CultureInfo.InvariantCulture);
        return value == null ? "null" : value.ToString();
    }
}
