/*
 * Drives a panel for restoring lives. Start hides it, rewinds its slide tween and sets its titles,
 * and the first Update plays the tween and sets the titles once more. Escape (unless newplayer
 * equals 7) and the return button set the weapon page and go to the main menu, while CurtLevel and
 * Restart restart the game. Two purchase-result handlers write lives, coins and health to both
 * PlayerPrefs and the shared player state, then ask GameState to refresh.
 */
using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace  Cytania.ProjectAircraft
{
    public class GameRestorePanel : MonoBehaviour
    {
        public UIButton ReturnButton;
        public UIButton CurtLevelButton;
        /// <summary>
        /// Makes Update call InitUI a second time on the first frame after Start.
        /// </summary>
        private bool bFirst = true;
        public UIButton GetLifeOneDollarButton;
		public UIButton GetLifeOneDollarCYButton;
		
        public GameObject Panel;

        private int nState = 0;
		
		public UILabel RestoreLifeTitle;
		public UILabel RestoreOneTitle;

        //初始化
        public void Start()
        {
            Panel.SetActive(false);
            //添加初始化动作
            Panel.GetComponent<TweenPosition>().Reset();

            nState = 0;
            InitUI();
        }

        private void InitUI()
        {
            // A missing Language key reads as 0 and takes the English branch. Only 1 selects the
            // titles built from UTF-8 bytes.
            int langID = PlayerPrefs.GetInt("Language");
			if(RestoreLifeTitle != null)
			{
				if(langID == 1)
				{	
					byte[] strlife = new byte[]{231,148,159,32,229,145,189,32,232,161,165,32,230,187,161,239,188,154};
					string text = System.Text.Encoding.UTF8.GetString(strlife);
					
					byte[] stroff = new byte[]{231,148,159,32,229,145,189,32,229,138,160,32,228,184,128,239,188,154};
					string offnext = System.Text.Encoding.UTF8.GetString(stroff);
					RestoreLifeTitle.text = text;
					RestoreOneTitle.text = offnext;
				}
				else
				{
					RestoreLifeTitle.text = "Restore Full Life:";
					RestoreOneTitle.text = "Restore One Life:";
				}
			}
        }

        //更新
        public void Update()
        {
            // A value of 0 means the slide tween is pending. Return and CurtLevel set it back to
            // 0, so the tween plays again on the next frame.
            if (nState == 0)
            {
                Panel.GetComponent<TweenPosition>().Play();
                nState = 1;
            }

			CheckESC();
			if(bFirst)
			{
				InitUI();
				bFirst = false;
			}
		}
		
		private void CheckESC()
		{
			if((Input.GetKeyDown(KeyCode.Escape)) && GameState.Instance.PlayerState.newplayer != 7)
			{
				Return();
			}
		}

       
        public void Return()
        {
			// WeaponPage is written before the scene change is requested.
			PlayerPrefs.SetInt("WeaponPage", 1);
			GameState.Instance.ReturnToMainMenu();
           
            //添加初始化动作
            Panel.GetComponent<TweenPosition>().Reset();
            nState = 0;
        }

        public void Restart()
        {
			GameState.Instance.RestartGame();
        }

        public void CurtLevel()
        {
			int lives = 0;
			if (PlayerPrefs.HasKey("lives"))
			{
				lives = PlayerPrefs.GetInt("lives");
			}

            //添加初始化动作
            Panel.GetComponent<TweenPosition>().Reset();
            nState = 0;
			Restart();
        }

        #region 一美元购买
        public void GetLifeOneDollar2()
        {
        }

        public void GetLifeOneDollar2Suc()
        {
			int lives = 0;
			if (PlayerPrefs.HasKey("lives"))
			{
				lives = PlayerPrefs.GetInt("lives");
			}
			
			// A missing lives_slot key defaults to 3.
			int lives_slot = 3;
			if (PlayerPrefs.HasKey("lives_slot"))
			{
				lives_slot = PlayerPrefs.GetInt("lives_slot");
			}
			
			// Lives are raised to the slot count but never lowered. For example, 1 of 3 becomes 3,
			// while 5 with a slot count of 3 stays 5.
			if(lives < lives_slot)
			{
				lives = lives_slot;
			}
			
			PlayerPrefs.SetInt("lives", lives);
			GameState.Instance.PlayerState.lives = lives;
			
			// Health is reset to the default player state's value and persisted, then UpdateStatus
			// refreshes from the shared state.
			GameState.Instance.PlayerState.health=GameState.Instance.PlayerStateDef.health;
            PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);

            GameState.Instance.UpdateStatus();
        }

        public void GetLifeCoin2()
        {
			int coins = 0;
			if (PlayerPrefs.HasKey("coins"))
			{
				coins = PlayerPrefs.GetInt("coins");
			}
			
			int lives = 0;
			if (PlayerPrefs.HasKey("lives"))
			{
				lives = PlayerPrefs.GetInt("lives");
			}
			
			int lives_slot = 3;
			if (PlayerPrefs.HasKey("lives_slot"))
			{
				lives_slot = PlayerPrefs.GetInt("lives_slot");
			}
			
			// Needs 999 coins and a free life slot. Example: 1000 coins and 2 of 3 lives become
			// 1 coin and 3 lives. Otherwise nothing changes.
			if(coins >= 999 && lives < lives_slot)
			{
				coins -= 999;
				lives ++;

				// Both PlayerPrefs and PlayerState are written, so the stored and in-memory values
				// agree before UpdateStatus runs.
				PlayerPrefs.SetInt("lives", lives);
				PlayerPrefs.SetInt("coins", coins);
				
				GameState.Instance.PlayerState.coins = coins;
				GameState.Instance.PlayerState.lives = lives;

				
				GameState.Instance.PlayerState.health=GameState.Instance.PlayerStateDef.health;
            	PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);
	            GameState.Instance.UpdateStatus();
			}
        }
        #endregion
    }
}
