/*
 * Settings page: opens the keymap screen in place of itself, resets stats, toggles fullscreen and
 * binds two volume sliders to saved preferences. Slider values are loaded from prefs, and each
 * later change updates AudioManager and saves prefs at once.
 */
using UnityEngine;
using UnityEngine.UI;

using CRT.PlayerStates;

public class SettingsScreen : UISubmodule
{
    public Button keyboardConfig;
    public Button resetStats;
    public Button fullScreen;

    public KeymapScreen keymapScreen;

    public InputSlider musicVol;
    public InputSlider soundVol;

    public override void Awake()
    {
        base.Awake();

        keyboardConfig.onClick.AddListener(() =>
        {
            OpenKeymapScreen();
        });

        
        // resetStats may be left unassigned; both the wiring and the teardown skip it when it is
        // null.
        if (resetStats != null)
            resetStats.onClick.AddListener(() =>
        {
            ResetStats();
        });

        fullScreen.onClick.AddListener(() =>
        {
            ToggleFullScreen();
        });

        // Values load before the OnValueChanged handlers are added, so loading cannot call
        // SetMusicVol or SetSoundVol.
        musicVol.Value = AssetDB._.prefs.musicVol;
        soundVol.Value = AssetDB._.prefs.soundVol;

        musicVol.SetupBtns();
        soundVol.SetupBtns();

        musicVol.OnValueChanged += () => {
            SetMusicVol(musicVol.Value);
        };
        soundVol.OnValueChanged += () =>
        {
            SetSoundVol(soundVol.Value);
        };
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        keyboardConfig.onClick = null;
        if (resetStats != null)
            resetStats.onClick = null;

        musicVol.OnValueChanged = null;
        soundVol.OnValueChanged = null;
    }

    void OpenKeymapScreen()
    {
        keymapScreen.gameObject.SetActive(true);

        gameObject.SetActive(false);
    }

    void SetMusicVol(int value)
    {
        AssetDB._.prefs.musicVol = value;
        // Slider steps map to volume in tenths; for example, 7 gives 0.7.
        AudioManager._.SetMusicVol(value * 0.1f);
        AssetDB._.SavePrefs();
    }
    void SetSoundVol(int value)
    {
        AssetDB._.prefs.soundVol = value;
        AudioManager._.SetSfxVol(value * 0.1f);
        AssetDB._.SavePrefs();
    }



    void ResetStats()
    {
        AssetDB._.prefs.bestTime = -1;
        AssetDB._.prefs.leastDeaths = -1;
        AssetDB._.prefs.runsCompleted = 0;
        AssetDB._.SavePrefs();
    }

    void ToggleFullScreen()
    {
        // Keeps 1920x1080 and flips the current fullscreen flag.
        Screen.SetResolution(1920, 1080, !Screen.fullScreen);
    }

}
