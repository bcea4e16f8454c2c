/*
 * Plays the game's jobs end to end. Each test starts a level with Level, feeds it input lines
 * through Lines, and then checks the resulting scene: positions, enabled flags, material values,
 * and the records the rendering stubs keep in GUI.Labels, Graphics.Blits and AudioSource.Played.
 * Between batches of lines a test may move objects with Put, which sets up a case directly instead
 * of playing up to it. Console text captured during Lines is searched for names such as sounds.
 * The private helpers at the bottom read the darkness, fade, blits and labels that several tests
 * compare.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// One test a job of ../shared/jobs.md, played on the example's levels.
public class JobTests
{
    [Fact]
    public void WalkMovesThePlayerTurnsAndPitchesItsMeshAndTheCameraFollows()
    {
        Level("Dust2");
        Lines("60 Horizontal=-1 Vertical=1");

        Assert.True(At("Player").x < -1 && At("Player").y > 1);
        Assert.InRange(Find("main_moth").transform.eulerAngles.y, 280, 359); // turning from 270 towards 90
        // A pitch of 1 to 10 degrees about x is required; pitching the other way would read near
        // 360 and fail.
        Assert.InRange(Find("main_moth").transform.eulerAngles.x, 1, 10);
        // The camera needs only a tenth of a unit each way, so it may trail the player, while
        // PlayerGlow must sit exactly on the player's position.
        Assert.True(At("Main Camera").x < -0.1f && At("Main Camera").y > 0.1f);
        Assert.Equal(At("Player"), At("PlayerGlow"));
    }

    [Fact]
    public void DarknessRisesAwayFromLitLampsAndAtOneSendsEveryoneBackToTheRespawnPoint()
    {
        Level("Dust2");
        Lines("60 Vertical=-1", "60");
        // Darkness reads the vignett material's _Slider, which must pass 0.3 after a batch moving
        // down and a batch standing still.
        Assert.True(Darkness() > 0.3f);

        // One-line steps repeat until the player is back at y >= -1. The cap of 300 makes a reset
        // that never comes end the loop and fail at the asserts below instead of hanging.
        for (int i = 0; i < 300 && At("Player").y < -1; i++) Lines("1");

        Assert.Equal(At("Respawn0"), At("Player"));
        // Every moth, not only the player, must end within 0.2 units of Respawn0.
        Assert.All(Tagged("Moth"), moth => Assert.True((moth.transform.position - At("Respawn0")).magnitude < 0.2f));
        Assert.True(Darkness() < 0.1f);
    }

    [Fact]
    public void StandingInARespawnPointMakesItCurrentAndSwitchesItsPreviousLampsOff()
    {
        Level("Dust2");
        // Respawn1 becomes current and StartLight goes dark after 140 lines of moving right, with
        // no Fire1 pressed.
        Lines("140 Horizontal=1");

        Assert.Equal("Respawn1", Current());
        Assert.False(Lit("StartLight"));
    }

    [Fact]
    public void Fire1NearAnUnlitLampSendsATrailThatLightsItAndItsLinkedObjects()
    {
        Level("Dust2");
        // One line runs first, so the starting state read below is the state after the level's
        // first step.
        Lines("1");
        Assert.False(Find("ConeMesh").renderer.enabled);
        Assert.NotEqual("Glow", Find("ConeGlow").renderer.material.GetTexture("_EmissionMap").name);
        Put("Player", 15, 0);

        var said = Lines("1 Fire1", "60");

        // Every object tied to ConeLight is checked in turn: the dust particles, the mesh, the
        // Light component, the Respawn2 point and the glow's emission texture.
        Assert.True(Lit("ConeLight"));
        Assert.True(Find("ConeDust").GetComponent<ParticleRenderer>().enabled);
        Assert.True(Find("ConeMesh").renderer.enabled);
        Assert.True(Find("ConeLamp").GetComponent<Light>().enabled);
        Assert.True(Find("Respawn2").GetComponent<RespawnPointBehaviour>().enabled);
        Assert.Equal("Glow", Find("ConeGlow").renderer.material.GetTexture("_EmissionMap").name);
        Assert.Contains("sound: Light", said);

        Put("Player", -2, -0.5f); // the lit StartLight is nearer than this unlit lamp
        // The lamp is placed 2.6 units below the player, so lighting it shows that Fire1 passed
        // over the nearer lit lamp.
        Put("PointGameLightTut", -2, -3.1f);
        Lines("1 Fire1", "60");
        Assert.True(Lit("PointGameLightTut"));
    }

    [Fact]
    public void Fire1NearACorpseReplacesItWithANewMoth()
    {
        Level("Dust2");
        // Fire1 revives CorpseTut without the player being moved, so the level's starting layout
        // already puts it in reach.
        var said = Lines("1", "1 Fire1");

        Assert.Null(Find("CorpseTut"));
        Assert.Equal(2, Tagged("Moth").Length);
        // The new moth is found by the name Moth(Clone) and must be within 0.01 of (1.5, -0.5, 0).
        Assert.True((At("Moth(Clone)") - new Vector3(1.5f, -0.5f, 0)).magnitude < 0.01f);
        Assert.NotNull(Find("RessurectionParticles(Clone)"));
        Assert.Contains("sound: Ressurect", said);
    }

    [Fact]
    public void SecondStickMovesTheTargetWithinRangeFadingTheCursorAndTurningItToItsHeading()
    {
        Level("Dust2");
        Lines("60 Horizontal2=1");
        var offset = At("MothFollowTarget") - At("Player");
        Assert.True(offset.x > 0.5f);
        // The cursor's alpha must equal a tenth of the target's distance from the player, within
        // 0.02; a target 5 units away gives about 0.5.
        Assert.InRange(Tint(Find("Root")), offset.magnitude / 10 - 0.02f, offset.magnitude / 10 + 0.02f);
        // With precision 1, Assert.Equal compares after rounding to one decimal, so a heading of 0
        // means facing +x; after steering to -x the heading must read 180.
        Assert.Equal(0, Find("MothFollowTarget").transform.eulerAngles.y, 1);

        Lines("90 Horizontal2=-1");
        Assert.True(At("MothFollowTarget").x < At("Player").x);
        Assert.Equal(180, Find("MothFollowTarget").transform.eulerAngles.y, 1);

        Lines("600 Horizontal2=1 Vertical2=1");
        // After 600 diagonal lines the target is still at most 10 units away, with 0.01 allowed
        // for float error.
        Assert.True((At("MothFollowTarget") - At("Player")).magnitude <= 10.01f);
    }

    [Fact]
    public void MothsPursueFromAfarMeanderNearAndKeepApartWhileTheManagerKeepsTheList()
    {
        Level("Dust2");
        Lines("5");
        Assert.Equal(MortyMothState.Meander, State(Find("Moth")));
        // The moth is put 6 units out and turned 90 degrees about z; one line later it must be in
        // Pursue and have moved up.
        Put("Moth", 6, 0);
        Find("Moth").transform.rotation = Quaternion.Euler(0, 0, 90);
        Lines("1");
        Assert.Equal(MortyMothState.Pursue, State(Find("Moth")));
        Assert.True(At("Moth").y > 0.1f); // along its heading

        // Fire1 with the player unmoved revives the corpse, as in the corpse test, so one line
        // later the manager's list holds two moths.
        Lines("1 Fire1", "1");
        Assert.Equal(2, Find("Flock").GetComponent<MortyMothManager>().mothArray().Count);

        // Both moths are placed 0.1 apart at x = -1 facing the same way. Five lines later they
        // must be more than 0.2 apart, so they moved apart rather than staying stacked.
        foreach (var (moth, y) in new[] { ("Moth", 1f), ("Moth(Clone)", 1.1f) })
        {
            Put(moth, -1, y);
            Find(moth).transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        Lines("5");
        Assert.True((At("Moth") - At("Moth(Clone)")).magnitude > 0.2f);
    }

    [Fact]
    public void AMothInsideThePursueRadiusFollowsTheSteeredTarget()
    {
        Level("Dust2");
        Lines("10 Horizontal2=1");

        Assert.Equal(MortyMothState.Follow, State(Find("Moth")));
    }

    [Fact]
    public void WithEnoughMothsTheTargetPushesTheBoxAndItsHitsMakeBumps()
    {
        Level("Dust2");
        // The corpse is revived first so that two moths push. In
        // ABoxThatNeedsMoreMothsThanThereAreDoesNotMove the same steps without the revival leave
        // the spool at (4, 2, 0), so rising above 2.05 here needs the extra moth.
        Lines("1", "1 Fire1");
        Put("Player", 4, 0);

        Lines("60 Vertical2=1");
        Assert.True(At("spool").y > 2.05f);
        Assert.All(Tagged("Moth"), moth => Assert.Equal(MortyMothState.Push, State(moth)));
        Put("Moth", 2, 1.5f);
        // The moth is put at (2, 1.5) and turned 180 degrees about z, yet within five lines it
        // must reach x > 2.3.
        Find("Moth").transform.rotation = Quaternion.Euler(0, 0, 180);
        Lines("5 Vertical2=1");
        Assert.True(At("Moth").x > 2.3f); // towards the target, whichever way it faces

        Assert.Contains("Bump", Lines("100 Vertical2=1"));
    }

    [Fact]
    public void ABoxBreaksAWebLeavingASoulThatBurstsIntoOrbsFlyingToThePlayer()
    {
        Level("Dust2");
        Lines("1");
        // With the spool at (4, 3.5) for one line, the SpiderWeb is gone and exactly one Soul
        // exists.
        Put("spool", 4, 3.5f);
        Lines("1");
        Assert.Null(Find("SpiderWeb"));
        Assert.Single(Tagged("Soul"));

        // Moving the player to (4, 2.5) for one line removes the Soul, makes seven Orbs and prints
        // the CollectLight sound.
        Put("Player", 4, 2.5f);
        var said = Lines("1");
        Assert.Empty(Tagged("Soul"));
        Assert.Equal(7, Tagged("Orb").Length);
        Assert.Contains("sound: CollectLight", said);

        Lines("20");
        // After 20 lines at least one orb is more than a unit from (4, 4, 0), and 100 lines later
        // every orb is within 0.01 of the player.
        Assert.Contains(Tagged("Orb"), orb => (orb.transform.position - new Vector3(4, 4, 0)).magnitude > 1);
        Lines("100");
        Assert.All(Tagged("Orb"), orb => Assert.True((orb.transform.position - At("Player")).magnitude < 0.01f));
    }

    [Fact]
    public void HoldingFire1ShowsTheMothCountAndHintsShowNearAnUnlitLampAndACorpse()
    {
        Level("Dust2");
        Lines("30");
        // Label uses Single, so exactly one label named MothHint may be recorded; at the start it
        // must show with alpha over 0.2 while no LightHint image is recorded.
        Assert.True(Label("MothHint").color.a > 0.2f);
        Assert.DoesNotContain(GUI.Labels, label => label.image?.name == "LightHint");

        Put("Player", 5, 0);
        Lines("30");
        // At (5, 0) the hints swap: LightHint rises above 0.2 and MothHint falls below it.
        Assert.True(Label("LightHint").color.a > 0.2f);
        Assert.True(Label("MothHint").color.a < 0.2f);

        Lines("10 Fire1");
        // Ten lines holding Fire1 must record a text label of 1 with an alpha above zero.
        Assert.True(Label("1").color.a > 0);
    }

    [Fact]
    public void EscapeStopsPlayAndShowsTheMenuWhoseArrowLeadsToControlsAndRestart()
    {
        Level("Dust2");
        Lines("1", "1 Escape");
        Assert.False(Find("Player").GetComponent<PlayerBehaviour>().enabled);
        Assert.False(Find("main_moth").GetComponent<PlayerMeshOrientation>().enabled);
        Assert.False(Find("Moth").GetComponent<MortyMothBehaviour>().enabled);
        Assert.Equal("PauseMenu", Menu());
        // Thirty lines of Horizontal=1 while paused must leave the player exactly at x = 0.
        Lines("30 Horizontal=1");
        Assert.Equal(0, At("Player").x);

        Lines("20 DownArrow", "1");
        // Arrow() is the arrow's local y and is compared exactly; 20 lines of DownArrow move it to
        // 0.341, and a second round moves it to -0.401 below.
        Assert.Equal(0.341f, Arrow());
        Lines("1 Fire1");
        Assert.Equal("ControlsPage", Menu());
        Lines("1 UpArrow");
        Assert.Equal("PauseMenu", Menu());
        Lines("20", "1 Fire1 Vertical=-1", "1 UpArrow");
        Assert.Equal("PauseMenu", Menu());

        Lines("20 DownArrow", "1");
        Assert.Equal(-0.401f, Arrow());
        Lines("1 Fire1");
        // Fire1 with the arrow at -0.401 loads TitleScreen.
        Assert.Equal("TitleScreen", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialPromptsShowInOrderEachFadingWhenDone()
    {
        Level("Dust2");
        Lines("30");
        // Prompts() lists only tutorial objects whose tint alpha is above zero, so each check also
        // proves that the previous prompt has faded out.
        Assert.Equal(new[] { "Keyboard1" }, Prompts());
        Lines("40 Horizontal=1");
        Assert.Equal(new[] { "Keyboard2" }, Prompts());
        Lines("1 Fire1", "60");
        Assert.Equal(new[] { "Keyboard3" }, Prompts());
        Put("Player", 4, 0);
        Lines("130 Vertical2=1");
        Assert.Equal(new[] { "Keyboard4" }, Prompts());
        Put("Player", 5, 0);
        Lines("1 Fire1", "100");
        Assert.Equal(new[] { "Keyboard5" }, Prompts());
        // DepthOfField stays off while Keyboard5 shows, and it is on again 200 lines later once no
        // prompt has any alpha left.
        Assert.False(Find("Main Camera").GetComponent<DepthOfField>().enabled);
        Lines("200");
        Assert.Empty(Prompts());
        Assert.True(Find("Main Camera").GetComponent<DepthOfField>().enabled);

        // Starting again with a joystick name given makes Pad1 the first prompt instead of
        // Keyboard1.
        Level("Dust2", "Gamepad");
        Lines("30");
        Assert.Equal(new[] { "Pad1" }, Prompts());
    }

    [Fact]
    public void TitleFadesInThenFire1AndTheMovieLeadOnWithTheMusicUntilDust2AndTheEndLeadsBack()
    {
        Level("TitleScreen");
        Lines("100");
        // The title's alpha must be 0.6 to two decimals after 100 lines; with no joystick names,
        // the controls prompt uses the KeyboardPrompt material.
        Assert.Equal(0.6f, Tint(Find("Title")), 2);
        Assert.Equal("KeyboardPrompt", Find("ControlsPrompt").renderer.material.name);
        Lines("200");
        // The subtitle's alpha is sampled here and must be higher 50 lines on, yet still below 1
        // another 100 lines later.
        float rising = Tint(Find("Subtitle"));
        Lines("50");
        Assert.True(Tint(Find("Subtitle")) > rising);
        Lines("100");
        Assert.True(Tint(Find("Subtitle")) < 1);

        Lines("1 Fire1", "110");
        Assert.Equal("Intro", Application.loadedLevelName);
        Lines("260");
        Assert.Equal("BrightnessTest", Application.loadedLevelName);
        // With the stub AudioSource, isPlaying only shows that Play was called and Stop was not.
        Assert.True(Find("Music").audio.isPlaying);
        Lines("1 Fire1", "110");
        Assert.Equal("Dust2", Application.loadedLevelName);
        Assert.Null(Find("Music"));

        // Fire1 and 150 lines in Dust2 revive the corpse without leaving the level; with the
        // player then at (24, 0), TitleScreen loads within 150 lines.
        Lines("1 Fire1", "150");
        Assert.Equal("Dust2", Application.loadedLevelName);
        Assert.Equal(2, Tagged("Moth").Length);
        Put("Player", 24, 0);
        Lines("150");
        Assert.Equal("TitleScreen", Application.loadedLevelName);
    }

    [Fact]
    public void BrightnessMovesTheMarkerAndTheFadeCeilingAndCarriesTheOffsetIntoDust2()
    {
        Level("BrightnessTest");
        Lines("60 RightArrow", "20 Horizontal=-1");
        // Sixty lines of RightArrow followed by 20 of Horizontal=-1 leave the marker at x = 1.84
        // to two decimals.
        Assert.Equal(1.84f, At("Marker").x, 2);
        Lines("100");
        Assert.True(Fade() > 1.3f);

        Lines("1 Fire1", "200");
        Assert.Equal("Dust2", Application.loadedLevelName);
        Lines("200");
        // The fade still passes 1.3 after 200 lines in Dust2, so the brightness setting survives
        // the level change.
        Assert.True(Fade() > 1.3f);
    }

    [Fact]
    public void CameraEffectsHandTheFadeAndShadowToTheirMaterialsAndLightPlanesGetACopy()
    {
        Level("Dust2");
        Lines("30");
        // Float equality here is exact: the blit material's _Slider must hold the same value as
        // PostFadeToBlack.slider.
        Assert.Equal(Fade(), Blit("FadeToBlack").GetFloat("_Slider"));
        Assert.Equal("Shadows", Blit("Composite").GetTexture("_MainTex2").name);
        Assert.NotNull(Blit("ShadowPass"));
        // The object named !CopyTest must be on the Light layer, use the LightLayer material and
        // carry no LightPlaneCopy of its own.
        var copy = Find("!CopyTest");
        Assert.Equal(LayerMask.NameToLayer("Light"), copy.layer);
        Assert.Equal("LightLayer", copy.renderer.material.name);
        Assert.Null(copy.GetComponent<LightPlaneCopy>());

        Put("LightPlane", 8, 3);
        Put("Player", 24, 0);
        Lines("10");
        // After LightPlane moves to (8, 3), ten lines put the copy exactly there. With the player
        // at (24, 0), the FadeToWhite blit is recorded and its slider must match the fade too.
        Assert.Equal(new Vector3(8, 3, 0), copy.transform.position);
        Assert.Equal(Fade(), Blit("FadeToWhite").GetFloat("_Slider"));
    }

    [Fact]
    public void ThePlayerEnteringTheClothsTriggerSetsTheClothGoing()
    {
        Level("Dust2");
        Lines("1");
        Put("Player", 20, 0);
        // Two lines with the player at (20, 0) must enable the InteractiveCloth and leave the
        // Cloth with no collider.
        Lines("2");

        Assert.True(Find("Cloth").GetComponent<InteractiveCloth>().enabled);
        Assert.Null(Find("Cloth").collider);
    }

    static float Darkness() => Find("vignett").renderer.material.GetFloat("_Slider");
    static float Fade() => Find("Main Camera").GetComponent<PostFadeToBlack>().slider;
    /// <summary>
    /// Single fails unless exactly one recorded blit has this material name.
    /// </summary>
    static Material Blit(string name) => Graphics.Blits.Single(material => material.name == name);
    static (Rect rect, string text, Texture image, Color color) Label(string shown) =>
        GUI.Labels.Single(label => (label.text ?? label.image.name) == shown);
}
