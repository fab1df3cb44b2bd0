/*
 * Turns typed lines into actions on the running scene, and describes the scene as text. Execute
 * splits a line into words and dispatches on the first word. Through Find it looks targets up by
 * name among active scene objects, and it returns a reason before doing anything when a target or
 * argument is missing. After a successful action it advances one frame through Engine.Frame, while
 * wait and show handle their own frames. Show reports the scene, open panels, texts, buttons,
 * pointer areas and the buttons drawn last frame, and in a level the player's health and where
 * each enemy lies relative to the aim.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A player's typed lines, each acted on and followed by at least one frame. A line that can't be
/// acted on says why and changes nothing.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Program prints this at start and Execute appends it to unknown-command replies, so it has to
    /// list the same commands as Execute's cases.
    /// </summary>
    public const string Help = "click NAME | down NAME | up NAME | key NAME | axis NAME VALUE | tap X Y | send OBJECT METHOD [ARG] | wait SECONDS | show | quit";

    /// <summary>The last active object of that name: the newest, as a popup sits over what it opened from.</summary>
    static GameObject Find(string name, Func<GameObject, bool> fits)
    {
        // LastOrDefault returns the last match in Scene's order. Objects that are not active in
        // the hierarchy are skipped, so a button inside a hidden panel can't be hit even if it has
        // the same name. fits narrows by component, e.g. click only considers objects that carry a
        // Button.
        return Scene().LastOrDefault(go => go.name == name && go.activeInHierarchy && fits(go));
    }

    /// <summary>
    /// Every lookup and Show read the scene through this one enumeration, so the "last" in Find
    /// follows the order of Engine.SceneObjects.
    /// </summary>
    static IEnumerable<GameObject> Scene() { return Engine.SceneObjects(); }

    static bool Number(string text, out float value)
    {
        // The invariant culture makes "0.5" parse the same under any machine locale.
        // NumberStyles.Float accepts a sign, a decimal point and an exponent, but not thousands
        // separators.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>Acts on one line and returns what it has to say (empty when the frame says it all).</summary>
    public static string Execute(string line)
    {
        // Splitting on spaces with RemoveEmptyEntries collapses runs of spaces, so "click  Play"
        // still finds "Play". A blank or whitespace-only line yields no words and returns an empty
        // reply without running a frame.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        // rest rejoins the words after the command with single spaces, so object names that
        // contain a space, such as "Main Camera", can be named.
        string rest = string.Join(" ", words.Skip(1));
        float x, y;
        switch (words[0])
        {
            case "click":
                GameObject target = Find(rest, go => go.GetComponent<Button>() != null);
                if (target == null) return "no button '" + rest + "' on screen";
                Button button = target.GetComponent<Button>();
                // A button that is found but not interactable is reported instead of invoked, and
                // no frame runs.
                if (!button.interactable) return "'" + rest + "' can't be clicked now";
                button.onClick.Invoke();
                break;
            case "down":
            case "up":
                // down and up share one lookup of an object with an EventTrigger and differ only
                // in whether its pointerDown or pointerUp event is invoked.
                GameObject area = Find(rest, go => go.GetComponent<EventTrigger>() != null);
                if (area == null) return "no pointer area '" + rest + "' on screen";
                EventTrigger trigger = area.GetComponent<EventTrigger>();
                (words[0] == "down" ? trigger.pointerDown : trigger.pointerUp).Invoke();
                break;
            case "key":
                KeyCode key;
                // The name must match a KeyCode member as written, e.g. "Space". A numeric string
                // also parses, as the enum value with that number.
                if (!Enum.TryParse(rest, out key)) return "unknown key '" + rest + "'";
                Input.PressKey(key);
                break;
            case "axis":
                // The value is the last word and the axis name is every word between, so "axis
                // Mouse X 0.5" sets axis "Mouse X" to 0.5. With exactly three words the name is
                // the single middle word.
                if (words.Length < 3 || !Number(words.Last(), out x)) return "usage: axis NAME VALUE";
                Input.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), x);
                break;
            case "tap":
                // X and Y are taken with y measured from the top, as the immediate-mode GUI
                // measures it. The touch gets Screen.height - y because touch positions count from
                // the bottom: on a 600-pixel-high screen, "tap 100 50" touches at (100, 550).
                if (words.Length != 3 || !Number(words[1], out x) || !Number(words[2], out y)) return "usage: tap X Y";
                GUI.Tap(new Vector2(x, y));
                Input.SetTouch(new Vector2(x, Screen.height - y), TouchPhase.Began);
                break;
            case "send":
                if (words.Length < 3) return "usage: send OBJECT METHOD [ARG]";
                // The object is looked up among all active objects with no component filter. Any
                // words after the method are rejoined into one string argument; otherwise null is
                // passed.
                GameObject receiver = Find(words[1], go => true);
                if (receiver == null) return "no object '" + words[1] + "'";
                receiver.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "wait":
                // Negative or non-numeric durations are refused. wait returns before the single
                // frame step at the end and leaves the time advance to Engine.Run.
                if (words.Length != 2 || !Number(words[1], out x) || x < 0) return "usage: wait SECONDS";
                Engine.Run(x);
                return "";
            case "show":
                // A frame runs first so that the report, including GUI.LastFrame, reflects the
                // latest frame.
                Engine.Frame();
                return Show();
            default:
                return "unknown command '" + words[0] + "'; lines: " + Help;
        }
        // Every action that got this far is followed by exactly one frame, so its effects have
        // happened before the next line is read.
        Engine.Frame();
        return "";
    }

    /// <summary>
    /// The elevation of a direction in degrees, counted positive downward because y is negated: (0,
    /// -1, 1) gives Atan2(1, 1), which is 45.
    /// </summary>
    static float Pitch(Vector3 v) { return Mathf.Atan2(-v.y, new Vector3(v.x, 0, v.z).magnitude) * Mathf.Rad2Deg; }

    /// <summary>The screen as text.</summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + Engine.SceneName + ", time scale " + Time.timeScale + ", game time " + Time.time.ToString("F1") + " s");
        GameObject[] live = Scene().Where(go => go.activeInHierarchy).ToArray();
        // A name counts as open if it ends in "Panel", if its object carries a PopUp, or if it is
        // a direct child of a root object named "Canvas". So top-level canvas children such as
        // "Store" or "TopBar" are listed as well.
        IEnumerable<string> open = live.Where(go => go.name.EndsWith("Panel") || go.GetComponent<PopUp>() != null
            || (go.transform.parent != null && go.transform.parent.parent == null && go.transform.parent.name == "Canvas")).Select(go => go.name);
        s.AppendLine("open: " + string.Join(", ", open));
        foreach (GameObject go in live)
        {
            Text text = go.GetComponent<Text>();
            // Only enabled Text components are listed, and newlines are flattened so that each
            // text stays on one line of the report.
            if (text != null && text.enabled) s.AppendLine("  text " + go.name + ": " + text.text.Replace("\n", " "));
        }
        foreach (GameObject go in live)
        {
            Button button = go.GetComponent<Button>();
            if (button != null) s.AppendLine("  button " + go.name + (button.interactable ? "" : " (can't be clicked)"));
            if (go.GetComponent<EventTrigger>() != null) s.AppendLine("  pointer area " + go.name);
        }
        // Immediate-mode buttons come from the drawing record of the previous frame, with their
        // owner and rectangle.
        foreach (GUI.Drawn d in GUI.LastFrame.Where(d => d.kind == "button"))
            s.AppendLine("  gui button of " + d.owner + " at " + d.rect);
        PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
        MouseLooking_TC aim = UnityEngine.Object.FindObjectOfType<MouseLooking_TC>();
        // Enemy lines need both the player and the aiming component, because the bearings are
        // measured from the aim's upper-body transform.
        if (player != null && aim != null)
        {
            Transform from = aim.RotateUpperBody;
            s.AppendLine("player health " + player.Health + (player.isDead ? " (dead)" : ""));
            foreach (Enemy_AIController enemy in live.Select(go => go.GetComponent<Enemy_AIController>()).Where(e => e != null))
            {
                // The target point is one unit above the enemy's origin, the centre of the
                // collider that Scenes.Body gives each robot, taken relative to the aim origin.
                Vector3 to = enemy.transform.position + Vector3.up - from.position, look = from.forward;
                // Bearing is the signed horizontal angle from the aim's facing to the enemy,
                // wrapped by DeltaAngle into -180..180. Facing +z with the enemy along +x gives
                // DeltaAngle(0, 90), which is +90, to the right.
                float bearing = Mathf.DeltaAngle(Mathf.Atan2(look.x, look.z) * Mathf.Rad2Deg, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
                // A positive difference means the enemy lies below the line of aim, since Pitch
                // counts downward as positive.
                float pitch = Pitch(to) - Pitch(look);
                // The format "+0;-0;+0" rounds to whole degrees and always shows a sign, with zero
                // written as +0.
                s.AppendLine("  enemy " + enemy.name + ": " + to.magnitude.ToString("F1") + " m, bearing " + bearing.ToString("+0;-0;+0") + " deg, pitch " + pitch.ToString("+0;-0;+0")
                    + " deg, health " + enemy.GetComponent<EnemyHealth>().Health);
            }
        }
        // TrimEnd drops the newline left by the last AppendLine.
        return s.ToString().TrimEnd();
    }
}
