/*
 * Runs the pause menu. Start reads the stored music and sound switches, caches the panel's sprites
 * and hides the panel, and the first Update afterwards plays its slide-in tween. Escape or the
 * resume button restores the health display, rewinds the tween and resumes the game, while Return
 * clears the level, win, revive and death fields before going back to the main menu. The music and
 * sound toggles flip a flag, swap a pair of cached sprites, and write the new value to both
 * PlayerPrefs and the player state.
 */
using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace  Cytania.ProjectAircraft
{
    public class GamePausePanel : MonoBehaviour
    {
        public GameObject Panel;
        /// <summary>
        /// Filled in Start from Panel's child sprites in hierarchy order. Indices 1 and 2 are shown
        /// for music on and off, and 4 and 5 for sound, so at least six sprites are needed.
        /// </summary>
        private UISprite[] ButtonPic;

        /// <summary>
        /// A value of 0 means the slide-in tween is still to play. Update sets it to 1 after
        /// playing, and GameResume sets it back to 0.
        /// </summary>
        private int nState = 0;

		public UILabel SoundLabel;
		public UILabel MusicLabel;

        private bool sound = true;
        private bool music = true;

		public GameObject HealthSlider;
		public GameObject LabelHealth;
		
        public void Return()
        {
			bool active = true;
			HealthSlider.gameObject.SetActive(active);
			LabelHealth.gameObject.SetActive(active);
			
            GameState.Instance.nLevelState = 0;
            GameState.Instance.nWinState = 0;
            GameState.Instance.IsRevive = false;
            GameState.Instance.nDeathNum = 0;
            GameState.Instance.ReturnToMainMenu();
        }

        public void Start()
        {
            int nmusic = PlayerPrefs.GetInt("MusicOn");
            // A stored 0 means on, and GetInt returns 0 for a missing key, so both switches start
            // on when nothing has been saved.
            music = nmusic ==0;

            int nsound = PlayerPrefs.GetInt("SoundOn");
            sound = nsound == 0;

            // The sprites are collected while Panel is still active, because
            // GetComponentsInChildren skips inactive objects by default. Hiding the panel first
            // would leave the array short.
            ButtonPic = Panel.GetComponentsInChildren<UISprite>();
            Panel.SetActive(false);

            ButtonPic[1].gameObject.SetActive(music);
            ButtonPic[2].gameObject.SetActive(!music);
            ButtonPic[4].gameObject.SetActive(sound);
            ButtonPic[5].gameObject.SetActive(!sound);

            //添加初始化动作
            Panel.GetComponent<TweenPosition>().Reset();

            nState = 0;

			string[] fonts = SoundLabel.font.dynamicFont.fontNames;
			// When the dynamic font lists a single name, three fallback names are placed ahead of
			// it, giving four entries. A longer list is left unchanged.
			if (fonts.Length == 1)
			{
				string[] new_fonts = new string[fonts.Length + 3];
				new_fonts[0] = "Anjelika Rose";
				new_fonts[1] = "SimHei";
				new_fonts[2] = "Heiti SC";
				for (int i = 0; i < fonts.Length; i++)
				{
					new_fonts[i + 3] = fonts[i];
				}
				SoundLabel.font.dynamicFont.fontNames = new_fonts;
			}

			byte[] str1 = new byte[] {229, 163, 176,32, 233, 159,179};
			string soundText = System.Text.Encoding.UTF8.GetString(str1);
		
			byte[] str2 = new byte[] {233, 159,179, 32, 228, 185,144};
			string musicText = System.Text.Encoding.UTF8.GetString(str2);
			if(SoundLabel != null)
			{
				SoundLabel.text = soundText;
			}
			
			if(MusicLabel != null)
			{
				MusicLabel.text = musicText;
			}
        }

        public void Update()
        {
            if (nState == 0)
            {
                Panel.GetComponent<TweenPosition>().Play();
                nState = 1;
            }

	        CheckESC();
		}
		
		private void CheckESC()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				GameResume();
			}
		}
		
        public void GameResume()
        {
			bool active = true;
			HealthSlider.gameObject.SetActive(active);
			LabelHealth.gameObject.SetActive(active);
			
            Panel.GetComponent<TweenPosition>().Reset();
            // Resetting nState makes the next Update play the slide-in tween again.
            nState = 0;

            GameState.Instance.ResumeGame();
        }

        #region 背景音乐、 音效开关
        //开关音乐
        public void onMusicClick()
        {
            music = !music;
            ButtonPic[1].gameObject.SetActive(music);
            ButtonPic[2].gameObject.SetActive(!music);

            // The mapping is inverted: music on stores 0 and off stores 1, matching the read in
            // Start.
            int nmusic = music ? 0 : 1;
            PlayerPrefs.SetInt("MusicOn", nmusic);
            GameState.Instance.PlayerState.musicon = nmusic;

			GameObject musicObject = GameObject.FindGameObjectWithTag("Music");
			if(musicObject != null)
			{
				// The Music-tagged object must carry a BGMTransition. PlayMusic is called on every
				// toggle, both when turning music on and when turning it off.
				musicObject.GetComponent<BGMTransition>().PlayMusic();
			}
        }

        //开关音效
        public void onSoundClick()
        {
            sound = !sound;
            ButtonPic[4].gameObject.SetActive(sound);
            ButtonPic[5].gameObject.SetActive(!sound);

            // Sound uses the same inverted mapping: 0 for on and 1 for off.
            int nsound = sound ? 0 : 1;
            PlayerPrefs.SetInt("SoundOn", nsound);
            GameState.Instance.PlayerState.soundon = nsound;
        }
        #endregion
    }
}
