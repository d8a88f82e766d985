/*
 * Plays level 1 through the host and reads the printed screens: the start, swipes that paint or
 * are stopped, the clear on the last tile, the tap to level 2, and the tutorial on the first play.
 * Index 0 is the start screen and index i the state after the i-th command.
 */
using Xunit;

/// <summary>Start, swipes, level clear, next level and the tutorial.</summary>
public class PlayTests
{
    [Fact]
    public void StartShowsLevelOneWithTheBallOnItsPaintedStartTileAndBlockZeroFramed()
    {
        var session = new Session();
        string start = session.Play()[0];

        Assert.Contains("LEVEL 1\n", start);
        Assert.Contains("shows: tutorial, retry button, skip button, sound button", start);
        Assert.Contains("music: playing; banner: up", start);
        Assert.Contains("painted 1 of 7", start);
        // O is the ball on the first tile, which counts as painted from the start, giving 1 of 7.
        Assert.Contains("  # O . . . . #", start);
        Assert.Contains("picture: blocks 0-3, covered: 1 2 3; at (17.50, -17.50, 0.10) scale (5.00, 5.00, 5.00)", start);
    }

    [Fact]
    public void SwipePaintsTheTilesCrossedWhileAWallOrATapChangeNothing()
    {
        var session = new Session();
        // The down swipe hits a wall and the tap does nothing, so screens 1 and 2 keep the start
        // board. The right swipe then crosses four tiles, so 1 + 4 = 5 are painted.
        string[] screens = session.Play("down", "tap", "right");

        Assert.Equal(Session.Board(screens[0]), Session.Board(screens[1]));
        Assert.Equal(Session.Board(screens[0]), Session.Board(screens[2]));
        Assert.Contains("painted 5 of 7", screens[3]);
        Assert.Contains("  # * * * * O #", screens[3]);
        // Only the right swipe logs a move sound; the blocked swipe logs none.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(session.Log, "one shot move"));
    }

    [Fact]
    public void PaintingTheLastTileCompletesTheLevel()
    {
        var session = new Session();
        string cleared = session.Play("right", "up")[2];

        Assert.Contains("LEVEL 1 COMPLETED!\n[TAP TO NEXT LEVEL]", cleared);
        Assert.Contains("shows: clear FX\n", cleared);
        Assert.Contains("board: none", cleared);
        Assert.Contains("one shot clear", session.Log);
    }

    [Fact]
    public void TapAfterAClearSavesTheNextLevelAndSlidesToItsBlock()
    {
        var session = new Session();
        string next = session.Play("right", "up", "tap")[3];

        Assert.Contains("LEVEL 2\n", next);
        Assert.Contains("painted 1 of 14", next);
        // Level 2 leaves blocks 0 and 1 uncovered, and the picture slides from (17.50, -17.50) to
        // (-17.50, -17.50).
        Assert.Contains("covered: 2 3; at (-17.50, -17.50, 0.10)", next);
        Assert.Equal((1, 2), session.Saved());
        Assert.DoesNotContain("interstitial shown", session.Log);
    }

    [Fact]
    public void TutorialShowsOnTheFirstPlayOnlyWithItsFingerMovingAndGoesAtTheFirstSwipe()
    {
        var session = new Session();
        string[] first = session.Play("left");

        Assert.Contains("tutorial", first[0]);
        Assert.Contains("finger y -", first[0]);
        // The start screen shows a negative finger y other than -100.00, so the finger is already
        // moving when the screen is printed.
        Assert.DoesNotContain("finger y -100.00", first[0]);
        Assert.DoesNotContain("tutorial", first[1]);
        // The same Session reuses its prefs file, so this second launch finds the tutorial marked
        // as done.
        string again = session.Play()[0];
        Assert.Contains("LEVEL 1\n", again);
        Assert.DoesNotContain("tutorial", again);
    }
}
