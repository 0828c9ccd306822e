/*
 * Wraps one launch of Host for a test. Each Play points PlayerPrefs at a new temporary file, or at
 * a given one, can mark the game as full, and gathers the host's printed output in Out. Tests send
 * text commands through Run and build tap and drag commands from object positions with
 * culture-invariant numbers. The assembly attribute turns off parallel test runs, because
 * PlayerPrefs.FilePath and the scene are shared by every Play.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static System.FormattableString;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A launch of the example's host on a preferences file of the test's own.</summary>
class Play
{
    public readonly StringWriter Out = new StringWriter();
    public readonly Host Host;
    public readonly string Prefs;

    public Play(bool testBuild = false, bool full = false, string prefs = null)
    {
        // A new GUID per Play keeps each test's preferences apart; passing prefs reuses an earlier
        // Play's file.
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid() + ".txt");
        PlayerPrefs.FilePath = Prefs;
        // isFullVersion is written before the Host is built, so the game starts unlocked.
        if (full) PlayerPrefs.SetInt("isFullVersion", 1);
        Host = new Host(testBuild, Out);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        // Out keeps everything printed, so only the text after start is returned to the caller.
        int start = Out.ToString().Length;
        foreach (var line in lines) Host.Run(line);
        return Out.ToString().Substring(start);
    }

    /// <summary>From the menu into the exercise, its introduction stopped.</summary>
    public void Start(string exercise) =>
        Run("click Choose", "click Buttons/" + exercise, "wait 1", "click NavigateButtons/StopIntroduction", "wait 0.5");

    public static GameObject Find(string path) => GameObject.Find(path);

    public static bool Shown(string path) => Find(path).GetComponent<CanvasGroup>().alpha > 0;

    /// <summary>The objects of that name at any depth below path.</summary>
    public static GameObject[] Under(string path, string name) =>
        Engine.SceneObjects().Where(g => g.name == name && Below(g.transform.parent, Find(path).transform)).ToArray();

    /// <summary>
    /// Walks up the parents; Under passes the object's parent, so the path's own object never
    /// matches itself.
    /// </summary>
    static bool Below(Transform t, Transform root) => t != null && (t == root || Below(t.parent, root));

    public static string Tap(GameObject go) => Invariant($"tap {go.transform.position.x} {go.transform.position.y}");

    public static string Drag(GameObject from, GameObject to) => Drag(from, to.transform.position.x, to.transform.position.y);

    public static string Drag(GameObject from, float x, float y) => Invariant($"drag {from.transform.position.x} {from.transform.position.y} {x} {y}");

    public static string CardName => Find("ObjectsView/Name").GetComponent<TMPro.TextMeshProUGUI>().text;
}
