// The host's part: the typed commands a player uses, one a line.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Last screen-space pointer position. Press, Move, Release and Tap all share it: Move
    /// interpolates from it and Release reports at it, so a "release" after a "move" happens where
    /// the move ended. Before any command it is (0, 0).
    /// </summary>
    static Vector2 finger;
    /// <summary>
    /// Press sets this and Release clears it. Move forwards drag steps to PointerDriver only while
    /// it is true. Tap never changes it.
    /// </summary>
    static bool fingerDown;

    /// <summary>Runs one command line; returns what it prints (also written to the console).</summary>
    public static string Run(string line)
    {
        // Trimming first keeps leading spaces from producing an empty verb. Blank lines and lines
        // starting with '#' return "" without running or printing anything.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return "";
        }
        // Splits only at the first space. "move 1.5 -2" gives verb "move" and arg "1.5 -2". A verb
        // with nothing after it gets arg "".
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
        string output = "";
        // The string switch is case-sensitive, so "Click" falls to the default case and throws.
        switch (verb)
        {
            case "wait":
                // The argument must parse as a float: "wait" with no number makes float.Parse
                // throw before Engine.Run is reached.
                Engine.Run(Number(arg));
                break;
            case "click":
                // Release uses the position that Press stored in finger, so the press and the
                // release of a click land on the same screen point.
                Press(Find(arg));
                Release();
                break;
            case "press":
                Press(Find(arg));
                break;
            case "move":
                Move(arg);
                break;
            case "release":
                Release();
                break;
            case "hover":
                // Hover leaves finger and Input.mousePosition unchanged; a later move still starts
                // from the last press, move or tap point.
                PointerDriver.Hover(Find(arg));
                Engine.Frame();
                break;
            case "tap":
                Tap(arg);
                break;
            case "key":
                // ignoreCase is true, so "space" and "Space" both resolve. An unknown key name
                // makes Enum.Parse throw.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Engine.Frame();
                break;
            case "show":
                // Only show, tree and scene set output; every other command returns "".
                output = Show(Find(arg));
                break;
            case "tree":
                output = Tree();
                break;
            case "scene":
                output = SceneManager.GetActiveScene().name;
                break;
            default:
                throw new ArgumentException("unknown command: " + verb);
        }
        // Empty results are not printed, so action commands leave the console untouched.
        if (output.Length > 0)
        {
            Console.WriteLine(output);
        }
        return output;
    }

    static float Number(string s)
    {
        // Invariant culture makes "0.5" parse the same on every machine locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string path)
    {
        // Unity's GameObject.Find returns only active objects and accepts a name or a
        // slash-separated hierarchy path. An inactive target therefore throws here rather than
        // returning null to the caller.
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            throw new ArgumentException("no active object " + path);
        }
        return go;
    }

    static Vector2 ScreenOf(GameObject go)
    {
        // WorldToScreenPoint yields a Vector3 whose z is depth; the implicit conversion to Vector2
        // drops it. This needs a camera tagged MainCamera, otherwise Camera.main is null.
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    static void Press(GameObject go)
    {
        // finger is stored before anything is sent, so Move and Release that follow use this exact
        // screen point.
        finger = ScreenOf(go);
        fingerDown = true;
        Input.mousePosition = finger;
        Input.SetMouseButton(0, true);
        PointerDriver.Press(go, finger);
        Engine.Frame();
    }

    static void Move(string arg)
    {
        // Takes two numbers, x and y, in world units (z is 0) and converts them to screen space
        // through the main camera. Fewer than two numbers throws IndexOutOfRangeException.
        string[] parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Vector3 world = new Vector3(Number(parts[0]), Number(parts[1]), 0f);
        Vector2 target = Camera.main.WorldToScreenPoint(world);
        Vector2 start = finger;
        // Ten interpolated steps with one frame each. From (0, 0) to (100, 50), step 1 is (10, 5)
        // and step 10 is exactly (100, 50), since i / steps reaches 1.
        const int steps = 10;
        for (int i = 1; i <= steps; i++)
        {
            finger = Vector2.Lerp(start, target, i / (float)steps);
            Input.mousePosition = finger;
            // Without a prior press, only the mouse position moves, which behaves like a hover
            // path rather than a drag.
            if (fingerDown)
            {
                PointerDriver.MoveTo(finger);
            }
            Engine.Frame();
        }
    }

    static void Release()
    {
        // Release runs even without a preceding press and still sends a button-up at finger.
        fingerDown = false;
        Input.mousePosition = finger;
        Input.SetMouseButton(0, false);
        PointerDriver.Release(finger);
        Engine.Frame();
    }

    static void Tap(string arg)
    {
        string[] parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Tap coordinates are raw screen pixels and are not converted through the camera, unlike
        // move's world units.
        finger = new Vector2(Number(parts[0]), Number(parts[1]));
        Input.mousePosition = finger;
        Input.SetMouseButton(0, true);
        PointerDriver.TapNothing();
        // The button stays down for one frame and comes up on the next, with fingerDown untouched.
        Engine.Frame();
        Input.SetMouseButton(0, false);
        Engine.Frame();
    }

    static string Show(GameObject go)
    {
        Transform t = go.transform;
        StringBuilder sb = new StringBuilder();
        // Positions print with at most two decimals and rotation with one, only the z angle. For
        // example, x 1.234 prints as 1.23 and 2 prints as 2. Invariant culture keeps the decimal
        // point a dot.
        sb.AppendFormat(CultureInfo.InvariantCulture, "{0} active={1} position=({2:0.##}, {3:0.##}, {4:0.##}) scale=({5:0.##}, {6:0.##}) rotation={7:0.#}",
            go.name, go.activeInHierarchy, t.position.x, t.position.y, t.position.z, t.localScale.x, t.localScale.y, t.eulerAngles.z);
        Graphic graphic = go.GetComponent<Graphic>();
        SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // Only one alpha is printed. CanvasGroup wins over a Graphic, which wins over a
        // SpriteRenderer.
        if (group != null)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", group.alpha);
        }
        else if (graphic != null)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", graphic.color.a);
        }
        else if (sr != null)
        {
            sb.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", sr.color.a);
        }
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            sb.Append(" text=\"").Append(text.text).Append('"');
        }
        Image image = go.GetComponent<Image>();
        // When both are present, the SpriteRenderer's sprite is preferred over the Image's.
        Sprite sprite = sr != null ? sr.sprite : image != null ? image.sprite : null;
        if (sprite != null)
        {
            sb.Append(" sprite=").Append(sprite.name);
        }
        return sb.ToString();
    }

    static string Tree()
    {
        StringBuilder sb = new StringBuilder();
        // FindObjectsOfType returns only active objects, so inactive roots and their children are
        // skipped. Roots are listed in the order Unity returns them, not in hierarchy order.
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (root.parent == null)
            {
                Append(sb, root, 0);
            }
        }
        // TrimEnd drops the newline after the last entry.
        return sb.ToString().TrimEnd();
    }

    static void Append(StringBuilder sb, Transform t, int depth)
    {
        // Indents two spaces per depth. The marker checks activeSelf, so an active child under an
        // inactive parent shows no "(inactive)".
        sb.Append(' ', depth * 2).Append(t.name).Append(t.gameObject.activeSelf ? "" : " (inactive)").Append('\n');
        foreach (Transform child in t)
        {
            Append(sb, child, depth + 1);
        }
    }
}
