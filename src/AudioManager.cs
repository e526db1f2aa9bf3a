using UnityEngine;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Plays the music and the sound effects over one AudioSource on a persistent "_AudioManager"
    /// object, created on first use. The callers check the sound and music settings themselves.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager mInstance;
        private AudioSource mAudioSource;

        public static AudioManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    GameObject go = new GameObject()
                    {
                        name = "_AudioManager",
                    };
                    GameObject.DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<AudioManager>();
                    mInstance.mAudioSource = go.AddComponent<AudioSource>();
                }
                return mInstance;
            }
        }

        public void PlaySFX(AudioClip clip)
        {
            if (clip != null)
            {
                mAudioSource.PlayOneShot(clip);
            }
        }

        /// <summary>
        /// The music already playing goes on; another clip replaces it.
        /// </summary>
        public void PlayBGM(AudioClip clip, bool loop)
        {
            if (mAudioSource.clip == clip && mAudioSource.isPlaying)
            {
                return;
            }
            mAudioSource.clip = clip;
            mAudioSource.loop = loop;
            mAudioSource.Play();
        }

        public void StopBGM()
        {
            mAudioSource.Stop();
        }
    }
}
