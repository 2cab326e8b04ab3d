/*
 * Drives the game from typed lines instead of touch input. Start registers the scenes that
 * SceneBuilder builds, loads "first" and runs 30 frames. Command splits a line into a first word
 * and the rest and sends it to a panel, manager, dialog or the engine. Most commands then run 10
 * more frames so the game can respond before the next line. Run stops early once
 * Engine.quitRequested is set. Find and OnScreen print a bracketed note, and the command does
 * nothing, when the target component or visible Canvas button is missing.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part: runs frames at 60 a second of game time and turns typed commands into
/// a player's taps.
/// </summary>
public static class Host
{
    public const float FRAME_SEC = 1 / 60f;
    const int FRAMES_AFTER_COMMAND = 10;
    /// <summary>
    /// Commands passed to ButtonManager.OnButtonInput under their own name; "light" is handled
    /// apart because it calls LightChanger directly.
    /// </summary>
    static readonly string[] buttonNames = { "water", "picture", "pool", "pool_reset", "food", "reset", "name", "watch", "watch_end", "menu", "menu_close",
        "data_transfer_add", "data_transfer_get", "other_apps", "sound", "bgm", "review", "quit" };

    /// <summary>Registers the scenes and starts at "first".</summary>
    public static void Start()
    {
        SceneBuilder.Register();
        Application.LoadLevel("first");
        Run(30);
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Frame(FRAME_SEC);
    }

    public static void Command(string line)
    {
        // A limit of 2 keeps the rest of the line whole: "type big fish" gives the word "type" and
        // the argument "big fish".
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            // A blank line does nothing and runs no frames.
            case "":
                return;
            case "light":
                if (OnScreen("light")) Find<LightChanger>().progressLightType();
                break;
            case "select":
                Find<PlayerSelectPanel>()?.OnButtonClick(int.Parse(arg));
                break;
            case "yes":
            case "no":
                if (!DialogManager.Instance.Answer(words[0] == "yes")) Console.WriteLine("(no dialog button to press)");
                break;
            case "type":
                // A typed backslash-n becomes a newline, which a single console line cannot carry.
                Type(arg.Replace("\\n", "\n"));
                break;
            case "ok":
            case "cancel":
                Click(words[0]);
                break;
            case "tap":
                string[] xy = arg.Split(' ');
                // Coordinates use a dot decimal whatever the locale; a missing second number
                // throws, and Program's loop logs the exception.
                Input.Press(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                // One frame passes with the press held before the tap reaches the player and the
                // press is released.
                Engine.Frame(FRAME_SEC);
                Find<Player>()?.OnUserTap();
                Input.Release();
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "wait":
                // Seconds become frames: "wait 0.5" runs 0.5 / (1/60) = 30 frames, and the 10
                // extra frames are skipped.
                Run((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FRAME_SEC));
                return;
            default:
                if (Array.IndexOf(buttonNames, words[0]) < 0)
                {
                    Console.WriteLine("(unknown command: " + line + ")");
                    return;
                }
                if (OnScreen(words[0])) Find<ButtonManager>().OnButtonInput(words[0]);
                break;
        }
        Run(FRAMES_AFTER_COMMAND);
    }

    /// <summary>The first active T, or null after a plain line saying there is none.</summary>
    static T Find<T>() where T : UnityEngine.Object
    {
        T found = UnityEngine.Object.FindObjectOfType<T>();
        if (!found) Console.WriteLine("(no " + typeof(T).Name + " on screen)");
        return found;
    }

    /// <summary>A hidden button takes no tap: true only while the Canvas shows a button of that name.</summary>
    static bool OnScreen(string buttonName)
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas && canvas.GetComponentsInChildren<UnityEngine.UI.Button>().Any(b => b.name == buttonName)) return true;
        Console.WriteLine("(not on screen: " + buttonName + ")");
        return false;
    }

    static void Type(string text)
    {
        // The name panel is looked up without Find so its absence prints nothing; only a missing
        // code panel is reported.
        var namePanel = UnityEngine.Object.FindObjectOfType<NameInputPanel>();
        if (namePanel)
        {
            namePanel.inputField.text = text;
            namePanel.OnTextChange();
            return;
        }
        var codePanel = Find<DataTransferCodeInputPanel>();
        if (!codePanel) return;
        codePanel.inputField.text = text;
        codePanel.OnTextChange();
    }

    static void Click(string buttonName)
    {
        var namePanel = UnityEngine.Object.FindObjectOfType<NameInputPanel>();
        var codePanel = UnityEngine.Object.FindObjectOfType<DataTransferCodeInputPanel>();
        if (namePanel) namePanel.OnButtonClick(buttonName);
        else if (codePanel) codePanel.OnButtonClick(buttonName);
        else Find<ServerNoticeDialog>()?.OnButtonClick(buttonName);
    }
}
