// The start: plays Unity's part for the game's scripts. It builds the first scene, runs frames,
// takes typed commands (click, press, release, type, slide, key, drag, wait, screen, quit) and prints a text screen.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Boot fills EngineHost's scene table and loads the first scene. After that, each Execute call
/// turns one text command into UI events or input and runs frames. The class keeps no state of its
/// own; objects are found by walking EngineHost.Roots() anew for each command.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Seconds of engine time run after click, press, release, type, slide, key and drag, so their
    /// effects play out before Execute returns. wait, screen, quit and every error return without
    /// it.
    /// </summary>
    const float COMMAND_FRAMES_TIME = 0.2f;

    /// <summary>
    /// Builds the scene table and loads the first scene, as Unity does when the game starts.
    /// </summary>
    public static void Boot()
    {
        EngineHost.Reset();
        EngineHost.AddScene("Init", "Scenes/GameManager", "Scenes/RaldabexPayObserver", "Scenes/UIManager");
        EngineHost.AddScene("Models", "Scenes/Models");
        EngineHost.AddScene("Main", "Scenes/Main");
        foreach (string level in LevelScenes())
        {
            EngineHost.AddScene(level, "Scenes/Level");
        }
        EngineHost.LoadScene("Init");
        EngineHost.Frame();
    }

    /// <summary>
    /// Every level scene the game loads: the guide, endless, tank and each map's scene names.
    /// </summary>
    static IEnumerable<string> LevelScenes()
    {
        // The set keeps each name once, even if two rows list the same scene. With 30 maps in
        // mapData, that makes at most 63 names.
        HashSet<string> names = new HashSet<string> { "10", "Endless", "Tank0" };
        for (int i = 0; i < GameConst.mapData.GetLength(1); i++)
        {
            names.Add(GameConst.mapData[2, i]);
            names.Add(GameConst.mapData[3, i]);
        }
        return names;
    }

    /// <summary>
    /// Runs one typed command and returns what it prints.
    /// </summary>
    public static string Execute(string line)
    {
        // Words are split on runs of spaces. arg is the trimmed line with the command word cut
        // off, so "click Panel_Main/Button_Set" gives "Panel_Main/Button_Set". Trimming first puts
        // words[0] at index 0, which the Substring relies on.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        string arg = line.Trim().Substring(words[0].Length).Trim();
        GameObject target;
        switch (words[0])
        {
            case "click":
                if ((target = Find(arg)) == null)
                {
                    return "no such object: " + arg + "\n";
                }
                UICamera.Notify(target, "OnPress", true);
                UICamera.Notify(target, "OnPress", false);
                UICamera.Notify(target, "OnClick", null);
                break;
            case "press":
            case "release":
                if ((target = Find(arg)) == null)
                {
                    return "no such object: " + arg + "\n";
                }
                // press and release each send only one half, so an object can be held down across
                // wait commands.
                UICamera.Notify(target, "OnPress", words[0] == "press");
                break;
            case "type":
            case "slide":
                // Only the second word is the target, and the value is everything after it, so
                // "type Input_Name hello world" sets "hello world". With no second word, Find gets
                // an empty string, which matches only an object with an empty name.
                if ((target = Find(words.Length > 1 ? words[1] : "")) == null)
                {
                    return "no such object: " + arg + "\n";
                }
                string value = arg.Substring(words[1].Length).Trim();
                if (words[0] == "type")
                {
                    target.GetComponent<UIInput>().value = value;
                }
                else
                {
                    // float.Parse uses the current culture and throws FormatException on text that
                    // is not a number; Execute lets it pass to its caller.
                    target.GetComponent<UISlider>().value = float.Parse(value);
                }
                break;
            case "key":
                // Key names are parsed ignoring case, so "key escape" gives KeyCode.Escape. The
                // key is held for exactly one frame, then released before the settle time runs.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                Input.SetKey(key, true);
                EngineHost.Frame();
                Input.SetKey(key, false);
                break;
            case "drag":
                // The touch begins at the screen centre, moves by the offset on the next frame,
                // and then all touches are cleared. For "drag 100 -50" on an 800×600 screen, it
                // begins at (400, 300) and moves to (500, 250).
                Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
                Vector2 delta = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                Input.SetTouch(center, Vector2.zero, TouchPhase.Began);
                EngineHost.Frame();
                Input.SetTouch(center + delta, delta, TouchPhase.Moved);
                EngineHost.Frame();
                Input.ClearTouches();
                break;
            case "wait":
                EngineHost.Run(float.Parse(arg));
                return "";
            case "screen":
                return PrintScreen();
            case "quit":
                // Program checks this flag before reading each line, so its loop ends after quit.
                EngineHost.quit = true;
                return "";
            default:
                return "unknown command: " + words[0] + "\n";
        }
        EngineHost.Run(COMMAND_FRAMES_TIME);
        return "";
    }

    /// <summary>
    /// An active object by its name or by the end of its path, e.g. "Panel_Main/Button_Set".
    /// </summary>
    public static GameObject Find(string nameOrPath)
    {
        // Roots are searched in order, each depth first with parents before children, so the first
        // match wins when names repeat.
        foreach (GameObject root in EngineHost.Roots())
        {
            GameObject found = Find(root.transform, nameOrPath);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    static GameObject Find(Transform t, string nameOrPath)
    {
        // activeSelf is only this object's own flag, and returning here keeps the whole subtree of
        // an inactive object out of the search.
        if (!t.gameObject.activeSelf)
        {
            return null;
        }
        string path = PathOf(t);
        // A match is either the full path or a tail that starts after a slash. So "Button_Set"
        // matches ".../Panel_Main/Button_Set", but "Set" does not.
        if (path == nameOrPath || path.EndsWith("/" + nameOrPath))
        {
            return t.gameObject;
        }
        foreach (Transform child in t)
        {
            GameObject found = Find(child, nameOrPath);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The object's path; a second object of the same name under one parent is named "#1", a third "#2".
    /// </summary>
    static string PathOf(Transform t)
    {
        // Earlier siblings with the same name are counted to tell them apart. Children "Item",
        // "Item", "Item" become "Item", "Item#1" and "Item#2". The loop stops at t's own index,
        // and recursion builds the path up to the root.
        string name = t.name;
        if (t.parent != null)
        {
            int same = 0;
            for (int i = 0; t.parent.GetChild(i) != t; i++)
            {
                same += t.parent.GetChild(i).name == t.name ? 1 : 0;
            }
            name = same > 0 ? name + "#" + same : name;
        }
        return t.parent == null ? name : PathOf(t.parent) + "/" + name;
    }

    /// <summary>
    /// Every active widget's path with its text or sprite.
    /// </summary>
    public static string PrintScreen()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject root in EngineHost.Roots())
        {
            AddWidgets(root.transform, text);
        }
        return text.ToString();
    }

    static void AddWidgets(Transform t, StringBuilder text)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        // Each object prints at most one line, from the first case that applies: a label with
        // text, an enabled sprite, a toggle, a slider or a button. Label newlines become spaces,
        // and a slider at 0.5 prints as 0.50.
        UILabel label = t.GetComponent<UILabel>();
        UISprite sprite = t.GetComponent<UISprite>();
        if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
        {
            text.Append(PathOf(t)).Append(": ").Append(label.text.Replace("\n", " ")).Append('\n');
        }
        else if (sprite != null && sprite.enabled)
        {
            text.Append(PathOf(t)).Append(": [").Append(sprite.spriteName).Append(']').Append('\n');
        }
        else if (t.GetComponent<UIToggle>() != null)
        {
            text.Append(PathOf(t)).Append(": (toggle ").Append(t.GetComponent<UIToggle>().value ? "on" : "off").Append(")\n");
        }
        else if (t.GetComponent<UISlider>() != null)
        {
            text.Append(PathOf(t)).Append(": (slider ").Append(t.GetComponent<UISlider>().value.ToString("0.00")).Append(")\n");
        }
        else if (t.GetComponent<UIButton>() != null)
        {
            text.Append(PathOf(t)).Append(": (button)").Append('\n');
        }
        foreach (Transform child in t)
        {
            AddWidgets(child, text);
        }
    }
}
