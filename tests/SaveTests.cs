/*
 * Relaunches the host with the same Session, whose prefs file carries the sound setting and the
 * saved progress from one Play to the next.
 */
using Xunit;

/// <summary>The sound toggle and progress kept across starts.</summary>
public class SaveTests
{
    [Fact]
    public void SoundButtonTogglesMusicIconsAndEffectsAndTheSettingIsKept()
    {
        var session = new Session();
        // After the toggle, the icon flips to sound-on and the music stops. The later level clear
        // then logs no one shot effect at all.
        string[] off = session.Play("sound", "right", "up");

        Assert.Contains("sound button, sound-off icon", off[0]);
        Assert.Contains("sound button, sound-on icon", off[1]);
        Assert.Contains("music: stopped", off[1]);
        Assert.Contains("LEVEL 1 COMPLETED!", off[3]);
        Assert.DoesNotContain("one shot", session.Log);
        string[] relaunched = session.Play("sound");
        Assert.Contains("music: stopped", relaunched[0]);
        Assert.Contains("music: playing", relaunched[1]);
        Assert.Contains("sound button, sound-off icon", relaunched[1]);
    }

    [Fact]
    public void RelaunchResumesAtTheSavedLevelAndBlock()
    {
        var session = new Session();
        session.Play("right", "up", "tap", "up", "right", "down", "left", "tap");
        string resumed = session.Play()[0];

        Assert.Contains("LEVEL 3\n", resumed);
        // Clearing levels 1 and 2 saves level 3, which opens with only block 3 covered and the
        // picture at (17.50, 17.50).
        Assert.Contains("covered: 3; at (17.50, 17.50, 0.10)", resumed);
        Assert.DoesNotContain("tutorial", resumed);
    }
}
