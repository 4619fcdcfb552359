/*
 * Applies pause effects while this object is active. OnEnable sets isPaused, static, greyscale, a
 * lowered music pitch and muting; OnDisable undoes them and resets the navigation pages.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour
{
    public PauseNavigation navigation;

    private void OnEnable()
    {
        GameManager.isPaused = true;
        TvStaticEnabler.EnableStatic();
        TvStaticEnabler.EnableGreyscale();
        AudioManager._.SetMusicPitch(0.9f);
        AudioManager._.MuteGame(true);
    }

    private void OnDisable()
    {
        navigation.ExitPage();

        GameManager.isPaused = false;
        TvStaticEnabler.DisableStatic();
        TvStaticEnabler.DisableGreyscale();
        AudioManager._.SetMusicPitch(1);
        AudioManager._.MuteGame(false);
    }
}
