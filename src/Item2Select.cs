using UnityEngine;
using System;

namespace Cytania.ProjectAircraft {
	public class Item2Select : MonoBehaviour {
		public static event Action onUpdateItem2 = () => { return; };

			public UILabel CostLabel;
			public UIButton BuyButton;
			public UIButton ActiveButton;
			public int nItem2ID;
			public UILabel NameLabel;
			public UILabel DescLabel;
			public UILabel CountLabel;
			public UILabel CountNameLabel;

	        public UILabel BuyCountLabel;
	        public UISprite BuyCountSprite;
	        public UISprite BuyOKSprite;

 		    public UISprite ActiveBgSprite;
			public UILabel ActiveBgUILabel;
			public TweenAlpha ActiveBgUITween;
			public TweenAlpha ActiveLabelUITween;
			public GameObject NewPlayerPanel;

			public int nCoins;

			private int nCost;

			private int nBuyCount;

			private readonly System.Random mRandom = new System.Random();

	        void Start() {
				GameState.Instance.StatusChanged += Refresh;
				GetData();
			}
			
			void Update() {
			}

			public void GetData()
			{
				var config = GameState.Instance.Item2State.GetSupply2Config(nItem2ID);
				int ncount = config.count;
				string descP = config.desc;
				string nameP = config.name;
				nCost = config.price;
	        	int nBuyMax=config.slot;

				if (PlayerPrefs.HasKey("coins"))
				{
					nCoins = PlayerPrefs.GetInt("coins");
				}

				if(nItem2ID==0)
				{
					if (PlayerPrefs.HasKey("lives"))
					{
						GameState.Instance.PlayerState.lives = PlayerPrefs.GetInt("lives");
					}
					nBuyCount=GameState.Instance.PlayerState.lives;
				}
	            else if(nItem2ID==1)
	            {
#if ( UNITY_ANDROID && !UNITY_EDITOR && CHANNEL_TSTORE )
					nBuyCount=1;
#else	            	
	            	nBuyCount=0;
#endif
	            }
				else if(nItem2ID==2)
				{
					if (PlayerPrefs.HasKey("addshield"))
					{
						GameState.Instance.PlayerState.addshield = PlayerPrefs.GetInt("addshield");
					}
					nBuyCount=GameState.Instance.PlayerState.addshield;
				}
				else if(nItem2ID==3)
				{

					if (PlayerPrefs.HasKey("addhealth"))
					{
						GameState.Instance.PlayerState.addhealth = PlayerPrefs.GetInt("addhealth");
					}
					nBuyCount=GameState.Instance.PlayerState.addhealth;
				}
				else if(nItem2ID==4)
				{

					if (PlayerPrefs.HasKey("bombs"))
					{
						GameState.Instance.PlayerState.bombs = PlayerPrefs.GetInt("bombs");
					}
					nBuyCount=GameState.Instance.PlayerState.bombs;
				}
				else if(nItem2ID==5)
				{

					if (PlayerPrefs.HasKey("battery"))
					{
						GameState.Instance.PlayerState.battery = PlayerPrefs.GetInt("battery");
					}
					nBuyCount=GameState.Instance.PlayerState.battery;
				}
				else if(nItem2ID==6)
				{

					if (PlayerPrefs.HasKey("mushroom"))
					{
						GameState.Instance.PlayerState.mushroom = PlayerPrefs.GetInt("mushroom");
					}
					nBuyCount=GameState.Instance.PlayerState.mushroom;
				}
				else if(nItem2ID==7)
				{

					if (PlayerPrefs.HasKey("coins2x"))
					{
						GameState.Instance.PlayerState.coins2x = PlayerPrefs.GetInt("coins2x");
					}
					nBuyCount=GameState.Instance.PlayerState.coins2x+1;
				}
				else if(nItem2ID==8)
				{

					if (PlayerPrefs.HasKey("baoji50"))
					{
						GameState.Instance.PlayerState.baoji50 = PlayerPrefs.GetInt("baoji50");
					}
					nBuyCount=GameState.Instance.PlayerState.baoji50+1;
				}
				else if(nItem2ID==9)
				{

					if (PlayerPrefs.HasKey("shanghai75"))
					{
						GameState.Instance.PlayerState.shanghai75 = PlayerPrefs.GetInt("shanghai75");
					}
					nBuyCount=GameState.Instance.PlayerState.shanghai75+1;
				}	

				int nLang=PlayerPrefs.GetInt("Language");
				if(nLang==1)
				{
					descP=config.desc_zh;
				}

		     	if(CountNameLabel!=null)
		     	{
					if(nLang==1)
					{
						CountNameLabel.text="数量";			
					}
					else
					{
						CountNameLabel.text="Num";			
					}
		     	}

 
				if(CostLabel!=null)
				{
					CostLabel.enabled=true;
		            CostLabel.text=nCost.ToString();
		        }
				if(BuyButton!=null)
				{
					BuyButton.gameObject.SetActive(nBuyCount<nBuyMax);
				}

				if(ActiveButton!=null)
				{
					ActiveButton.gameObject.SetActive(false);
				}

				if(NameLabel != null)
		        {
		            NameLabel.text=nameP;
		        }

				if(DescLabel != null)
				{
					DescLabel.text=descP;
				}

				if(CountLabel != null)
				{
					CountLabel.text=ncount.ToString();
				}

	            if(BuyCountLabel != null&&BuyCountSprite != null)
	            {
	            	BuyCountLabel.text=nBuyCount.ToString();

	            	BuyCountLabel.alpha=nBuyCount==0?0:255;
	            	BuyCountSprite.alpha=nBuyCount==0?0:255;

	            	BuyOKSprite.alpha=0;
	            }

  				if(ActiveBgUILabel !=null)
				{
					ActiveBgUILabel.text=String.Empty;
				}
				if(ActiveBgSprite!=null)
				{
					ActiveBgSprite.alpha=0;
				}
				if(ActiveBgUITween!=null)
				{
					ActiveBgUITween.enabled=false;
				}
				if(ActiveLabelUITween!=null)
				{
					ActiveLabelUITween.enabled=false;
				}
			}
			
			public void Refresh() {
				GetData();
				return;
			}

			public void OnBtnBuyOrActiveClick() {
				bool bif=false;
				int nStatus=0;
				bif = PlayerPrefs.HasKey("NewPlayer1");
				if (bif == true)
				{
					nStatus = PlayerPrefs.GetInt("NewPlayer1");
				}
				if(nStatus<0)
				{
					int nStatus2=0;
					bif = PlayerPrefs.HasKey("NewPlayer2");
					if (bif == true)
					{
						nStatus2 = PlayerPrefs.GetInt("NewPlayer2");
					}
					bif=false;
					if(nStatus==(int)NewPlayerInGame.supply7&&nStatus2>=(int)NewPlayerStatus2.awardget)
					{
						bif=true;
					}
						
				}

				if(NewPlayerPanel!=null&&bif)
				{
					var newplayerpanel = NewPlayerPanel.GetComponent<GameNewPlayerLevelPanel>();
					if(newplayerpanel!=null)
					{
						newplayerpanel.ShowBtn5();
					}
				}
					
				GetData();
			    if(ActiveBgUILabel!=null)
			    {
			 		var config = GameState.Instance.Item2State.GetSupply2Config(nItem2ID);
					string message=String.Empty;
					if( (nCoins >= nCost&&nCost>0)||nCost==0)
					{
						config.count=1;
						if(nBuyCount+config.count<=config.slot)
						{
					        nCoins=nCoins-nCost;
					        PlayerPrefs.SetInt("coins",nCoins);
					        GameState.Instance.PlayerState.coins=nCoins;

					        if(nItem2ID != 1)
					        {
					        	config.count=1;
					        	nBuyCount+=config.count;
					        	if(nBuyCount>99) nBuyCount=99;
					        	PlayerPrefs.SetInt("Item2_"+nItem2ID.ToString(),nBuyCount);
					        	if (nItem2ID == 0) {
									PlayerPrefs.SetInt ("lives", nBuyCount);
									GameState.Instance.PlayerState.lives = nBuyCount;
									MegaAPIBridge.sendAndroidEvent("CONS_LIFE_1");
								} else if(nItem2ID == 2) {
									PlayerPrefs.SetInt ("addshield", nBuyCount);
									GameState.Instance.PlayerState.addshield = nBuyCount;
									MegaAPIBridge.sendAndroidEvent("CONS_ITEM_5");
								} else if(nItem2ID == 3) {
									PlayerPrefs.SetInt ("addhealth", nBuyCount);
									GameState.Instance.PlayerState.addhealth = nBuyCount;
									MegaAPIBridge.sendAndroidEvent("CONS_ITEM_1");
								} else if(nItem2ID == 4) {
									PlayerPrefs.SetInt ("bombs", nBuyCount);
									GameState.Instance.PlayerState.bombs = nBuyCount;
									MegaAPIBridge.sendAndroidEvent("CONS_ITEM_2");
								} else if(nItem2ID == 5) {
									PlayerPrefs.SetInt ("battery", nBuyCount);
									GameState.Instance.PlayerState.battery = nBuyCount;
									MegaAPIBridge.sendAndroidEvent("CONS_ITEM_3");
								} else if(nItem2ID == 6) {
									PlayerPrefs.SetInt ("mushroom", nBuyCount);
									GameState.Instance.PlayerState.mushroom = nBuyCount;
									MegaAPIBridge.sendAndroidEvent("CONS_ITEM_4");
								} else if(nItem2ID == 7) {
									PlayerPrefs.SetInt ("coins2x", nBuyCount-1);
									GameState.Instance.PlayerState.coins2x = nBuyCount-1;
									MegaAPIBridge.sendAndroidEvent("CONS_BUFF_3");
								} else if(nItem2ID == 8) {
									PlayerPrefs.SetInt ("baoji50", nBuyCount-1);
									GameState.Instance.PlayerState.baoji50 = nBuyCount-1;
									MegaAPIBridge.sendAndroidEvent("CONS_BUFF_5");
								} else if(nItem2ID == 9) {
									PlayerPrefs.SetInt ("shanghai75", nBuyCount-1);
									GameState.Instance.PlayerState.shanghai75 = nBuyCount-1;
									MegaAPIBridge.sendAndroidEvent("CONS_BUFF_4");
								}

					        	message="您已经购买 "+config.name+" 共 "+nBuyCount.ToString()+" 个";
					        }
					        else
					        {
					        	MegaAPIBridge.sendAndroidEvent("CONS_BUFF_1");
				        	  	int nItemRandom= mRandom.Next(0 , 10);
					        	if(nItemRandom==1)
					        	{
					        		nItemRandom=2;
					        	}
					        	var randomConfig = GameState.Instance.Item2State.GetSupply2Config(nItemRandom);
					        	randomConfig.count=1;
	
					        	if(nItemRandom==0)
					        	{
					        		nBuyCount=PlayerPrefs.GetInt("lives");
						        	nBuyCount+=randomConfig.count;
						        	if(nBuyCount>99) nBuyCount=99;
						        	PlayerPrefs.SetInt("lives",nBuyCount);
						        	GameState.Instance.PlayerState.lives=nBuyCount;
					        	}
					        	else if(nItemRandom==1)
					        	{
					        		nBuyCount=0;
					        	}
					        	else if(nItemRandom==2)
					        	{
					        		nBuyCount=PlayerPrefs.GetInt("addshield");
						        	nBuyCount+=randomConfig.count;
						        	if(nBuyCount>99) nBuyCount=99;
						        	PlayerPrefs.SetInt("addshield",nBuyCount);
						        	GameState.Instance.PlayerState.addshield=nBuyCount;
					        	}
					        	else if(nItemRandom==3)
					        	{
					        		nBuyCount=PlayerPrefs.GetInt("addhealth");
						        	nBuyCount+=randomConfig.count;
						        	if(nBuyCount>99) nBuyCount=99;
						        	PlayerPrefs.SetInt("addhealth",nBuyCount);
						        	GameState.Instance.PlayerState.addhealth=nBuyCount;
					        	}
					        	else if(nItemRandom==4)
					        	{
					        		nBuyCount=PlayerPrefs.GetInt("bombs");
						        	nBuyCount+=randomConfig.count;
						        	if(nBuyCount>99) nBuyCount=99;
						        	PlayerPrefs.SetInt("bombs",nBuyCount);
						        	GameState.Instance.PlayerState.bombs=nBuyCount;
					        	}
					        	else if(nItemRandom==5)
					        	{
					        		nBuyCount=PlayerPrefs.GetInt("battery");
						        	nBuyCount+=randomConfig.count;
						        	if(nBuyCount>99) nBuyCount=99;
						        	PlayerPrefs.SetInt("battery",nBuyCount);
						        	GameState.Instance.PlayerState.battery=nBuyCount;
					        	}
					        	else if(nItemRandom==6)
					        	{
					        		nBuyCount=PlayerPrefs.GetInt("mushroom");
						        	nBuyCount+=randomConfig.count;
						        	if(nBuyCount>99) nBuyCount=99;
						        	PlayerPrefs.SetInt("mushroom",nBuyCount);
						        	GameState.Instance.PlayerState.mushroom=nBuyCount;
					        	}
								else if(nItemRandom==7)
								{
									nBuyCount=PlayerPrefs.GetInt("coins2x")+1;
									nBuyCount+=randomConfig.count;
									if(nBuyCount>99) nBuyCount=99;
									PlayerPrefs.SetInt("coins2x",nBuyCount-1);
									GameState.Instance.PlayerState.coins2x=nBuyCount-1;
								}
								else if(nItemRandom==8)
								{
									nBuyCount=PlayerPrefs.GetInt("baoji50")+1;
									nBuyCount+=randomConfig.count;
									if(nBuyCount>99) nBuyCount=99;
									PlayerPrefs.SetInt("baoji50",nBuyCount-1);
									GameState.Instance.PlayerState.baoji50=nBuyCount-1;
								}
								else if(nItemRandom==9)
								{
									nBuyCount=PlayerPrefs.GetInt("shanghai75")+1;
									nBuyCount+=randomConfig.count;
									if(nBuyCount>99) nBuyCount=99;
									PlayerPrefs.SetInt("shanghai75",nBuyCount-1);
									GameState.Instance.PlayerState.shanghai75=nBuyCount-1;
								}



					        	if(nItem2ID != 1)
					        	{
					        		PlayerPrefs.SetInt("Item2_"+nItemRandom.ToString(),nBuyCount);
					        	}
					        	else
					        	{
					        		PlayerPrefs.SetInt("Item2_"+nItem2ID.ToString(),0);
					        	}
					        	nBuyCount=0;
								message="购买获得随机道具"+randomConfig.name+" 一个";

					        	if(BuyOKSprite!=null)
					        	{
					        		BuyOKSprite.alpha=255;
					        		BuyCountLabel.text=String.Empty;
					        		BuyCountLabel.alpha=0;
					        		BuyCountSprite.alpha=0;
					        	}
					        	onUpdateItem2();

					        }				
						}
						else
						{
							message="超出道具 "+config.name+" 购买上限 "+config.slot.ToString()+" 个";
						}
						ActiveBgUILabel.text=message;
					
						if(ActiveLabelUITween!=null)
						{
							ActiveLabelUITween.Reset();
							ActiveLabelUITween.Play();
						}


	             		if(BuyCountLabel != null&&BuyCountSprite != null)
						{
							nBuyCount = PlayerPrefs.GetInt("Item2_"+nItem2ID.ToString());
							if(nBuyCount>0)
							{
								if(nBuyCount>99) nBuyCount=99;
								BuyCountLabel.text=nBuyCount.ToString();
								BuyCountLabel.alpha=255;
								BuyCountSprite.alpha=255;
							}
							else
							{
								BuyCountLabel.alpha=0;
								BuyCountSprite.alpha=0;
							}
						}
					}
					else
					{
						message="金币不足，购买需要金币 "+nCost.ToString();
						ActiveBgUILabel.text=message;
						if(ActiveLabelUITween!=null)
						{
							ActiveLabelUITween.Reset();
							ActiveLabelUITween.Play();
						}
					}
			    }
			}	
	}
}
