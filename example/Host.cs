// The example host: what Unity's player does around the game's code. It loads scene 0, runs
// frames of 0.02 s from typed commands, plays the event system for the on-screen buttons, and
// describes the screen as one line of text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the loaded scene from outside. Start registers the scene builder, loads index 0 and runs
/// one frame. Do turns a command into input state or a GUI call, runs its frames through PlayerLoop
/// and answers with Status. Input.Horizontal and Input.touchCount are set only around the frames
/// that should see them, then put back to zero. Status reads the scene through Scene's static
/// handles and FindObjectsOfType, and mSoundsShown keeps each line to the sounds played since the
/// previous one.
/// </summary>
public class Host
{
    /// <summary>
    /// Names the click command accepts. Each one except ToggleGooglePlay must be a public
    /// parameterless method of GuiManager, because Click looks it up by reflection with no argument
    /// types.
    /// </summary>
    private static readonly string[] Clicks =
    {
        "OnPlayPressed", "OnMutePressed", "StartGame", "ShowHiscore", "ShowAchievements", "SignIn", "ToggleFullScreen",
        "QuitGame", "ContinueGame", "RestartButton", "CloseGooglePlayPanel", "ToggleGooglePlay"
    };

    private int mSoundsShown;

    /// <summary>Loads scene 0 and runs its first frame.</summary>
    public string Start()
    {
        // Registration comes first so that loading index 0 finds Build. A seed command calls Start
        // again, which loads the scene anew.
        Scene.Register();
        SceneManager.LoadScene(0);
        Frames(1);
        return Status();
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++) PlayerLoop.RunFrame();
    }

    /// <summary>Runs one typed command and returns the status line.</summary>
    public string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The last word counts only when there are at least two words and it parses as a number:
        // 'wait 50' gives 50, while 'wait' and 'key Space' give 1.
        int count = words.Length > 1 && int.TryParse(words.Last(), out var n) ? n : 1;
        switch (words[0])
        {
            case "wait":
                Frames(count);
                break;
            case "left":
            case "right":
                Hold(words[0] == "left" ? -1 : 1, words[0] == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow, count);
                break;
            case "jump":
                Input.PressKey(KeyCode.Space);
                Frames(1);
                break;
            case "key":
                if (words.Length < 2 || !Enum.TryParse(words[1], out KeyCode key)) return "unknown key: " + line;
                Input.PressKey(key);
                Frames(1);
                break;
            case "touch" when words.Length > 1 && (words[1] == "left" || words[1] == "right"):
                Touch(words[1] == "left" ? Scene.Gui.LeftButtonPointer : Scene.Gui.RightButtonPointer, count);
                break;
            case "touch" when words.Length > 1 && words[1] == "jump":
                Input.touchCount = 1;
                Scene.Gui.JumpDown();
                Frames(1);
                Input.touchCount = 0;
                break;
            case "click" when words.Length > 1 && Clicks.Contains(words[1]):
                Click(words[1]);
                Frames(1);
                break;
            case "seed" when words.Length > 1 && int.TryParse(words[1], out var seed):
                UnityEngine.Random.InitState(seed); // the tower is built in the scene's first frame
                Start();
                break;
            default:
                return "unknown command: " + line;
        }
        return Status();
    }

    private void Hold(float axis, KeyCode key, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            // The key press is sent on the first frame only, but the axis is set before every
            // frame. Resetting it after the loop keeps later commands from seeing the held axis.
            if (i == 0) Input.PressKey(key);
            Input.Horizontal = axis;
            Frames(1);
        }
        Input.Horizontal = 0;
    }

    private void Touch(PelsaNia.PointerListener button, int frames)
    {
        // Down before the frames and up after them, with one touch counted in between, as a held
        // finger would give.
        button.OnPointerDown(new PointerEventData());
        Input.touchCount = 1;
        Frames(frames);
        button.OnPointerUp(new PointerEventData());
        Input.touchCount = 0;
    }

    /// <summary>What clicking a GUI button calls; a Toggle flips first.</summary>
    private static void Click(string method)
    {
        var gui = Scene.Gui;
        if (method == "ToggleGooglePlay")
        {
            gui.GooglePlayToggle.isOn = !gui.GooglePlayToggle.isOn;
            gui.ToggleGooglePlay(gui.GooglePlayToggle.isOn);
        }
        else typeof(GuiManager).GetMethod(method, Type.EmptyTypes).Invoke(gui, null);
    }

    /// <summary>The screen as text.</summary>
    public string Status()
    {
        var parts = new List<string>();
        var agent = Scene.Agent;
        var pos = agent.transform.position;
        parts.Add(string.Format(CultureInfo.InvariantCulture, "t={0:0.00} runner ({1:0.00}, {2:0.00}){3}", Time.time, pos.x, pos.y, agent.IsDead ? " dead" : ""));
        foreach (var c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            // An enabled Text wins, then an enabled GUIText. A TextMesh's text is taken whether or
            // not it is enabled.
            var text = c is Text t && t.enabled ? t.text : c is GUIText g && g.enabled ? g.text : (c as TextMesh)?.text;
            if (!string.IsNullOrEmpty(text)) parts.Add(c.gameObject.name + ": " + text.Replace("\n", "/"));
        }
        var gui = Scene.Gui;
        var panels = new[] { gui.TitleMenuButtons, gui.InGame, gui.MobileButtons, gui.SpikeWarning, gui.CreditsObject, gui.QuitGameWindow, gui.TapToRestartButton, gui.GooglePlayPanel }
            .Where(p => p.activeInHierarchy).Select(p => p.name);
        parts.Add("panels: " + string.Join(", ", panels));
        // Each flag is null when off, and the whole group is left out when all three are off.
        var flags = new[] { Time.timeScale == 0 ? "paused" : null, AudioListener.volume == 0 ? "muted" : null, Screen.fullScreen ? "full screen" : null };
        if (flags.Any(f => f != null)) parts.Add(string.Join(", ", flags.Where(f => f != null)));
        if (AudioSource.Played.Count > mSoundsShown) parts.Add("sounds: " + string.Join(", ", AudioSource.Played.Skip(mSoundsShown)));
        mSoundsShown = AudioSource.Played.Count;
        var hole = HoleBelow(pos);
        if (hole != null) parts.Add(hole);
        return string.Join(" | ", parts);
    }

    /// <summary>Where the hole is in the next floor below the runner: the first gap between its segments.</summary>
    private static string HoleBelow(Vector3 runner)
    {
        // Ground boxes more than 0.1 below the runner. The highest of them marks the next floor,
        // and only boxes within 0.01 of that height are scanned.
        var below = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>()
            .Where(b => b.gameObject.layer == Scene.GroundLayer && b.transform.position.y < runner.y - 0.1f).ToList();
        if (below.Count == 0) return null;
        float y = below.Max(b => b.transform.position.y);
        float left = Scene.Tower.StartPos.position.x, right = left + Scene.FloorSize;
        foreach (var b in below.Where(b => Math.Abs(b.transform.position.y - y) < 0.01f).OrderBy(b => b.transform.position.x))
        {
            float from = b.transform.position.x - b.size.x / 2;
            // Going left to right, left moves to each segment's right edge until a segment starts
            // past it. Example: a floor from -2.432 with a segment 1.28 wide, then one starting at
            // -0.5, gives left -1.152 and right -0.5. With no gap, right stays at the floor's end.
            if (from > left + 0.01f) { right = from; break; }
            left = Math.Max(left, from + b.size.x);
        }
        return string.Format(CultureInfo.InvariantCulture, "hole below at y {0:0.00}: x {1:0.00}..{2:0.00}", y, left, right);
    }
}
