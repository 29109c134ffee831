// Stand-in for the Unity player: the program's start. It loads the first scene (Logo), runs frames,
// and reads typed commands from standard input, one a line, as a person's touches (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene loaded: " + scene.name);
        TimeServer.Start();
        ReceiptServer.Start();
        try
        {
            SceneManager.LoadScene(Scenes.First);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Run(line.Trim()))
                {
                    break;
                }
            }
        }
        finally
        {
            TimeServer.Stop();
            ReceiptServer.Stop();
        }
        return 0;
    }

    // Runs one typed command; false on quit.
    public static bool Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "quit":
                return false;
            case "frames":
                int n;
                if (words.Length < 2 || !int.TryParse(words[1], out n))
                {
                    Console.WriteLine("> usage: frames N");
                    return true;
                }
                EngineLoop.RunFrames(n);
                Console.WriteLine("> ran " + n + " frames, scene " + SceneManager.GetActiveScene().name);
                return true;
            case "send":
                if (words.Length < 3)
                {
                    Console.WriteLine("> usage: send Type Method [arg]");
                    return true;
                }
                Console.WriteLine("> " + Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null));
                return true;
            case "scene":
                PrintScene();
                return true;
            case "key":
                KeyCode key;
                if (words.Length < 2 || !Enum.TryParse(words[1], out key))
                {
                    Console.WriteLine("> usage: key NAME (the back key is Escape)");
                    return true;
                }
                Input.ReleaseKey(key);
                EngineLoop.Step();
                Console.WriteLine("> released " + key + ", scene " + SceneManager.GetActiveScene().name);
                return true;
            default:
                Console.WriteLine("> unknown command: " + words[0] + " (frames N, send Type Method [arg], key NAME, scene, quit)");
                return true;
        }
    }

    // What SendMessage does, on the first active component of that type, or on the component that it holds in a field
    // ("Type.field": a touch on one of a panel's widgets, such as a toggle, or one of several buttons of one class).
    // "Type#n" is the n-th active one in the order `scene` lists them (one of a list's rows). A game class that is no
    // component is reached through its static Instance (a loading step such as AchievementManager.Init).
    public static string Send(string typeName, string methodName, string arg)
    {
        string[] path = typeName.Split('.');
        string[] nth = path[0].Split('#');
        path[0] = nth[0];
        IEnumerable<Component> found = UnityEngine.Object.FindObjectsOfType<Component>()
            .Where(c => c.GetType().Name == path[0] && c.gameObject.activeInHierarchy);
        if (nth.Length > 1)
        {
            List<GameObject> listed = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(Listed).ToList();
            found = found.OrderBy(c => listed.IndexOf(c.gameObject)).Skip(int.Parse(nth[1]) - 1);
        }
        object target = found.FirstOrDefault();
        if (target == null)
        {
            Type plain = typeof(MainMenuManager).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == path[0] && !typeof(Component).IsAssignableFrom(t));
            PropertyInfo instance = plain == null ? null : plain.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public);
            target = instance == null ? null : instance.GetValue(null);
        }
        if (target == null)
        {
            return "no active " + path[0];
        }
        for (int i = 1; i < path.Length && target != null; i++)
        {
            FieldInfo field = target.GetType().GetField(path[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            target = field == null ? null : field.GetValue(target) as Component;
        }
        if (target == null)
        {
            return typeName + " holds no component";
        }
        MethodInfo method = null;
        for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
        {
            method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
        }
        if (method == null)
        {
            return typeName + " has no " + methodName + (arg == null ? "()" : "(arg)");
        }
        object[] values = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
        try
        {
            object result = method.Invoke(target, values);
            return typeName + "." + methodName + (result != null ? " returned " + result : " done");
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
            return typeName + "." + methodName + " threw " + e.InnerException.GetType().Name;
        }
    }

    // An object and its children, in order.
    static IEnumerable<GameObject> Listed(Transform transform)
    {
        yield return transform.gameObject;
        for (int i = 0; i < transform.childCount; i++)
        {
            foreach (GameObject child in Listed(transform.GetChild(i)))
            {
                yield return child;
            }
        }
    }

    static object Convert(string arg, Type type)
    {
        if (type.IsEnum)
        {
            return Enum.Parse(type, arg);
        }
        // A touch at a screen position "x,y" (a pointer down, drag or up).
        if (type == typeof(UnityEngine.EventSystems.PointerEventData))
        {
            string[] xy = arg.Split(',');
            return new UnityEngine.EventSystems.PointerEventData(null)
            {
                position = new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture))
            };
        }
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    // The loaded scene, its live objects and the texts of its active Text components.
    static void PrintScene()
    {
        Console.Write(EngineLoop.DescribeScene());
    }
}
