/*
 * Plays the tap exercises. Falling or appearing items are tapped at their positions, the printed
 * count lines are read, and any card the tap opened is read and closed. Falling finds items by
 * their Rigidbody2D and Highest picks the one with the greatest y. The loops tap until the quest's
 * Elements list is empty or a card repeats, checking the card rules and the pop or sparkle effects
 * along the way.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TapExerciseTests
{
    static GameObject[] Falling => Object.FindObjectsOfType<Rigidbody2D>().Select(b => b.gameObject).ToArray();
    static GameObject Highest => Falling.OrderBy(g => -g.transform.position.y).First();

    // The card that a tap showed, closed again, or null.
    static string Card(Play play)
    {
        // Returns null without clicking when no card is shown; otherwise closes the card and then
        // reads its name.
        if (!Play.Shown("ObjectsView")) return null;
        play.Run("click ObjectsView/Close");
        return Play.CardName;
    }

    [Fact]
    public void ATappedColourJumpsToTheTopUntilItsCardShowsAndItGoes()
    {
        var play = new Play(full: true);
        play.Start("SecondExercise");
        var yellow = Play.Under("Scene", "Yellow").Single();
        // The first two taps count and move the yellow item to y 3 at a whole x from -7 to 4, with
        // no card; the third opens the card and removes the item from Scene.
        for (int i = 1; i <= 2; i++)
        {
            Assert.Contains("Yellow count: " + i, play.Run(Play.Tap(yellow)));
            var x = yellow.transform.position.x;
            Assert.True(yellow.transform.position.y == 3 && x == (int)x && x >= -7 && x <= 4);
            Assert.Null(Card(play));
        }
        Assert.Contains("Yellow count: 3", play.Run(Play.Tap(yellow)));
        Assert.Equal("Yellow", Card(play));
        Assert.Empty(Play.Under("Scene", "Yellow"));
    }

    [Fact]
    public void ATapOnEmptyGroundChangesNoCount()
    {
        var play = new Play(full: true);
        play.Start("SecondExercise");
        // Three taps on empty ground print no count and open no card.
        Assert.DoesNotContain("count", play.Run("tap 0 -3", "tap 0 -3", "tap 0 -3"));
        Assert.Null(Card(play));
    }

    [Fact]
    public void ColoursFallUntilEachHasShownItsCardOnce()
    {
        var play = new Play(testBuild: true);
        play.Start("ThirdExercise");
        // Five items fall within x ±7.5; after 2 s the lowest is destroyed, which Unity's == null
        // detects, and the count is back at five.
        Assert.Equal(5, Falling.Length);
        Assert.All(Falling, g => Assert.InRange(g.transform.position.x, -7.5f, 7.5f));
        var lowest = Falling.OrderBy(g => g.transform.position.y).First();
        play.Run("wait 2");
        Assert.True(lowest == null);
        Assert.Equal(5, Falling.Length);

        var quest = Object.FindObjectOfType<ThirdQuest>();
        var cards = new List<string>();
        // Taps until ThirdQuest has no elements left; each tap prints a count and leaves one Pop
        // clone at the item's x.
        while (quest.Elements.Count > 0)
        {
            var item = Highest;
            var log = play.Run(Play.Tap(item));
            Assert.Contains(item.name + " count:", log);
            Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Pop(Clone)" && r.transform.position.x == item.transform.position.x);
            if (Card(play) is string card)
            {
                // A card appears only with a third count, and that colour leaves Elements.
                Assert.Contains(card + " count: 3", log);
                Assert.DoesNotContain(quest.Elements, e => e.name == card);
                cards.Add(card);
            }
        }
        // Each of the nine colours shows its card exactly once, in any order.
        Assert.Equal(new[] { "Yellow", "Red", "Green", "Brown", "Pink", "Blue", "Black", "White", "Orange" }.OrderBy(c => c), cards.OrderBy(c => c));
        // Five seconds after the quest ends no item falls and no Pop clone is left.
        play.Run("wait 5");
        Assert.Empty(Falling);
        Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Pop(Clone)");
    }

    [Fact]
    public void ALeafColourShowsItsCardAgainAfterAnotherRound()
    {
        var play = new Play(full: true);
        play.Start("SeventhExercise");
        play.Run("wait 5");
        Assert.Equal(5, Falling.Length);

        var cards = new List<string>();
        // Stops at the first card that repeats, so the loop ends once a colour has come round
        // again.
        while (cards.Count == cards.Distinct().Count())
        {
            var log = play.Run(Play.Tap(Highest));
            // Every tap leaves a Sparkle clone, and 2 s after the loop none remains.
            Assert.Contains(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Sparkle(Clone)");
            if (Card(play) is string card)
            {
                Assert.Contains(card + " count: 3", log);
                cards.Add(card);
            }
        }
        play.Run("wait 2");
        Assert.DoesNotContain(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "Sparkle(Clone)");
    }

    [Fact]
    public void FiguresShowOneAtATimeUntilEachHasShownItsCard()
    {
        var play = new Play(full: true);
        play.Start("TenthExercise");
        // The figure is the one sprite whose parent's name starts with Window; SingleOrDefault
        // throws if two show at once.
        GameObject Figure() => Object.FindObjectsOfType<SpriteRenderer>().SingleOrDefault(r => r.transform.parent.name.StartsWith("Window"))?.gameObject;
        var first = Figure();
        play.Run("wait 2");
        // The first figure is gone after 2 s and another has taken its place.
        Assert.True(first == null && Figure() != null);

        var quest = Object.FindObjectOfType<TenthQuest>();
        var cards = new List<string>();
        var log = "";
        while (quest.Elements.Count > 0)
        {
            while (Figure() == null) play.Run("wait 0.1");
            Assert.DoesNotContain(Figure().name, cards);
            log += play.Run(Play.Tap(Figure()));
            Assert.Null(Figure());
            if (Card(play) is string card) cards.Add(card);
        }
        Assert.Equal(new[] { "Bat", "Ghost", "Pumpkin", "Scarecrow", "Skeleton", "Spider", "Witch" }, cards.OrderBy(c => c));
        // The log must show a second Skeleton count and no Topdole at all.
        Assert.Contains("Skeleton count: 2", log);
        Assert.DoesNotContain("Topdole", log);
        // Three seconds after the last card no figure shows.
        play.Run("wait 3");
        Assert.Null(Figure());
    }
}
