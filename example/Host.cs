// The host's input: typed commands stand in for the device (touches, tilt, keys) and for time passing.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Printed after any command word that isn't known, and also after a known one whose argument
    /// is missing or fails to parse.
    /// </summary>
    public const string Usage =
        "commands:\n" +
        "  tap NAME          press, release and click the GUI object of that name\n" +
        "  tilt Y            tilt the device (Input.acceleration.y; negative steers right)\n" +
        "  swipe left|right  swipe across the screen\n" +
        "  key escape|menu   press a key for one frame\n" +
        "  wait SECONDS      let game time pass (50 frames a second)\n" +
        "  screen            print the shown screens and their labels, sliders, checkboxes, signs and buttons\n";

    /// <summary>
    /// Name of the GUI object queued by Tap and taken by DeliverTap during the next Step. A null
    /// value means no tap is waiting.
    /// </summary>
    static string s_PendingTap;
    /// <summary>
    /// The builder that DeliverTap writes into. It is set only while Tap runs.
    /// </summary>
    static StringBuilder s_Output;

    /// <summary>Registers the scenes and loads level 0, as the player starts.</summary>
    public static void Boot()
    {
        Scenes.Register();
        Application.LoadLevel(0);
    }

    /// <summary>Runs commands from input, one a line, until its end or Application.Quit.</summary>
    public static void Run(TextReader input)
    {
        string line;
        // QuitRequested is checked before ReadLine, so once the game quits no further input line
        // is consumed.
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            // Blank and comment-only lines are skipped without an echo. For example, "wait 2  #
            // settle" runs as "wait 2".
            string command = Strip(line);
            if (command.Length == 0) continue;
            Console.WriteLine("> " + command);
            Console.Write(Execute(command));
        }
    }

    static string Strip(string line)
    {
        int hash = line.IndexOf('#');
        return (hash >= 0 ? line.Substring(0, hash) : line).Trim();
    }

    /// <summary>Runs one command and returns what the host prints for it (the game prints its own lines as it runs).</summary>
    public static string Execute(string commandLine)
    {
        // A null command is treated as empty and prints nothing.
        string line = Strip(commandLine ?? "");
        if (line.Length == 0) return "";
        StringBuilder o = new StringBuilder();
        // The line is non-empty after trimming, so words[0] always exists. arg rejoins the rest
        // with single spaces, so "tap A   B" looks for "A B"; arg is null when there is only one
        // word.
        string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : null;
        float number;
        // Only the command word ignores case. Arguments are compared exactly, so "swipe Left"
        // falls through to the unknown-command text.
        switch (words[0].ToLowerInvariant())
        {
            case "tap":
                if (arg == null) break;
                // A tap takes a tenth of a second: delivered in the first frame, then four more pass.
                Tap(arg, o);
                Frames(4);
                return o.ToString();
            case "tilt":
                // InvariantCulture makes "-0.5" parse with a dot whatever the machine's locale.
                if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
                Engine.SetAcceleration(new Vector3(0f, number, 0f));
                Frames(1);
                return "";
            case "swipe":
                if (arg != "left" && arg != "right") break;
                // The press is at the screen centre and the release a quarter width to the side
                // one frame later. With an 800-wide screen, a left swipe goes down at x 400 and up
                // at x 200.
                Vector3 from = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                Engine.MouseDown(from);
                Frames(1);
                Engine.MouseUp(from + new Vector3(arg == "left" ? -Screen.width / 4f : Screen.width / 4f, 0f, 0f));
                Frames(2);
                return "";
            case "key":
                KeyCode key;
                if (arg == "escape") key = KeyCode.Escape;
                else if (arg == "menu") key = KeyCode.Menu;
                else break;
                Engine.PressKey(key);
                Frames(2);
                return "";
            case "wait":
                if (arg == null || !float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
                // Seconds become frames at 50 a second, rounded, with at least one frame. For
                // example, "wait 0.1" runs 5 steps, and "wait 0" or a negative time runs 1.
                Frames(Math.Max(1, (int)Math.Round(number * 50)));
                return "";
            case "screen":
                // One frame runs first so the screen reflects everything queued by earlier
                // commands.
                Frames(1);
                Describe(o);
                return o.ToString();
        }
        return "unknown command: " + line + "\n" + Usage;
    }

    static void Frames(int count)
    {
        // A quit during the batch ends the remaining steps at once.
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.Step();
    }

    // ---- taps, delivered inside a frame by TapInput as NGUI's camera does ----

    static void Tap(string name, StringBuilder o)
    {
        // The tap is only queued here. TapInput.Update calls DeliverTap during the following Step,
        // so the messages arrive inside a frame.
        s_PendingTap = name;
        s_Output = o;
        Frames(1);
        // The name is still pending only if no TapInput ran that frame, as on the Loading level,
        // whose scene has none. DeliverTap clears the name before searching, so a miss is reported
        // once.
        if (s_PendingTap != null) o.AppendLine("tap " + name + ": nothing hit");
        // Both are cleared so a later frame cannot deliver a stale tap or write into a finished
        // builder.
        s_PendingTap = null;
        s_Output = null;
    }

    internal static void DeliverTap()
    {
        // Without a queued tap this returns at once, so TapInput costs nothing on other frames.
        if (s_PendingTap == null) return;
        string name = s_PendingTap;
        s_PendingTap = null;
        GameObject hit = FindButton(name);
        if (hit == null)
        {
            s_Output.AppendLine("tap " + name + ": nothing hit");
            return;
        }
        // The order is press down, release, then click. Objects without the receiver methods
        // ignore the messages.
        hit.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        hit.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        hit.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The active object of that name under the GUI whose BoxCollider is enabled and not of zero size.</summary>
    static GameObject FindButton(string name)
    {
        // The first hittable collider with a matching name wins, in the order
        // GetComponentsInChildren returns. When names repeat, such as Button_Restart under both
        // pause and result screens, a tap reaches only one of them.
        if (Scenes.GUIParent == null) return null;
        foreach (BoxCollider box in Scenes.GUIParent.GetComponentsInChildren<BoxCollider>())
            if (box.gameObject.name == name && Hittable(box)) return box.gameObject;
        return null;
    }

    static bool Hittable(BoxCollider box)
    {
        // A zero extent on any axis makes a collider count as untappable.
        return box.enabled && box.size.x != 0f && box.size.y != 0f && box.size.z != 0f;
    }

    // ---- screen ----

    static void Describe(StringBuilder o)
    {
        Transform gui = Scenes.GUIParent;
        if (gui == null)
        {
            o.AppendLine("no screen");
            return;
        }
        // Active direct children of the GUI parent are the shown screens. They are listed before
        // their widgets.
        for (int i = 0; i < gui.childCount; i++)
            if (gui.GetChild(i).gameObject.activeSelf) o.AppendLine("screen: " + gui.GetChild(i).name);
        for (int i = 0; i < gui.childCount; i++) Walk(gui.GetChild(i), o);
    }

    static void Walk(Transform t, StringBuilder o)
    {
        GameObject go = t.gameObject;
        // The walk stops at an inactive object, so activeSelf on a visited object also implies its
        // ancestors under the GUI are active.
        if (!go.activeSelf) return;
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) o.AppendLine("  label " + go.name + ": " + label.text);
        UISlider slider = go.GetComponent<UISlider>();
        // The value prints with at most two decimals: 0.5 prints "0.5", 1 prints "1" and 0.333
        // prints "0.33".
        if (slider != null) o.AppendLine("  slider " + go.name + ": " + slider.sliderValue.ToString("0.##", CultureInfo.InvariantCulture));
        UICheckbox check = go.GetComponent<UICheckbox>();
        if (check != null) o.AppendLine("  checkbox " + go.name + ": " + (check.isChecked ? "checked" : "unchecked"));
        MeshRenderer sign = go.GetComponent<MeshRenderer>();
        if (sign != null && sign.enabled) o.AppendLine("  sign " + go.name);
        BoxCollider box = go.GetComponent<BoxCollider>();
        // Checkboxes also carry a BoxCollider. They are excluded here so each one is listed once,
        // as a checkbox.
        if (box != null && check == null && Hittable(box)) o.AppendLine("  button " + go.name);
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), o);
    }
}
