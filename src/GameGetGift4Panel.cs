/*
 * Runs a second gift-pack panel. GetGift logs, sends "PROD_PACK_4" with no callback and then calls
 * GetGiftSuc directly, so the grant does not wait for any reply. GetGiftSuc adds 5 battery, 5
 * mushroom, 5 bombs and 3 addshield, each capped at 99 and saved, plus 2000 coins with no cap. It
 * then closes the panel, setting newplayer_state2 to 29, and shows Panel_Tip through
 * GameGetGiftTipPanel for one second. That tip's OnClose moves newplayer_state2 from 29 to 30, so
 * the two panels together advance that step.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class GameGetGift4Panel : MonoBehaviour
    {
        public GameObject Panel_This;
        public UIButton BtnGet;
        public GameObject BtnReturn;
        public GameObject Panel_Tip;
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
            }
        }

        public void GetGift()
        {
			Debug.LogError("MEGA-UNITY:In GetGift()");
			MegaAPIBridge.sendAndroidEvent ("PROD_PACK_4", null);
			
				GetGiftSuc();
        }

        public void GetGiftSuc()
        {
            PlayerPrefs.SetInt("AD", 1);
            
            Debug.LogError("MEGA-UNITY:In GetGiftSuc()");
            
            // battery
			if (PlayerPrefs.HasKey("battery"))
			{
				GameState.Instance.PlayerState.battery = PlayerPrefs.GetInt("battery");
			}
			
			// Example: with no saved key and PlayerState.battery at 97, the sum is 102, which is
			// clamped to 99.
			GameState.Instance.PlayerState.battery += 5;
			if (GameState.Instance.PlayerState.battery > 99)
			{
				GameState.Instance.PlayerState.battery = 99;
			}
			
			PlayerPrefs.SetInt("battery", GameState.Instance.PlayerState.battery);
			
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
			
			//bombs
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

			
			//addshield
			if (PlayerPrefs.HasKey("addshield"))
			{
				GameState.Instance.PlayerState.addshield = PlayerPrefs.GetInt("addshield");
			}
			
			// Shield gets 3 here, while the other items get 5.
			GameState.Instance.PlayerState.addshield += 3;
			if (GameState.Instance.PlayerState.addshield > 99)
			{
				GameState.Instance.PlayerState.addshield = 99;
			}
			
			PlayerPrefs.SetInt("addshield", GameState.Instance.PlayerState.addshield);
			
			// Coins are always read from PlayerPrefs (0 when the key is missing), not from
			// PlayerState. The total has no 99 cap, and PlayerState.coins is overwritten with the
			// saved total.
			int coinval = 0;
			if (PlayerPrefs.HasKey("coins"))
			{
				coinval = PlayerPrefs.GetInt("coins");
			}
			
			coinval += 2000;
			PlayerPrefs.SetInt("coins", coinval);
			GameState.Instance.PlayerState.coins = coinval;

			
			GameState.Instance.UpdateStatus();
            
            // OnClose runs first, so newplayer_state2 is already 29 before the tip panel can close
            // and advance it to 30.
            OnClose();

            if (Panel_Tip != null)
            {
                Panel_Tip.SetActive(true);
                GameGetGiftTipPanel panelTip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
                panelTip.Panel_Parent = Panel_Parent;
                panelTip.ShowTip("获得新手礼包。", 1.0f);
            }
        }

        public void OnClose()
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
                // Set only when Panel_This is assigned; GameGetGiftTipPanel.OnClose checks for
                // exactly 29.
                GameState.Instance.PlayerState.newplayer_state2 = 29;
            }
        }
    }
}
