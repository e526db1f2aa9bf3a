/*
 * Life-purchase panel that starts hidden. Once it is active, its timer hands off to Panel_XinYun
 * after a tenth of a second. Buying with coins spends them directly, while the paid option goes
 * through MegaAPIBridge and grants lives only on a success callback. Both paths write lives, coins
 * and health to PlayerPrefs, mirror them into GameState and close the panel.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
	[RequireComponent(typeof(MegaAPIBridge))]
	public class GameBuyLifePanel : MonoBehaviour {

		public GameObject Panel_This;

		public GameObject BtnReturn;

		public GameObject Panel_Tip;
		public GameObject Panel_XinYun;
		
	    /// <summary>
	    /// Timer in seconds. Any negative value stops it, so -1 marks it as spent.
	    /// </summary>
	    public float fTime = 0;
		public void Awake()
		{
			if(Panel_This != null)
			{
				Panel_This.gameObject.SetActive(false);
			}
						
		}
		public void Start ()
		{
			fTime = 0;
			if(Panel_Tip != null)
			{
				Panel_Tip.SetActive(false);
			}

		}
		
		// Update is called once per frame
		public void Update ()
		{
			if(fTime >= 0)
			{
				fTime += Time.deltaTime;
				if(fTime > 0.1f)
				{
					// Set before the call so the hand-off fires once rather than every frame.
					fTime = -1;
					onPopXinYun ();
				}
			}
		}
		
		public void onPopXinYun()
		{
			if(Panel_XinYun != null)
			{
				GameGetGift3Panel luckyGift = Panel_XinYun.GetComponent<GameGetGift3Panel>();
				if(luckyGift != null)
				{
					luckyGift.Panel_Parent = Panel_This;	
				}
				Panel_XinYun.gameObject.SetActive(true);
				Panel_This.gameObject.SetActive(false);
			}
		}
		
		void CheckESC()
		{
			if(Input.GetKeyDown (KeyCode.Escape))
			{
				if(Panel_This != null)
				{
					Panel_This.gameObject.SetActive(false);
					
					TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
					
					if(tween != null)
					{
						tween.Reset();
						tween.Toggle();
					}
				}
			}
		}	
		
		public void GetGift()
		{

		}
		
		public void GetGiftSuc()
		{
			GameState.Instance.UpdateStatus ();

			OnClose();
		}
		
		public void OnOneLife()
		{
			int coins = 0;
			if(PlayerPrefs.HasKey ("coins")) 
			{
				coins = PlayerPrefs.GetInt ("coins");
			}
			
			int lives = 0;
			if(PlayerPrefs.HasKey ("lives")) 
			{
				lives = PlayerPrefs.GetInt ("lives");
			}
			
			int nMaxLives = 99;
			
			int nPay = 300;
			// Needs at least 300 coins and fewer than 99 lives. Otherwise nothing is saved, but
			// the panel still closes. For example, 450 coins and 3 lives become 150 coins and 4
			// lives.
			if(coins >= nPay && lives < nMaxLives)
			{
				coins -= nPay;
	
				lives ++;
				
				PlayerPrefs.SetInt("lives", lives);
				PlayerPrefs.SetInt("coins", coins);
				
				GameState.Instance.PlayerState.coins = coins;
	        	GameState.Instance.PlayerState.lives = lives;
				// Buying a life also restores health to the PlayerStateDef default and saves it.
				GameState.Instance.PlayerState.health = GameState.Instance.PlayerStateDef.health;
				PlayerPrefs.SetInt ("health", GameState.Instance.PlayerState.health);
				
				GameState.Instance.UpdateStatus ();
				
				if(Panel_Tip != null)
				{
					Panel_Tip.SetActive(true);
					GameGetGiftTipPanel tip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
					tip.ShowTip("获得一条生命。",1);
				}
			}
			
			OnClose();
		}
		
		public void OnOneDollar()
		{
			// Nothing is granted here. The purchase result comes back through onPurchaseResponse
			// under the same event ID.
			MegaAPIBridge.sendAndroidEvent("IAP_LIFE_2", onPurchaseResponse);

		}
		
		
		/*
		 * Call backs
		 
		 **/
		public void onPurchaseResponse(string eventID, string response)
		{
			// Responses for other event IDs are ignored, and any response other than exactly
			// "success" only logs.
			if (eventID == "IAP_LIFE_2")
			{
				
				if (response == "success") 
				{
					OneDollar ();	
				}else
				{
					Debug.Log ("IAP_LIFE_2 Error");
				}
			}
		}
		
		public void OneDollar()
		{
			Debug.Log ("IAP_LIFE_2 SUCCESS --- OneDollar");
			int coins = 0;
			if(PlayerPrefs.HasKey ("coins")) 
			{
				coins = PlayerPrefs.GetInt ("coins");
			}
			
			int lives = 0;
			if(PlayerPrefs.HasKey ("lives")) 
			{
				lives = PlayerPrefs.GetInt ("lives");
			}
			
			int nMaxLives = 99;
			// Adds ten lives whenever the stored count is below 99. Coins are written back
			// unchanged.
			if(lives < nMaxLives)
			{
				lives += 10;
				
				PlayerPrefs.SetInt("lives", lives);
				PlayerPrefs.SetInt("coins", coins);
				
				GameState.Instance.PlayerState.coins = coins;
	        	GameState.Instance.PlayerState.lives = lives;
				GameState.Instance.PlayerState.health = GameState.Instance.PlayerStateDef.health;
				PlayerPrefs.SetInt ("health", GameState.Instance.PlayerState.health);
				
				GameState.Instance.UpdateStatus ();
				
				if(Panel_Tip != null)
				{
					Panel_Tip.SetActive(true);
					GameGetGiftTipPanel tip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
					tip.ShowTip("获得十条生命。",1);
				}
				GameState.Instance.UpdateStatus ();
			}
			
			OnClose();
		}
		public void OnClose()
		{
			if(Panel_This != null)
			{				
				TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
				
				if(tween != null)
				{
					tween.Reset();
					tween.Toggle();
				}

			  // Clears IsLevelFailed and sets fTime to -1 so a pending hand-off cannot reopen
			  // Panel_XinYun after the panel is hidden.
			  GameState.Instance.IsLevelFailed = false;			
				Panel_This.gameObject.SetActive(false);
				fTime = -1;
			    	
			}
		}

	}
}
