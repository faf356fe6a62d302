// The host's commands (hold, press, wait, click, select) and the screen printed after each.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Repeat-suppression state shared by every Print call: lastLine is the last line written out,
    /// and repeats counts identical lines swallowed since then.
    /// </summary>
    private static string lastLine;
    private static int repeats;

    // Debug lines as they come; a line repeated frame after frame is shown once, then counted.
    private static void Print(string line)
    {
        // A null line never counts as a repeat, so Print(null) works as a flush: it writes any
        // pending count, then clears lastLine so the next line is shown even if it matches the one
        // before. For example, "hit" sent three times prints "hit", and on the flush "(the line
        // above 2 more times)".
        if (line != null && line == lastLine)
        {
            repeats++;
            return;
        }
        if (repeats > 0)
        {
            Console.WriteLine("  (the line above " + repeats + " more times)");
        }
        lastLine = line;
        repeats = 0;
        if (line != null)
        {
            Console.WriteLine(line);
        }
    }

    public static void Start(string scene)
    {
        Engine.Output = Print;
        Engine.Reset();
        Scenes.Register();
        Engine.Load(scene);
    }

    /// <summary>
    /// Inactive objects are skipped; when several active objects share a name (two "LLave" or
    /// "Boton"), LastOrDefault picks the last one in Engine.Objects.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.LastOrDefault(o => o.activeInHierarchy && o.name == name);

    public static string Run(string line)
    {
        // Empty entries are dropped so doubled spaces don't shift the word indexes. An empty line
        // gives a null first word and falls to the help text.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "hold":
            case "press":
                // "-" stands for no keys, so "hold - 10" only steps 10 frames. Otherwise the keys
                // are comma-separated KeyCode names; an unknown name makes Enum.Parse throw, and a
                // missing word throws on the index.
                KeyCode[] keys = w[1] == "-" ? new KeyCode[0] : w[1].Split(',').Select(Enum.Parse<KeyCode>).ToArray();
                Engine.Hold(keys);
                // press holds for exactly one frame; hold takes its frame count from the third
                // word, as in "hold D,Space 30".
                Engine.Step(w[0] == "press" ? 1 : int.Parse(w[2]));
                // Release comes after Step, so the keys stay down for the whole span of frames.
                Engine.Release(keys);
                break;
            case "wait":
                Engine.Step(int.Parse(w[1]));
                break;
            case "click":
            case "select":
                GameObject go = Find(w[1]);
                if (go == null)
                {
                    return "no active object named " + w[1];
                }
                if (w[0] == "select")
                {
                    // select neither steps a frame nor prints the screen; an empty result becomes
                    // the single line "(draws nothing)".
                    return string.Join("\n", Engine.Select(go).DefaultIfEmpty("(draws nothing)"));
                }
                // The third word is sent as a message name, then one frame is stepped so the
                // handler's effects appear on the returned screen.
                go.SendMessage(w[2]);
                Engine.Step();
                break;
            default:
                return "commands: hold KEYS N, press KEY, wait N, click OBJECT METHOD, select OBJECT, quit";
        }
        return Screen();
    }

    // What a click or a select can reach: UI buttons' handlers and the gizmo line.
    private static readonly Type[] Clickable = { typeof(Boton), typeof(Seleccion_Personaje), typeof(MainMenu), typeof(SelectCharacter), typeof(Stop_Load), typeof(DrawLine) };

    public static string Screen()
    {
        // Flushes any pending repeat count so it is printed before the screen, not after it.
        Print(null);
        StringBuilder s = new StringBuilder("== " + Engine.Scene + ", frame " + Engine.Frame + "\n");
        // An object is listed once per name if it is active and carries a network manager or any
        // Clickable component.
        s.Append("buttons: " + string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponents<MonoBehaviour>()
            .Any(c => c is Mirror.NetworkManager || Clickable.Contains(c.GetType()))).Select(o => o.name).Distinct()) + "\n");
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            // The first match wins, and "Player" as a prefix covers PlayerLorvilor, PlayerIxmelix
            // and PlayerQuararel. Objects matching none of the tags get no kind line but may still
            // get UI lines below.
            string kind = o.tag.StartsWith("Player") ? "player" : o.tag == "Enemy" ? "enemy" : o.GetComponent<Bullet>() != null ? "bullet" : o.tag == "MainCamera" ? "camera" : null;
            if (kind != null)
            {
                SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
                // A tint is shown only when the sprite's colour differs from white.
                string tint = sprite != null && !sprite.color.Equals(Color.white) ? " (color " + sprite.color + ")" : "";
                s.Append(kind + " " + o.name + " at " + (Vector2)o.transform.position + tint + "\n");
            }
            Canvas canvas = o.GetComponentInParent<Canvas>();
            // GetComponentInParent also checks the object itself. Text, bar and image lines need
            // an enabled Canvas, so the canvases that NetLookups disables print none of them.
            if (canvas == null || !canvas.enabled)
            {
                continue;
            }
            if (o.GetComponent<Text>() is Text text && text.enabled)
            {
                s.Append("text " + o.name + ": \"" + text.text + "\" (size " + text.fontSize + ")\n");
            }
            if (o.GetComponent<Slider>() is Slider slider)
            {
                s.Append("bar " + o.name + ": " + slider.value.ToString("0.#") + " of " + slider.maxValue.ToString("0.#") + " (fill " + o.GetComponentInChildren<Image>()?.color + ")\n");
            }
            // A bar's fill is shown on the bar's line.
            if (o.GetComponent<Image>() is Image image && image.enabled && o.transform.parent?.GetComponent<Slider>() == null)
            {
                s.Append("image " + o.name + "\n");
            }
        }
        // TrimEnd drops the final newline so the caller's WriteLine adds no blank line.
        return s.ToString().TrimEnd();
    }
}
