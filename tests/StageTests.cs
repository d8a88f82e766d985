/*
 * Plays through the last block of stage 1 and through the last stage. It checks the stage-clear
 * screens, the zoomed-out picture, the next stage's nine-block picture, and the saved (stage,
 * level) pairs.
 */
using Xunit;

/// <summary>A stage's last block, and the last stage.</summary>
public class StageTests
{
    [Fact]
    public void ClearingTheLastBlockZoomsOutThePictureAndTheTapBuildsTheNextStage()
    {
        var session = new Session();
        string[] screens = session.Play(
            "right", "up", "tap",
            "up", "right", "down", "left", "tap",
            "left", "up", "right", "down", "left", "tap",
            "up", "down", "left", "up", "right", "tap");

        // Twenty commands clear levels 1 to 4. screens[19] follows the right swipe that paints
        // level 4's last tile, and screens[20] follows the tap after it.
        string cleared = screens[19];
        Assert.Contains("STAGE 1 COMPLETED!\n[TAP TO NEXT STAGE]", cleared);
        Assert.Contains("at (0.00, 0.00, 0.00) scale (2.50, 2.50, 1.00)", cleared);
        Assert.Contains("LEVEL 5\n", screens[20]);
        Assert.Contains("picture: blocks 0-8, covered: 1 2 3 4 5 6 7 8; at (35.00, -35.00, 0.10) scale (5.00, 5.00, 5.00)", screens[20]);
        Assert.Equal((2, 5), session.Saved());

        // A fresh save of stage 2, level 4 also opens on level 5, the same level that the (2, 5)
        // save gives.
        var closedBeforeTheTap = new Session();
        closedBeforeTheTap.Seed(2, 4);
        Assert.Contains("LEVEL 5\n", closedBeforeTheTap.Play()[0]);
    }

    [Fact]
    public void ClearingTheLastStageThanksThePlayerAndStartsOverAtStageOne()
    {
        var session = new Session();
        session.Seed(2, 13);
        string[] screens = session.Play("down", "left", "right", "up", "left", "up", "left", "down");

        string cleared = screens[8];
        Assert.Contains("STAGE 2 COMPLETED!\n[TAP TO RE START]\nshows: thanks", cleared);
        Assert.Contains("at (0.00, 0.00, 0.00) scale (1.67, 1.67, 1.00)", cleared);
        // The save is already back at stage 1, level 1 before the tap that restarts the game.
        Assert.Equal((1, 1), session.Saved());
        string restarted = session.Play("tap")[1];
        Assert.Contains("LEVEL 1\n", restarted);
        Assert.DoesNotContain("thanks", restarted);
        Assert.Contains("covered: 1 2 3; at (17.50, -17.50, 0.10)", restarted);
    }
}
