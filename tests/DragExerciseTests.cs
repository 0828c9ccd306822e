/*
 * Plays the drag exercises through host commands. Items tagged Element under Scene are dragged
 * onto objects tagged Container, and each test reads the printed count lines and the card in
 * ObjectsView. The tests check that the card appears once, on the second drop of a kind, and that
 * only a namesake container counts and then holds its item. They also check that a drop on open
 * ground or a drag from the box counts nothing, and that touch input with two fingers works. Items
 * and Box search below Scene, so they are only valid after Play.Start has loaded the exercise.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DragExerciseTests
{
    /// <summary>
    /// Every Element-tagged object of that name below Scene, in the order Play.Under returns them.
    /// </summary>
    static GameObject[] Items(string name) => Play.Under("Scene", name).Where(g => g.tag == "Element").ToArray();
    /// <summary>
    /// Single throws unless exactly one Container-tagged object of that name is under Scene.
    /// </summary>
    static GameObject Box(string name) => Play.Under("Scene", name).Single(g => g.tag == "Container");
    static string Sprite => Play.Find("ObjectsView/Character").GetComponent<Image>().sprite.name;
    static string Clip => Play.Find("ObjectsView").GetComponent<AudioSource>().clip.name;

    [Fact]
    public void SchoolItemsDroppedInTheBoxScoreAndShowTheirCardOnce()
    {
        var play = new Play(full: true);
        play.Start("FirstExercise");
        var books = Items("Book");
        // The first book scores and starts the exercise's own sound, but one drop does not open
        // the card.
        Assert.Contains("Book count: 1", play.Run(Play.Drag(books[0], Box("Box"))));
        Assert.True(Play.Find("Scene/FirstExercise").GetComponent<AudioSource>().isPlaying);
        Assert.False(Play.Shown("ObjectsView"));

        // The second book opens the card; MenuTests.Card gives name, picture, playing clip,
        // background red 1 and text red 0.
        Assert.Contains("Book count: 2", play.Run(Play.Drag(books[1], Box("Box"))));
        Assert.True(Play.Shown("ObjectsView"));
        Assert.Equal(("Book", "Book", "Book", 1f, 0f), MenuTests.Card());

        play.Run("click ObjectsView/Close");
        // Once the card has been shown and closed, a third book still counts but the card stays
        // closed.
        Assert.Contains("Book count: 3", play.Run(Play.Drag(books[2], Box("Box"))));
        Assert.False(Play.Shown("ObjectsView"));
    }

    [Fact]
    public void PurpleIsAmongTheColoursOfExerciseSix()
    {
        var play = new Play(testBuild: true);
        play.Start("SixthExercise");
        // The test build has no White items here; two Purple drops open a card whose background
        // red is 130/255.
        Assert.Empty(Items("White"));
        play.Run(Play.Drag(Items("Purple")[0], Box("Box")), Play.Drag(Items("Purple")[1], Box("Box")));
        Assert.Equal(("Purple", "Purple", "Purple", 130 / 255f, 1f), MenuTests.Card());
    }

    [Fact]
    public void AnItemCountsOnlyOnItsNamesakeWhereItStaysFixed()
    {
        var play = new Play(full: true);
        play.Start("EighthExercise");
        var apples = Items("Apple");
        var box = Box("Apple").transform.position;
        // A drop half a unit off the box centre still counts, and the apple is then expected
        // exactly at the box position.
        var log = play.Run(Play.Drag(apples[0], box.x + 0.5f, box.y + 0.5f));
        Assert.Contains("Apple count: 1", log);
        Assert.Equal(box, apples[0].transform.position);
        // A counted apple stays fixed: dragging it onto the pear box leaves it on the apple box.
        play.Run(Play.Drag(apples[0], Box("Pear")));
        Assert.Equal(box, apples[0].transform.position);

        // An apple dropped on the pear box prints no count and opens no card.
        Assert.DoesNotContain("count", play.Run(Play.Drag(apples[1], Box("Pear"))));
        Assert.False(Play.Shown("ObjectsView"));
        Assert.Contains("Apple count: 2", play.Run(Play.Drag(apples[2], Box("Apple"))));
        // The second counted apple opens the card, with name, sprite and clip all Apple.
        Assert.Equal(("Apple", "Apple", "Apple"), (Play.CardName, Sprite, Clip));
    }

    [Fact]
    public void ExerciseNineTakesTheCardsPictureAndSoundFromTheItem()
    {
        var play = new Play(full: true);
        play.Start("NinethExercise");
        // The acorn has no SpriteRenderer, yet the card is still expected to show the Acorn
        // picture and play the Acorn clip.
        Assert.Null(Items("Acorn")[0].GetComponent<SpriteRenderer>());
        play.Run(Play.Drag(Items("Acorn")[0], Box("Acorn")), Play.Drag(Items("Acorn")[1], Box("Acorn")));
        Assert.Equal(("Acorn", "Acorn", "Acorn"), (Play.CardName, Sprite, Clip));
    }

    [Fact]
    public void EveryDropInExerciseElevenCountsForItsKind()
    {
        var play = new Play(full: true);
        play.Start("EleventhExercise");
        var log = play.Run(Play.Drag(Items("Topdole")[0], Box("Box")), Play.Drag(Items("Topdole")[1], Box("Box")));
        Assert.Contains("Topdole count: 2", log);
        // Only name and sprite are checked here, not the clip.
        Assert.Equal(("Topdole", "Topdole"), (Play.CardName, Sprite));
    }

    [Fact]
    public void AnItemLeftOnEmptyGroundCountsNothingAndTheBoxStaysPut()
    {
        var play = new Play(full: true);
        play.Start("FirstExercise");
        var book = Items("Book")[0];
        // With no container under (5,-1), the book stays at the drop point and no count is
        // printed.
        Assert.DoesNotContain("count", play.Run(Play.Drag(book, 5, -1)));
        Assert.Equal(new Vector3(5, -1), book.transform.position);
        // A drag that starts on the box at (0,-3.5) must leave the box where it was.
        play.Run("drag 0 -3.5 5 2");
        Assert.Equal(new Vector3(0, -3.5f), Box("Box").transform.position);
    }

    [Fact]
    public void TwoFingersDropTwoItemsOnTheirNamesakesInTheSameFrames()
    {
        var play = new Play(full: true);
        play.Start("EighthExercise");
        GameObject apple = Items("Apple")[0], pear = Items("Pear")[0];
        // Invariant writes the positions with a dot as decimal separator whatever the current
        // culture, so the command text reads the same on any machine.
        var log = play.Run(System.FormattableString.Invariant(
            $"touch {apple.transform.position.x} {apple.transform.position.y} -3 -3.5 {pear.transform.position.x} {pear.transform.position.y} 0 -3.5"));
        Assert.Contains("Apple count: 1", log);
        Assert.Contains("Pear count: 1", log);
        Assert.Equal((Box("Apple").transform.position, Box("Pear").transform.position), (apple.transform.position, pear.transform.position));

        // The finger that pressed last lifts first; the other still drops its item.
        apple = Items("Apple")[1];
        pear = Items("Pear")[1];
        // Each Touch call is one frame of the listed fingers, placed at an object's world
        // position.
        Touch(Finger(0, TouchPhase.Began, apple));
        Touch(Finger(0, TouchPhase.Moved, apple), Finger(1, TouchPhase.Began, pear));
        Touch(Finger(0, TouchPhase.Moved, apple), Finger(1, TouchPhase.Ended, Box("Pear")));
        // Finger 0 only reaches the apple box after finger 1 has ended, and the empty Touch()
        // frame follows with no fingers at all.
        Touch(Finger(0, TouchPhase.Moved, Box("Apple")));
        Touch(Finger(0, TouchPhase.Ended, Box("Apple")));
        Touch();
        // Out holds everything printed since this Play began, so both counts are searched across
        // all these frames together.
        Assert.Contains("Pear count: 2", play.Out.ToString());
        Assert.Contains("Apple count: 2", play.Out.ToString());
    }

    /// <summary>
    /// The object's world position is used as the touch position, the same way Play.Tap and
    /// Play.Drag build their commands.
    /// </summary>
    static Touch Finger(int id, TouchPhase phase, GameObject at) => new Touch { fingerId = id, phase = phase, position = at.transform.position };

    static void Touch(params Touch[] touches)
    {
        Input.SetTouches(touches);
        Engine.Frame();
    }
}
