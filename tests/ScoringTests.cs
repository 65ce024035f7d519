/*
 * Checks the score multiplier's timeout, its notches and its lost invoker, and checks the digit
 * layout of MultiColouredNumbers.
 */
using System;

using Xunit;

using UnityEngine;

using Colours = ColourSequence.Colours;

public class ScoringTests : PlayfieldTest
{
    [Fact]
    public void QuickHitsRaiseTheMultiplierUntilItsTimeoutRunsOut()
    {
        Level("world1_level1", 4, new[] { Colours.Green, Colours.Blue });
        Counter lost = Count();
        score.onMultiplierLost = lost.Invoker;
        MultiplierTimeRemaining remaining = Make("notches").AddComponent<MultiplierTimeRemaining>();
        remaining.score = score;
        remaining.notches = new[] { Build("notch"), Build("notch"), Build("notch") };
        CollectPointsAction coin = Make("coin").AddComponent<CollectPointsAction>();
        Play();

        Hit(pegs[0]);
        Host.Frames(30);
        // Thirty frames after one hit, the last of the three notches has turned off.
        Assert.Equal(new[] { true, true, false }, Array.ConvertAll(remaining.notches, n => n.active));
        Host.Frames(50);
        coin.PerformAction();
        Hit(pegs[1]);
        Hit(pegs[2]);
        // The four awards so far, from the first hit, the coin and the two quick hits, total 130.
        Assert.Equal(20 + 10 + 40 + 60, score.Score);
        Host.Frames(55);
        Assert.Equal(3, score.Multiplier);
        Host.Frames(10);
        // Ten more frames run the timeout out and drop the multiplier straight from 3 to 1. The
        // lost invoker still fires only once.
        Assert.Equal(1, score.Multiplier);
        Host.Frames(120);
        Assert.Equal(1, lost.times);
    }

    [Fact]
    public void NumbersSpawnOneDigitPerPlaceSpacedByTheirWidths()
    {
        Level("world1_level1", 1, new[] { Colours.Green });
        MultiColouredNumbers numbers = Numbers(Make("numbers"));
        numbers.spaceBetweenNumbers = 0.5f;
        numbers.maxIndices = 3;
        Play();
        // Reads one value from each digit's bounds, in child order.
        T[] Digits<T>(Converter<NMBounds, T> read) => Array.ConvertAll(numbers.GetComponentsInChildren<NMBounds>(), read);

        numbers.Number = 305;
        Host.Frame();
        Assert.Equal(new[] { "5", "0", "3" }, Digits(d => d.name));
        // Digits run ones first towards the left in unequal steps of 6.5 and 1.5.
        Assert.Equal(new[] { 0f, -6.5f, -8f }, Digits(d => d.transform.position.x));
        numbers.Number = 4096;
        Host.Frame();
        // With three places allowed, 4096 shows as 999.
        Assert.Equal(new[] { "9", "9", "9" }, Digits(d => d.name));
    }
}
