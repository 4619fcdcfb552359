using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Music and sound volumes, the pause mute and the menu button sound.
/// </summary>
public class AudioManager : SingletonPersist<AudioManager>
{
    public AudioSource music;
    public AudioSource sfx;
    public SoundCard buttonPress;

    private float sfxVol = 1f;

    private void Awake()
    {
        Startup(this);
    }

    protected override void RunOnce()
    {
        SetMusicVol(AssetDB._.prefs.musicVol * 0.1f);
        SetSfxVol(AssetDB._.prefs.soundVol * 0.1f);
        music.Play();

        // Sources that come with a later scene get the sound volume too.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SetSfxVol(sfxVol);
    }

    public static void PlayButtonPressSound()
    {
        _.buttonPress.PlayRandomOneShot(_.sfx);
    }

    public void SetMusicVol(float vol)
    {
        music.volume = vol;
    }

    /// <summary>
    /// Every source but the music is a sound effect.
    /// </summary>
    public void SetSfxVol(float vol)
    {
        sfxVol = vol;
        foreach (var source in FindObjectsOfType<AudioSource>(true))
        {
            if (source != music) source.volume = vol;
        }
    }

    public void SetMusicPitch(float pitch)
    {
        music.pitch = pitch;
    }

    /// <summary>
    /// Silences the game's sounds; the music and the button sound stay on.
    /// </summary>
    public void MuteGame(bool mute)
    {
        foreach (var source in FindObjectsOfType<AudioSource>(true))
        {
            if (source != music && source != sfx) source.mute = mute;
        }
    }
}
