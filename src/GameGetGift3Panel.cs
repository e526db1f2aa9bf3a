/*
 * Runs a gift-pack panel. GetGift sends the "IAP_PACK_3" event through MegaAPIBridge with
 * onPurchaseResponse as the callback, and only a matching success reply reaches GetGiftSuc.
 * GetGiftSuc grants 12 each of battery, lives, bombs, addshield and baoji50, caps each at 99 and
 * saves it, so PlayerPrefs and GameState.Instance.PlayerState agree. It then refreshes status and
 * closes the panel, which reactivates Panel_Parent. Finally it shows Panel_Tip through its
 * GameGetGiftTipPanel with a one-second timeout. Start hides the tip, so the tip appears only
 * after a grant.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class GameGetGift3Panel : MonoBehaviour
    {
        public GameObject Panel_This;
        public UIButton BtnGet;
        public GameObject BtnReturn;
        public GameObject Panel_Tip;
        /// <summary>
        /// Reactivated when this panel closes, and handed to the tip panel, which reactivates it
        /// again when the tip closes.
        /// </summary>
        public GameObject Panel_Parent;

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
            if (Panel_Tip != null)
            {
                Panel_Tip.SetActive(false);
            }
        }

        // Update is called once per frame
        public void Update()
        {

        }

        void CheckESC()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCloseDlg();
            }
        }

        public void GetGift()
        {
			// Nothing is granted here; the reward waits for onPurchaseResponse.
			MegaAPIBridge.sendAndroidEvent ("IAP_PACK_3", onPurchaseResponse);            
        }
		public void onPurchaseResponse(string eventID, string response)
		{
			// Both checks are exact string matches. Any other event id, or any response other than
			// "success" (including null), grants nothing.
			if (eventID == "IAP_PACK_3" && response == "success")
			{
				GetGiftSuc();
			}
		}
        public void GetGiftSuc()
        {
            PlayerPrefs.SetInt("AD", 1);
			
            // When a key exists, the saved value replaces the in-memory one; with no key, the
            // current PlayerState value is the base. Example: saved battery 90 gives 90 + 12 =
            // 102, which is clamped to 99 and saved.
            if (PlayerPrefs.HasKey("battery"))
            {
                GameState.Instance.PlayerState.battery = PlayerPrefs.GetInt("battery");
            }

            GameState.Instance.PlayerState.battery += 12;
            if (GameState.Instance.PlayerState.battery > 99)
            {
                GameState.Instance.PlayerState.battery = 99;
            }

			PlayerPrefs.SetInt("battery", GameState.Instance.PlayerState.battery);
			
			// lives
			if (PlayerPrefs.HasKey("lives"))
			{
				GameState.Instance.PlayerState.lives = PlayerPrefs.GetInt("lives");
			}
			
			GameState.Instance.PlayerState.lives += 12;
			if (GameState.Instance.PlayerState.lives > 99)
			{
				GameState.Instance.PlayerState.lives = 99;
			}
			
			PlayerPrefs.SetInt("lives", GameState.Instance.PlayerState.lives);
			
			//bombs
			if (PlayerPrefs.HasKey("bombs"))
			{
				GameState.Instance.PlayerState.bombs = PlayerPrefs.GetInt("bombs");
			}
			
			GameState.Instance.PlayerState.bombs += 12;
			if (GameState.Instance.PlayerState.bombs > 99)
			{
				GameState.Instance.PlayerState.bombs = 99;
			}
			
			PlayerPrefs.SetInt("bombs", GameState.Instance.PlayerState.bombs);

			
			//addshield
			if (PlayerPrefs.HasKey("addshield"))
			{
				GameState.Instance.PlayerState.addshield = PlayerPrefs.GetInt("addshield");
			}
			
			GameState.Instance.PlayerState.addshield += 12;
			if (GameState.Instance.PlayerState.addshield > 99)
			{
				GameState.Instance.PlayerState.addshield = 99;
			}
			
			PlayerPrefs.SetInt("addshield", GameState.Instance.PlayerState.addshield);

			//baoji50
			if (PlayerPrefs.HasKey("baoji50"))
			{
				GameState.Instance.PlayerState.baoji50 = PlayerPrefs.GetInt("baoji50");
			}
			GameState.Instance.PlayerState.baoji50 += 12;
			if (GameState.Instance.PlayerState.baoji50 > 99)
			{
				GameState.Instance.PlayerState.baoji50 = 99;
			}
			PlayerPrefs.SetInt("baoji50", GameState.Instance.PlayerState.baoji50);
			
			// Runs after all five counters are set, so the refresh sees the whole grant.
			GameState.Instance.UpdateStatus();
            
            // Close runs before the tip is shown: Close reactivates Panel_Parent, and the tip then
            // gets the same parent to restore when its one-second countdown ends.
            Close();

            if (Panel_Tip != null)
            {
                Panel_Tip.SetActive(true);
                // Assumes Panel_Tip carries a GameGetGiftTipPanel. The 1.0f timeout makes ShowTip
                // start a countdown and hide the continue label and return button.
                GameGetGiftTipPanel panelTip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
                panelTip.Panel_Parent = Panel_Parent;
                panelTip.ShowTip("获得幸运礼包。", 1.0f);
            }
        }

        public void OnCloseDlg()
        {
            Close();
        }

        public void Close()
        {
            if (Panel_This != null)
            {
                TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    tween.Reset();
                    tween.Toggle();
                }

                Panel_This.gameObject.SetActive(false);

                if (Panel_Parent != null)
                {
                    // GetComponent is called on Panel_Parent, so panel.gameObject is Panel_Parent
                    // itself; either branch leaves Panel_Parent active.
                    GameBuyLifePanel panel = Panel_Parent.GetComponent<GameBuyLifePanel>();
                    if (panel != null)
                    {
                        panel.gameObject.SetActive(true);
                    }
					else
					{
						Panel_Parent.SetActive(true);
					}
                }
            }
        }
    }
}
