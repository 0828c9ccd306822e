/*
 * Drives the scene from text commands. The constructor seeds randomness, routes every log message
 * to the output, loads the scene from GameScene and runs one frame before any command. Run parses
 * one command line and turns input commands into values set through Input, each followed by one or
 * more Engine frames. Quit becomes true when the application reports quitting, which cuts a wait
 * short and lets the caller's loop end. Show reads the live objects and prints the visible canvas,
 * the objects under Scene, playing audio and animator states.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: loads the game's scene, turns typed commands into input and frames, and
/// prints Debug.Log lines as they come and the screen on `show`.
/// </summary>
public class Host
{
    /// <summary>
    /// The number of in-between frames for drag and touch: the path is cut into ten steps after the
    /// press frame.
    /// </summary>
    const int MoveFrames = 10;
    readonly TextWriter output;
    public bool Quit { get; private set; }

    public Host(bool testBuild, TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        // A fixed seed makes random choices repeat from run to run of the same commands.
        UnityEngine.Random.InitState(1);
        Application.logMessageReceived += (message, stackTrace, type) =>
            output.WriteLine(type == LogType.Log ? message : type + ": " + message);
        Application.quitting += () => Quit = true;
        Engine.Load(GameScene.Build(testBuild));
        Engine.Frame();
    }

    public void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // rest is the text after the command word, with its inner spaces kept, for click paths and
        // typed text.
        var rest = line.Trim().Substring(words[0].Length).Trim();
        // Every argument becomes a number, or NaN when it does not parse, so the when clauses
        // below reject non-numeric arguments; float.Equals counts NaN as equal to NaN, which lets
        // Contains find it.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : float.NaN).ToArray();
        // A command whose arguments fail its when clause falls through to default and is reported
        // as unknown, such as tap with one number.
        switch (words[0])
        {
            case "click": Click(rest); break;
            case "type" when words.Length >= 2:
                var field = GameObject.Find(words[1])?.GetComponent<TMP_InputField>();
                if (field == null) output.WriteLine("not found: " + words[1]);
                else field.text = rest.Substring(words[1].Length).Trim();
                break;
            case "tap" when numbers.Length == 2 && !numbers.Contains(float.NaN):
                // A tap is a press frame and a release frame at one point.
                Mouse(numbers[0], numbers[1], true);
                Mouse(numbers[0], numbers[1], false);
                break;
            case "drag" when numbers.Length == 4 && !numbers.Contains(float.NaN):
                // A press frame at the start, ten held frames moving to the end and a release
                // there make twelve frames in all; drag 0 0 10 0 is held at x = 1, 2, and so on up
                // to 10.
                Mouse(numbers[0], numbers[1], true);
                for (int i = 1; i <= MoveFrames; i++)
                    Mouse(Lerp(numbers[0], numbers[2], i), Lerp(numbers[1], numbers[3], i), true);
                Mouse(numbers[2], numbers[3], false);
                break;
            // Four numbers move one finger and eight move two; Ended is sent at the end points.
            case "touch" when (numbers.Length == 4 || numbers.Length == 8) && !numbers.Contains(float.NaN):
                Touches(numbers, TouchPhase.Began, 0);
                for (int i = 1; i <= MoveFrames; i++) Touches(numbers, TouchPhase.Moved, i);
                Touches(numbers, TouchPhase.Ended, MoveFrames);
                break;
            // Enum.TryParse is case-sensitive here, so key names must match KeyCode members
            // exactly.
            case "key" when words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out var key):
                Input.SetKey(key);
                Engine.Frame();
                break;
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                // Seconds become a rounded frame count: were DeltaTime 0.02, wait 1 would run 50
                // frames. Quit is checked before each frame.
                for (int i = (int)Math.Round(numbers[0] / Engine.DeltaTime); i > 0 && !Quit; i--) Engine.Frame();
                break;
            case "show": Show(); break;
            default: output.WriteLine("unknown command: " + line.Trim()); break;
        }
    }

    /// <summary>
    /// Step 0 gives from and step MoveFrames gives to; from 0 to 10, step 3 gives 3.
    /// </summary>
    static float Lerp(float from, float to, int step) => from + (to - from) * step / MoveFrames;

    static void Mouse(float x, float y, bool held)
    {
        Input.SetMouse(new Vector3(x, y), held);
        Engine.Frame();
    }

    // One finger a path: X1 Y1 X2 Y2, a second finger's path after it.
    static void Touches(float[] n, TouchPhase phase, int step)
    {
        // Finger f reads n[4f] to n[4f+3], so n.Length / 4 gives one or two fingers.
        Input.SetTouches(Enumerable.Range(0, n.Length / 4).Select(f => new Touch
        {
            fingerId = f, phase = phase, position = new Vector2(Lerp(n[4 * f], n[4 * f + 2], step), Lerp(n[4 * f + 1], n[4 * f + 3], step)),
        }).ToArray());
        Engine.Frame();
    }

    // Refused when the button or a CanvasGroup above it is not interactable.
    void Click(string path)
    {
        var go = GameObject.Find(path);
        var button = go?.GetComponent<Button>();
        if (button == null)
        {
            output.WriteLine("not found: " + path);
            return;
        }
        // Any non-interactable CanvasGroup on the button or on an ancestor refuses the click, even
        // when a nearer group is interactable.
        for (var t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.interactable)
            {
                output.WriteLine("refused: " + path);
                return;
            }
        }
        // A throwing listener is reported through Debug.LogException, which the log handler
        // prints, and the frame still runs.
        try { button.onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); }
        Engine.Frame();
    }

    void Show()
    {
        // The menu list comes from the first Text under each child of Exercises/Buttons.
        var exercises = GameObject.Find("Exercises/Buttons").transform;
        output.WriteLine("exercises in the menu: " + string.Join(", ", Enumerable.Range(0, exercises.childCount)
            .Select(i => exercises.GetChild(i).GetComponentInChildren<Text>().text)));
        output.WriteLine("-- screen --");
        // Only objects whose path starts with Canvas/ are printed, trimmed of that seven-character
        // prefix, and only when at least one listed component has something to show.
        foreach (var go in Engine.SceneObjects().Where(Visible))
        {
            var parts = new[]
            {
                go.GetComponent<Button>() != null ? "button" : null,
                go.GetComponent<Text>()?.text is string text ? Quote(text) : null,
                go.GetComponent<TMP_Text>() is TMP_Text tmp && !string.IsNullOrEmpty(tmp.text) ? Quote(tmp.text) + " " + tmp.color : null,
                go.GetComponent<TMP_InputField>() is TMP_InputField input ? "input " + Quote(input.text) : null,
                go.GetComponent<Image>() is Image image ? "image " + (image.sprite?.name ?? "-") + " " + image.color : null,
            }.Where(p => p != null).ToList();
            if (parts.Count > 0 && Path(go).StartsWith("Canvas/")) output.WriteLine(Path(go).Substring(7) + ": " + string.Join(", ", parts));
        }
        output.WriteLine("-- scene --");
        // Objects under Scene print their world position, with a sprite from a SpriteRenderer, or
        // else from a SpriteScript.
        foreach (var go in Engine.SceneObjects().Where(g => Path(g).StartsWith("Scene/")))
        {
            var sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? go.GetComponent<SpriteScript>()?.Sprite;
            var label = go.GetComponent<TextMeshPro>()?.text;
            output.WriteLine(Path(go).Substring(6) + " " + go.transform.position + (sprite != null ? " " + sprite.name : "") + (label != null ? " " + Quote(label) : ""));
        }
        foreach (var audio in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
            output.WriteLine("playing: " + audio.clip.name + " (" + Path(audio.gameObject) + ")");
        foreach (var animator in UnityEngine.Object.FindObjectsOfType<Animator>().Where(a => a.state != null))
            output.WriteLine("animator " + Path(animator.gameObject) + ": " + animator.state);
    }

    static string Quote(string s) => "\"" + s + "\"";

    static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>
    /// An object counts as hidden when any CanvasGroup on it or above it has alpha 0 or less,
    /// whatever nearer groups hold.
    /// </summary>
    static bool Visible(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group && group.alpha <= 0) return false;
        return true;
    }
}
