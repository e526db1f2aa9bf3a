// Stand-in for the Unity engine's audio: AudioClip, AudioSource (play state kept, plays recorded).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { m_Name = name; }
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips started (Play/PlayOneShot) while enabled, in order; EngineHost.Reset clears it.
        public static readonly List<string> Played = new List<string>();

        public AudioClip clip;
        public bool loop;
        bool m_Playing;

        // A clip here has no length: it plays until Stop.
        public bool isPlaying { get { return m_Playing; } }

        public void Play() { if (clip == null) return; m_Playing = true; Record(clip); }
        public void Stop() { m_Playing = false; }
        public void PlayOneShot(AudioClip c) { if (c != null) Record(c); }

        void Record(AudioClip c) { if (enabled) Played.Add(c.name); }
    }
}
