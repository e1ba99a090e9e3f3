/*
 * Checks the game through xUnit facts, each on a fresh Game whose constructor resets the engine,
 * so frames and live objects never carry over. The controllers' static fields do carry over, and
 * the test constructor turns spawning off before building the game. Each runs one command at a
 * time and reads a value rounded to two places after it. Orb copies the blob's orb template into
 * the scene, and Catch sends a collision straight to the catcher, skipping Frame's overlap test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    readonly Game game;

    public GameTests()
    {
        BlobController.spawnon = false;
        game = new Game();
    }

    void Run(params string[] commands) { foreach (var command in commands) game.Command(command); }
    float[] Each(Func<float> read, params string[] commands) => commands.Select(c => { Run(c); return MathF.Round(read(), 2); }).ToArray();
    GameObject Orb(float x, float y) => MonoBehaviour.Instantiate(game.blob.GetComponent<BlobController>().orb, new Vector3(x, y), Quaternion.identity);
    Text Score => game.score.GetComponent<Text>();
    Transform Catcher => game.catcher.transform;
    void Catch(GameObject hit) => game.catcher.GetComponent<CatcherController>().SendMessage("OnCollisionEnter", new Collision { gameObject = hit });

    [Fact]
    public void SpaceStartsARoundInWhichTheBlobSpawnsEvery1_3SecondsAfter2()
    {
        Run("wait 101");
        Assert.Empty(game.Orbs());
        CatcherController.width = 2;
        Run("space");
        Assert.Equal((false, false, 4f), (game.controlui.activeSelf, game.resultui.activeSelf, Catcher.localScale.y));
        // Counted after each command: the first orb comes 64 frames after the space frame and the
        // next 65 frames later, that is 1.28 s and 1.3 s.
        Assert.Equal(new[] { 0f, 1, 1, 2 }, Each(() => game.Orbs().Length, "wait 63", "", "wait 64", ""));
        Catch(Orb(0, 0));
        Assert.Equal(new[] { 3f }, Each(() => game.Orbs().Length + 29 - int.Parse(Score.text), "wait 130"));
    }

    [Fact]
    public void BlobPulsesUpPastThreePlusGrowthThenDownToOne()
    {
        Run("");
        BlobController.sizeincrease = .5f;
        var scales = Each(() => game.blob.transform.localScale.x, Enumerable.Repeat("", 60).ToArray());
        var steps = scales.Zip(scales.Skip(1), (a, b) => (int)MathF.Round((b - a) * 100));
        // Steps in hundredths: 15 frames up by 0.15, then 43 down by 0.06, then up again.
        Assert.Equal(Enumerable.Repeat(15, 15).Concat(Enumerable.Repeat(-6, 43)).Append(15), steps);
    }

    [Fact]
    public void OrbPulsesFliesOutAndAMissShortensTheCatcherOnce()
    {
        Run("mouse 400 100");
        // Just above the origin, the orb flies up, away from the catcher at the bottom edge, so it
        // misses.
        var orb = Orb(0, .01f);
        var scales = Each(() => orb.transform.localScale.x, Enumerable.Repeat("", 99).ToArray());
        Assert.Equal((.96f, 1.52f), (scales.Min(), scales.Max()));
        Run("wait 3");
        Assert.Equal(3.5f, CatcherController.width);
        Run("wait 395");
        Assert.Equal(3.5f, CatcherController.width);
        Assert.Contains(orb, game.Orbs());
        // The orb still exists 497 frames after it was made but is gone by 502, about 10 s.
        Run("wait 5");
        Assert.Empty(game.Orbs());
    }

    [Fact]
    public void KeysPutTheCatcherOnItsEdge()
    {
        Assert.Equal(new[] { -9f, 9 }, Each(() => Catcher.position.x, "a", "d"));
        Assert.Equal(new[] { 9f, -9 }, Each(() => Catcher.position.y, "w", "s"));
    }

    [Fact]
    public void CatcherFollowsTheCursorAlongItsEdgeWithinBounds()
    {
        // Depth 20 fits these values: pixel 600 maps to 0.5 × 20 × tan 30° ≈ 5.77, and the screen
        // edge at 11.55 is held to 6.8.
        Assert.Equal(new[] { 5.77f, 6.8f, -6.8f }, Each(() => Catcher.position.x, "mouse 600 100", "mouse 800 100", "mouse 0 700"));
        Run("a");
        Assert.Equal(new[] { 5.77f, -5.77f, 6.8f }, Each(() => Catcher.position.y, "mouse 100 600", "mouse 700 200", "mouse 0 800"));
    }

    [Fact]
    public void CaughtOrbCountsDownAndGrowsThePulse()
    {
        Run("mouse 400 100");
        // Just below the origin, it flies down into the catcher.
        var orb = Orb(0, -.01f);
        Run("wait 100");
        Assert.DoesNotContain(orb, game.Orbs());
        Assert.Equal(("29", .4f), (Score.text, BlobController.sizeincrease));
        // A hit by something that is not an orb must leave the count and the growth unchanged.
        Catch(game.blob);
        Assert.Equal(("29", .4f), (Score.text, BlobController.sizeincrease));
    }

    [Fact]
    public void RoundEndsAtCountZeroAndAtLengthZero()
    {
        Run("mouse 400 100", "space");
        Score.text = "1";
        Orb(0, -.01f);
        Run("wait 100");
        AssertRoundOver("You defeated the Nemesis! Congratulations!");
        game.resultui.GetComponent<Text>().text = "lost";
        Run("space");
        // Eight misses take the catcher's length down to zero, which ends the round.
        for (int i = 0; i < 8; i++) Orb(0, .01f);
        Run("wait 102");
        AssertRoundOver("lost");
    }

    void AssertRoundOver(string result) => Assert.Equal(("30", 4f, false, 0f, 1.3f, true, true, result), (Score.text, Catcher.localScale.y,
        BlobController.spawnon, BlobController.sizeincrease, BlobController.timeinterval, game.controlui.activeSelf, game.resultui.activeSelf, game.resultui.GetComponent<Text>().text));
}
