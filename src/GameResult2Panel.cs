/*
 * Shows a level-result panel. Start hides the gift panel and the upgrade, gift and continue
 * buttons, sets localized titles and primes the slide tween, which the first Update then plays.
 * The Show* methods store the level's score, kills, coins, items and enemy total for display and
 * for AddHighScore, and OnAniFinish reveals the three buttons. Restart, Return and RestartLevel
 * each reset GameState's level, win, failure, revive and death fields before leaving. They differ
 * in nLevelState, nFailedState, and whether they call ChangeLevel or RestartGame. onPopXinYun
 * hands this panel to a GameGetGift3Panel as its parent and swaps to it.
 */
using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace  Cytania.ProjectAircraft
{
    public class GameResult2Panel : MonoBehaviour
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

        /// <summary>
        /// A value of 0 means the slide tween still has to play in Update. Each exit method sets it
        /// back to 0.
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
			
			// Only a Language value of 1 uses the Chinese titles, and in that case three fallback
			// font names are placed ahead of a single-entry dynamic font list. Any other value,
			// including a missing key, gives English.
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
            // levelcur records the level just played before the menu is loaded and ChangeLevel(1)
            // is called.
            GameState.Instance.PlayerState.levelcur = GameState.Instance.Level.ID;
            GameState.Instance.nLevelState = 0;
            GameState.Instance.nWinState = 0;
            // Restart and Return both set nFailedState to 6 and differ only in nLevelState: 0 here
            // and 1 in Return.
            GameState.Instance.nFailedState = 6;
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

        public void AddHighScore()
        {
            // Copies the values kept by ShowScore, ShowCoin, ShowItem, ShowEnemy and
            // ShowEnemyTotal, so those must run first for non-zero fields. NO is set to -1.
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
            GameState.Instance.PlayerState.levelcur = GameState.Instance.Level.ID;
            GameState.Instance.nLevelState = 1;
            GameState.Instance.nWinState = 0;
            GameState.Instance.nFailedState = 6;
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

        public void RestartLevel()
        {
            // Unlike Restart, this clears nFailedState to 0 and calls RestartGame instead of
            // ChangeLevel. It sets levelcur just before that call.
            GameState.Instance.nLevelState = 0;
            GameState.Instance.nWinState = 0;
            GameState.Instance.nFailedState = 0;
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

            GameState.Instance.PlayerState.levelcur = GameState.Instance.Level.ID;

            GameState.Instance.RestartGame();
        }

        public void OnAniFinish()
        {
			// Clears the win and failure states before revealing the buttons that Start hid.
			GameState.Instance.nWinState = 0;
			GameState.Instance.nFailedState = 0;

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
        }

        
		public void onPopXinYun()
		{
			// Nothing happens when GetGiftPanel is null. Otherwise both GameState flags are
			// cleared and Panel_Parent is set before the gift panel is activated, and then this
			// panel is hidden.
			if(GetGiftPanel != null)
			{
				GameState.Instance.nWinState = 0;
				GameState.Instance.nFailedState = 0;
				GameGetGift3Panel panel = GetGiftPanel.GetComponent<GameGetGift3Panel>();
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
