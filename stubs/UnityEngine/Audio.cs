// Stand-in for the Unity engine's audio: AudioClip, AudioSource (play state kept, audible plays recorded), AudioListener.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name, float length = 0f) { m_Name = name; this.length = length; }
        public float length { get; set; }   // 0: a non-looping play lasts until Stop
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        // Names of the clips that were started audibly (Play/PlayOneShot/PlayClipAtPoint), in order; EngineHost.Reset clears it.
        public static readonly List<string> Played = new List<string>();

        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        public bool playOnAwake = true;
        bool m_Playing;
        float m_StartTime;

        public bool isPlaying
        {
            get
            {
                if (!m_Playing) return false;
                if (!loop && clip != null && clip.length > 0 && Time.time - m_StartTime >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }
        public float time { get { return m_Playing ? Time.time - m_StartTime : 0f; } }

        public void Play() { if (clip == null) return; m_Playing = true; m_StartTime = Time.time; Record(clip, volume); }
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) Record(c, volume * volumeScale); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { if (c != null) Log(c, 1f); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float vol) { if (c != null) Log(c, vol); }

        void Record(AudioClip c, float vol) { if (!mute && enabled) Log(c, vol); }
        static void Log(AudioClip c, float vol)
        {
            if (vol > 0 && AudioListener.volume > 0 && !AudioListener.pause) Played.Add(c.name);
        }
    }
}
