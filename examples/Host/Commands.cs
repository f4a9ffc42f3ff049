// The player's typed commands, one a line, carried out between frames. PATH is an object's path from
// its scene root, names joined with '/'; a step "name#n" is the n-th child of that name (from 1). X Y is
// a point of the screen in pixels from the bottom left.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public const string Help = "commands: click PATH [X Y] | press PATH [X Y] | press KEYCODE | release PATH|KEYCODE | type PATH TEXT | toggle PATH on|off | select PATH INDEX | key KEYCODE | pause on|off | link KEY PARAM | wait SECONDS | show | quit";

    // Carries out one line; false once the program is to end.
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        try
        {
            KeyCode key;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "show":
                    Show(output);
                    return true;
                case "wait":
                    EngineHost.RunFor(float.Parse(Arg(words, 1), CultureInfo.InvariantCulture));
                    return true;
                case "key":
                    EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), Arg(words, 1), true));
                    return true;
                case "click":
                    EngineHost.Click(Find(words), Point(words));
                    return true;
                case "press":
                    // a key or a pointer held down until release
                    if (Enum.TryParse(Arg(words, 1), true, out key))
                    {
                        EngineHost.KeyHold(key);
                    }
                    else
                    {
                        EngineHost.Press(Find(words), Point(words));
                    }
                    return true;
                case "release":
                    if (Enum.TryParse(Arg(words, 1), true, out key))
                    {
                        EngineHost.KeyUp(key);
                    }
                    else
                    {
                        EngineHost.Release(Find(words));
                    }
                    return true;
                case "type":
                    InputField input = Find(words).GetComponent<InputField>();
                    input.ActivateInputField();
                    input.text = words.Length > 2 ? words[2] : "";
                    input.DeactivateInputField();
                    return true;
                case "toggle":
                    // a click on the toggle when it isn't in that state already
                    Toggle toggle = Find(words).GetComponent<Toggle>();
                    if (toggle.isOn != (words.Length > 2 && words[2].Trim() == "on"))
                    {
                        EngineHost.Click(toggle.gameObject);
                    }
                    return true;
                case "pause":
                    // the app goes to the background (on) or comes back (off)
                    EngineHost.Pause(Arg(words, 1) == "on");
                    return true;
                case "link":
                    // the app is opened by a deep link with this key and parameter
                    com.skynet.sdk.SkyNetActivity.Instance.OpenDeepLink(Arg(words, 1), Arg(words, 2));
                    return true;
                case "select":
                    Find(words).GetComponent<Dropdown>().value = int.Parse(words.Length > 2 ? words[2] : "");
                    return true;
            }
            output.WriteLine(Help);
        }
        catch (Exception e)
        {
            output.WriteLine(words[0] + ": " + e.Message);
        }
        return true;
    }

    static string Arg(string[] words, int i)
    {
        return i < words.Length ? words[i].Trim() : "";
    }

    // The point X Y after the path; none: (0, 0).
    static Vector2 Point(string[] words)
    {
        string[] xy = Arg(words, 2).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (xy.Length == 0)
        {
            return Vector2.zero;
        }
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }

    static GameObject Find(string[] words)
    {
        GameObject go = EngineHost.Find(Arg(words, 1));
        if (go == null)
        {
            throw new ArgumentException("no object at " + Arg(words, 1));
        }
        return go;
    }

    // Each active window under the window root, with the text of its active Text, InputField and
    // Toggle objects and the buttons it shows. A window of the tips layer, which stays active while
    // closed, is shown when it shows some text.
    public static void Show(TextWriter output)
    {
        MyWndManager manager = MyWndManager.Instance;
        if (manager == null || manager.m_root == null)
        {
            output.WriteLine("(no windows yet)");
            return;
        }
        foreach (Transform child in manager.m_root)
        {
            MyWndBase wnd = child.GetComponent<MyWndBase>();
            if (wnd == null || !child.gameObject.activeInHierarchy)
            {
                continue;
            }
            List<string> lines = new List<string>();
            bool hasText = false;
            Collect(child, lines, ref hasText);
            if (wnd.IsActice || hasText)
            {
                output.WriteLine("[" + wnd.wndID + "] " + PathOf(child));
                foreach (string l in lines)
                {
                    output.WriteLine("  " + l);
                }
            }
        }
    }

    static void Collect(Transform t, List<string> lines, ref bool hasText)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        InputField input = t.GetComponent<InputField>();
        Toggle toggle = t.GetComponent<Toggle>();
        Text text = t.GetComponent<Text>();
        string name = t.name;
        if (input != null)
        {
            lines.Add(name + " [input] \"" + input.text + "\"  " + PathOf(t));
            return;
        }
        if (toggle != null)
        {
            lines.Add(name + " [toggle " + (toggle.isOn ? "on" : "off") + "]  " + PathOf(t));
        }
        else if (t.GetComponent<Button>() != null || t.GetComponent<MyUIEventListener>() != null)
        {
            lines.Add(name + " [button]  " + PathOf(t));
        }
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            lines.Add(name + ": \"" + text.text.Replace("\n", "\\n") + "\"");
            hasText = true;
        }
        foreach (Transform child in t)
        {
            Collect(child, lines, ref hasText);
        }
    }

    static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            path = p.name + "/" + path;
        }
        return path;
    }
}
