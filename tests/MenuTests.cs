/*
 * Drives the menu, the unlock panel, the introduction slides, word cards, settings, quitting and
 * the click particle through Play commands, and reads the UI back by path. Play.Shown counts an
 * object as visible when its CanvasGroup alpha is above zero, so every visibility check needs such
 * a group on the named object. Card and Slide pack the visible card or slide into tuples. Other
 * test classes reuse Card, which gives null for the clip when the AudioSource is not playing.
 */
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    static string Info => Play.Find("ConfirmationInfo/Info").GetComponent<TextMeshProUGUI>().text;
    static Transform Buttons => Play.Find("Exercises/Buttons").transform;
    static Transform Words => Play.Find("PronunciationPanel/Content").transform;
    /// <summary>
    /// The label of each exercise button in sibling order, taken from its first Text child.
    /// </summary>
    static string[] Labels => Enumerable.Range(0, Buttons.childCount).Select(i => Buttons.GetChild(i).GetComponentInChildren<Text>().text).ToArray();

    [Fact]
    public void ALockedStartRefusesAWrongOrEmptyNumber()
    {
        var play = new Play();
        // show prints what is on screen; the start button and the number panel's confirm button
        // must be among the printed paths.
        var screen = play.Run("show");
        Assert.Contains("UI/Menu/StartGame/Choose", screen);
        Assert.Contains("ISBNPanel/Back/Confirm", screen);
        // A locked game starts with no exercise buttons and no word buttons.
        Assert.Equal(0, Buttons.childCount + Words.childCount);

        // A wrong number brings up the refusal message; closing it hides the message but leaves
        // the number panel open.
        play.Run("type ISBNPanel/Back/ISBNInput 123", "click ISBNPanel/Back/Confirm");
        Assert.Equal("Numer nieprawidłowy! Wprowadź prawidłowy numer ISBN.", Info);
        play.Run("click ConfirmationInfo/Close");
        Assert.False(Play.Shown("ISBNPanel/ConfirmationInfo"));
        Assert.True(Play.Shown("ISBNPanel"));

        // A type command with no text leaves the input empty; an empty number is refused too, and
        // neither attempt adds buttons or sets isFullVersion.
        play.Run("type ISBNPanel/Back/ISBNInput", "click ISBNPanel/Back/Confirm");
        Assert.True(Play.Shown("ISBNPanel/ConfirmationInfo"));
        Assert.StartsWith("Numer nieprawidłowy!", Info);
        Assert.Equal(0, Buttons.childCount + PlayerPrefs.GetInt("isFullVersion"));
    }

    [Fact]
    public void TheRightNumberUnlocksEveryExerciseAndWordForGood()
    {
        var play = new Play();
        // The test sets the SceneManager's ISBN and then types the same string, so the check runs
        // against this value.
        Object.FindObjectOfType<SceneManager>().ISBN = "978-83-000-0000-1";
        play.Run("type ISBNPanel/Back/ISBNInput 978-83-000-0000-1", "click ISBNPanel/Back/Confirm");

        Assert.Equal("Numer prawidłowy! Korzystasz teraz z pełnej wersji gry.", Info);
        // Unlocking builds eleven buttons labelled 1 to 11, the eleventh showing Screenshot 11,
        // and one word button for each WordsFull entry.
        Assert.Equal(Enumerable.Range(1, 11).Select(i => "Ćwiczenie " + i), Labels);
        Assert.Equal("Screenshot 11", Buttons.GetChild(10).Find("ExerciseImage").GetComponent<Image>().sprite.name);
        Assert.Equal(Object.FindObjectOfType<ExerciseUIController>().WordsFull.Count, Words.childCount);
        play.Run("click ConfirmationInfo/Close");
        Assert.False(Play.Shown("ISBNPanel"));

        // A new Play on the same preferences file starts without the number panel and with eleven
        // buttons, so the unlock was saved to the file.
        new Play(prefs: play.Prefs);
        Assert.False(Play.Shown("ISBNPanel"));
        Assert.Equal(11, Labels.Length);
    }

    [Fact]
    public void TheTestBuildHasExercisesThreeAndSixAndTheTestWords()
    {
        // The test build starts unlocked, with exercises 3 and 6 only and the WordsTest words in
        // their list order.
        new Play(testBuild: true);
        Assert.False(Play.Shown("ISBNPanel"));
        Assert.Equal(new[] { "Ćwiczenie 3", "Ćwiczenie 6" }, Labels);
        var testWords = Object.FindObjectOfType<ExerciseUIController>().WordsTest.Select(w => w.name + "(Clone)");
        Assert.Equal(testWords, Enumerable.Range(0, Words.childCount).Select(i => Words.GetChild(i).name));
    }

    [Fact]
    public void AnExerciseButtonFadesOutTheMenuAndPutsItsExerciseAloneUnderScene()
    {
        var play = new Play(full: true);
        play.Run("click Choose");
        Assert.True(Play.Shown("Menu/SelectExercise"));
        Assert.False(Play.Shown("Menu/StartGame"));

        // At 0.3 s the fade image is over half opaque and the menu still shows; by 0.6 s the menu
        // is hidden and the exercise is the first child of Scene.
        play.Run("click Buttons/FirstExercise", "wait 0.3");
        Assert.True(Play.Find("FadeInOut").GetComponent<Image>().color.a > 0.5f);
        Assert.True(Play.Shown("UI"));
        play.Run("wait 0.3");
        Assert.False(Play.Shown("UI"));
        Assert.Equal("FirstExercise", Play.Find("Scene").transform.GetChild(0).name);

        // Visits all eleven buttons by name and returns to the menu between them; after each load
        // Scene must hold that exercise alone.
        foreach (var exercise in Enumerable.Range(0, 11).Select(i => Buttons.GetChild(i).name))
        {
            // The introduction is stopped before going back, and the 1.5 s wait lets the fade fall
            // below alpha 0.1.
            play.Run("click NavigateButtons/StopIntroduction", "click NavigateButtons/BackToMenu", "wait 1.5");
            Assert.True(Play.Shown("UI") && Play.Shown("Menu/SelectExercise") && !Play.Shown("NavigateButtons/BackToMenu"));
            Assert.True(Play.Find("FadeInOut").GetComponent<Image>().color.a < 0.1f);
            play.Run("click Buttons/" + exercise, "wait 1");
            var scene = Play.Find("Scene").transform;
            Assert.Equal(new[] { exercise }, Enumerable.Range(0, scene.childCount).Select(i => scene.GetChild(i).name));
            Assert.True(Play.Shown("IntroductionPanel"));
        }
        // Nothing printed during the whole walk may contain an exception.
        Assert.DoesNotContain("Exception", play.Out.ToString());
    }

    [Fact]
    public void TheIntroductionShowsItsSlidesAndClosesPastTheLast()
    {
        var play = new Play(full: true);
        play.Run("click Choose", "click Buttons/FirstExercise", "wait 0.6");
        Assert.True(Play.Shown("IntroductionPanel") && Play.Shown("NavigateButtons/StopIntroduction"));
        // After 2.6 s the first slide shows with its clip playing and the fade cleared.
        play.Run("wait 2.6");
        Assert.Equal(("Książka", "Book", "Book", "Book"), Slide());
        Assert.True(Play.Find("FadeInOut").GetComponent<Image>().color.a < 0.1f);

        play.Run("click UpperPanel/RightBtn", "wait 2.2");
        Assert.Equal(("Linijka", "Ruler", "Ruler", "Ruler"), Slide());
        // Left from Ruler returns to Book, and left from the first slide wraps to Pencil, which is
        // the last slide because Right from it closes the introduction below.
        play.Run("click UpperPanel/LeftBtn", "wait 3.1", "click UpperPanel/LeftBtn", "wait 3.1");
        Assert.Equal(("Ołówek", "Pencil", "Pencil", "Pencil"), Slide());

        // A second later the clip has stopped; DownBtn plays it again.
        play.Run("wait 1");
        Assert.Null(Slide().Item4);
        play.Run("click DownPanel/DownBtn");
        Assert.Equal("Pencil", Slide().Item4);

        // Right on the last slide hides the introduction and its stop button and shows BackToMenu.
        play.Run("click UpperPanel/RightBtn");
        Assert.False(Play.Shown("IntroductionPanel") || Play.Shown("NavigateButtons/StopIntroduction"));
        Assert.True(Play.Shown("NavigateButtons/BackToMenu"));
    }

    // Polish and English text, picture, and the clip that plays.
    static (string, string, string, string) Slide()
    {
        var audio = Play.Find("IntroductionPanel").GetComponent<AudioSource>();
        return (Play.Find("Container/PLTxt").GetComponent<TextMeshProUGUI>().text, Play.Find("Container/EngTxt").GetComponent<TextMeshProUGUI>().text,
            Play.Find("Container/ItemImg").GetComponent<Image>().sprite.name, audio.isPlaying ? audio.clip.name : null);
    }

    [Fact]
    public void TheSettingsButtonSlidesItsPanelAndTheSpeedsSetTheFallOfNewItems()
    {
        var play = new Play(testBuild: true);
        play.Start("ThirdExercise");
        var animator = Play.Find("GameSettings").GetComponent<Animator>();
        play.Run("click GameSettings/Settings");
        // Each click on Settings switches the panel animation between the right and left slide
        // states.
        Assert.Equal("ButtonsRightSlide", animator.state);
        play.Run("wait 2", "click GameSettings/Settings");
        Assert.Equal("ButtonsLeftSlide", animator.state);

        // The Low speed must fall less than half as far as High in one second.
        Assert.True(Fall(play, "Low") < 0.5f * Fall(play, "High"));
    }

    // How far an item made after the speed button falls in a second.
    static float Fall(Play play, string speed)
    {
        // Picks a speed, then taps the highest falling body; the highest body after the tap is
        // taken as the new item and measured.
        play.Run("click SettingsButtons/" + speed);
        var items = Object.FindObjectsOfType<Rigidbody2D>();
        play.Run(Play.Tap(items.OrderBy(b => -b.transform.position.y).First().gameObject));
        var fresh = Object.FindObjectsOfType<Rigidbody2D>().OrderBy(b => -b.transform.position.y).First().transform;
        float top = fresh.position.y;
        play.Run("wait 1");
        return top - fresh.position.y;
    }

    [Fact]
    public void AWordButtonShowsItsCardUntilAnArrowOrCloseHidesIt()
    {
        var play = new Play(testBuild: true);
        play.Run("click Words");
        Assert.True(Play.Shown("PronunciationPanel"));
        // Each pass opens the Red card and closes it a different way: left arrow, right arrow or
        // Close.
        foreach (var close in new[] { "UpperPanel/LeftBtn", "UpperPanel/RightBtn", "ObjectsView/Close" })
        {
            play.Run("click Content/Red(Clone)");
            Assert.True(Play.Shown("ObjectsView"));
            // On opening, the card's clip plays, its background red is 220/255 and its text red is
            // 1.
            Assert.Equal(("Red", "Red", "Red", 220 / 255f, 1f), Card());
            // After 1.5 s the clip is over; DownBtn replays it, and closing the card stops it.
            play.Run("wait 1.5");
            Assert.Null(Card().Item3);
            play.Run("click DownPanel/DownBtn");
            Assert.Equal("Red", Card().Item3);
            play.Run("click " + close);
            Assert.False(Play.Shown("ObjectsView"));
            Assert.Null(Card().Item3);
        }
    }

    // The card's name, picture, playing clip, background red and text red.
    public static (string, string, string, float, float) Card()
    {
        var audio = Play.Find("ObjectsView").GetComponent<AudioSource>();
        return (Play.CardName, Play.Find("ObjectsView/Character").GetComponent<Image>().sprite.name, audio.isPlaying ? audio.clip.name : null,
            Play.Find("ObjectsView/DetailsBackground").GetComponent<Image>().color.r, Play.Find("ObjectsView/Name").GetComponent<TextMeshProUGUI>().color.r);
    }

    [Fact]
    public void EscapeAsksBeforeTheGameQuits()
    {
        var play = new Play();
        // Escape opens the quit panel and Cancel closes it; a second Escape followed by Quit sets
        // Host.Quit.
        play.Run("key Escape");
        Assert.True(Play.Shown("QuitPanel"));
        play.Run("click QuitPanel/Cancel");
        Assert.False(Play.Shown("QuitPanel"));
        play.Run("key Escape", "click QuitPanel/Quit");
        Assert.True(play.Host.Quit);
    }

    [Fact]
    public void EachTapOrReleasePutsTheClickParticleUnderCanvasForHalfASecond()
    {
        var play = new Play();
        // A tap at (3,2) and a touch ending at (3,2) each leave one ClickParticle clone under
        // Canvas at the release point, gone after 0.5 s.
        foreach (var input in new[] { "tap 3 2", "touch 1 1 3 2" })
        {
            play.Run(input);
            var particle = Assert.Single(Play.Under("Canvas", "ClickParticle(Clone)"));
            Assert.Equal((3f, 2f), (particle.transform.position.x, particle.transform.position.y));
            play.Run("wait 0.5");
            Assert.Empty(Play.Under("Canvas", "ClickParticle(Clone)"));
        }
    }
}
