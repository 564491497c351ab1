// The start: does the engine's part and no more. It builds the scene, runs its first frame, then
// reads typed lines until the end of input, which quits the application:
//   Component.Method [arg]   calls that public method of the scene's component, as a button would
//   wait SECONDS             runs that many seconds of frames
//   key Escape               presses and releases the key
//   screen                   prints the active objects and Texts
// The first argument names the PlayerPrefs file (player-prefs.json by default).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        EngineHost.Reset(args.Length > 0 ? args[0] : "player-prefs.json");
        Scene.Build();
        EngineHost.Frame();
        string line;
        while (!EngineHost.quit && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
        }
        if (!EngineHost.quit)
        {
            Application.Quit();
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "screen")
        {
            Scene.Print(Console.Out);
        }
        else if (words[0] == "wait")
        {
            EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        }
        else if (words[0] == "key")
        {
            EngineHost.PressKey(Enum.Parse<KeyCode>(words[1]));
        }
        else
        {
            Click(words[0], words.Length > 1 ? words[1] : null);
            EngineHost.Frame();
        }
    }

    /// <summary>Calls Component.Method on the first scene component of that type, with an int or string argument.</summary>
    static void Click(string call, string argument)
    {
        string[] parts = call.Split('.');
        Type type = Type.GetType(parts[0] + ", Game") ?? Type.GetType("SelroZa." + parts[0] + ", Game");
        var component = type == null ? null : EngineHost.Objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
        object[] args = argument == null ? Array.Empty<object>() : new object[] { int.TryParse(argument, out int number) ? number : argument };
        MethodInfo method = component?.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            Console.WriteLine("no such button: " + call);
            return;
        }
        try
        {
            object result = method.Invoke(component, args);
            if (result is IEnumerator routine)
            {
                ((MonoBehaviour)component).StartCoroutine(routine);
            }
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("Exception: " + e.InnerException);
        }
    }
}
