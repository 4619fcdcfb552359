/*
 * Drives the game from the console. Start registers the scenes, asks for the main menu and
 * advances one frame. Main then reads one command per line and hands it to Run, which either
 * returns null or returns a reason that is printed as a skipped line. Input commands go to Host as
 * key or mouse events and advance frames through Host.Step. Show reads the live objects into text
 * and does not advance any frames.
 */
using System;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: registers the scenes, loads the main menu, then steps frames on typed commands.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // The quit flag is checked before each read, so once Host reports a quit no further line
        // is read; the loop also ends at end of input.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var error = Run(line);
            if (error != null) Console.WriteLine("skipped '" + line + "': " + error);
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // Advances one frame after the load request and before any command is read.
        Host.Step();
    }

    /// <summary>Runs one command; returns why it could not, or null.</summary>
    public static string Run(string line)
    {
        // Splits at the first space only, so "mouse 3 4" gives ["mouse", "3 4"]. A blank line
        // gives no parts and is ignored without an error.
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return null;
        var arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                // "wait 0" is accepted and steps zero frames; negative or non-numeric counts are
                // refused.
                if (!int.TryParse(arg, out var frames) || frames < 0) return "wait takes a number of frames";
                Host.Step(frames);
                return null;
            case "press":
            case "hold":
            case "release":
                // Matching ignores case, so "press space" works, and mouse buttons are reached
                // through their KeyCode names.
                if (!Enum.TryParse<KeyCode>(arg, true, out var key)) return "no key named '" + arg + "'";
                // Traced: press is down, step, up, step, which takes two frames; hold is down,
                // step; release is up, step.
                if (parts[0] != "release") Down(key);
                if (parts[0] == "press") Host.Step();
                if (parts[0] != "hold") Up(key);
                Host.Step();
                return null;
            case "click":
                var why = Click(arg);
                // A frame is stepped only when the click went through.
                if (why == null) Host.Step();
                return why;
            case "mouse":
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length != 2 || !float.TryParse(xy[0], out var x) || !float.TryParse(xy[1], out var y)) return "mouse takes X Y";
                Host.MoveMouse(x, y);
                Host.Step();
                return null;
            case "show":
                Console.Write(Show());
                return null;
            case "quit":
                Application.Quit();
                return null;
            default:
                // Any unknown word returns this usage text, and Main prints it as a skipped line.
                return "commands: wait N, press KEY, hold KEY, release KEY, click NAME, mouse X Y, show, quit";
        }
    }

    static void Down(KeyCode key)
    {
        // Mouse0..Mouse6 become button indices 0..6, for example Mouse1 gives 1.
        if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) Host.MouseDown(key - KeyCode.Mouse0);
        else Host.KeyDown(key);
    }

    static void Up(KeyCode key)
    {
        if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6) Host.MouseUp(key - KeyCode.Mouse0);
        else Host.KeyUp(key);
    }

    /// <summary>Clicks the active button whose object is named so, or whose label reads so.</summary>
    public static string Click(string name)
    {
        // Object names are tried first across all active buttons; labels are tried only when no
        // name matches. With the label "-" used by both sliders, the first button found wins, so
        // names like MusicDown are unambiguous.
        var btn = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name)
                  ?? UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.GetComponentsInChildren<TMP_Text>().Any(t => t.text == name));
        if (btn == null) return "no active button '" + name + "'";
        if (!btn.interactable) return "button '" + name + "' cannot be pressed";
        // An exception from a listener is logged, but the click still counts as done and a frame
        // is stepped.
        try { btn.onClick?.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
        return null;
    }

    /// <summary>What a screen would show: scenes, pages, texts, the player, the camera, the level and the run.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("scenes: " + string.Join(", ", Host.LoadedScenes));
        foreach (var page in UnityEngine.Object.FindObjectsOfType<UIMainModule>())
        {
            // Keeps only buttons whose nearest UIMainModule is this page, so buttons on nested
            // pages are not listed again under their parent.
            var buttons = page.GetComponentsInChildren<Button>().Where(b => b.GetComponentInParent<UIMainModule>() == page)
                .Select(b => b.name + (b.interactable ? "" : " (disabled)") + Label(b));
            sb.AppendLine("page " + page.name + ": " + string.Join(", ", buttons));
        }
        // Texts under a button are left out because Label already shows them; empty texts are
        // skipped, and newlines become " | " to keep each entry on one line.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.GetComponentInParent<Button>() == null && t.text != ""))
            sb.AppendLine("text " + t.name + ": " + t.text.Replace("\n", " | "));
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            sb.AppendLine("text " + t.name + ": " + t.text.Replace("\n", " | "));
        foreach (var c in UnityEngine.Object.FindObjectsOfType<Cutscene>())
            sb.AppendLine("cutscene " + c.name + ": slide " + c.GetComponent<Animator>().CurrentStateName);
        if (Player._ != null)
        {
            var p = Player._;
            sb.AppendLine($"player: {p.currentState?.GetType().Name} at {p.transform.position} vel {p.CurrentVelocity} grounded {p.ground.IsGrounded} battery {p.dash.activeBattery != null}");
        }
        foreach (var m in UnityEngine.Object.FindObjectsOfType<StateMachine>().Where(m => m is not Player))
            sb.AppendLine($"{m.name}: {m.currentState?.GetType().Name} at {m.transform.position}" + (m is DeathRay r ? $" range {r._currentRange:0.0}" : ""));
        foreach (var p in UnityEngine.Object.FindObjectsOfType<ParallaxMenu>())
            sb.AppendLine("parallax: " + string.Join(", ", p.layers.Select(l => l.localPosition)));
        foreach (var c in UnityEngine.Object.FindObjectsOfType<CursorFollowMenu>())
            sb.AppendLine("eyes: " + c.eyes.localPosition);
        if (Camera.main != null) sb.AppendLine($"camera: {Camera.main.transform.position} size {Camera.main.orthographicSize}");
        if (LevelManager._ != null) sb.AppendLine($"level {LevelManager._.gameObject.scene.name}: toggled {LevelManager._.isToggled}");
        var gm = GameManager._;
        if (gm != null) sb.AppendLine($"run: level {gm.levelId} full run {gm.isCompleteRun} time {gm.runTime:0.00} deaths {gm.deathCount} paused {GameManager.isPaused}");
        return sb.ToString();
    }

    static string Label(Button b)
    {
        // Leaves out texts equal to the button's name, so Btn("Play") adds nothing, while
        // Btn("MusicDown", …, "-") shows as "MusicDown [-]".
        var t = string.Join(" ", b.GetComponentsInChildren<TMP_Text>().Select(x => x.text).Where(s => s != b.name && s != ""));
        return t == "" ? "" : " [" + t + "]";
    }
}
