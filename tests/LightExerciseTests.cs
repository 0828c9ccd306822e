/*
 * Checks the traffic-light and motion exercises by reading the scene over time. The state is read
 * from the light prefab named under Lights, the Color of each LightButtonScript, the positions of
 * cars and the walker, the sun's rotation and the owl's track. Buttons are finished by tapping
 * each one three times with 0.6 second waits, and the card that then opens names the light that
 * was chosen. Several checks sample a position every 0.02 seconds and search the list afterwards,
 * so they look for states reached at some point rather than at exact moments.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class LightExerciseTests
{
    static string[] Lights(string exercise) => Names(exercise + "/Lights");
    /// <summary>
    /// Calls Play.Find once per child plus once for the count, and lists the children in sibling
    /// order.
    /// </summary>
    static string[] Names(string path) => Enumerable.Range(0, Play.Find(path).transform.childCount).Select(i => Play.Find(path).transform.GetChild(i).name).ToArray();
    /// <summary>
    /// Cars are copies of a prefab, found by the "(Clone)" suffix Unity gives instantiated objects.
    /// </summary>
    static GameObject[] Cars(string name) => Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == name + "(Clone)").Select(r => r.gameObject).ToArray();
    /// <summary>
    /// A car counts as waiting when its x is within 0.01 of any of the three listed positions.
    /// </summary>
    static bool Waiting(GameObject car) => new[] { -2.75f, 4.6f, 4.7f }.Any(x => System.Math.Abs(car.transform.position.x - x) < 0.01f);
    static LightButtonScript[] Buttons => Object.FindObjectsOfType<LightButtonScript>();

    // Each button clickCount times, each tap after the jump before it lands.
    static string Finish(Play play) =>
        string.Concat(Buttons.SelectMany(b => Enumerable.Repeat(b, 3)).Select(b => play.Run(Play.Tap(b.gameObject), "wait 0.6")));

    /// <summary>
    /// Returns the shown card's name or null, and clicks Close in either case.
    /// </summary>
    static string Card(Play play)
    {
        var name = Play.Shown("ObjectsView") ? Play.CardName : null;
        play.Run("click ObjectsView/Close");
        return name;
    }

    [Fact]
    public void GreenButtonsLetTheWalkerCrossAndOrangeButtonsBringTheCarsBack()
    {
        var play = new Play(full: true);
        play.Start("FourthExercise");
        // The exercise opens on a red light with one green button prefab under Clickable.
        Assert.Equal(new[] { "RedLight(Clone)" }, Lights("FourthExercise"));
        Assert.Equal(new[] { "GreenLights(Clone)" }, Names("FourthExercise/Clickable"));
        var car = Cars("Car1").Single();
        play.Run("wait 1");
        // While the light is still red, the first car is expected past x = -11 + 5 = -6 after one
        // second.
        Assert.True(car.transform.position.x > -11 + 5);

        var jumping = Buttons[0].transform;
        // 0.2 s after a tap the button is above y 3.5 with label 1; the next 0.4 s lets it land
        // before more taps.
        play.Run(Play.Tap(jumping.gameObject), "wait 0.2");
        Assert.True(jumping.position.y > 3.5f);
        Assert.Equal("1", jumping.GetComponentInChildren<TextMeshPro>().text);
        play.Run("wait 0.4");
        // Finish taps this button three more times as well; the Counter stays at 3, as
        // AFinishedButtonTakesNoMoreTaps shows, so the extra tap changes nothing.
        Finish(play);
        Assert.Equal("Green", Card(play));
        Assert.Equal(new[] { "GreenLight(Clone)" }, Lights("FourthExercise"));
        Assert.All(Buttons, b => Assert.Equal(LightButtonScript.Type.ORANGE, b.Color));

        var walker = Object.FindObjectOfType<FixScript>().transform;
        var path = new List<(float, string)>();
        // 500 samples of 0.02 s cover ten seconds, each with the walker's y rounded to two places
        // and its sprite name.
        for (int i = 0; i < 500; i++)
        {
            play.Run("wait 0.02");
            path.Add(((float)System.Math.Round(walker.position.y, 2), walker.GetComponent<SpriteRenderer>().sprite.name));
        }
        Assert.Contains((-4f, "Walker back"), path);
        // SkipWhile drops the samples from before the walker first reaches y -4, so the
        // front-facing pose at -0.2 must come after the walk down.
        Assert.Contains((-0.2f, "Walker front"), path.SkipWhile(p => p.Item1 > -4));
        Assert.Contains(Cars("Car1").Concat(Cars("Car3")), Waiting);

        Finish(play);
        Assert.Equal("Orange", Card(play));
        // Five seconds after the Orange card the light is red again, the buttons ask for green and
        // the walker is back at y -0.2; four seconds later no car waits.
        play.Run("wait 5");
        Assert.Equal(new[] { "RedLight(Clone)" }, Lights("FourthExercise"));
        Assert.All(Buttons, b => Assert.Equal(LightButtonScript.Type.GREEN, b.Color));
        Assert.Equal(-0.2, walker.position.y, 3);
        play.Run("wait 4");
        Assert.DoesNotContain(Cars("Car1").Concat(Cars("Car3")), Waiting);
    }

    [Fact]
    public void AFinishedButtonTakesNoMoreTaps()
    {
        var play = new Play(full: true);
        play.Start("FourthExercise");
        var button = Buttons[0];
        // Four rounds of tap and wait; after the fourth the counter, label and height must still
        // show the finished values.
        play.Run(Enumerable.Repeat(new[] { Play.Tap(button.gameObject), "wait 0.6" }, 4).SelectMany(c => c).ToArray());
        Assert.Equal((3, "3", 3.5f), (button.Counter, button.GetComponentInChildren<TextMeshPro>().text, button.transform.position.y));
    }

    [Fact]
    public void TheLightGoesRedGreenYellowGreenAndTheCarsWaitOrDrive()
    {
        var play = new Play(full: true);
        play.Start("FifthExercise");
        Assert.Equal(new[] { "GreenLight(Clone)" }, Lights("FifthExercise"));
        Assert.NotEmpty(Cars("Fix1").Concat(Cars("Fix2")));

        // Each row holds the card after finishing, the light 7 s later, the colour the buttons
        // then show, and whether a car waits. The cycle starts on a green light with red buttons.
        var phases = new[]
        {
            ("Red", "RedLight(Clone)", LightButtonScript.Type.GREEN, true), ("Green", "GreenLight(Clone)", LightButtonScript.Type.YELLOW, false),
            ("Yellow", "YellowLight(Clone)", LightButtonScript.Type.GREEN, true), ("Green", "GreenLight(Clone)", LightButtonScript.Type.RED, false),
        };
        Assert.All(Buttons, b => Assert.Equal(LightButtonScript.Type.RED, b.Color));
        foreach (var (card, light, next, carsWait) in phases)
        {
            Finish(play);
            Assert.Equal(card, Card(play));
            play.Run("wait 7");
            Assert.Equal(new[] { light }, Lights("FifthExercise"));
            Assert.All(Buttons, b => Assert.Equal(next, b.Color));
            Assert.Equal(carsWait, Cars("Fix1").Concat(Cars("Fix2")).Any(Waiting));
        }
    }

    [Fact]
    public void TheSunTurnsClockwiseAtItsSpeed()
    {
        var play = new Play(full: true);
        play.Start("SeventhExercise");
        var sun = Play.Find("SeventhExercise/Sun").transform;
        var before = sun.rotation;
        play.Run("wait 1");
        // The expected rotation is a 30 degree turn about negative z applied after the starting
        // one; only z and w are compared, to three places.
        var turn = Quaternion.Euler(new Vector3(0, 0, -30));
        var expected = turn * before;
        Assert.Equal(expected.z, sun.rotation.z, 3);
        Assert.Equal(expected.w, sun.rotation.w, 3);
    }

    [Fact]
    public void TheOwlFliesRoundItsClosedPathEveryFourSeconds()
    {
        var play = new Play(full: true);
        play.Start("TenthExercise");
        var owl = Play.Find("TenthExercise/Owl").transform;
        var track = new List<Vector3>();
        // 400 samples at 0.02 s span eight seconds, two laps of a four-second path.
        for (int i = 0; i < 400; i++)
        {
            play.Run("wait 0.02");
            track.Add(owl.position);
        }
        // The track must pass within 0.1 of its top, right, bottom and left points.
        foreach (var point in new[] { new Vector3(0, 4.5f), new Vector3(6, 3.5f), new Vector3(0, 2.5f), new Vector3(-6, 3.5f) })
            Assert.Contains(track, p => Vector3.Distance(p, point) < 0.1f);
        // Samples i and i+200 are four seconds apart, so each point of the first lap must recur in
        // the second within 0.01.
        Assert.All(Enumerable.Range(0, 200), i => Assert.True(Vector3.Distance(track[i], track[i + 200]) < 0.01f));
    }
}
