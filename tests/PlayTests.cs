/*
 * Plays the three levels through the same command runner and checks the player's state machine,
 * positions and velocities, and the level objects, against numbers tied to each level's layout.
 * Load picks a level from the menu's numbered buttons. Put moves the rigidbody and lets two frames
 * run, so the ground, ladder and trigger checks see the new spot before the next assertion. Frames
 * use the fixed 0.02 s step, so a count of waits turns straight into seconds. Several tests reuse
 * the same spots, such as x 44 in the first level, where the player dies, and x 206 in the second,
 * where the battery is taken.
 */
using System.Linq;
using CRT.PlayerStates;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 10–22 and 24: playing the example's levels.</summary>
public class PlayTests : GameTest
{
    static Player P => Player._;

    /// <summary>
    /// Buttons are numbered from 1 while level ids start at 0, hence level + 1. The three frames
    /// let the scene load.
    /// </summary>
    static void Load(int level) => Do("click LevelSelect", "click " + (level + 1), "wait 3");

    /// <summary>Puts the player at a point of the level, as a drop from the sky would.</summary>
    static void Put(float x, float y)
    {
        // Only the rigidbody's position is set; its velocity is left as it was. The two-frame wait
        // gives physics and the state machine time to react to the new spot.
        P.rb.position = new Vector2(x, y);
        Do("wait 2");
    }

    static T Get<T>(string name) where T : Component => Find<T>(name);

    [Fact]
    public void WalkAcceleratesToMoveSpeedTurnsAtOnceStopsAndFollowsSlopes()
    {
        Load(0);
        // After three frames the speed lies strictly between 1 and moveSpeed − 1, so walking
        // neither reaches full speed at once nor stays near zero. Ten more frames reach moveSpeed
        // exactly, so the speed is clamped rather than approached.
        Do("hold RightArrow", "wait 3");
        Assert.IsType<MoveState>(P.currentState);
        Assert.InRange(P.CurrentVelocity.x, 1f, P.moveSpeed - 1f);
        Do("wait 10");
        Assert.Equal(P.moveSpeed, P.CurrentVelocity.x);
        Assert.False(P.sr.flipX);

        // One frame of Left already gives a negative velocity and a flipped sprite, so turning
        // skips any slow-down. Three frames after the release, the speed is zero to three decimals
        // and the state is idle.
        Do("release RightArrow", "hold LeftArrow", "wait 1");
        Assert.True(P.CurrentVelocity.x < 0);
        Assert.True(P.sr.flipX);
        Do("release LeftArrow", "wait 3");
        Assert.Equal(0f, P.CurrentVelocity.x, 3);
        Assert.IsType<IdleState>(P.currentState);

        Do("hold RightArrow");
        // Walking right reaches a slope. Five frames on it give an upward velocity and a height
        // above 0.3, and past x 18 the player stands at the slope's top, at y 2.
        WaitFor(() => P.ground.OnSlope);
        Do("wait 5");
        Assert.True(P.CurrentVelocity.y > 0 && P.transform.position.y > 0.3f);
        WaitFor(() => P.transform.position.x > 18);
        Assert.Equal(2f, P.transform.position.y, 2);

        // Flat ground with the outer ray over the edge is not a slope.
        Put(15.85f, 2);
        Assert.True(P.ground.IsGrounded && !P.ground.OnSlope);
    }

    /// <summary>
    /// Starts on level ground at x 4, holds Space and samples the height for 60 frames (1.2 s). At
    /// frame holdFrames, the release takes the place of that iteration's wait. The highest y seen
    /// is returned, and the player must have landed by the end.
    /// </summary>
    static float JumpHeight(int holdFrames)
    {
        Put(4, 0);
        float top = 0;
        Do("hold Space");
        for (int i = 0; i < 60; i++)
        {
            if (i == holdFrames) Do("release Space");
            else Do("wait 1");
            top = Mathf.Max(top, P.transform.position.y);
        }
        Assert.True(P.ground.IsGrounded);
        return top;
    }

    [Fact]
    public void HeldJumpGoesHigherThanATapAndLandingRaisesDust()
    {
        Load(0);
        // Dust emitted before the jumps is the baseline, so only the two jumps' bursts are
        // counted.
        var dust = P.feet.ps.EmittedCount;
        var tap = JumpHeight(1);
        var held = JumpHeight(20);
        // A 20-frame hold must beat a 1-frame tap by more than half a unit.
        Assert.True(held > tap + 0.5f, $"held {held} tap {tap}");
        // Both land at the fall clamp: a hard fall.
        Assert.Equal(dust + 2 * (P.feet.jumpBurstCount + P.feet.hardFallCount), P.feet.ps.EmittedCount);
    }

    [Fact]
    public void JumpJustAfterAnEdgeCountsAndOneBufferedBeforeLandingRunsOnLanding()
    {
        Load(0);
        // x 21.3 at height 2 is just before an edge, so walking right walks off it and enters the
        // coyote state.
        Put(21.3f, 2);
        Do("hold RightArrow");
        WaitFor(() => P.currentState is CoyoteState);
        // Space during coyote time still jumps, within the same command.
        Do("press Space");
        Assert.IsType<JumpState>(P.currentState);

        Do("release RightArrow");
        while (P.currentState is not FallState) Do("wait 1");
        while (P.transform.position.y > 0.6f) Do("wait 1");
        Do("press Space");
        while (P.currentState is FallState) Do("wait 1");
        Assert.IsType<JumpState>(P.currentState);
    }

    [Fact]
    public void CoyoteTimeEndsAndALateJumpOrAnEarlyBufferDoesNothing()
    {
        Load(0);
        Put(21.3f, 2);
        Do("hold RightArrow");
        WaitFor(() => P.currentState is CoyoteState);
        // Eight frames, 0.16 s, outlast the coyote window: the state is already a fall, and Space
        // does nothing.
        Do("release RightArrow", "wait 8");
        Assert.IsType<FallState>(P.currentState);
        Do("press Space");
        Assert.IsType<FallState>(P.currentState);

        // Pressed well before landing: the buffer has run out by then.
        Put(4, 6);
        // A drop from y 6 gives a long fall, so a press at its start comes too early for the
        // buffer.
        WaitFor(() => P.currentState is FallState);
        Do("press Space");
        while (P.currentState is FallState) Do("wait 1");
        Assert.IsNotType<JumpState>(P.currentState);
    }

    [Fact]
    public void LadderSnapsToItsCentreClimbsHoldsLetsGoAndHopsOntoTheLedge()
    {
        Load(0);
        // x 29.9 overlaps the ladder. Holding Up for eight frames starts a climb that snaps x to
        // the ladder's centre, 30.5, at exactly climbSpeed.
        Put(29.9f, 0);
        Assert.True(P.ladder.OnLadder);
        Do("hold UpArrow", "wait 8");
        Assert.IsType<ClimbMove>(P.currentState);
        Assert.Equal(30.5f, P.transform.position.x, 2);
        Assert.True(P.CurrentVelocity.y == P.climbSpeed);
        // Two frames after the release, the height is fixed and stays so for ten more frames, so
        // holding on a ladder cancels gravity.
        Do("release UpArrow", "wait 2");
        var y = P.transform.position.y;
        Do("wait 10");
        Assert.IsType<ClimbIdle>(P.currentState);
        Assert.Equal(y, P.transform.position.y);

        Do("press Space");
        // Jump works from a ladder too.
        Assert.IsType<JumpState>(P.currentState);

        Put(29.9f, 0);
        // A long climb, with Right held near the top, moves the player onto the ledge at height 6
        // and past x 31.
        Do("hold UpArrow", "wait 80", "hold RightArrow", "wait 40", "release UpArrow", "release RightArrow", "wait 20");
        Assert.True(P.ground.IsGrounded);
        Assert.Equal(6f, P.transform.position.y, 2);
        Assert.True(P.transform.position.x > 31);

        // Up tapped away from a ladder does not grab it later.
        Put(26, 0);
        // Up is pressed at x 26, before the ladder, so walking on past x 31 must not grab the
        // ladder.
        Do("hold RightArrow", "press UpArrow");
        WaitFor(() => P.transform.position.x > 31);
        Assert.IsType<MoveState>(P.currentState);
    }

    [Fact]
    public void BatteryChargesAndDrainsTheDashSpendsItAndTheBatteryComesBack()
    {
        Load(1);
        var battery = Get<Battery>("Battery");
        // At x 206 the player takes the battery, and its overcharge timer falls over the next ten
        // frames.
        Put(206, 0);
        Assert.Equal(battery, P.dash.activeBattery);
        var charge = P.dash.overchargeTimer;
        Do("wait 10");
        Assert.True(P.dash.overchargeTimer < charge);

        var ripple = RippleEnabler._.ripple;
        // An upward dash, checked one frame in: the speed is still above the end speed, the ripple
        // is partly faded in and the screen is shaken.
        Do("hold UpArrow", "press X", "wait 1");
        Assert.IsType<DashState>(P.currentState);
        Assert.True(P.CurrentVelocity.y > P.dash.dashSpeedEnd);
        Assert.True(ripple.color.a > 0 && ripple.color.a < 1);
        Assert.NotEqual(0f, ScreenShakeController._.transform.localPosition.y);
        Do("wait 5");
        // Five frames on, at least one pooled object under ResourceManager is active.
        Assert.Contains(ResourceManager._.GetComponentsInChildren<PooledItem>(), g => g.gameObject.activeSelf);
        // After 60 more frames the shake has settled, the charge is spent and the battery's
        // animator is back in Active.
        Do("release UpArrow", "wait 60");
        Assert.Equal(0f, ScreenShakeController._.transform.localPosition.y, 4);
        Assert.Null(P.dash.activeBattery);
        Assert.Equal("Active", battery.anim.CurrentStateName);
    }

    [Fact]
    public void DashIntoAnAmplifierCarriesThePlayerAndTouchingOneUndashedKills()
    {
        Load(1);
        Put(206, 0);
        // A rightward dash from x 206 runs into an amplifier. As the dash ends, the player moves
        // at dashAmpSpeed.
        Do("hold RightArrow", "press X", "release RightArrow");
        while (P.currentState is DashState) Do("wait 1");
        Assert.IsType<DashAmpState>(P.currentState);
        Assert.Equal(P.dash.dashAmpSpeed, P.CurrentVelocity.x, 2);
        Do("wait 15");
        // Fifteen frames later the player is past x 213 and back in a movement state.
        Assert.True(P.transform.position.x > 213);
        Assert.IsAssignableFrom<BaseMovementState>(P.currentState);

        // At x 212 the player touches the amplifier without a dash and dies at once.
        Put(212, 0);
        Assert.IsType<DeathHit>(P.currentState);
    }

    [Fact]
    public void CarriedIntoTheGroundByAnAmplifierKills()
    {
        Load(1);
        Put(206, 0);
        // The battery is taken at x 206 first. Then, from x 209 at height 3, a right-down dash
        // into the amplifier is carried into the ground within ten frames.
        Put(209, 3);
        Do("hold RightArrow", "hold DownArrow", "press X", "wait 10");
        Assert.IsType<DeathHit>(P.currentState);
    }

    [Fact]
    public void ToggleFlipsPlatformsFieldsAndRaysAfterItsCooldown()
    {
        Load(1);
        var tp = Get<TogglePlatform>("TogglePlatform");
        var ff = Get<ForceField>("ForceField");
        Put(220, 0);
        // The 30-frame wait (0.6 s) comes before the first Z, as in ToggleWaitsForItsCooldown. Two
        // frames after the press the level is toggled and the platform is enabling.
        Do("wait 30", "press Z", "wait 2");
        Assert.True(LevelManager._.isToggled);
        Assert.IsType<CRT.ToggleableStates.TP.EnablePlatform>(tp.currentState);
        // Solid only once the player is out.
        Assert.False(tp.col.enabled);
        Put(223, 0);
        Assert.True(tp.col.enabled);
        // Dropped onto the platform from height 2, the player rests at 1.5, its top, after 20
        // frames.
        Put(220, 2);
        Do("wait 20");
        Assert.Equal(1.5f, P.transform.position.y, 1);

        // At x 226 the toggled force field is on and lifts the player above 0.5 within ten frames.
        Put(226, 0);
        Assert.IsType<CRT.ToggleableStates.FF.EnableForce>(ff.currentState);
        Do("wait 10");
        Assert.True(P.transform.position.y > 0.5f);
    }

    [Fact]
    public void AnOppositeTogglePlatformStartsSolidAndVanishesOnToggle()
    {
        Load(1);
        var tp = Get<TogglePlatform>("OppositePlatform");
        Do("wait 30");
        // An opposite platform is enabled and solid before any toggle; a toggle disables it and
        // its collider.
        Assert.IsType<CRT.ToggleableStates.TP.EnablePlatform>(tp.currentState);
        Assert.True(tp.col.enabled);
        Do("press Z", "wait 2");
        Assert.IsType<CRT.ToggleableStates.TP.DisablePlatform>(tp.currentState);
        Assert.False(tp.col.enabled);
    }

    [Fact]
    public void TheFirstStateQueuedInAStepWins()
    {
        Load(1);
        Put(206, 0);
        // Dash and jump pressed in the same frame: the dash is queued first and the jump is dropped.
        Host.KeyDown(KeyCode.X);
        Host.KeyDown(KeyCode.Space);
        Do("wait 2");
        Assert.IsType<DashState>(P.currentState);
    }

    [Fact]
    public void ToggleWaitsForItsCooldown()
    {
        Load(1);
        // A second Z straight after the first is ignored, so the level stays toggled. After
        // another 30 frames, Z toggles it back.
        Do("wait 30", "press Z", "press Z");
        Assert.True(LevelManager._.isToggled);
        Do("wait 30", "press Z");
        Assert.False(LevelManager._.isToggled);
    }

    [Fact]
    public void DeathRaysGrowToTheirFirstBlockerAndKillAndTurretsAimAtThePlayer()
    {
        Load(2);
        var ray = Get<DeathRay>("DeathRay");
        var turret = Get<LeapingTurret>("Turret");
        // At x 422 the turret's up axis must point at the player's body centre with a dot product
        // above 0.99, which is within about 8 degrees.
        Put(422, 0);
        var aim = turret.transform.up;
        var toPlayer = ((Vector2)(P.bodyCol.bounds.center - turret.transform.position)).normalized;
        Assert.True(Vector2.Dot(aim, toPlayer) > 0.99f);

        // After a toggle and 40 frames, the ray's sprite is 5.5 tall and stops at a crate, its
        // first blocker, and the turret has a positive range.
        Do("wait 30", "press Z", "wait 40");
        Assert.Equal(5.5f, ray.laserSprite.size.y, 2);
        Assert.Equal("Crate", ray.rayHit.collider.name);
        Assert.True(turret._currentRange > 0);

        // x 428 lies in the ray's path, so the player dies.
        Put(428, 0);
        Assert.IsType<DeathHit>(P.currentState);
    }

    [Fact]
    public void PatrolPlatformsTravelAndCarryAndYeetyPlatformsFling()
    {
        Load(2);
        var yp = Get<YeetyPlatform>("YeetyPlatform");
        // Standing on the yeety platform at height 1.25, a toggle flings the player above 6 within
        // 40 frames, with the peak tracked every frame. The platform itself ends at height 5.
        Put(416, 1.25f);
        Do("wait 30", "press Z");
        float peak = 0;
        WaitFor(() => (peak = Mathf.Max(peak, P.transform.position.y)) > 6f, 40);
        Do("wait 10");
        Assert.Equal(5f, yp.transform.position.y, 1);

        // The first toggle sent the patrol platform to pointB; the next one brings it and its rider back.
        var pp = Get<PatrolPlatform>("PatrolPlatform");
        Do("wait 40");
        Assert.Equal(412f, pp.transform.position.x, 1);
        Put(412, 1.25f);
        // After a toggle and ten frames, the platform has started back, below 411.5, and the rider
        // keeps its x. Equal with precision 0 compares after rounding to whole units, so 410.6 and
        // 411.4 both count as 411.
        Do("wait 30", "press Z", "wait 10");
        Assert.True(pp.transform.position.x < 411.5f);
        Assert.Equal(pp.transform.position.x, P.transform.position.x, 0);
        // Sixty frames later both the platform and the rider are at x 406, the platform's other
        // end.
        Do("wait 60");
        Assert.Equal(406f, pp.transform.position.x, 1);
        Assert.Equal(406f, P.transform.position.x, 0);
    }

    [Fact]
    public void DeathKnocksBackFadesAndRespawnsWithTheLevelReset()
    {
        Load(0);
        Do("press Z");
        // Walking right from x 41 runs into a hazard. Ten frames into the death the sprite is
        // fading, the player has been knocked back below x 44 and the static overlay is on.
        Put(41, 0);
        Do("hold RightArrow");
        WaitFor(() => P.currentState is DeathHit);
        Do("release RightArrow", "wait 10");
        Assert.True(P.sr.color.a < 1);
        Assert.True(P.transform.position.x < 44);
        Assert.True(Get<Transform>("Static").gameObject.activeSelf);
        while (P.currentState is DeathHit or DeathTransition) Do("wait 1");
        Do("wait 2");
        Assert.Equal(LevelManager._.RespawnPoint, P.transform.position);
        Assert.False(LevelManager._.isToggled);
        Assert.False(Get<Transform>("Static").gameObject.activeSelf);
        Assert.Equal(1, GameManager._.deathCount);
    }

    [Fact]
    public void AFullRunAdvancesThroughEveryLevelToTheEndCutsceneAndKeepsTheRecords()
    {
        // Play, with the cutscene skipped, starts a full run in the first level.
        Do("click Play", "wait 1", "press Escape", "wait 3");
        var end = Get<EndSignalEffects>("EndPoint");
        Assert.Equal("Level 1", Get<TMP_Text>("LevelName").text);
        // x 44 kills the player. Waiting for the idle state lets the respawn finish, and this
        // death is the run's total of 1.
        Put(44, 0);
        while (P.currentState is not IdleState) Do("wait 1");

        // x 58 is the level's end point. The end sound plays once, the next level is loaded while
        // the first stays, and the HUD already names Level 2.
        Put(58, 0);
        Assert.True(GameManager.isTransitioning);
        Assert.Equal(1, end.endSound.PlayCount);
        Assert.Equal(new[] { "Alpha_Tutorial", "Alpha_Asian_Diff" }, Host.LoadedScenes);
        Assert.IsType<LevelTransition>(P.currentState);
        Assert.Equal("Level 2", Get<TMP_Text>("LevelName").text);
        // After 60 frames the first level is gone and the transition is over. The player stands on
        // the new respawn point, with levelId 1.
        Do("wait 60");
        Assert.Equal(new[] { "Alpha_Asian_Diff" }, Host.LoadedScenes);
        Assert.False(GameManager.isTransitioning);
        Assert.Equal(LevelManager._.RespawnPoint, P.transform.position);
        Assert.Equal(1, GameManager._.levelId);

        // x 258 and x 458 are the end points of the second and third levels. The last one loads
        // the end cutscene, whose text gives the run's deaths and a time starting "0:0", meaning
        // under ten seconds in the m:ss:mmm form.
        Put(258, 0);
        Do("wait 60");
        Put(458, 0);
        Do("wait 3");
        Assert.Equal(new[] { "EndCutscene UNLOAD" }, Host.LoadedScenes);
        Assert.Contains("Total deaths: 1", Get<TMP_Text>("EndText").text);
        Assert.Contains("Total time: 0:0", Get<TMP_Text>("EndText").text);
        // Escape leaves the cutscene for the menu, where the scoreboard counts the run, and the
        // player object is gone.
        Do("press Escape", "wait 2");
        Assert.Contains("Runs Completed: 1", Show());
        Assert.True(Player._ == null);

        // After a restart, the kept prefs hold one run, a least-deaths record of 1 and a positive
        // best time.
        Restart();
        Assert.Equal((1, 1), (AssetDB._.prefs.runsCompleted, AssetDB._.prefs.leastDeaths));
        Assert.True(AssetDB._.prefs.bestTime > 0);
    }

    [Fact]
    public void PauseStopsTimeWithStaticAndMuteThenResumesRetriesAndLeavesForTheMenu()
    {
        Load(0);
        // Pausing sets timeScale to 0, shows the static and greyscale overlays, drops the music
        // pitch to 0.9 and mutes the player's audio. A second Escape undoes all of it.
        Do("press Escape");
        Assert.True(GameManager.isPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Get<Transform>("Static").gameObject.activeSelf && Get<Transform>("Greyscale").gameObject.activeSelf);
        Assert.Equal(0.9f, AudioManager._.music.pitch);
        Assert.True(P.GetComponent<AudioSource>().mute);
        Do("press Escape");
        Assert.False(GameManager.isPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(P.GetComponent<AudioSource>().mute);

        Do("press Escape", "click Resume");
        Assert.False(GameManager.isPaused);
        // Retry from the pause menu kills the player. After 60 frames to finish dying, the menu
        // exit, with its confirmation, leaves MainMenu as the only scene.
        Do("press Escape", "click Retry");
        Assert.IsType<DeathHit>(P.currentState);
        Do("wait 60", "press Escape", "click MainMenu", "click ConfirmMenu", "wait 2");
        Assert.Equal(new[] { "MainMenu" }, Host.LoadedScenes);
    }

    [Fact]
    public void NoPauseWhileDying()
    {
        Load(0);
        // x 44 is a death spot, and Escape during the death does not pause.
        Put(44, 0);
        Do("press Escape");
        Assert.False(GameManager.isPaused);
    }

    [Fact]
    public void HudShowsRunTimeAndDeathsInAFullRunAndFollowsTheLevel()
    {
        Load(1);
        // A level loaded from the menu is not a full run, so the score panel stays hidden, while
        // the level name and signal sprite follow the level.
        Assert.False(Get<Transform>("ScoreContainer").gameObject.activeSelf);
        Assert.Equal("Level 2", Get<TMP_Text>("LevelName").text);
        Assert.Equal("Signal2", Get<UnityEngine.UI.Image>("Signal").sprite.name);

        // Back at the menu, a full run is started. The 53 frames after the skip, at 0.02 s each,
        // come to just over 1 s, so the time reads 0:01 plus three digits of milliseconds, and the
        // second line counts 0 deaths.
        Do("press Escape", "click MainMenu", "click ConfirmMenu", "wait 2", "click Play", "wait 1", "press Escape", "wait 3", "wait 50");
        Assert.True(Get<Transform>("ScoreContainer").gameObject.activeSelf);
        Assert.Matches(@"^0:01:\d{3}\n0$", Get<TMP_Text>("RunScore").text);
        Assert.Equal("Level 1", Get<TMP_Text>("LevelName").text);
        Assert.Equal("Signal1", Get<UnityEngine.UI.Image>("Signal").sprite.name);
    }

    [Fact]
    public void CameraFollowsWithinTheLevelBoundsAndDebugKeysZoomAndPan()
    {
        Load(0);
        var cam = DollyCam._;
        // At x 40 the camera centres on the player. At x 80 it stops at 60, the level's bound.
        Put(40, 6);
        Do("wait 30");
        Assert.Equal(40f, cam.transform.position.x, 1);
        Put(80, 0);
        Do("wait 30");
        Assert.Equal(60f, cam.transform.position.x, 1);

        var size = cam.cam.orthographicSize;
        // Equals zooms in by shrinking orthographicSize, and L pans past the bound to beyond 60.5.
        // Backspace brings the camera back to 60 within 30 frames.
        Do("hold Equals", "wait 10", "release Equals");
        Assert.True(cam.cam.orthographicSize < size);
        Do("hold L", "wait 10", "release L");
        Assert.True(cam.transform.position.x > 60.5f);
        Do("press Backspace", "wait 30");
        Assert.Equal(60f, cam.transform.position.x, 1);
    }

    [Fact]
    public void TutorialPopupGrowsAndShrinksAndPromptsShowTheBoundKey()
    {
        Load(0);
        var popup = Get<RectTransform>("Popup");
        // The popup starts at scale zero, and the prompts show the bound keys in brackets.
        Assert.Equal(Vector3.zero, popup.localScale);
        Assert.Equal("[Space]", Get<TMP_Text>("JumpPrompt").text);
        Assert.Equal("Move with [Left] [Right]", Get<TMP_Text>("MovePrompt").text);
        Assert.Equal(45f, Get<Transform>("Arrow").eulerAngles.z, 1);

        // Near x 6 the popup grows: partway after three frames, then to full size at local
        // position (0, 2, 0) after ten more. At x 2 it shrinks back to zero the same way.
        Put(6, 0);
        Do("wait 3");
        Assert.InRange(popup.localScale.x, 0.05f, 0.95f);
        Do("wait 10");
        Assert.Equal(Vector2.one, (Vector2)popup.localScale);
        Assert.Equal(new Vector3(0, 2, 0), popup.localPosition);
        Put(2, 0);
        Do("wait 3");
        Assert.InRange(popup.localScale.x, 0.05f, 0.95f);
        Do("wait 10");
        Assert.Equal(Vector2.zero, (Vector2)popup.localScale);
    }

    [Fact]
    public void KeysAreReadAtOnceAfterARebind()
    {
        Load(0);
        // Right is rebound to D from the pause menu, and Escape then leaves the pause as well as
        // the page. Jump keeps its prompt, and holding D moves right at once.
        Do("press Escape", "click PauseSettings", "click PauseKeymap", "click Right", "wait 1", "press D", "press Escape");
        Assert.False(GameManager.isPaused);
        Assert.Equal("[Space]", Get<TMP_Text>("JumpPrompt").text);
        Do("hold D", "wait 5");
        Assert.IsType<MoveState>(P.currentState);
        Assert.True(P.CurrentVelocity.x > 0);
    }

    [Fact]
    public void DialogueOpensOnceTypesItsLinesAdvancesOnClicksAndCloses()
    {
        Load(0);
        var box = Get<Transform>("DialogueBox").gameObject;
        var text = Get<UnityEngine.UI.Text>("Dialogue");
        // x 24 opens the box. Three frames type one to five characters, and a click shows the
        // whole first line.
        Put(24, 0);
        Assert.True(box.activeSelf);
        Do("wait 3");
        Assert.InRange(text.text.Length, 1, 5);
        Do("press Mouse0");
        Assert.Equal("Hello there.", text.text);
        // The next click starts the second line, which 200 frames finish typing, and a further
        // click closes the box.
        Do("press Mouse0", "wait 200");
        Assert.Equal("Mind the spikes.", text.text);
        Do("press Mouse0");
        Assert.False(box.activeSelf);

        // Leaving to x 2 and coming back does not reopen the box.
        Put(2, 0);
        Put(24, 0);
        Assert.False(box.activeSelf);
    }

    [Fact]
    public void RotatorSpinsReticleFadesOnHoverAndMeasuringCameraHides()
    {
        Load(0);
        Assert.False(Get<Camera>("MeasuringCam").gameObject.activeSelf);
        var rotator = Get<ObjectRotator>("Rotator");
        var z = rotator.transform.eulerAngles.z;
        Do("wait 10");
        // 18 degrees in ten frames is 1.8 degrees per 0.02 s frame, or 90 degrees a second.
        Assert.Equal(z + 18f, rotator.transform.eulerAngles.z, 1);

        var reticle = Get<SpriteRenderer>("Reticle");
        // The reticle's material starts fully transparent.
        Assert.Equal(0f, reticle.material.color.a);
        Put(52, 0);
        Do("wait 30");
        var screen = Camera.main.WorldToViewportPoint(reticle.transform.position);
        // The reticle's viewport point times the screen size gives the pixel position for the
        // cursor. After 30 frames there the reticle is nearly opaque, and 30 frames after the
        // cursor leaves it is nearly clear.
        Do($"mouse {screen.x * Screen.width} {screen.y * Screen.height}", "wait 30");
        Assert.True(reticle.material.color.a > 0.85f);
        Do("mouse 0 0", "wait 30");
        Assert.True(reticle.material.color.a < 0.1f);
    }
}
