// A stand-in for the Unity engine's audio: sources keep time and state, and no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Blank placeholder audio: a clip is only its length in seconds.
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public float time;
        bool paused;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
            paused = false;
        }

        public void Pause()
        {
            paused |= isPlaying;
            isPlaying = false;
        }

        public void UnPause()
        {
            isPlaying |= paused;
            paused = false;
        }

        public void Stop()
        {
            time = 0f;
            isPlaying = paused = false;
        }

        // Play on awake.
        internal override void Wake()
        {
            if (clip != null)
            {
                Play();
            }
        }

        // As in Unity, a clip that plays to its end stops and goes back to time 0.
        internal void Advance(float seconds)
        {
            time += seconds;
            isPlaying = time < clip.length;
            time = isPlaying ? time : 0f;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
