/*
 * Runs the home screen. Start reads sound settings and saved tutorial progress, sends a player
 * whose NewPlayer1 value is not negative straight into GamePlay, and otherwise may flag new-player
 * UI. Update pops a promo panel and then a daily login panel. GameState.nDengLuState is shared by
 * the pop and close handlers as the step counter: 1 while the promo is open, 2 once it closes, 3
 * while the login panel is open, and 0 when the sequence is over.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class HomeStart : MonoBehaviour
    {
		public GameObject Panel; 
		public GameObject little; 
		public GameObject back; 
		public GameObject black; 
        public GameObject hand;
		
		public GameObject Panel_HaoHua;
		public GameObject little2;
		
		public GameObject Panel_DengLu;

        public GameObject Panel_Exit;
        public GameObject little_Exit;

        public GameObject Panel_9Game;

        public GameObject MoreBtn;
        public GameObject SetupBtn;
        public GameObject ShopBtn;
        public GameObject GiftBtn;
        public GameObject StartBtn;

        /// <summary>
        /// Seconds since Start for each popup's delay; a value of -1 means that popup's check has
        /// already fired.
        /// </summary>
        private float fTimeHaoHua;
        private float fTimeDengLu;

        /// <summary>
        /// Lets InitUpdate run once, on the first Update after Start.
        /// </summary>
        public bool bFirst = true;
		void Start()
		{
			GameState.Instance.InitSDK();
			int nMusicOn = GameState.Instance.PlayerState.musicon; 
			// GetInt yields 0 when the key has never been saved, so a first run starts with 0 for
			// both music and sound.
			nMusicOn = PlayerPrefs.GetInt("MusicOn");
			GameState.Instance.PlayerState.musicon = nMusicOn;

			int nSoundOn = PlayerPrefs.GetInt("SoundOn");
			GameState.Instance.PlayerState.soundon = nSoundOn;

            Panel_HaoHua.SetActive(false);

            bool bIsNew = false;

            int nNewPlayerState = 0;
            if (PlayerPrefs.HasKey("NewPlayer1"))
                nNewPlayerState = PlayerPrefs.GetInt("NewPlayer1");


            // A missing NewPlayer1 key reads as 0, so only a saved negative value keeps the player
            // on this screen. A value of 0 or more resets the level state and loads GamePlay at
            // once.
            if (nNewPlayerState >= 0)
            {
                Debug.Log("HomeStart.cs nLevelState == 0 GameState.Instance.bHome = " + GameState.Instance.bHome.ToString());     
                //如果剧情还没有走完的话，继续走剧情
                GameState.Instance.nLevelState = 0;
                GameState.Instance.IsNewPlayer = true;
                Application.LoadLevel("GamePlay");
            }
            else
            {
                int nNewPlayerState_UI = 0;
                if (PlayerPrefs.HasKey("NewPlayer2"))
                    nNewPlayerState_UI = PlayerPrefs.GetInt("NewPlayer2");

                // Here the in-game value is negative. New-player UI is shown only when it equals
                // NewPlayerInGame.supply7 and NewPlayer2 has reached NewPlayerStatus2.awardget.
                if (nNewPlayerState == (int)NewPlayerInGame.supply7
                   && nNewPlayerState_UI >= (int)NewPlayerStatus2.awardget)
                {
                    GameState.Instance.PlayerState.newplayer = 8;
                    bIsNew = true;

                    GameState.Instance.IsNewPlayer = true;
                }
            }
			
			// Zero arms both popup timers for this scene load.
			fTimeHaoHua = 0f;
            fTimeDengLu = 0f;
			///buy
			UILabelCount.enabled = false;

            Panel_Exit.SetActive(false);
            little_Exit.SetActive(false);

            Panel_9Game.SetActive(false);

            bFirst = true;

            SetStatus(bIsNew);
		}

        /// <summary>
        /// For a new player, disables the shop and gift buttons and shows the black overlay and the
        /// hand; otherwise it does the reverse. Each object is null-checked, so a scene may leave
        /// any of them unset.
        /// </summary>
        public void SetStatus(bool bNewPlayer)
        {
            if (ShopBtn != null)
            {
                UIButton btn = ShopBtn.GetComponent<UIButton>();
                if (btn != null)
                    btn.enabled = !bNewPlayer;
            }
            if (GiftBtn != null)
            {
                UIButton btn = GiftBtn.GetComponent<UIButton>();
                if (btn != null)
                    btn.enabled = !bNewPlayer;
            }

            if (black != null)
            {
                black.gameObject.SetActive(bNewPlayer);
            }

            if (hand != null)
            {
                hand.gameObject.SetActive(bNewPlayer);
            }
        }

        void InitUpdate()
        {
        }

        void Update()
        {
            if (bFirst)
            {
                InitUpdate();
                bFirst = false;
            }

            // fTimeHaoHua set to -1 marks the promo as already shown, so it pops at most once per scene
            // load. The 0.25 check is covered by the 0.5 check, so the real delay is just over 0.5
            // s. It also waits while the settings panel is open.
            if (fTimeHaoHua >= 0)
            {
                fTimeHaoHua += Time.deltaTime;
                if (fTimeHaoHua > 0.25f
                    && fTimeHaoHua > 0.5f
                    && !GameState.Instance.bSetSound)
                {
                    fTimeHaoHua = -1;

                    onPopHaoHua();
                }
            }

            // The login check starts only after the promo has closed (state 2). It then waits more
            // than 0.5 s and until the settings panel is shut.
            if (GameState.Instance.nDengLuState == 2
                && fTimeDengLu >= 0)
            {
                fTimeDengLu += Time.deltaTime;
                if (fTimeDengLu > 0.5f
                       && !GameState.Instance.bSetSound)
                {
                    fTimeDengLu = -1;

                    int nDayLogin = 0;    //说明：这一天登录了。只是记录一下登录过没有而已
                    if (PlayerPrefs.HasKey("DayLogin"))
                        nDayLogin = PlayerPrefs.GetInt("DayLogin");

					bool bDengLu = false;
					// Only DayLogin values 0 to 6 map to a DayN key; any other value skips the
					// popup.
					if(nDayLogin >= 0 && nDayLogin <= 6)
					{
						string sDay = "Day" + nDayLogin.ToString();

                        int nTmpDengLu = 0;
                        if (PlayerPrefs.HasKey(sDay))
                            nTmpDengLu = PlayerPrefs.GetInt(sDay);

                        string sDengLuTime = string.Empty;
                        if (PlayerPrefs.HasKey("CurDay"))   //最后登录时间
                            sDengLuTime = PlayerPrefs.GetString("CurDay");

						// The popup shows when that day's flag is still 0 and CurDay differs from
						// today's date as formatted by DateTime.ToString in the current culture.
						// Example: DayLogin 2, Day2 equal to 0 and CurDay from an earlier date
						// give bDengLu true.
						if(nTmpDengLu == 0)
						{
							if(System.DateTime.Now.Date.ToString() != sDengLuTime)
							{ 
                                bDengLu = true;
                            }
						}
					}
					
                    // If the popup is skipped, state 0 ends the promo and login sequence.
                    if(bDengLu)
                        onPopDengLu();
                    else
                        GameState.Instance.nDengLuState = 0;
                }
            }
			
            CheckESC();
        }

        //奔跑吧！狙击面饼,排行
        public void onRank()
        {
        }

        //商店
        public void onShop()
        {
            GameState.Instance.nLevelState = 3;
            Application.LoadLevel("Level");
        }

        public void onVoid()
        {
        }

        int nDelDataClick = 0;
        //清除所有数据操作
        public UILabel UILabelCount;
        public void onDelClic()
        {
            nDelDataClick++;
            if (nDelDataClick >= 5)
            {
                // On the fifth tap, onClearData writes the starting values and sets
                // GameState.IsNewPlayer. DeleteAll then removes every PlayerPrefs key, and the
                // home scene reloads.
                onClearData();

                PlayerPrefs.DeleteAll();

                nDelDataClick = 0;

                Application.LoadLevel("home");
            }

            // The label shows the running count, for example "3" after three taps, and hides once
            // the count is back at 0.
            UILabelCount.enabled = nDelDataClick != 0 ? true : false;
            UILabelCount.text = nDelDataClick.ToString();
        }

		//重新开始游戏                                                 
        public void onSetClic() 
		{
            Panel.SetActive(true);
			little.SetActive(true);
			back.SetActive(true);
            // While bSetSound is true, the popup timers hold off, and Escape closes this panel
            // instead of asking to exit.
            GameState.Instance.bSetSound = true;
		}
		
		///20130602
		public void onCloseHaoHua()
		{
			Panel_HaoHua.SetActive(false);
            // Moves the sequence to state 2, which lets the login check in Update begin.
            GameState.Instance.nDengLuState = 2;
		}
		
		public void onPopHaoHua()
        {
			Panel_HaoHua.SetActive(true);
            // State 1 keeps the login check in Update from running while the promo is open.
            GameState.Instance.nDengLuState = 1;
		}
		
		///20130602
		public void onCloseDengLu()
		{
			Panel_DengLu.SetActive(false);
            GameState.Instance.nDengLuState = 0;
		}
		
		public void onPopDengLu()
        {
            // State 3 moves the sequence off the value 2 that Update checks, so the login panel is
            // not popped a second time.
            GameState.Instance.nDengLuState = 3;
			Panel_DengLu.SetActive(true);
		}

        public void onClearData()
        {
            // Writes fresh-start values: tutorial keys at 0, levelID -1 so the next play goes
            // straight to GamePlay, 2000 coins, only the first gun unlocked, boosts and
            // consumables cleared, and the login-day flags, DayLogin and CurDay reset.
            PlayerPrefs.SetInt("NewPlayer1", 0);
            PlayerPrefs.SetInt("NewPlayer2", 0);
            PlayerPrefs.SetInt("NewPlayer3", 0);

            //重置玩家状态
            PlayerPrefs.SetInt("levelID", -1);
            PlayerPrefs.SetInt("levelID_finish", 1);

            PlayerPrefs.SetInt("lives", 1);
            PlayerPrefs.SetInt("score", 0);
            PlayerPrefs.SetInt("coins", 2000);
            PlayerPrefs.SetInt("CurGun", 0);
            PlayerPrefs.SetInt("CurPal", -1);

            PlayerPrefs.SetInt("gun_grd1", 0);
            PlayerPrefs.SetInt("gun_grd2", -1);
            PlayerPrefs.SetInt("gun_grd3", -1);
            PlayerPrefs.SetInt("gun_grd4", -1);

            PlayerPrefs.SetInt("gun_lck1", 1);
            PlayerPrefs.SetInt("gun_lck2", 0);
            PlayerPrefs.SetInt("gun_lck3", 0);
            PlayerPrefs.SetInt("gun_lck4", 0);

            PlayerPrefs.SetInt("gun_cst20", -1);
            PlayerPrefs.SetInt("gun_cst30", 500);
            PlayerPrefs.SetInt("gun_cst40", -1);

            PlayerPrefs.SetInt("addhealth", 0);
            PlayerPrefs.SetInt("addshield", 0);
            PlayerPrefs.SetInt("bombs", 0);
            PlayerPrefs.SetInt("battery", 0);
            PlayerPrefs.SetInt("mushroom", 0);

            PlayerPrefs.SetInt("baoji50", -1);
            PlayerPrefs.SetInt("shanghai75", -1);
            PlayerPrefs.SetInt("coins2x", -1);

            PlayerPrefs.SetInt("Day0", 0);
            PlayerPrefs.SetInt("Day1", 0);
            PlayerPrefs.SetInt("Day2", 0);
            PlayerPrefs.SetInt("Day3", 0);
            PlayerPrefs.SetInt("Day4", 0);
            PlayerPrefs.SetInt("Day5", 0);
            PlayerPrefs.SetInt("Day6", 0);

            PlayerPrefs.SetInt("DayLogin", 0);
            PlayerPrefs.SetString("CurDay", string.Empty);

            PlayerPrefs.SetInt("TotalStar", 0);
            // Resets Star_0 to Star_48, 49 keys in all.
            for (int i = 0; i < 49; i ++)
                PlayerPrefs.SetInt("Star_" + i.ToString(), 0);

            GameState.Instance.IsNewPlayer = true;
        }

        public void onPlayClick()
        {
            bool bNewPlayer = false;
            int nNewPlayerState = 0;
            if (PlayerPrefs.HasKey("NewPlayer1"))
                nNewPlayerState = PlayerPrefs.GetInt("NewPlayer1");

            Debug.Log("nNewPlayerState = " + nNewPlayerState.ToString());
            // Uses the same progress test as Start: only a negative NewPlayer1 value is checked
            // against the new-player stages.
            if (nNewPlayerState < 0)
            {
               int nNewPlayerState_UI = 0;
               if (PlayerPrefs.HasKey("NewPlayer2"))
                nNewPlayerState_UI = PlayerPrefs.GetInt("NewPlayer2");
                
               Debug.Log("nNewPlayerState_UI = " + nNewPlayerState_UI.ToString());
               if (nNewPlayerState == (int)NewPlayerInGame.supply7
                   && nNewPlayerState_UI >= (int)NewPlayerStatus2.awardget)
               {
                    bNewPlayer = true;
               }
            }


            Debug.Log("onPlayClick bNewPlayer = " + bNewPlayer.ToString());
            //点击play按钮后：进入个修改关卡
            int nLevelID_SelectLevel = 1;
            if (bNewPlayer)
            {
                // For a new player, levelID is forced to 1 so the read below picks it up.
                PlayerPrefs.SetInt("levelID", nLevelID_SelectLevel);
                GameState.Instance.IsNewPlayer = true;
            }


            if (PlayerPrefs.HasKey ("levelID"))
				nLevelID_SelectLevel = PlayerPrefs.GetInt ("levelID");

            Debug.Log("levelID = " + nLevelID_SelectLevel.ToString());
            // A levelID below 1, such as the -1 written by onClearData, is raised to 1 and the
            // game goes straight to GamePlay. A missing key keeps the default 1, and any value of
            // 1 or more opens the Level scene. Example: -1 gives GamePlay on level 1, while 4
            // gives Level.
            if (nLevelID_SelectLevel < 1)
            {
                nLevelID_SelectLevel = 1; 
                PlayerPrefs.SetInt("levelID", nLevelID_SelectLevel);
                
				//进入游戏数据（临时）的设定
				GameState.Instance.MyStart(false);
				Application.LoadLevel("GamePlay");
                return;
            }
			
			Application.LoadLevel("Level"); 
        }
		
		 void CheckESC()
        {
            // Escape first closes the settings panel if it is open. Only otherwise does it send
            // the exit event through MegaAPIBridge, with onExitResponse as the reply handler.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GameState.Instance.bSetSound)
                {
                    Panel.SetActive(false);
                    little.SetActive(false);
                    GameState.Instance.bSetSound = false;
                    return;
                }

                MegaAPIBridge.sendAndroidEvent("EXIT_YES", this.onExitResponse);
            }
        }
		
		public void onExitResponse(string eventID, string response)
        {
            // Quits only when the reply is "success" for the EXIT_YES event; any other reply
            // leaves the game running.
            if (response == "success")
            {
                if (eventID == "EXIT_YES")
                {
                    this.Exit();
                }
            }
        }
		
		public void Exit()
        {
			Panel.SetActive(false);
			little.SetActive(false);
			
			Application.Quit();
        }
        
        public void onFaceBookClick()
        {
            // Opens the page in the system browser, then closes the settings panel and clears
            // bSetSound.
            Application.OpenURL("https://www.facebook.com/pages/example-game/000000000000000");
			Panel.SetActive(false);
            GameState.Instance.bSetSound = false;
        }
    };
}
