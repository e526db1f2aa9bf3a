/*
 * Runs a one-time card-shuffle animation over the gift buttons, lets the player reveal one gift,
 * and grants rewards into PlayerState and PlayerPrefs. Start caches the child buttons and sprites,
 * hides the action buttons and starts the state machine. Update then steps nState from 1 to 5 on
 * the shared fTimeElasped timer: wait, gather the two rows toward BtnGiftUp and BtnGiftDown,
 * return them to their saved spots, swap positions at random and enable clicks. GiftClicked
 * records the first pick in nGetFirstGift, and a second pick sends the purchase event, whose
 * success path GetGiftSuc grants every reward. OnClose hides the panel, reopens Panel_Parent and
 * grants the single prize matching nGetFirstGift.
 */
using UnityEngine;
using System;



namespace Cytania.ProjectAircraft
{
public class GameGetBonusPanel : MonoBehaviour
{
	public GameObject Panel_This;
	public UIButton BtnGet;
	public UILabel LabelTips;
	public UIButton BtnClose;
	public GameObject BtnReturn;
	
	public GameObject Panel_Tip;
	
	public GameObject Panel_Parent;
	
	public GameObject Gift_Parent;
	
	/// <summary>
	/// Stays 0 until Start finds Gift_Parent. Values 1 to 4 are animation phases run by Update, and
	/// 5 or more matches no branch, so the sequence plays once.
	/// </summary>
	int nState = 0;
	
	private UISprite[] spGift;
	private UIButton[] BtnGift;
	public UIButton BtnGiftUp;
	public UIButton BtnGiftDown;
	/// <summary>
	/// Start positions of up to ten gift buttons, which phase 3 eases the buttons back to.
	/// </summary>
	private Vector3[] BtnGiftSaved = new Vector3[10];
	/// <summary>
	/// Never reset between phases, so the limits below are cumulative: phase 1 ends after 0.99 s,
	/// phase 2 after 1.98 s and phase 3 after 2.97 s in total.
	/// </summary>
	private float fTimeElasped = 0f;
	private float fTimeLimit = 0.99f;
	
	public AudioClip CardShuffleSFX;
	public AudioClip CardRevealSFX;
	
	private readonly System.Random mRandom = new System.Random();
	
	/// <summary>
	/// -1 means no gift has been revealed, 1 to 10 is the revealed gift's number, and 0 is set by a
	/// second click before the purchase.
	/// </summary>
	private int nGetFirstGift = -1;
	
	public void Awake()
	{
		if(Panel_This!=null)
		{
			Panel_This.gameObject.SetActive(true);
		}
		nGetFirstGift = -1;
	}
	
	public void Start()
	{	
		if(Panel_Tip!=null)
		{
			Panel_Tip.SetActive(false);
		}

		if(Gift_Parent!=null)
		{
			// The first half of this array is treated as the upper row and the second half as the
			// lower row. Each button stays disabled until phase 4, so nothing can be clicked
			// during the animation.
			BtnGift = Gift_Parent.GetComponentsInChildren<UIButton>();			
			if(BtnGift.Length > 0)
			{
				for(int i=0;i<BtnGift.Length && i<10;i++)
				{
					BtnGift[i].enabled = false;
					BtnGiftSaved[i] = new Vector3(BtnGift[i].transform.localPosition.x,BtnGift[i].transform.localPosition.y,BtnGift[i].transform.localPosition.z);
				}
			}
			
			// Sprites start alternately active and inactive: for i = 0, 1, 2, 3 the states are on,
			// off, on, off. Phase 2 activates them all, and GiftClicked hides odd index (n-1)*2+1
			// for gift n, so gift 3 hides sprite 5.
			spGift = Gift_Parent.GetComponentsInChildren<UISprite>();	
			if(spGift.Length>0)
			{
				int j=0;
				for(int i=0;i<spGift.Length && i<20;i++)
				{
					spGift[i].gameObject.SetActive((j%2)==0);
					j++;
				}
			}
			
			if(BtnGet!=null)
			{
				BtnGet.gameObject.SetActive(false);
			}
			
			if(LabelTips!=null)
			{
				LabelTips.gameObject.SetActive(false);
			}
			
			if(BtnClose!=null)
			{
				BtnClose.gameObject.SetActive(false);
			}
		
			// Set only when Gift_Parent exists; without it Update never leaves state 0.
			nState = 1;
		}
	}
	
	// Update is called once per frame
	public void Update()
	{	
		if(nState == 1)
		{
			fTimeElasped+=Time.deltaTime;
			if( fTimeElasped > fTimeLimit)
			{
				nState++;
				
				// The sound plays only when soundon is 0 and newplayer is not negative. The same
				// test guards the reveal sound in phase 3.
				if(GameState.Instance.PlayerState.soundon == 0&&GameState.Instance.PlayerState.newplayer >= 0 )
				{
					AudioManager.Instance.PlaySFX(CardShuffleSFX);
				}
			}
		}
		else if(nState == 2)
		{
			//show the gift images behind the gift buttons
			if(spGift.Length>0)
			{
				for(int i=0;i<spGift.Length && i<20;i++)
				{
					spGift[i].gameObject.SetActive(true);
				}
			}
			if(BtnGift.Length>0)
			{
				// A Lerp factor of 8*deltaTime moves each button a share of its remaining distance
				// every frame, about 0.13 at 60 fps, so it eases in and never lands exactly on the
				// target. With ten buttons, 0 to 4 move toward BtnGiftUp and 5 to 9 move toward
				// BtnGiftDown. With an odd count, the last button does not move.
				for(int i=0;i<BtnGift.Length/2;i++)
				{
					Vector3 desiredPos=Vector3.Lerp(BtnGift[i].transform.localPosition, BtnGiftUp.transform.localPosition, 8*Time.deltaTime);
					BtnGift[i].transform.localPosition=desiredPos;
					
					Vector3 desiredPos1=Vector3.Lerp(BtnGift[i+BtnGift.Length/2].transform.localPosition, BtnGiftDown.transform.localPosition, 8*Time.deltaTime);
					BtnGift[i+BtnGift.Length/2].transform.localPosition=desiredPos1;
				}
			}
			fTimeElasped+=Time.deltaTime;
			if( fTimeElasped > fTimeLimit*2)
			{
				nState++;
			}			
		}
		else if(nState == 3)
		{//move back..
			if(BtnGift.Length>0)
			{
				// Every button eases back toward the position saved in Start, again by a share of
				// the remaining gap each frame.
				for(int i=0;i<BtnGift.Length;i++)
				{
					Vector3 desiredPos=Vector3.Lerp(BtnGift[i].transform.localPosition, BtnGiftSaved[i], 8*Time.deltaTime);
					BtnGift[i].transform.localPosition=desiredPos;
				}
			}
			fTimeElasped+=Time.deltaTime;
			if( fTimeElasped > fTimeLimit*3)
			{
				nState++;
				
				if(GameState.Instance.PlayerState.soundon == 0 &&GameState.Instance.PlayerState.newplayer >= 0)
				{
					AudioManager.Instance.PlaySFX(CardRevealSFX);
				}
			}
		}
		else if(nState == 4)
		{
			if(Gift_Parent!=null)
			{
				if(BtnGift.Length>0)
				{
					for(int i=0;i<BtnGift.Length/2;i++)
					{
						// Next(1, 4) yields 1, 2 or 3. A first-half button swaps positions with
						// button (i+r)%5, so i=3 with r=3 swaps with button 1. The second-half
						// partner is (i+Length/2+r)%10, which with ten buttons can wrap to the
						// first five: button 9 with r=2 swaps with button 1.
						int nRand = mRandom.Next(1, 4);
						Vector3 tmp = BtnGift[i].transform.localPosition;
						BtnGift[i].transform.localPosition = BtnGift[(i+nRand)%5].transform.localPosition;
						BtnGift[(i+nRand)%5].transform.localPosition = tmp;
									
						int nRand2 = mRandom.Next(1, 4);
						Vector3 tmp2 = BtnGift[i+BtnGift.Length/2].transform.localPosition;
						BtnGift[i+BtnGift.Length/2].transform.localPosition = BtnGift[(i+BtnGift.Length/2+nRand2)%10].transform.localPosition;
						BtnGift[(i+BtnGift.Length/2+nRand2)%10].transform.localPosition = tmp2;
						
						
						// Buttons become clickable only here, after the shuffle.
						BtnGift[i].enabled = true;
						BtnGift[i+BtnGift.Length/2].enabled = true;

					}
				}								
				
				if(BtnGet!=null)
				{
					BtnGet.gameObject.SetActive(true);
				}
								
				if(LabelTips!=null)
				{
					LabelTips.gameObject.SetActive(true);
				}
								
				if(BtnClose!=null)
				{
					BtnClose.gameObject.SetActive(true);
				}
			}						
			// State 4 advances even when Gift_Parent is missing, so this phase runs for exactly
			// one frame.
			nState++;
		}
	}
	
	private void CheckESC()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
        {
        	if(Panel_This!=null)
        	{
				Panel_This.gameObject.SetActive(false);
			
				TweenPosition twp = Panel_This.GetComponent<TweenPosition>();
			    	if(twp!=null)
			    	{
			    		twp.Reset();
						twp.Toggle();
					}				
			}
		}		
	}
	
	public void GetGift()
	{
		// Sends IAP_AWD_A with onPurchaseResponse as the callback. Rewards are granted only when
		// that callback reports success.
		MegaAPIBridge.sendAndroidEvent("IAP_AWD_A", new MegaAPIBridge.MegaAPIEventResponse(this.onPurchaseResponse));	
	}
	
	public void onPurchaseResponse(string eventID, string response)
	{
		// Events with other IDs are ignored. Any response other than exactly "success" only logs
		// an error and grants nothing.
		if("IAP_AWD_A" == eventID)
		{
			if(response == "success")
			{
				GetGiftSuc();
			}
			else
			{
				Debug.LogError("IAP_AWD_A Error");
			}
		}
	}
	
	public void GetGiftSuc()
	{
		PlayerPrefs.SetInt("AD", 1);	
		
		
		// Each counter is first reloaded from PlayerPrefs if the key exists, so the saved value
		// overrides the in-memory one. It is then raised by 2 and capped at 99: 50 becomes 52, and
		// 98 becomes 99.
		if(PlayerPrefs.HasKey("battery"))
		{
			GameState.Instance.PlayerState.battery = PlayerPrefs.GetInt("battery");
		}
		GameState.Instance.PlayerState.battery += 2;
		if(GameState.Instance.PlayerState.battery>99)
		{
			GameState.Instance.PlayerState.battery=99;
		}
		PlayerPrefs.SetInt("battery",GameState.Instance.PlayerState.battery);
		
		if(PlayerPrefs.HasKey("addhealth"))
		{
			GameState.Instance.PlayerState.addhealth = PlayerPrefs.GetInt("addhealth");
		}
		GameState.Instance.PlayerState.addhealth += 2;
		if(GameState.Instance.PlayerState.addhealth>99)
		{
			GameState.Instance.PlayerState.addhealth=99;
		}
		PlayerPrefs.SetInt("addhealth",GameState.Instance.PlayerState.addhealth);
		
		// Coins have no cap: a stored 1000 becomes 3938. The total is written to PlayerPrefs
		// before PlayerState.
		int nCoins = 0;
		if(PlayerPrefs.HasKey("coins"))
		{
			nCoins = PlayerPrefs.GetInt("coins");
		}
		nCoins += 2938;
		PlayerPrefs.SetInt("coins",nCoins);
		GameState.Instance.PlayerState.coins = nCoins;
		
		if(PlayerPrefs.HasKey("addshield"))
		{
			GameState.Instance.PlayerState.addshield = PlayerPrefs.GetInt("addshield");
		}
		GameState.Instance.PlayerState.addshield += 2;
		if(GameState.Instance.PlayerState.addshield>99)
		{
			GameState.Instance.PlayerState.addshield=99;
		}
		PlayerPrefs.SetInt("addshield",GameState.Instance.PlayerState.addshield);

		if(PlayerPrefs.HasKey("baoji50"))
		{
			GameState.Instance.PlayerState.baoji50 = PlayerPrefs.GetInt("baoji50");
		}
		GameState.Instance.PlayerState.baoji50 += 2;
		if(GameState.Instance.PlayerState.baoji50>99)
		{
			GameState.Instance.PlayerState.baoji50=99;
		}
		PlayerPrefs.SetInt("baoji50",GameState.Instance.PlayerState.baoji50);
		
		if(PlayerPrefs.HasKey("bombs"))
		{
			GameState.Instance.PlayerState.bombs = PlayerPrefs.GetInt("bombs");
		}
		GameState.Instance.PlayerState.bombs += 2;
		if(GameState.Instance.PlayerState.bombs>99)
		{
			GameState.Instance.PlayerState.bombs=99;
		}
		PlayerPrefs.SetInt("bombs",GameState.Instance.PlayerState.bombs);
		
		if(PlayerPrefs.HasKey("shanghai75"))
		{
			GameState.Instance.PlayerState.shanghai75 = PlayerPrefs.GetInt("shanghai75");
		}
		GameState.Instance.PlayerState.shanghai75 += 2;
		if(GameState.Instance.PlayerState.shanghai75>99)
		{
			GameState.Instance.PlayerState.shanghai75=99;
		}
		PlayerPrefs.SetInt("shanghai75",GameState.Instance.PlayerState.shanghai75);
		
		if(PlayerPrefs.HasKey("mushroom"))
		{
			GameState.Instance.PlayerState.mushroom = PlayerPrefs.GetInt("mushroom");
		}
		GameState.Instance.PlayerState.mushroom += 2;
		if(GameState.Instance.PlayerState.mushroom>99)
		{
			GameState.Instance.PlayerState.mushroom=99;
		}
		PlayerPrefs.SetInt("mushroom",GameState.Instance.PlayerState.mushroom);
			
		// UpdateStatus runs once, after all counters have changed.
		GameState.Instance.UpdateStatus();
		
		// The panel is hidden directly here, so OnClose does not run on this path and grants no
		// single prize.
		if(Panel_This!=null)
		{
			TweenPosition twp = Panel_This.GetComponent<TweenPosition>();
			if(twp!=null)
			{
				twp.Reset();
				twp.Toggle();
			}
			Panel_This.gameObject.SetActive(false);
		}
		
		if(Panel_Tip!=null)
		{
			Panel_Tip.SetActive(true);
			
			GameGetGiftTipPanel tip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
			// The tip receives Panel_Parent. This path does not reactivate Panel_Parent itself.
			tip.Panel_Parent = this.Panel_Parent;	
			
			tip.ShowTip("\u9886\u53d6\u5168\u90e8\u62bd\u5956",1.0f);						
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
			
    		{
	    		// Panel_Parent is reactivated on every close, whether or not a gift was picked.
	    		Panel_Parent.gameObject.SetActive(true);
				// A prize is granted only after a gift was clicked; with -1 the tip panel and
				// event are skipped.
				if(Panel_Tip!=null && nGetFirstGift>=0)
				{
					Panel_Tip.SetActive(true);
					GameGetGiftTipPanel tip = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
					tip.Panel_Parent = this.Panel_Parent;
					
					// The event name carries the gift number, so gift 3 sends PROD_AWD_3. After a
					// second click the number is 0, which matches no branch below, so only the
					// event and the tip panel appear.
					MegaAPIBridge.sendAndroidEvent("PROD_AWD_"+nGetFirstGift.ToString(), null);			
					// Gifts 1, 2, 4, 5, 7, 8 and 9 each add 2 to one counter, reloaded from
					// PlayerPrefs and capped at 99 as in GetGiftSuc. Gifts 3, 6 and 10 add 888, 50
					// and 2000 coins with no cap.
					if(nGetFirstGift == 1)
					{
						if(PlayerPrefs.HasKey("battery"))
						{
							GameState.Instance.PlayerState.battery = PlayerPrefs.GetInt("battery");
						}
						GameState.Instance.PlayerState.battery += 2;
						if(GameState.Instance.PlayerState.battery>99)
						{
							GameState.Instance.PlayerState.battery=99;
						}
						PlayerPrefs.SetInt("battery",GameState.Instance.PlayerState.battery);
						
						
						tip.ShowTip("领取奖项1:炮台X2",1.0f);						
					}			
					else if(nGetFirstGift == 2)
					{		
						if(PlayerPrefs.HasKey("addhealth"))
						{
							GameState.Instance.PlayerState.addhealth = PlayerPrefs.GetInt("addhealth");
						}
						GameState.Instance.PlayerState.addhealth += 2;
						if(GameState.Instance.PlayerState.addhealth>99)
						{
							GameState.Instance.PlayerState.addhealth=99;
						}
						PlayerPrefs.SetInt("addhealth",GameState.Instance.PlayerState.addhealth);
						
						tip.ShowTip("领取奖项2:血包X2",1.0f);					
					}
					else if(nGetFirstGift == 3)
					{					
						int nCoins = 0;
						if(PlayerPrefs.HasKey("coins"))
						{
							nCoins = PlayerPrefs.GetInt("coins");
						}
						nCoins += 888;
						PlayerPrefs.SetInt("coins",nCoins);
						GameState.Instance.PlayerState.coins = nCoins;
						// Only the coin branches call UpdateStatus; the counter branches only
						// store their values.
						GameState.Instance.UpdateStatus();
						
						tip.ShowTip("领取奖项3:金币X888",1.0f);						
					}
					else if(nGetFirstGift == 4)
					{	
						if(PlayerPrefs.HasKey("addshield"))
						{
							GameState.Instance.PlayerState.addshield = PlayerPrefs.GetInt("addshield");
						}
						GameState.Instance.PlayerState.addshield += 2;
						if(GameState.Instance.PlayerState.addshield>99)
						{
							GameState.Instance.PlayerState.addshield=99;
						}
						PlayerPrefs.SetInt("addshield",GameState.Instance.PlayerState.addshield);
						
						tip.ShowTip("领取奖项4:护盾X2",1.0f);						
					}
					else if(nGetFirstGift == 5)
					{	
						if(PlayerPrefs.HasKey("baoji50"))
						{
							GameState.Instance.PlayerState.baoji50 = PlayerPrefs.GetInt("baoji50");
						}
						GameState.Instance.PlayerState.baoji50 += 2;
						if(GameState.Instance.PlayerState.baoji50>99)
						{
							GameState.Instance.PlayerState.baoji50=99;
						}
						PlayerPrefs.SetInt("baoji50",GameState.Instance.PlayerState.baoji50);
						
						tip.ShowTip("领取奖项5:暴击X2",1.0f);						
					}
					else if(nGetFirstGift == 6)
					{
						
						int nCoins=0;
						if(PlayerPrefs.HasKey("coins"))
						{
							nCoins = PlayerPrefs.GetInt("coins");
						}
						nCoins += 50;
						PlayerPrefs.SetInt("coins",nCoins);
						GameState.Instance.PlayerState.coins = nCoins;
						GameState.Instance.UpdateStatus();
						
						tip.ShowTip("领取奖项6:金币X50",1.0f);						
					}
					else if(nGetFirstGift == 7)
					{
						
						if(PlayerPrefs.HasKey("bombs"))
						{
							GameState.Instance.PlayerState.bombs = PlayerPrefs.GetInt("bombs");
						}
						GameState.Instance.PlayerState.bombs += 2;
						if(GameState.Instance.PlayerState.bombs>99)
						{
							GameState.Instance.PlayerState.bombs=99;
						}
						PlayerPrefs.SetInt("bombs",GameState.Instance.PlayerState.bombs);
						
						tip.ShowTip("领取奖项7:地雷X2",1.0f);						
					}
					else if(nGetFirstGift == 8)
					{
						
						if(PlayerPrefs.HasKey("shanghai75"))
						{
							GameState.Instance.PlayerState.shanghai75 = PlayerPrefs.GetInt("shanghai75");
						}
						GameState.Instance.PlayerState.shanghai75 += 2;
						if(GameState.Instance.PlayerState.shanghai75>99)
						{
							GameState.Instance.PlayerState.shanghai75=99;
						}
						PlayerPrefs.SetInt("shanghai75",GameState.Instance.PlayerState.shanghai75);
						
						tip.ShowTip("领取奖项8:伤害X2",1.0f);						
					}
					else if(nGetFirstGift == 9)
					{		
						if(PlayerPrefs.HasKey("mushroom"))
						{
							GameState.Instance.PlayerState.mushroom = PlayerPrefs.GetInt("mushroom");
						}
						GameState.Instance.PlayerState.mushroom += 2;
						if(GameState.Instance.PlayerState.mushroom>99)
						{
							GameState.Instance.PlayerState.mushroom=99;
						}
						PlayerPrefs.SetInt("mushroom",GameState.Instance.PlayerState.mushroom);
						
						tip.ShowTip("领取奖项9:减速蘑菇X2",1.0f);						
					}				
					else if(nGetFirstGift == 10)
					{
						
						int nCoins=0;
						if(PlayerPrefs.HasKey("coins"))
						{
							nCoins = PlayerPrefs.GetInt("coins");
						}
						nCoins += 2000;
						PlayerPrefs.SetInt("coins",nCoins);
						GameState.Instance.PlayerState.coins = nCoins;
						GameState.Instance.UpdateStatus();
						tip.ShowTip("领取奖项10:金币X2000",1.0f);						
					}					
					
				}
			}
		}
	}
	
	public void GiftClicked(int nIndex)
	{
		// nIndex must be below both spGift.Length and 11, so gift 10 needs at least eleven
		// sprites.
		if(spGift.Length>0 && nIndex < spGift.Length && nIndex < 11 )
		{	
			if(nGetFirstGift < 0)
			{
				// The first click stores the gift and hides sprite (nIndex-1)*2+1: gift 1 hides
				// sprite 1, and gift 10 hides sprite 19.
				nGetFirstGift = nIndex;
				//show front
				spGift[(nIndex-1)*2+1].gameObject.SetActive(false);
			}
			else
			{	
				// Any later click replaces the revealed gift with 0 and starts the purchase, so
				// closing afterward grants no single prize.
				nGetFirstGift = 0;
				GetGift();
			}
		}
	}
	/// <summary>
	/// Fixed entry points that pass gift numbers 1 to 10 to GiftClicked.
	/// </summary>
	public void OnGiftClicked_1()
	{
		GiftClicked(1);		
	}
	public void OnGiftClicked_2()
	{
		GiftClicked(2);		
	}
	public void OnGiftClicked_3()
	{
		GiftClicked(3);		
	}
	public void OnGiftClicked_4()
	{
		GiftClicked(4);		
	}
	public void OnGiftClicked_5()
	{
		GiftClicked(5);		
	}
	public void OnGiftClicked_6()
	{
		GiftClicked(6);		
	}
	public void OnGiftClicked_7()
	{
		GiftClicked(7);		
	}
	public void OnGiftClicked_8()
	{
		GiftClicked(8);		
	}
	public void OnGiftClicked_9()
	{
		GiftClicked(9);		
	}
	public void OnGiftClicked_10()
	{
		GiftClicked(10);		
	}
}//class GameGetBonusPanel
}
