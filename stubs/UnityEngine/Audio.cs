// Stand-in for the engine's audio: nothing is heard; sources keep clip, volume, pitch and what was played (not the engine; lets the scripts run here)

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip { samples = lengthSamples, frequency = frequency };
            clip.name = name;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool playing;
        float startedAt, startTime, setTime;

        // Stand-in only: what was played, for a host to print.
        public int PlayCount;

        float Elapsed => (Time.unscaledTime - startedAt) * System.Math.Abs(pitch);

        // Playback runs on unscaled time; a clip that does not loop stops at its end.
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null || !isActiveAndEnabled) return false;
                if (!loop && startTime + Elapsed >= clip.length) { playing = false; return false; }
                return true;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying) return playing ? 0f : setTime;
                float t = startTime + Elapsed;
                return loop && clip.length > 0 ? t % clip.length : t;
            }
            set { setTime = value; if (playing) { startTime = value; startedAt = Time.unscaledTime; } }
        }

        public override bool enabled
        {
            get => base.enabled;
            set
            {
                bool was = base.enabled;
                base.enabled = value;
                if (value && !was && playOnAwake && clip != null) Play();
                if (!value) playing = false;
            }
        }

        public void Play()
        {
            PlayCount++;
            playing = clip != null;
            startTime = setTime;
            startedAt = Time.unscaledTime;
            setTime = 0;
        }

        public void Stop() { playing = false; setTime = 0; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }
}
