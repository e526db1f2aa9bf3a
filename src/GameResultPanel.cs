/*
 * Shows the level-result panel. Start hides the gift panel and the upgrade, gift and continue
 * buttons, sets localized titles and primes the slide tween, and the first Update plays the tween
 * along with a fly-in sound. The Show* methods keep the level's figures for display and for
 * AddHighScore. OnAniFinish hands off to a GameGetBonusPanel with this panel as its parent, and
 * OnStarAniFinish plays an impact sound. Return, NextLevel and Restart reset GameState fields,
 * then either load the menu and call ChangeLevel(1) or call RestartGame.
 */
using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace  Cytania.ProjectAircraft
{
    public class GameResultPanel : MonoBehaviour
    {
        public UILabel ScoreLabel;
        public UILabel EnemiesLabel;
        public UILabel CoinsLabel;
		
		public UILabel ScoreTitle;
		public UILabel EnemiesTitle;
		public UILabel CoinsTitle;
        public GameObject Panel_This;
		public GameObject GetGiftPanel;
		public GameObject GetBonusPanel;
		
		public GameObject LittleWindow;

        public GameObject BtnUpgrade;
        public GameObject BtnGetGift;
        public GameObject BtnContinue;
		
		public AudioClip FlyIntoSFX;
		public AudioClip StarImpactSFX;

        /// <summary>
        /// A value of 0 means the slide tween and fly-in sound are pending for the next Update.
        /// Return and NextLevel set it back to 0.
        /// </summary>
        private int nState = 0;

        private int m_score = 0;
        private int m_enemy = 0;
        private int m_enemytotal = 0;
        private int m_coin = 0;
        private int m_item = 0;

        // Use this for initialization
        public void Start()
        {
            bFirst = true;
			if(GetGiftPanel != null)
			{
				GetGiftPanel.SetActive(false);
			}

            if (BtnUpgrade != null)
            {
                BtnUpgrade.SetActive(false);
            }

            if (BtnGetGift != null)
            {
                BtnGetGift.SetActive(false);
            }

            if (BtnContinue != null)
            {
                BtnContinue.SetActive(false);
            }

            Panel_This.SetActive(true);
            //添加关闭动画
            TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
            if (tween != null)
            {
                // Reset then Toggle rewinds the position tween and flips its direction before
                // Update plays it.
                tween.Reset();
                tween.Toggle();
            }

            nState = 0;
			
			// A missing Language key reads as 0 and gives the English titles. Only 1 selects
			// Chinese and adds the fallback fonts to a single-entry font list.
			int langID = PlayerPrefs.GetInt("Language");
			if(ScoreTitle != null)
			{
				if(langID == 1)
				{
					string[] fonts = ScoreTitle.font.dynamicFont.fontNames;
					if(fonts.Length == 1)
					{
						string[] new_fonts = new string[fonts.Length + 3];
						new_fonts[0] = "Anjelika Rose";
						new_fonts[1] = "SimHei";
						new_fonts[2] = "Heiti SC";
						for(int i = 0; i < fonts.Length; i++)
						{
							new_fonts[i + 3] = fonts[i];
						}
						ScoreTitle.font.dynamicFont.fontNames = new_fonts;
					}
					
					ScoreTitle.text = "本 关 得 分：";
					EnemiesTitle.text = "杀 敌 数 量：";
					CoinsTitle.text = "金 币 收 集：";
				}
				else
				{
					ScoreTitle.text = "LEVEL SCORE:";
					EnemiesTitle.text = "ENEMIES KILLED:";
					CoinsTitle.text = "COINS COLLECTED:";
				}
			}	
        }

        // Update is called once per frame
        public void Update()
        {
            if (nState == 0)
            {
				// The sound plays only when soundon is 0, the value the pause panel stores for
				// sound on, and newplayer is not negative.
				if(GameState.Instance.PlayerState.soundon == 0 && GameState.Instance.PlayerState.newplayer >= 0)
				{
					AudioManager.Instance.PlaySFX(this.FlyIntoSFX);	
				}
				
                Panel_This.GetComponent<TweenPosition>().Play();

                nState = 1;
            }
			
		}
		
        private void CheckESC()
        {
            if((Input.GetKeyDown(KeyCode.Escape)) && GameState.Instance.PlayerState.newplayer != 7)
            {
				Return();
            }
        }

        public bool bFirst = true;

        public void Restart()
        {
            // nWinState 6 and levelcur are set before RestartGame is called.
            GameState.Instance.nWinState = 6;

            GameState.Instance.PlayerState.levelcur = GameState.Instance.Level.ID;
            GameState.Instance.RestartGame();
        }

        public void AddHighScore()
        {
            PlayerLevelConfig levelConfig = new PlayerLevelConfig();
            levelConfig.ID = GameState.Instance.Level.ID;
            levelConfig.NO = -1;
            levelConfig.score = m_score;
            levelConfig.coins = m_coin;
            levelConfig.item = m_item;
            levelConfig.enemydead = m_enemy;
            levelConfig.enemytotal = m_enemytotal;
        }

        public void Return()
        {
            // Return and NextLevel differ in nLevelState (1 here, 0 in NextLevel). NextLevel also
            // toggles the tween instead of only resetting it.
            GameState.Instance.nLevelState = 1;
            GameState.Instance.nWinState = 0;
			GetGiftPanel.SetActive(false);
			LittleWindow.SetActive(false);

            GameState.Instance.IsRevive = false;
            GameState.Instance.nDeathNum = 0;
            GameState.Instance.ReturnToMainMenu();

            //添加初始化动作
            Panel_This.GetComponent<TweenPosition>().Reset();
            nState = 0;

            GameState.Instance.ChangeLevel(1);
        }

        public void NextLevel()
        {
            GameState.Instance.nLevelState = 0;
            GameState.Instance.nWinState = 0;
			GetGiftPanel.SetActive(false);
			LittleWindow.SetActive(false);

            GameState.Instance.IsRevive = false;
            GameState.Instance.nDeathNum = 0;
            GameState.Instance.ReturnToMainMenu();

			//添加重置动作
			TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
			if(tween != null)
			{
				tween.Reset();
				tween.Toggle();
			}
			
			nState = 0;
			
            GameState.Instance.ChangeLevel(1);
        }

        public void OnAniFinish()
        {
			// Everything here is skipped when GetBonusPanel is null, which leaves this panel shown
			// with its buttons still hidden.
			if(GetBonusPanel != null)
			{
				GameState.Instance.nWinState = 6;
				GameGetBonusPanel panel = GetBonusPanel.GetComponent<GameGetBonusPanel>();
				if(panel != null)
				{
					panel.Panel_Parent = Panel_This;
				}
				GetBonusPanel.SetActive(true);
				
				// The buttons that Start hid are turned on, and then this panel is deactivated.
				if (BtnUpgrade != null)
				{
					BtnUpgrade.gameObject.SetActive(true);
				}
			
				if (BtnGetGift != null)
				{
					BtnGetGift.gameObject.SetActive(true);
				}
			
				if (BtnContinue != null)
				{
					BtnContinue.gameObject.SetActive(true);
				}
				
				Panel_This.gameObject.SetActive(false);
			}
        }
		
		public void OnStarAniFinish()
		{
			// Uses the same sound gate as the fly-in sound in Update.
			if(GameState.Instance.PlayerState.soundon == 0 && GameState.Instance.PlayerState.newplayer >= 0)
			{
				AudioManager.Instance.PlaySFX(this.StarImpactSFX);	
			}
		}
        
		public void onPopHaoHua()
		{
			// Does nothing when GetGiftPanel is null. Otherwise it sets nWinState to 6, passes
			// this panel as the GameGetGift1Panel's Panel_Parent, and then swaps which panel is
			// active.
			if(GetGiftPanel != null)
			{
				GameState.Instance.nWinState = 6;
				GameGetGift1Panel panel = GetGiftPanel.GetComponent<GameGetGift1Panel>();
				if(panel != null)
				{
					panel.Panel_Parent = Panel_This;
				}

				GetGiftPanel.SetActive(true);
				Panel_This.gameObject.SetActive(false);
			}
		}

        public void ShowScore(int score)
        {
            m_score = score;
            ScoreLabel.text = m_score.ToString();
        }

        public void ShowEnemy(int enemy)
        {
            m_enemy = enemy;
            EnemiesLabel.text = enemy.ToString();
        }

        public void ShowCoin(int coin)
        {
            m_coin = coin;
            CoinsLabel.text = m_coin.ToString();
			
			// Any coins2x value of 0 or more doubles both the shown and the stored count, so 15
			// coins gives 30. A negative value leaves 15.
			if(GameState.Instance.PlayerState.coins2x >= 0)
			{
				m_coin = coin * 2;
				CoinsLabel.text = m_coin.ToString();
			}
        }

        public void ShowItem(int item)
        {
            m_item = item;
        }

        public void ShowEnemyTotal(int enemytotal)
        {
            m_enemytotal = enemytotal;
        }

        public void OnGetButtonClick()
        {
			// Sets nWinState to 6 and shows LittleWindow. OnReturnButtonClick sets the same state
			// and hides the window.
			GameState.Instance.nWinState = 6;
            LittleWindow.SetActive(true);
        }
		
		
        public void OnReturnButtonClick()
        {
			GameState.Instance.nWinState = 6;
            LittleWindow.SetActive(false);
        }
    }
}
