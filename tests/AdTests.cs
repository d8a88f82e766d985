/*
 * Exercises the rewarded and interstitial ads through Session, where screens[0] is the start
 * screen and screens[i] the screen after the i-th command. The assertions also count the ad
 * callbacks and sound lines that the host writes to its log.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The rewarded and interstitial ads, and what they pass on.</summary>
public class AdTests
{
    [Fact]
    public void RetryPlaysARewardedVideoThenRestartsTheLevelUnpaintedAndRequestsAnother()
    {
        var session = new Session();
        string[] screens = session.Play("right", "retry");

        Assert.Contains("painted 5 of 7", screens[1]);
        Assert.Contains("painted 1 of 7", screens[2]);
        Assert.Contains("  # O . . . . #", screens[2]);
        Assert.Contains("rewarded video watched to its end", session.Log);
        // There are two OnRewardAdLoaded lines: one for the load at start and one for the new
        // request after the video ends.
        Assert.Equal(2, Regex.Matches(session.Log, "OnRewardAdLoaded").Count);
    }

    [Fact]
    public void SkipPlaysARewardedVideoThenCountsTheLevelAsCleared()
    {
        var session = new Session();
        string[] screens = session.Play("skip");

        Assert.Contains("LEVEL 1 COMPLETED!\n[TAP TO NEXT LEVEL]", screens[1]);
        Assert.Contains("rewarded video watched to its end", session.Log);
        Assert.Contains("one shot clear", session.Log);
        Assert.DoesNotContain("one shot move", session.Log);
    }

    [Fact]
    public void InterstitialShowsOnTheTapFromLevelFiveAndIsRequestedAgain()
    {
        var session = new Session();
        // The seed is stage 1, level 4 with the tutorial seen. The first skip and tap lead to
        // level 5, and the second pair leaves level 5, where only that tap shows the interstitial.
        session.Seed(1, 4);
        session.Play("skip", "tap", "skip", "tap");

        string log = session.Log;
        Assert.Single(Regex.Matches(log, "interstitial shown"));
        Assert.True(log.IndexOf("interstitial shown") > log.IndexOf("PlayLevel : 5"));
        Assert.True(log.IndexOf("interstitial shown") < log.IndexOf("PlayLevel : 6"));
        // It is loaded twice: once at start, and once requested again after it is shown.
        Assert.Equal(2, Regex.Matches(log, "OnInterstitialAdLoaded").Count);
    }
}
