/*
 * Checks single rules behind the jobs. Each test starts Dust2, steps a line or two, sets state
 * directly (moving objects, switching lamps, adding a SoundManager) and then asserts on the
 * result, including error text printed to the console.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void IsLineOfSightNeedsTheLampOnAndThePointInRangeAndInsideTheCone()
    {
        Level("Dust2");
        Lines("1");
        var point = Find("StartLight").GetComponent<PointLightEmitter>();
        var cone = Find("ConeLight").GetComponent<ConeLightEmitter>();
        Assert.True(point.IsLineOfSight(new Vector3(0, 0, 0)));
        Assert.False(point.IsLineOfSight(new Vector3(4, 0, 0)));
        // This point is checked while ConeLight is still unlit.
        Assert.False(cone.IsLineOfSight(new Vector3(16, 0, 0)));

        point.SetEnabled(false);
        cone.SetEnabled(true);
        Assert.False(point.IsLineOfSight(new Vector3(0, 0, 0)));
        Assert.True(cone.IsLineOfSight(new Vector3(17, 0, 0)));     // 22 degrees off its axis
        Assert.False(cone.IsLineOfSight(new Vector3(19.5f, 0, 0))); // 54 degrees off
        Assert.False(cone.IsLineOfSight(new Vector3(16, 3.5f, 0))); // behind it
        Assert.False(cone.IsLineOfSight(new Vector3(16, -6, 0)));   // past its range
    }

    [Fact]
    public void ARespawnPointIsNoCheckpointUntilItsLampIsLit()
    {
        Level("Dust2");
        Lines("1");
        Put("Player", 18, 0);
        // Two lines at (18, 0) leave Respawn0 current while both lamps are off. Lighting them
        // makes Respawn2 current two lines later and switches PointGameLightTut back off.
        Lines("2");
        Assert.Equal("Respawn0", Current());

        Find("PointGameLightTut").GetComponent<LightEmitter>().SetEnabled(true);
        Find("ConeLight").GetComponent<LightEmitter>().SetEnabled(true);
        Lines("2");
        Assert.Equal("Respawn2", Current());
        Assert.False(Lit("PointGameLightTut"));
    }

    [Fact]
    public void SoundManagerWithUnequalListsOrAnUnknownBatchPlaysNothing()
    {
        Level("Dust2");
        var speaker = new GameObject("Speaker").AddComponent<SoundManager>();
        // Adding only a name makes this manager's lists differ in length, which the first line
        // prints.
        speaker.soundBatchName.Add("Light");
        Assert.Contains("Error sound arrays not the same length", Lines("1"));

        var said = Said(() =>
        {
            speaker.PlaySound("Light");
            Find("StartLight").GetComponent<SoundManager>().PlaySound("Lights");
        });
        // Each call prints the message, one on the unequal manager and one for the unknown name
        // Lights, and no clip is recorded as played.
        Assert.Equal(2, Regex.Matches(said, "No such sound batch name").Count);
        Assert.Empty(AudioSource.Played);
    }

    [Fact]
    public void Fire1WithALampAndACorpseInReachTakesTheNearer()
    {
        Level("Dust2");
        Lines("1");
        // The corpse at (5.5, -1) is about 1.12 from the player, so it is revived and no trail is
        // made. Later Corpse at (4, -1.2) is about 2.33 from a player at (6, 0), so the lamp is
        // taken and a trail appears instead.
        Put("Player", 5, 0);
        Put("CorpseTut", 5.5f, -1);
        Lines("1 Fire1", "1");
        Assert.Null(Find("CorpseTut"));
        Assert.Null(Find("Trail(Clone)"));

        Put("Player", 6, 0);
        Put("Corpse", 4, -1.2f);
        Lines("1 Fire1", "1");
        Assert.NotNull(Find("Corpse"));
        Assert.NotNull(Find("Trail(Clone)"));
    }

    [Fact]
    public void ABoxThatNeedsMoreMothsThanThereAreDoesNotMove()
    {
        Level("Dust2");
        Lines("1");
        Put("Player", 4, 0);
        Lines("60 Vertical2=1");

        // With only the level's one moth, the spool stays exactly at (4, 2, 0) even though that
        // moth is in Push.
        Assert.Equal(new Vector3(4, 2, 0), At("spool"));
        Assert.Equal(MortyMothState.Push, State(Find("Moth")));
    }

    [Fact]
    public void TheMenuMovesOnceEach0_3SecondsAndResumeOrQuitEndIt()
    {
        Level("Dust2");
        Lines("20", "1 Escape", "1 Fire1");
        Assert.True(Find("Player").GetComponent<PlayerBehaviour>().enabled);
        Assert.Equal("MenuHidden", Menu());

        // Ten lines of Vertical=-1 move the arrow to 0.341 and 15 more move it to -0.401; Fire1
        // after 20 more lines sets Host.QuitRequested.
        Lines("1 Escape", "10 Vertical=-1", "1");
        Assert.Equal(0.341f, Arrow());
        Lines("15 Vertical=-1", "1");
        Assert.Equal(-0.401f, Arrow());
        Lines("20 Vertical=-1", "1 Fire1");
        Assert.True(Host.QuitRequested);
    }
}
