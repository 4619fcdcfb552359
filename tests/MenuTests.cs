/*
 * Drives the main menu through text commands and checks its pages, the kept preferences and the
 * scene loads after each step. Each test starts from a fresh program with prefs in a folder of its
 * own, so values written here outlive only a Restart inside the same test. Do fails the test if
 * any command is refused, Show returns a text listing of the pages and texts, and
 * Host.LoadedScenes names the loaded scenes, which several tests filter to drop DontDestroyOnLoad.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1–9 and 23: the menus, what is kept, and the menu scenery.</summary>
public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuOpensWithItsButtonsAndABlankScoreboardUntilARunIsDone()
    {
        var show = Show();
        // A fresh prefs folder holds no finished run, so the scoreboard text is absent rather than
        // empty.
        Assert.Contains("page Root: Play, LevelSelect, Settings, Credits, Quit", show);
        Assert.DoesNotContain("text Scoreboard", show);

        var db = AssetDB._;
        // The records are set directly on the prefs object rather than by playing a run.
        db.prefs.runsCompleted = 1;
        db.prefs.bestTime = 65.5f;
        db.prefs.leastDeaths = 2;
        // The pause key goes back to the root page from a page below it, which shows the records.
        Do("click Settings", "click Keymap", "press Escape");
        show = Show();
        Assert.Contains("page Root:", show);
        Assert.DoesNotContain("page SettingsPage", show);
        Assert.DoesNotContain("page KeymapPage", show);
        // 65.5 s reads 1:05:500: minutes, then two-digit seconds, then three-digit milliseconds,
        // since 65.5 = 1 × 60 + 5.5.
        Assert.Contains("text Scoreboard: Best time: 1:05:500 | Least deaths: 2 | Runs Completed: 1", show);
    }

    [Fact]
    public void PlayShowsTheStartCutsceneSlidesThenLevelOneOfAFullRun()
    {
        // One frame after Play, the start cutscene is the only loaded scene.
        Do("click Play", "wait 1");
        Assert.Equal(new[] { "StartCutscene" }, Host.LoadedScenes);
        var anim = Object.FindObjectOfType<StartCutscene>().GetComponent<Animator>();
        // Each of the three advance inputs, Mouse0, Return and Space, moves the cutscene animator
        // on by one slide, from state 1 to state 3.
        Assert.Equal("1", anim.CurrentStateName);
        Do("press Mouse0");
        Assert.Equal("2", anim.CurrentStateName);
        Do("press Return");
        Assert.Equal("3", anim.CurrentStateName);
        // Space on the last slide ends the cutscene, and two frames later the first level is
        // loaded.
        Do("press Space", "wait 2");
        Assert.Contains("Alpha_Tutorial", Host.LoadedScenes);
        Do("wait 50");
        // Fifty frames of the fixed 0.02 s step make 1.0 s, so runTime falls within 0.9 to 1.1
        // with a few frames of slack. The run counts as complete because it began from Play.
        Assert.True(GameManager._.isCompleteRun);
        Assert.Equal(0, GameManager._.levelId);
        Assert.InRange(GameManager._.runTime, 0.9f, 1.1f);
        Assert.Equal(0, GameManager._.deathCount);
    }

    [Fact]
    public void EscapeSkipsTheStartCutscene()
    {
        // Escape on the first slide skips every slide, so two frames later the first level is the
        // only scene besides DontDestroyOnLoad.
        Do("click Play", "wait 1", "press Escape", "wait 2");
        Assert.Equal(new[] { "Alpha_Tutorial" }, Host.LoadedScenes.Where(s => s != "DontDestroyOnLoad"));
    }

    [Fact]
    public void LevelSelectLoadsTheChosenLevelAndDisablesTheCurrentOneInPause()
    {
        Do("click LevelSelect");
        // The level buttons are labelled from 1, so "click 2" loads the second level, whose
        // levelId is 1.
        Assert.Contains("page LevelSelectPage: LevelSelectBack, LevelButton(Clone) [1], LevelButton(Clone) [2], LevelButton(Clone) [3]", Show());
        Do("click 2", "wait 2");
        Assert.Contains("Alpha_Asian_Diff", Host.LoadedScenes);
        Assert.False(GameManager.isPaused);
        Assert.Equal(1, GameManager._.levelId);
        // Loading a level from the menu leaves the game unpaused and puts the player on the
        // level's respawn point.
        Assert.Equal(LevelManager._.RespawnPoint, Player._.transform.position);

        Do("press Escape", "click PauseLevelSelect");
        // In the pause menu, the button of the level being played is disabled: button 2 for
        // levelId 1.
        Assert.Contains("LevelButton(Clone) (disabled) [2]", Show());
        Do("click 3", "wait 2");
        Assert.Equal(2, GameManager._.levelId);
        Assert.False(GameManager.isPaused);
        Assert.Equal(LevelManager._.RespawnPoint, Player._.transform.position);
    }

    [Fact]
    public void SettingsSlidersStepWithinTheirRangeSetTheVolumeAndAreSaved()
    {
        Do("click Settings", "click MusicDown", "click MusicDown", "click SoundUp");
        // Two steps down from 10 give 8, and a step up from 10 stays at 10. The audio volume is
        // the value divided by 10, so 8 gives 0.8.
        Assert.Equal("8", Find<TMP_Text>("MusicValue").text);
        Assert.Equal("10", Find<TMP_Text>("SoundValue").text);
        Assert.Equal(0.8f, AudioManager._.music.volume, 3);
        Assert.Equal(1f, AudioManager._.sfx.volume, 3);
        Restart();
        // musicVol survives a restart, so the slider writes through to the kept prefs.
        Assert.Equal(8, AssetDB._.prefs.musicVol);

        AssetDB._.prefs.runsCompleted = 3;
        AssetDB._.prefs.bestTime = 10;
        bool fullScreen = Screen.fullScreen;
        Do("click Settings", "click ResetStats", "click Fullscreen");
        // Reset stats puts the runs at 0 and both the best time and the least deaths at -1.
        // Fullscreen flips Screen.fullScreen.
        Assert.Equal((0, -1f, -1), (AssetDB._.prefs.runsCompleted, AssetDB._.prefs.bestTime, AssetDB._.prefs.leastDeaths));
        Assert.NotEqual(fullScreen, Screen.fullScreen);
    }

    [Fact]
    public void KeymapBindsTheNextKeyCancelsOnPauseAndPresetsRebindAll()
    {
        Do("click Settings", "click Keymap");
        var show = Show();
        Assert.Contains("page KeymapPage:", show);
        // The keymap page lists no [Pause] entry.
        Assert.DoesNotContain("[Pause]", show);

        Do("click Jump", "wait 1");
        // One frame after Jump is clicked, the page asks for a key. The next press, K, becomes the
        // Jump binding and shows as [K].
        Assert.Contains("Press a button", Show());
        Do("press K");
        Assert.Equal(KeyCode.K, AssetDB.GetKBKey(InputMap.Jump));
        Assert.Contains("[K]", Show());

        // The pause key cancels a pending choice (and the menu goes back to its root page); the binding stays.
        Do("click Jump", "wait 1", "press Escape");
        Assert.Equal(KeyCode.K, AssetDB.GetKBKey(InputMap.Jump));
        Assert.DoesNotContain("Press a button", Show());

        Do("click Settings", "click Keymap", "click WASD");
        // The WASD preset rebinds every direction at once, and after a Restart the Left binding
        // still reads A from the kept prefs.
        Assert.Equal(KeyCode.W, AssetDB.GetKBKey(InputMap.Up));
        Assert.Equal(KeyCode.D, AssetDB.GetKBKey(InputMap.Right));
        Restart();
        Assert.Equal(KeyCode.A, AssetDB.GetKBKey(InputMap.Left));
    }

    [Fact]
    public void LeavingTheKeymapDropsAPendingChoice()
    {
        // Clicking Down leaves a key pending. The page is then left and reopened, so the later K
        // must not bind, and Down keeps DownArrow.
        Do("click Settings", "click Keymap", "click Down", "click KeymapBack", "click Keymap", "wait 1", "press K");
        Assert.Equal(KeyCode.DownArrow, AssetDB.GetKBKey(InputMap.Down));
        Assert.DoesNotContain("Press a button", Show());
    }

    [Fact]
    public void CreditsPlayTheEndCutsceneWithoutFiguresThenReturnToTheMenu()
    {
        Do("click Credits", "click Ending", "wait 1");
        // Ending, run from the credits, loads the end cutscene on its own. Its text is only "The
        // end.", with no run figures.
        Assert.Equal(new[] { "EndCutscene UNLOAD" }, Host.LoadedScenes.Where(s => s != "DontDestroyOnLoad"));
        Assert.Equal("The end.", Find<TMP_Text>("EndText").text);
        // Three clicks pass the end slides, and one more frame returns to MainMenu. runsCompleted
        // stays 0 because no run was played.
        Do("press Mouse0", "press Mouse0", "press Mouse0", "wait 1");
        Assert.Contains("MainMenu", Host.LoadedScenes);
        Assert.Equal(0, AssetDB._.prefs.runsCompleted);
    }

    [Fact]
    public void QuitPromptConfirmEndsTheProgram()
    {
        Do("click Quit", "click CancelQuit");
        // Cancel closes the prompt without asking Host to quit. Only ConfirmQuit sets
        // QuitRequested.
        Assert.False(Host.QuitRequested);
        Do("click Quit", "click ConfirmQuit");
        Assert.True(Host.QuitRequested);
    }

    [Theory]
    [InlineData("Tutorial", "Alpha_Tutorial", 0)]
    [InlineData("Asian", "Alpha_Asian_Diff", 1)]
    [InlineData("Sandbox", "Alpha_Sandbox", 2)]
    public void AlphaLevelButtonsLoadTheirLevel(string button, string scene, int id)
    {
        // Each alpha button loads its scene within three frames, with the matching levelId,
        // unpaused, and with the player on the respawn point, just as the numbered level buttons
        // do.
        Do("click " + button, "wait 3");
        Assert.Equal(new[] { scene }, Host.LoadedScenes.Where(s => s != "DontDestroyOnLoad"));
        Assert.Equal(id, GameManager._.levelId);
        Assert.False(GameManager.isPaused);
        Assert.Equal(LevelManager._.RespawnPoint, Player._.transform.position);
    }

    [Fact]
    public void MenuSceneryFollowsTheCursorAndDrifts()
    {
        var camY = Camera.main.transform.position.y;
        // With the cursor at 0 0, the eyes move to negative local x and y, toward that corner.
        // After 20 frames the camera's y has drifted from its start.
        Do("mouse 0 0", "wait 20");
        var eyes = Find<RectTransform>("Eyes");
        Assert.True(eyes.localPosition.x < 0 && eyes.localPosition.y < 0);
        var middle = Find<RectTransform>("Middle");
        Assert.Equal(new Vector2(100, 50), (Vector2)middle.localPosition);
        Assert.NotEqual(camY, Camera.main.transform.position.y);

        Do("click Credits");
        Assert.Equal("1 / 3", Find<TMP_Text>("SlideNumber").text);
        // Three NextSlide clicks from slide 1 would go past slide 3, yet "3 / 3" is expected. So
        // the slides stop at the last one instead of wrapping, and only the current slide object
        // is active.
        Do("click NextSlide", "click NextSlide", "click NextSlide");
        Assert.Equal("3 / 3", Find<TMP_Text>("SlideNumber").text);
        Assert.True(Find<Transform>("Slide3").gameObject.activeSelf);
        Assert.False(Find<Transform>("Slide1").gameObject.activeSelf);
    }
}
