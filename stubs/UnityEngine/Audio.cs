// Part of the stand-in for the Unity engine: audio clips and sources (nothing is heard; play time is kept).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        /// <summary>Length in seconds.</summary>
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>A clip played counts as playing until its length has passed in game time (for ever when looping).</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        float playEnd;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        public bool isPlaying => playing && clip != null && (loop || Time.time < playEnd);

        public void Play()
        {
            playing = true;
            playEnd = Time.time + (clip != null ? clip.length : 0f);
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public static class AudioListener
    {
        /// <summary>The master volume, 0..1.</summary>
        public static float volume { get; set; } = 1f;
    }
}
