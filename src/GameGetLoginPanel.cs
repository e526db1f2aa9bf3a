/*
 * Runs a seven-day login reward panel whose progress lives in PlayerPrefs. "DayLogin" is the index
 * of the day to claim, "Day0" to "Day6" mark claimed days, and "CurDay" holds the date of the last
 * claim. Update waits for GameState.Instance.nDengLuState to be 3, moves Sprite_Select and Go_Tx
 * onto the child sprite for the current day, then sets the state to 4 so the placement runs once.
 * GetGiftSuc claims the current day and grants that day's item or coins. It then sends a matching
 * "PROD_CHK_n" event, hides the panel and resets nDengLuState to 0.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class GameGetLoginPanel : MonoBehaviour
    {
        public GameObject Panel_This;
        public UIButton BtnGet;

        public GameObject SpParent;
        /// <summary>
        /// Filled from SpParent's child sprites, including any sprite on SpParent itself. The order
        /// GetComponentsInChildren returns decides which sprite stands for which day.
        /// </summary>
        UISprite[] Sprite_7Days;
        public UISprite Sprite_Select;

        public GameObject Go_Tx;// 特效

        // Use this for initialization
        public void Awake()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
        }
        public void Start()
        {

        }

        // Update is called once per frame
        public void Update()
        {
            if (GameState.Instance.nDengLuState == 3)
            {
                if (SpParent != null)
                {
                    Sprite_7Days = SpParent.GetComponentsInChildren<UISprite>();

                    int nDay = 0;
                
					if (PlayerPrefs.HasKey("DayLogin"))
					{
						nDay = PlayerPrefs.GetInt("DayLogin");
					}

                    // The range check stops a DayLogin past the last sprite (7 after all seven
                    // claims) from indexing out of bounds; in that case the markers stay where
                    // they were.
                    if (nDay >= 0 && nDay < Sprite_7Days.Length)
                    {
                        if (Sprite_Select != null)
                        {
                            Sprite_Select.transform.position = Sprite_7Days[nDay].transform.position;
                        }

                        if (Go_Tx != null)
                        {
                            Go_Tx.transform.position = Sprite_7Days[nDay].transform.position;
                        }
                    }
                }

                // Set even when SpParent is missing, so the placement is tried once per entry into
                // state 3.
                GameState.Instance.nDengLuState = 4;
            }
        }

        void CheckESC()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && GameState.Instance.PlayerState.newplayer != 7 && Panel_This != null)
            {
                Panel_This.gameObject.SetActive(false);
                TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    tween.Reset();
                    tween.Toggle();
                }
            }
        }

        public void GetGift()
        {

        }

        public void GetGiftSuc()
        {
            int nDay = 0;

			if (PlayerPrefs.HasKey("DayLogin"))
			{
				nDay = PlayerPrefs.GetInt("DayLogin");
			}

            if (nDay == 0)
            {
                PlayerPrefs.SetString("CurDay", System.DateTime.Now.Date.ToString());
            }

            // Only indexes 0 to 6 are claimed. Once DayLogin reaches 7, no day is marked, no
            // reward branch matches, and only the status refresh and the close run.
            if (nDay >= 0 && nDay <= 6)
            {
                string strKey = "Day" + nDay.ToString();
                int nDayFlg = 0;

				if (PlayerPrefs.HasKey(strKey))
				{
					nDayFlg = PlayerPrefs.GetInt(strKey);
				}

				string strDay = string.Empty;
				if (PlayerPrefs.HasKey("CurDay"))
				{
					strDay = PlayerPrefs.GetString("CurDay");
				}
				
				// A day already flagged is not advanced again, so DayLogin moves by one per
				// unflagged claim. Example: DayLogin 2 with no Day2 key sets Day2 to 1, DayLogin
				// to 3 and CurDay to today's date.
				if (nDayFlg == 0)
				{
					nDayFlg = 1;
					PlayerPrefs.SetInt(strKey, nDayFlg);
					PlayerPrefs.SetInt("DayLogin", nDay + 1);
					PlayerPrefs.SetString("CurDay", System.DateTime.Now.Date.ToString());
				}
            }

            PlayerPrefs.SetInt("AD", 1);

            // Rewards use the pre-increment nDay: 0 gives addhealth +5, 1 gives 200 coins, 2 gives
            // bombs +5, 3 gives addshield +5, 4 gives baoji50 +5, 5 gives mushroom +5, and 6 gives
            // 2000 coins. The reward is paid whether or not the day was already flagged. Item
            // counts come from PlayerPrefs when saved and are capped at 99; coins come only from
            // PlayerPrefs, start at 0 and have no cap.
            if (nDay == 0)
            {
                // 防灾
                if (PlayerPrefs.HasKey("addhealth"))
                {
                    GameState.Instance.PlayerState.addhealth = PlayerPrefs.GetInt("addhealth");
                }

                GameState.Instance.PlayerState.addhealth += 5;
                if (GameState.Instance.PlayerState.addhealth > 99)
                {
                    GameState.Instance.PlayerState.addhealth = 99;
                }

                PlayerPrefs.SetInt("addhealth", GameState.Instance.PlayerState.addhealth);

                MegaAPIBridge.sendAndroidEvent ("PROD_CHK_1", null);
            }
            else if (nDay == 1)
            {
                int coinval = 0;

				if (PlayerPrefs.HasKey("coins"))
				{
					coinval = PlayerPrefs.GetInt("coins");
				}

                coinval += 200;
                PlayerPrefs.SetInt("coins", coinval);
                GameState.Instance.PlayerState.coins = coinval;

                MegaAPIBridge.sendAndroidEvent("PROD_CHK_2", null);

                GameState.Instance.UpdateStatus();
            }
            else if (nDay == 2)
            {
                // bombs
				if (PlayerPrefs.HasKey("bombs"))
				{
					GameState.Instance.PlayerState.bombs = PlayerPrefs.GetInt("bombs");
				}
				
				GameState.Instance.PlayerState.bombs += 5;
				if (GameState.Instance.PlayerState.bombs > 99)
				{
					GameState.Instance.PlayerState.bombs = 99;
				}
				
				PlayerPrefs.SetInt("bombs", GameState.Instance.PlayerState.bombs);

                MegaAPIBridge.sendAndroidEvent ("PROD_CHK_3", null);
            }
            else if (nDay == 3)
            {
                if (PlayerPrefs.HasKey("addshield"))
                {
                    GameState.Instance.PlayerState.addshield = PlayerPrefs.GetInt("addshield");
                }

                GameState.Instance.PlayerState.addshield += 5;
                if (GameState.Instance.PlayerState.addshield > 99)
                {
                    GameState.Instance.PlayerState.addshield = 99;
                }

                PlayerPrefs.SetInt("addshield", GameState.Instance.PlayerState.addshield);
                MegaAPIBridge.sendAndroidEvent("PROD_CHK_4", null);
            }
            else if (nDay == 4)
            {
                if (PlayerPrefs.HasKey("baoji50"))
                {
                    GameState.Instance.PlayerState.baoji50 = PlayerPrefs.GetInt("baoji50");
                }
                GameState.Instance.PlayerState.baoji50 += 5;
                if (GameState.Instance.PlayerState.baoji50 > 99)
                {
                    GameState.Instance.PlayerState.baoji50 = 99;
                }
                PlayerPrefs.SetInt("baoji50", GameState.Instance.PlayerState.baoji50);
                MegaAPIBridge.sendAndroidEvent("PROD_CHK_5", null);
            }
            else if (nDay == 5)
            {
                // mushroom
                if (PlayerPrefs.HasKey("mushroom"))
                {
                    GameState.Instance.PlayerState.mushroom = PlayerPrefs.GetInt("mushroom");
                }

                GameState.Instance.PlayerState.mushroom += 5;
                if (GameState.Instance.PlayerState.mushroom > 99)
                {
                    GameState.Instance.PlayerState.mushroom = 99;
                }

                PlayerPrefs.SetInt("mushroom", GameState.Instance.PlayerState.mushroom);
                MegaAPIBridge.sendAndroidEvent("PROD_CHK_6", null);

            }
            else if (nDay == 6)
            {
                int coinval = 0;
                if (PlayerPrefs.HasKey("coins"))
                {
                    coinval = PlayerPrefs.GetInt("coins");
                }

                coinval += 2000;
                PlayerPrefs.SetInt("coins", coinval);
                GameState.Instance.PlayerState.coins = coinval;
                MegaAPIBridge.sendAndroidEvent("PROD_CHK_7", null);
            }

            GameState.Instance.UpdateStatus();

            if (Panel_This != null)
            {
                TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
                // Tested through Unity's object-to-bool conversion, which is false for a missing
                // or destroyed component.
                if (tween)
                {
                    tween.Reset();
                    tween.Toggle();
                }

                Panel_This.gameObject.SetActive(false);
            }

            // Returning to 0 leaves the state-3 branch in Update idle until nDengLuState is set to
            // 3 again.
            GameState.Instance.nDengLuState = 0;
        }
    }
}
