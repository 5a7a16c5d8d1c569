// Stand-in for the Unity player: does the player's part and no more. It points Application.dataPath at src/
// (Unity's Assets folder), creates the GameObject "MainFramework" with the client's UEMainFrame on it (what the
// start scene would hold; the environment's CLIENT_GAME_ID makes it a channel's build), runs frames, and
// between frames reads typed commands, one a line, as a person's screen and mouse: screen, click, press,
// release, type, key, tap, drag, wait, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public class Player
{
    const float FRAME_SECONDS = 1.0f / 30;

    TextWriter mOut;
    float mWaitUntil;
    bool mQuit;
    // the object a `press` holds down until its `release`
    GameObject mPressed;

    public Player(TextWriter output)
    {
        mOut = output;
    }

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        GameObject main = Start();
        Player player = new Player(Console.Out);
        Queue<string> lines = new Queue<string>();
        bool inputClosed = false;
        Thread reader = new Thread(delegate()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                lock (lines) lines.Enqueue(line);
            }
            lock (lines) inputClosed = true;
        });
        reader.IsBackground = true;
        reader.Start();
        // the game ends with its framework object (UEGlobal.ExitGame destroys it)
        while (!player.mQuit && !PlayerLoop.QuitRequested && main != null)
        {
            PlayerLoop.RunFrame();
            if (Time.realtimeSinceStartup < player.mWaitUntil)
            {
                Thread.Sleep((int)(FRAME_SECONDS * 1000));
                continue;
            }
            string command = null;
            lock (lines)
            {
                if (lines.Count > 0)
                    command = lines.Dequeue();
                else if (inputClosed)
                    break;
            }
            if (command != null)
                player.Execute(command);
            else
                Thread.Sleep((int)(FRAME_SECONDS * 1000));
        }
        Console.Out.Flush();
        return 0;
    }

    // What the start scene holds: the client's main frame on "MainFramework".
    public static GameObject Start()
    {
        string src = FindSrc();
        // Unity's Application.dataPath is read-only, but this stub lets it be set, here to the src
        // folder FindSrc located.
        if (src != null)
            Application.dataPath = src;
        // CLIENT_GAME_ID makes it that channel's build: its SDK signs in (100 and up)
        string gameId = Environment.GetEnvironmentVariable("CLIENT_GAME_ID");
        UEPlatform.Platform.GameID = string.IsNullOrEmpty(gameId) ? 0 : int.Parse(gameId);
        GameObject main = new GameObject("MainFramework");
        main.AddComponent<UEMainFrame>();
        return main;
    }

    static string FindSrc()
    {
        foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "src", "Client.csproj")))
                    return Path.Combine(dir.FullName, "src");
            }
        }
        return null;
    }

    // Runs one typed command; false when it quits.
    public bool Execute(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        string cmd = words[0];
        try
        {
            switch (cmd)
            {
                case "screen":
                    Screen();
                    break;
                case "click":
                    // click <path> <x> <y>: the touch at that screen point (a map's tap)
                    if (words.Length > 2)
                    {
                        string[] xy = words[2].Split(' ');
                        UICamera.lastTouchPosition = new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture));
                    }
                    Send(words, "OnClick", null);
                    break;
                case "press":
                    mPressed = Send(words, "OnPress", true);
                    break;
                case "release":
                    Send(words, "OnPress", false);
                    mPressed = null;
                    break;
                case "type":
                    TypeInto(words);
                    break;
                // Unity's UnityEngine.Input has no SimulateKeyDown; this stub's Input takes a key
                // and a hold time in seconds.
                case "key":
                    // key <keycode> <seconds>: held that long
                    Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true),
                        words.Length > 2 ? float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : 0f);
                    break;
                case "tap":
                    Tap(words);
                    break;
                case "drag":
                    Drag(line);
                    break;
                case "wait":
                    mWaitUntil = Time.realtimeSinceStartup + float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case "quit":
                    mQuit = true;
                    return false;
                default:
                    mOut.WriteLine("unknown command: " + cmd);
                    break;
            }
        }
        catch (IndexOutOfRangeException)
        {
            mOut.WriteLine("missing argument: " + line);
        }
        catch (FormatException)
        {
            mOut.WriteLine("bad argument: " + line);
        }
        catch (ArgumentException)
        {
            mOut.WriteLine("bad argument: " + line);
        }
        mOut.Flush();
        return true;
    }

    public bool Quit { get { return mQuit; } }

    GameObject Send(string[] words, string message, object arg)
    {
        GameObject go = Find(words[1]);
        if (go == null)
            return null;
        if (arg == null)
            go.SendMessage(message);
        else
            go.SendMessage(message, arg);
        return go;
    }

    void TypeInto(string[] words)
    {
        GameObject go = Find(words[1]);
        if (go == null)
            return;
        UIInput input = go.GetComponent<UIInput>();
        if (input == null)
        {
            mOut.WriteLine("not an input: " + words[1]);
            return;
        }
        input.value = words.Length > 2 ? words[2] : string.Empty;
        input.Submit();
    }

    // EasyTouch's simple tap of one finger at the screen point X, Y
    void Tap(string[] words)
    {
        Gesture gesture = new Gesture();
        gesture.touchCount = 1;
        gesture.position = new Vector2(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
        gesture.startPosition = gesture.position;
        gesture.pickedObjType = EasyTouch.PickedType.Scene;
        // In EasyTouch, On_SimpleTap is a static event that only EasyTouch itself can raise. This
        // stub exposes it so it can be called directly from here.
        if (EasyTouch.On_SimpleTap != null)
            EasyTouch.On_SimpleTap(gesture);
    }

    void Drag(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        GameObject go = Find(words[1]);
        if (go == null)
            return;
        Vector2 delta = new Vector2(float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(words[3], System.Globalization.CultureInfo.InvariantCulture));
        // a drag of an object held by `press` moves the touch and leaves it down
        bool held = go == mPressed;
        if (!held)
            go.SendMessage("OnPress", true);
        go.SendMessage("OnDrag", delta);
        if (!held)
            go.SendMessage("OnPress", false);
    }

    // A dialog is a shown object carrying a DlgPanel; its name is its class's name.
    static List<Component> Dialogs()
    {
        List<Component> dialogs = new List<Component>();
        foreach (GameObject root in new List<GameObject>(PlayerLoop.Roots))
            CollectDialogs(root.transform, dialogs);
        return dialogs;
    }

    static void CollectDialogs(Transform t, List<Component> dialogs)
    {
        if (!t.gameObject.activeSelf)
            return;
        Component dlg = IsDialog(t.gameObject);
        if (dlg != null)
            dialogs.Add(dlg);
        for (int i = 0; i < t.childCount; i++)
            CollectDialogs(t.GetChild(i), dialogs);
    }

    static Component IsDialog(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c != null && IsA(c.GetType(), "DlgPanel"))
                return c;
        }
        return null;
    }

    static bool IsA(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
        {
            if (type.Name == name)
                return true;
        }
        return false;
    }

    GameObject Find(string path)
    {
        string[] parts = path.Split(new char[] { '/' }, 2);
        foreach (Component dlg in Dialogs())
        {
            if (dlg.GetType().Name != parts[0] && dlg.gameObject.name != parts[0])
                continue;
            Transform t = parts.Length > 1 ? dlg.transform.Find(parts[1]) : dlg.transform;
            if (t != null)
                return t.gameObject;
        }
        foreach (GameObject root in PlayerLoop.Roots)
        {
            if (root.name != parts[0])
                continue;
            Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
            if (t != null)
                return t.gameObject;
        }
        mOut.WriteLine("no such object: " + path);
        return null;
    }

    void Screen()
    {
        List<Component> dialogs = Dialogs();
        if (dialogs.Count == 0)
            mOut.WriteLine("(no dialog shown)");
        foreach (Component dlg in dialogs)
        {
            mOut.WriteLine("[" + dlg.GetType().Name + "]");
            PrintWidgets(dlg.transform, dlg.GetType().Name);
        }
        mOut.WriteLine("--");
    }

    void PrintWidgets(Transform t, string path)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf)
                continue;
            string childPath = path + "/" + child.name;
            foreach (Component c in child.gameObject.GetComponents<Component>())
            {
                string text = Describe(c);
                if (text != null)
                    mOut.WriteLine("  " + childPath + "  " + text);
            }
            if (IsDialog(child.gameObject) == null)
                PrintWidgets(child, childPath);
        }
    }

    static string Describe(Component c)
    {
        if (c == null)
            return null;
        Type type = c.GetType();
        if (c is UIInput)
            return "input \"" + ((UIInput)c).value + "\"";
        if (c is UILabel)
            return "label \"" + ((UILabel)c).text + "\"";
        if (c is UISprite)
            return "sprite " + ((UISprite)c).spriteName;
        if (c is UIProgressBar)
            return "progress " + ((UIProgressBar)c).value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        if (IsA(type, "DlgCheckBox"))
            return "checkbox " + (Call(c, "IsChecked") is bool && (bool)Call(c, "IsChecked") ? "[x]" : "[ ]");
        if (IsA(type, "DlgButton"))
            return "button" + (Call(c, "IsEnable") is bool && !(bool)Call(c, "IsEnable") ? " (disabled)" : "");
        if (c is UIEventTrigger)
            return "button";
        return null;
    }

    static object Call(Component c, string method)
    {
        MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        return m == null ? null : m.Invoke(c, null);
    }
}
