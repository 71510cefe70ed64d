/*
 * Drives a drink glass through scripted commands and checks pouring, refilling, fruit drops,
 * scoring and sounds. Each test enters the glass with EnterGame, advances it with Play commands
 * such as run, tilt and key, and reads the results from Drink, GameUI, popFruitHanddler, Fruits
 * and GlobalStats. Several tests destroy the Game object first, so that no fruit drops and the
 * glass holds only what the test adds. The GameTest base resets the engine and the fruit pool
 * before each test, so every test starts from the same state.
 */
using System.Collections.Generic;
using System.Linq;
using GlobalStatsLib;
using UniRx;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GlassTests : GameTest
{
    [Fact]
    public void TiltedGlassPoursOutAndAShakeRefillsIt()
    {
        // The fill is checked first: after 1.5 seconds it must have reached between 0.8 and 0.85
        // of relativeSpace.
        var drink = EnterGame(0);
        Play("run 1.5");
        Assert.InRange(drink.relativeSpace, 0.8f, 0.85f);
        // A sideways tilt of 1 0 0 must lay the glass at about 270 degrees, and four seconds on
        // its side empty it.
        Play("tilt 1 0 0", "run 4");
        Assert.InRange(drink.transform.eulerAngles.z, 269, 271);
        Assert.True(drink.isEmpty);
        var shake = GameUI.Instance.shakeText;
        Assert.True(shake.gameObject.activeSelf);
        // Alpha is sampled here so the next check can show that the shake prompt's colour keeps
        // changing while it is visible.
        var alpha = shake.color.a;
        Play("run 0.3");
        Assert.NotEqual(alpha, shake.color.a);
        // One point is expected here, where fruit had dropped into the glass, against three in the
        // next test, where none did.
        Assert.Equal(1, GlobalStats.Scores);
        // A brief strong reading along y, then the upright one, counts as a shake: 0.05 seconds at
        // 0 3 0 is enough, and half a second later the glass is no longer empty and the prompt is
        // hidden.
        Play("tilt 0 3 0", "run 0.05", "tilt 0 -1 0", "run 0.5");
        Assert.False(drink.isEmpty);
        Assert.False(shake.gameObject.activeSelf);
    }

    [Fact]
    public void EmptyingWithoutThingsScoresThreeOnceAndFRefills()
    {
        var drink = EnterGame(0);
        // Without Game no fruit drops, so nothing is in the glass.
        Object.Destroy(Object.FindObjectOfType<Game>().gameObject);
        // Five seconds on its side empty the glass; the two extra seconds before the score check
        // show that the three points are added only once.
        Play("run 1.5", "tilt 1 0 0", "run 5");
        Assert.True(drink.isEmpty);
        Play("run 2");
        Assert.Equal(3, GlobalStats.Scores);
        // The F key alone restarts filling, read through the UniRx value Drink.isFilling.
        Play("key F");
        Assert.True(Drink.isFilling.Value);
    }

    [Fact]
    public void UprightNothingPoursAndHalfTiltedItPoursOnlyDownToTheRim()
    {
        var drink = EnterGame(0);
        Play("run 1.5");
        // The level after 1.5 seconds is treated as full: three more upright seconds must leave it
        // unchanged, so nothing pours while the glass stands.
        var full = drink.relativeSpace;
        Play("run 3");
        Assert.Equal(full, drink.relativeSpace);
        // 0.7071 -0.7071 is the upright vector 0 -1 turned by 45 degrees, so the glass must settle
        // at about 315 degrees, 45 degrees from upright.
        Play("tilt 0.7071 -0.7071 0", "run 5");
        var left = drink.relativeSpace;
        Assert.InRange(drink.transform.eulerAngles.z, 314, 316);
        // Two more seconds at the same angle must not change the level, so pouring stops at the
        // rim; the range then requires a loss of at least 0.1 while some liquid stays.
        Play("run 2");
        Assert.Equal(left, drink.relativeSpace);
        Assert.InRange(left, 0.1f, full - 0.1f);
        Assert.False(drink.isEmpty);
    }

    [Fact]
    public void SevenToTenFruitsOfTheDrinkDropInsideItsBordersWhileItFills()
    {
        // Each drop records the fruit, its position, the time, and whether the splash sound is
        // playing at that moment.
        var drops = new List<(GameObject fruit, Vector3 at, float time, bool splash)>();
        // Subscribed before EnterGame so the first drop is caught; the stream is static on
        // popFruitHanddler, so the using disposes the subscription when the test ends.
        using var subscription = popFruitHanddler.drop.Subscribe(_ =>
        {
            // The dropped fruit is taken as the last entry of ReturnList, so the list must already
            // hold it when drop fires.
            var fruit = GameUI.Instance.ReturnList.Last();
            drops.Add((fruit, fruit.transform.position, Time.time, Sound("coktail_splash").isPlaying));
        });
        var drink = EnterGame(0);
        var (left, right) = (drink.LeftBordToCreate.position, drink.RightBordToCreate.position);
        Play("run 3.5");
        // The count fits the gap check below: 10 drops 0.3 seconds apart span 2.7 of the 3.5
        // seconds run.
        Assert.InRange(drops.Count, 7, 10);
        Assert.All(drops, d =>
        {
            Assert.Contains(d.fruit.tag, new[] { "Lemon", "Mint" });
            // Every drop must lie inside the box between the drink's left and right creation
            // borders, read before running.
            Assert.InRange(d.at.x, left.x, right.x);
            Assert.InRange(d.at.y, left.y, right.y);
            Assert.True(d.splash);
        });
        // Skip(1).Zip(drops) pairs each drop with the one before it, so every gap must be 0.28 to
        // 0.32 seconds.
        Assert.All(drops.Skip(1).Zip(drops), p => Assert.InRange(p.First.time - p.Second.time, 0.28f, 0.32f));
    }

    [Fact]
    public void AFallenFruitAddsItsScoreAndGoesBackToThePool()
    {
        EnterGame(0);
        // With Game gone no fruit drops on its own, so the fruit added below is the only one in
        // play.
        Object.Destroy(Object.FindObjectOfType<Game>().gameObject);
        Play("run 0.1");
        var fruit = Fruits.Get("Lemon");
        // The score check below expects TipeAddingScores.two with 4 to end at 5 points once the
        // fruit has fallen.
        popFruitHanddler.inst.Inst(fruit, TipeAddingScores.two, 4);
        Assert.Contains(fruit, GameUI.Instance.ReturnList);
        Play("run 2");
        // Two seconds let the fruit fall below -6.2, where it must be deactivated and removed from
        // ReturnList.
        Assert.True(fruit.transform.position.y < -6.2f);
        Assert.False(fruit.activeSelf);
        Assert.DoesNotContain(fruit, GameUI.Instance.ReturnList);
        Assert.Equal(5, GlobalStats.Scores);
    }

    [Fact]
    public void NoMoreThanMaxFruitCountAreListedAndAnEmptyGlassSoundsEmpty()
    {
        var drink = EnterGame(0);
        var handler = popFruitHanddler.inst;
        // Five fruits are added below, and only two may stay listed.
        handler.MaxFruitCount = 2;
        // With the glass marked empty, a fruit added with the last argument true must play
        // empty_ice, and one without it coktail_empty.
        drink.isEmpty = true;
        handler.Inst(Fruits.Get("Ice"), TipeAddingScores.none, 0, true);
        Assert.True(Sound("empty_ice").isPlaying);
        handler.Inst(Fruits.Get("Lime"), TipeAddingScores.none, 0);
        Assert.True(Sound("coktail_empty").isPlaying);
        for (int i = 0; i < 3; i++) handler.Inst(Fruits.Get("Lime"), TipeAddingScores.none, 0);
        Assert.Equal(2, GameUI.Instance.ReturnList.Count);
    }

    [Fact]
    public void LeavingTheGlassPutsEveryFruitBack()
    {
        EnterGame(0);
        // One second of filling is enough for at least one Thing to be found.
        Play("run 1");
        Assert.NotEmpty(Object.FindObjectsOfType<Thing>());
        // After Start loads, no Thing may be found.
        Load("Start");
        Assert.Empty(Object.FindObjectsOfType<Thing>());
    }

    [Fact]
    public void SodaBubblesPlayWhileItFillsAndItsLineShowsSodaSprites()
    {
        // Drink 1 is the soda, so Drink.isSoda must be true once it fills.
        var drink = EnterGame(1);
        var bubbles = drink.GetComponentsInChildren<ParticleSystem>()[0];
        var line = drink.GetComponentsInChildren<DrinkLineHandl>()[0];
        line.sodaSpries.AddRange(Enumerable.Repeat(line.sodaSpries[0], 30));
        Play("run 0.6");
        Assert.True(Drink.isSoda);
        Assert.True(bubbles.isPlaying);
        Assert.StartsWith("soda_line_", line.spRender.sprite.name);
        // After 3.5 more seconds the bubbles must have stopped and the line must show a line_
        // sprite instead of soda_line_.
        Play("run 3.5");
        Assert.False(bubbles.isPlaying);
        var sprite = line.spRender.sprite;
        Assert.StartsWith("line_", sprite.name);
        // The plain line still animates: 0.2 seconds later its sprite has changed.
        Play("run 0.2");
        Assert.NotEqual(sprite, line.spRender.sprite);
        // Adding a fruit to the soda starts the bubbles again.
        popFruitHanddler.inst.Inst(Fruits.Get("Lime"), TipeAddingScores.none, 0);
        Assert.True(bubbles.isPlaying);
    }
}
