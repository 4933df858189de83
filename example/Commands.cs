/*
 * Turns one line of text into an action on the engine loop. It splits the line into words, and the
 * guard on each case checks the word count and whether the last word is a number. It then advances
 * frames, sets input, sends a message to a named object, or prints the active object tree through
 * Show. A line that no case accepts is printed back as unknown rather than throwing.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The example's commands, one a line: wait S, key NAME, hold NAME, release NAME, axis NAME VALUE,
/// click OBJECT METHOD [ARG] and show. One frame is 0.02 s.
/// </summary>
public static class Commands
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", w.Skip(1));
        float n = 0;
        // n holds the last word read as a number under the invariant culture, so "0.5" parses the
        // same on every machine; a failed parse leaves n at 0 and number false.
        bool number = w.Length > 1 && float.TryParse(w[^1], NumberStyles.Float, Invariant, out n);
        switch (w.FirstOrDefault())
        {
            case "wait" when number && w.Length == 2:
                // Seconds become whole frames of 0.02 s, so wait 1 runs 50 frames and a wait
                // shorter than half a frame runs none.
                for (int i = 0; i < Math.Round(n / 0.02f); i++) EngineLoop.Frame();
                return;
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key):
                Input.Press(key);
                // The press lasts only this one frame, because Frame clears the keys that are down
                // at its end.
                EngineLoop.Frame();
                return;
            case "hold" when w.Length > 1:
                Input.Hold(rest, true);
                return;
            case "release" when w.Length > 1:
                Input.Hold(rest, false);
                return;
            case "axis" when number && w.Length > 2:
                // The axis name is every word between the command and the number, so "axis Mouse X
                // 0.5" sets "Mouse X" to 0.5.
                Input.SetAxis(string.Join(" ", w[1..^1]), n);
                return;
            case "click" when (w.Length == 3 || (w.Length == 4 && number)) && GameObject.Find(w[1]) != null:
                // With four words the number goes to the method as its one argument; with three, a
                // parameterless method of that name is called.
                GameObject.Find(w[1]).SendMessage(w[2], w.Length == 4 ? n : null);
                return;
            case "show" when w.Length == 1:
                // The roots are copied to a list first, so the walk works on a fixed snapshot of
                // the objects.
                foreach (GameObject root in EngineLoop.Objects.Where(o => o.transform.parent == null).ToList()) Show(root.transform, "");
                return;
        }
        Console.WriteLine("unknown command: " + line);
    }

    /// <summary>An active object with its position and yaw, what it shows, then its children, indented.</summary>
    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return;
        Vector3 p = t.position;
        // Yaw is the y Euler angle, so a bus turned by (0, 90, 0) shows yaw 90.
        string line = string.Format(Invariant, "{0}{1} ({2:0.##}, {3:0.##}, {4:0.##}) yaw {5:0.#}", indent, t.gameObject.name, p.x, p.y, p.z, t.eulerAngles.y);
        if (t.GetComponent<Text>() != null) line += " \"" + t.GetComponent<Text>().text + "\"";
        if (t.gameObject.guiText != null) line += " \"" + t.gameObject.guiText.text + "\"";
        if (t.GetComponent<Image>() != null) line += string.Format(Invariant, " fill {0:0.##}", t.GetComponent<Image>().fillAmount);
        if (t.gameObject.guiTexture != null) line += t.gameObject.guiTexture.enabled && t.gameObject.guiTexture.color.a > 0 ? " shown" : " hidden";
        Console.WriteLine(line);
        // Children print two spaces deeper; an inactive object returns before printing, so its
        // whole subtree is left out.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
