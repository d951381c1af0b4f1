// The start: does the engine player's part. Reads the role and its settings, registers the scenes,
// loads the first one and runs the frame loop paced to real time; on a client it also reads typed
// commands on standard input that do what a touch does.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the player process: the role and settings come from the command line, and a client's typed
/// commands reach the frame loop through a queue.
/// </summary>
public static class Program
{
    /// <summary>The role's settings: --master ip:port, --host, --port, --user.</summary>
    public static readonly Dictionary<string, string> settings = new Dictionary<string, string>();

    /// <summary>
    /// The ReadCommands thread fills this queue and Run empties it before each frame, so every
    /// command runs on the loop's thread between frames.
    /// </summary>
    static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();

    public static int Main(string[] args)
    {
        string role = args.Length > 0 ? args[0] : "";
        // Settings are read in pairs after the role, with leading dashes trimmed: "game --port
        // 7780 --map 3" gives port=7780 and map=3. A trailing word without a value is ignored, and
        // a repeated name keeps its last value.
        for (int i = 1; i + 1 < args.Length; i += 2)
            settings[args[i].TrimStart('-')] = args[i + 1];
        // The scenes are registered before any LoadScene call, so the first load can find its
        // scene by name.
        Scenes.RegisterAll();
        switch (role)
        {
            case "client":
                SceneManager.LoadScene("Loading");
                // The reader is a background thread, so a ReadLine still waiting for input does
                // not keep the process alive after the loop ends.
                new Thread(ReadCommands) { IsBackground = true }.Start();
                break;
            case "master":
                SceneManager.LoadScene("Master");
                break;
            case "game":
                SceneManager.LoadScene("Game");
                break;
            default:
                // An unknown or missing role prints the usage and returns 1 without starting the
                // frame loop.
                Console.WriteLine("usage: master --port P | game --master IP:PORT --host IP --port P [--map 1-7] | client --master IP:PORT --user NAME");
                return 1;
        }
        Run();
        return 0;
    }

    static void Run()
    {
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        string scene = null;
        while (!Engine.quitRequested)
        {
            while (commands.TryDequeue(out string line))
                Command(line);
            // The frame's delta is the real time since the previous frame; the first frame's delta
            // is the time since the stopwatch started.
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            // The scene check runs after the frame, so a scene change made during the frame is
            // printed on that same pass.
            if (scene != SceneManager.loadedScene)
            {
                scene = SceneManager.loadedScene;
                Console.WriteLine("scene: " + scene);
            }
            // The loop aims for 60 frames a second, about 16.67 ms each, minus the time this pass
            // took. A 5 ms pass gives (int)11.67 = 11 ms of sleep; a pass longer than 16.67 ms
            // gives no sleep.
            int rest = (int)(1000.0 / 60 - (clock.Elapsed.TotalSeconds - now) * 1000);
            if (rest > 0)
                Thread.Sleep(rest);
        }
    }

    static void ReadCommands()
    {
        string line;
        // The thread ends at end of input, and the frame loop keeps running after that.
        while ((line = Console.ReadLine()) != null)
            commands.Enqueue(line);
    }

    /// <summary>press Script Method [args] | tap Script n | stick h v | key KeyCode | show Script [field] | quit</summary>
    static void Command(string line)
    {
        // Words are split on spaces with empty entries dropped, so no argument can contain a
        // space.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            switch (words[0])
            {
                // words[3..] passes the words after the method name as its arguments; with exactly
                // three words it is an empty array. A command with the wrong word count fails its
                // when guard and prints the command list.
                case "press" when words.Length >= 3:
                    Press(Find(words[1]), words[2], words[3..]);
                    break;
                case "tap" when words.Length == 3:
                    Tap(Find(words[1]), int.Parse(words[2]));
                    break;
                case "stick" when words.Length == 3:
                    // Every Joystick in the loaded scenes gets the same axis values.
                    foreach (Joystick joystick in Scripts<Joystick>())
                    {
                        // The invariant culture means the decimal separator is always a dot, as in
                        // "0.5".
                        joystick.Horizontal = float.Parse(words[1], CultureInfo.InvariantCulture);
                        joystick.Vertical = float.Parse(words[2], CultureInfo.InvariantCulture);
                    }
                    break;
                case "key" when words.Length == 2:
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "show" when words.Length >= 2:
                    Show(Find(words[1]), words.Length > 2 ? words[2] : null);
                    break;
                case "quit":
                    Engine.quitRequested = true;
                    break;
                default:
                    Console.WriteLine("commands: press Script Method [args] | tap Script n | stick h v | key KeyCode | show Script [field] | quit");
                    break;
            }
        }
        catch (Exception e)
        {
            // Reflection's Invoke wraps a called method's exception, so the inner message is
            // printed when there is one; parse errors have no inner exception and print their own
            // message.
            Console.WriteLine(e.InnerException?.Message ?? e.Message);
        }
    }

    static List<T> Scripts<T>()
    {
        List<T> found = new List<T>();
        // Objects are included whether or not they are active; Find chooses among them afterwards.
        foreach (GameObject go in Engine.objects)
            found.AddRange(go.GetComponents<T>());
        return found;
    }

    /// <summary>The script of that name in the loaded scenes, on an active object if one is.</summary>
    static MonoBehaviour Find(string script)
    {
        List<MonoBehaviour> all = Scripts<MonoBehaviour>().FindAll(b => b.GetType().Name == script);
        // Scripts match by simple type name. The first match that is active in the hierarchy is
        // chosen, or else the first match at all.
        MonoBehaviour found = all.Find(b => b.gameObject.activeInHierarchy) ?? (all.Count > 0 ? all[0] : null);
        if (found == null)
            throw new ArgumentException("no " + script + " in the loaded scenes");
        return found;
    }

    /// <summary>Calls a public method as a Button's OnClick does, with the typed arguments.</summary>
    static void Press(MonoBehaviour script, string method, string[] args)
    {
        // GetMethods returns only public methods, static ones included. Among overloads with the
        // same parameter count, the first one found is used.
        MethodInfo m = Array.Find(script.GetType().GetMethods(), x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null)
            throw new ArgumentException(script.GetType().Name + " has no public " + method + " taking " + args.Length + " arguments");
        ParameterInfo[] parameters = m.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            values[i] = Convert.ChangeType(args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
        object result = m.Invoke(m.IsStatic ? null : script, values);
        if (m.ReturnType != typeof(void))
            Console.WriteLine(method + " -> " + Describe(result));
    }

    /// <summary>Taps the n-th button (from 0) of the active ones under the script's object, as a
    /// touch on an entry of a list that the script filled does.</summary>
    static void Tap(MonoBehaviour script, int n)
    {
        List<UnityEngine.UI.Button> buttons = new List<UnityEngine.UI.Button>();
        Buttons(script.transform, buttons);
        if (n < 0 || n >= buttons.Count)
            throw new ArgumentException(script.GetType().Name + " has " + buttons.Count + " buttons");
        buttons[n].onClick.Invoke();
    }

    static void Buttons(Transform parent, List<UnityEngine.UI.Button> found)
    {
        foreach (Transform child in parent)
        {
            // An inactive child is skipped together with its whole subtree. Buttons are collected
            // depth-first, parent before children, and that order gives tap its numbering.
            if (!child.gameObject.activeSelf)
                continue;
            // The implicit bool test on the Button leaves out a destroyed one.
            if (child.gameObject.components.Find(c => c is UnityEngine.UI.Button) is UnityEngine.UI.Button button && button)
                found.Add(button);
            Buttons(child, found);
        }
    }

    /// <summary>Prints the script's public fields: a Text its text, a GameObject whether it is active,
    /// a number its value.</summary>
    static void Show(MonoBehaviour script, string field)
    {
        // If a field name is given and no public field matches it, nothing is printed.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            if (field == null || f.Name == field)
                Console.WriteLine(script.GetType().Name + "." + f.Name + " = " + Describe(f.GetValue(f.IsStatic ? null : script)));
    }

    static string Describe(object value)
    {
        // Case order matters: Text and GameObject come before UnityEngine.Object, and string comes
        // before IEnumerable, so a string is printed whole and not as a list of characters.
        switch (value)
        {
            case null:
                return "null";
            case UnityEngine.UI.Text text:
                return text ? "\"" + text.text + "\"" : "null";
            case GameObject go:
                return go ? (go.activeSelf ? "active" : "inactive") : "null";
            case UnityEngine.Object o:
                return o ? o.name : "null";
            case string s:
                return "\"" + s + "\"";
            case IEnumerable list:
                List<string> items = new List<string>();
                foreach (object item in list)
                    items.Add(Describe(item));
                return "[" + string.Join(", ", items) + "]";
            case IFormattable number:
                // Numbers are formatted with the invariant culture, so 1.5 prints as "1.5".
                return number.ToString(null, CultureInfo.InvariantCulture);
            default:
                return value.ToString();
        }
    }
}
