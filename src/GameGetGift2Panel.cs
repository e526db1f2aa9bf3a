/*
 * Sells a second pack. GetGift sends IAP_PACK_2, and on success only, GetGiftSuc adds 10 each to
 * battery, bombs, mushroom and baoji50 (each capped at 99). It then unlocks weapon slot 1 through
 * gun_lck2, raises its gun_grd2 grade up to 8, closes the panel and shows a tip. OnClose hides the
 * panel and turns a GameState.nWinState of 1 into 4. The success path then sets nWinState to 2
 * when a tip panel exists, so the order of these steps decides the final state.
 */
using UnityEngine;


using Cytania.ProjectAircraft.Config;


namespace Cytania.ProjectAircraft
{
public class GameGetGift2Panel : MonoBehaviour
{
	public GameObject Panel_This;
	public UIButton BtnGet;
	public GameObject BtnReturn;
	
	public GameObject Panel_Tip;
	
	public GameObject Panel_Parent;
	
	public void Awake()
	{
		if(Panel_This!=null)
		{
			Panel_This.gameObject.SetActive(true);
		}
	}
	
	public void Start()
	{	
		if(Panel_Tip!=null)
		{
			Panel_Tip.SetActive(false);
		}
	}
	
	// Update is called once per frame
	public void Update()
	{
	}
	private void CheckESC()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
        {
        	OnClose();
		}		
	}
	public void GetGift()
	{
		MegaAPIBridge.sendAndroidEvent("IAP_PACK_2", new MegaAPIBridge.MegaAPIEventResponse(this.onPurchaseResponse));	
	}
	
	public void onPurchaseResponse(string eventID, string response)
	{
		// Other event IDs and any non-success response are ignored without logging.
		if("IAP_PACK_2" == eventID)
		{
			if(response == "success")
			{
				GetGiftSuc();
			}
		}
	}
	
	public void GetGiftSuc()
	{
		PlayerPrefs.SetInt("AD", 1);	
		
		
		// Each counter is reloaded from PlayerPrefs if the key exists, raised by 10 and capped at
		// 99.
		if(PlayerPrefs.HasKey("battery"))
		{
			GameState.Instance.PlayerState.battery = PlayerPrefs.GetInt("battery");
		}
		GameState.Instance.PlayerState.battery += 10;
		if(GameState.Instance.PlayerState.battery>99)
		{
			GameState.Instance.PlayerState.battery=99;
		}
		PlayerPrefs.SetInt("battery",GameState.Instance.PlayerState.battery);
		
		if(PlayerPrefs.HasKey("bombs"))
		{
			GameState.Instance.PlayerState.bombs = PlayerPrefs.GetInt("bombs");
		}
		GameState.Instance.PlayerState.bombs += 10;
		if(GameState.Instance.PlayerState.bombs>99)
		{
			GameState.Instance.PlayerState.bombs=99;
		}
		PlayerPrefs.SetInt("bombs",GameState.Instance.PlayerState.bombs);
		
		if(PlayerPrefs.HasKey("mushroom"))
		{
			GameState.Instance.PlayerState.mushroom = PlayerPrefs.GetInt("mushroom");
		}
		GameState.Instance.PlayerState.mushroom += 10;
		if(GameState.Instance.PlayerState.mushroom>99)
		{
			GameState.Instance.PlayerState.mushroom=99;
		}
		PlayerPrefs.SetInt("mushroom",GameState.Instance.PlayerState.mushroom);
		
		if(PlayerPrefs.HasKey("baoji50"))
		{
			GameState.Instance.PlayerState.baoji50 = PlayerPrefs.GetInt("baoji50");
		}
		GameState.Instance.PlayerState.baoji50 += 10;
		if(GameState.Instance.PlayerState.baoji50>99)
		{
			GameState.Instance.PlayerState.baoji50=99;
		}
		PlayerPrefs.SetInt("baoji50",GameState.Instance.PlayerState.baoji50);		
		
		
		// A locked weapon (gun_lck2 is 0 or missing) gets grade 0. An unlocked one rises by one up
		// to 8. Setting gun_lck2 to 1 afterward means the next purchase upgrades it.
		string key ="gun_grd2";
		int nLevel = 0;
		if(PlayerPrefs.HasKey(key))
		{
			nLevel = PlayerPrefs.GetInt(key);
		}
		WeaponItemConfig weaponConfig = GameState.Instance.WeaponState.GetWeaponConfig(1);
		if(weaponConfig!=null)
		{
			key = "gun_lck2";
			int nLck = PlayerPrefs.GetInt(key);
			weaponConfig.unlock = (nLck==1);
			
			
			if(nLck==0)
			{
				nLevel=0;
			}
			else
			{
				nLevel++;
				if(nLevel>=8)
				{
					nLevel=8;
				}
			}
			PlayerPrefs.SetInt(key, 1);
		}
		GameState.Instance.PlayerState.SetWeaponGrade(1,nLevel);
		key="gun_grd2";
		PlayerPrefs.SetInt(key,nLevel);		
		GameState.Instance.UpdateStatus();

		// OnClose runs first, so an nWinState of 1 becomes 4 and is then overwritten with 2 when
		// Panel_Tip exists.
		OnClose();
		
        if(Panel_Tip!=null)
        {
        	GameState.Instance.nWinState = 2;
            Panel_Tip.SetActive(true);
            
            GameGetGiftTipPanel tip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
            tip.Panel_Parent = this.Panel_Parent;  
            
            tip.ShowTip("获得超值礼包。",1.0f);                        
        }                
	}
		
	public void OnClose()
	{
		if(Panel_This!=null)
		{
			TweenPosition twp = Panel_This.GetComponent<TweenPosition>();
			    if(twp!=null)
			    {
			    	twp.Reset();
					twp.Toggle();
				}
			
			Panel_This.gameObject.SetActive(false);
			
    		// Only the value 1 is changed; any other nWinState is left as it is.
    		if(GameState.Instance.nWinState == 1)
    		{
    			GameState.Instance.nWinState = 4;
    		}
		}
	}
}//class GameGetGift2Panel
}
