/*
 * Drives background music from the stored MusicOn preference. Start sends a sound query through
 * MegaAPIBridge and then calls PlayMusic right away. The query's response only writes or copies
 * the MusicOn and SoundOn preferences and never calls PlayMusic itself. So PlayMusic in Start
 * reads whatever MusicOn holds at that moment. In this code a value of 1 means off and 0 means on.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    [RequireComponent(typeof(MegaAPIBridge))]
    public class BGMTransition : MonoBehaviour
    {
        public AudioClip AudioClip;
        public bool IsLoop;

        private static BGMTransition mInstance;
        /// <summary>
        /// On first access this creates the holder object and keeps it across scene loads, and
        /// RequireComponent makes AddComponent add a MegaAPIBridge as well. That instance starts
        /// with no AudioClip, so its Start stops the BGM unless a clip is assigned before Start
        /// runs.
        /// </summary>
        public static BGMTransition Instance
        {
            get
            {
                if (mInstance == null)
                {
                    GameObject audioState = new GameObject()
                    {
                        name = "_AudioState",
                    };
                    GameObject.DontDestroyOnLoad(audioState);
                    mInstance = audioState.AddComponent<BGMTransition>();
                }
                return mInstance;
            }
        }
        protected void Start()
        {
            MegaAPIBridge.sendAndroidEvent("SOUND_QUERY", onSoundResponse);
            PlayMusic();
        }

        public void onSoundResponse(string eventID, string response)
        {
            
            
            // Responses other than "success", and unknown event IDs, change nothing. SOUND_NO only
            // copies the stored values into PlayerState.
            if (response == "success")
            {
                
                if (eventID == "SOUND_ON")
                {
                    
                    PlayerPrefs.SetInt("MusicOn", 0);
                    PlayerPrefs.SetInt("SoundOn", 0);
                    
                    Debug.Log("Loading --- GameLoadingPanel.cs --- SoundOn    0");
                }
                else if (eventID == "SOUND_OFF")
                {
                    PlayerPrefs.SetInt("MusicOn", 1);
                    PlayerPrefs.SetInt("SoundOn", 1);
                    
                    Debug.Log("Loading --- GameLoadingPanel.cs --- SoundOff    1");
                }
                else if (eventID == "SOUND_NO")
                {
                    GameState.Instance.PlayerState.musicon = PlayerPrefs.GetInt("MusicOn");
                    GameState.Instance.PlayerState.soundon = PlayerPrefs.GetInt("SoundOn");
                    Debug.Log("Loading --- GameLoadingPanel.cs --- SoundNo");

                }
            }
            else
            { }

        }
        public void PlayMusic()
        {
            if (AudioClip == null)
            {
                Cytania.ProjectAircraft.AudioManager.Instance.StopBGM();
                return;
            }
            // GetInt returns 0 when the key was never stored, so a fresh install plays the clip;
            // only a stored 1 stops it.
            GameState.Instance.PlayerState.musicon = PlayerPrefs.GetInt("MusicOn");
            int musicValue = GameState.Instance.PlayerState.musicon;
            if (musicValue == 1)
            {
                Cytania.ProjectAircraft.AudioManager.Instance.StopBGM();
            }
            else
            {
                // 播放新的音乐
                Cytania.ProjectAircraft.AudioManager.Instance.PlayBGM(AudioClip, IsLoop);
            }
        }
    }
}
