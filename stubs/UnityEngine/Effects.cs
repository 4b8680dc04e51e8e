// Part of the stand-in for the Unity engine: particle systems and animators (state only; nothing is drawn).
namespace UnityEngine
{
    /// <summary>Plays for duration + startLifetime seconds of game time after Play (for ever when looping).</summary>
    public class ParticleSystem : Component
    {
        bool playing;
        float playEnd;

        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public bool loop { get; set; } = true;

        public bool isPlaying => playing && (loop || Time.time < playEnd);

        public void Play()
        {
            playing = true;
            playEnd = Time.time + duration + startLifetime;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The name given to the latest SetTrigger call (null before any).</summary>
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }
}
