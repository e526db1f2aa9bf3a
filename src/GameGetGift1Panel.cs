/*
 * Sells a pack. GetGift sends IAP_PACK_1, and on a success response GetGiftSuc adds 10 each to
 * addhealth, bombs and mushroom (each capped at 99), then marks weapon slot 3 unlocked and raises
 * its grade through the gun_lck4 and gun_grd4 keys. It then shows a tip and closes. Close hides
 * the panel through its TweenPosition and, when bNeedDengLu is set, moves GameState.nDengLuState
 * to 2. OnCloseDlg also reopens Panel_Parent.
 */
using UnityEngine;


using Cytania.ProjectAircraft.Config;


namespace Cytania.ProjectAircraft
{
public class GameGetGift1Panel : MonoBehaviour
{
	public GameObject Panel_This;
	public UIButton BtnGet;
	public GameObject BtnReturn;
	
	public GameObject Panel_Tip;
	
	public GameObject Panel_Parent;
	
	/// <summary>
	/// Awake resets this to false, so it affects Close only if it is set after Awake.
	/// </summary>
	public bool bNeedDengLu;
	
	/// <summary>
	/// Makes Update call InitUpdate on the first frame only.
	/// </summary>
	public bool bFirst = true;
	
	public void Awake()
	{
		bNeedDengLu = false;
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
	
	private void InitUpdate()
	{	
	}
	
	// Update is called once per frame
	public void Update()
	{
		if(bFirst)
		{
			InitUpdate();
			bFirst=false;
		}		
	}
	
	private void CheckESC()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
        {
        	OnCloseDlg();
		}		
	}
	public void GetGift()
	{
		MegaAPIBridge.sendAndroidEvent("IAP_PACK_1", new MegaAPIBridge.MegaAPIEventResponse(this.onPurchaseResponse));	
	}
	
	public void onPurchaseResponse(string eventID, string response)
	{
		// Other event IDs are ignored, and a failed response only logs.
		if("IAP_PACK_1" == eventID)
		{
			if(response == "success")
			{
				GetGiftSuc();
			}
			else
			{
				Debug.Log("IAP_PACK_1 Error");
			}
		}
	}
	
	public void GetGiftSuc()
	{
		PlayerPrefs.SetInt("AD", 1);	
		
		
		// Each counter is reloaded from PlayerPrefs if the key exists, raised by 10 and capped at
		// 99: 95 becomes 99.
		if(PlayerPrefs.HasKey("addhealth"))
		{
			GameState.Instance.PlayerState.addhealth = PlayerPrefs.GetInt("addhealth");
		}
		GameState.Instance.PlayerState.addhealth += 10;
		if(GameState.Instance.PlayerState.addhealth>99)
		{
			GameState.Instance.PlayerState.addhealth=99;
		}
		PlayerPrefs.SetInt("addhealth",GameState.Instance.PlayerState.addhealth);
		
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
			
		// The grade comes from gun_grd4, and GetInt gives the lock flag as 0 when gun_lck4 is
		// missing. A locked weapon gets grade 0. An unlocked one rises by one up to 8, so 7
		// becomes 8 and 8 stays 8. Because gun_lck4 is then set to 1, a second purchase upgrades
		// the weapon.
		string key ="gun_grd4";
		int nLevel = 0;
		if(PlayerPrefs.HasKey(key))
		{
			nLevel = PlayerPrefs.GetInt(key);
		}
		WeaponItemConfig weaponConfig = GameState.Instance.WeaponState.GetWeaponConfig(3);
		if(weaponConfig!=null)
		{
			key = "gun_lck4";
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
		// If no config is found, nLevel keeps the stored grade and is written back unchanged.
		GameState.Instance.PlayerState.SetWeaponGrade(3,nLevel);
		key="gun_grd4";
		PlayerPrefs.SetInt(key,nLevel);
		GameState.Instance.UpdateStatus();
		
		if(Panel_Tip!=null)
		{
			Panel_Tip.SetActive(true);
			
			GameGetGiftTipPanel tip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
			tip.Panel_Parent = this.Panel_Parent;	
			
			tip.ShowTip("\u83b7\u5f97\u8c6a\u534e\u793c\u5305\u3002",1.0f);						
		}
		
		// Calls Close rather than OnCloseDlg, so Panel_Parent is not reopened here; only the tip
		// receives it.
		Close();
	}
	
	public void OnCloseDlg()
	{
		Close();
		if(Panel_Parent!=null)
		{
			Panel_Parent.SetActive(true);
        }
	}
	
	public void Close()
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
			if(bNeedDengLu)
			{
				// Only reached while Panel_This is assigned.
				GameState.Instance.nDengLuState = 2;
			}
		}
	}
}//class GameGetGift1Panel
}
