/*
 * Runs a three-step loadout screen whose current step is kept in nState: 0 picks a gun from
 * WeaponSelect[0], 1 picks a companion from WeaponSelect[1], and 2 shows a final panel whose
 * continue button loads the Loading scene. A list click or InitUpdate goes through OnWeaponClick,
 * which maps a button to a weapon ID taken from its name. GetData then loads config text plus
 * grade, next-grade cost, lock flag and coins from PlayerPrefs into fields, and Refresh draws
 * those fields. On success, the unlock, upgrade and purchase handlers write back to PlayerPrefs
 * and GameState.PlayerState and then reload through GetData. Update rebuilds everything on the
 * frame after a handler sets bFirst, and polls coins and life regeneration once a second.
 */
using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace Cytania.ProjectAircraft
{
	public class GameSetWizardWnd : MonoBehaviour
	{
		/// <summary>
		/// Activated with a GameGetGiftTipPanel message when a positive unlock or upgrade cost
		/// exceeds the coin balance.
		/// </summary>
		public GameObject Panel_Tip;

		/// <summary>
		/// Shown, with its scale tween, when backing out of state 0 and by OnBtnCoinsClick; hidden
		/// in every wizard state.
		/// </summary>
		public GameObject MainWnd;

		/// <summary>
		/// Container for the wizard steps; UpdateUIByState shows it and it is hidden whenever
		/// MainWnd returns.
		/// </summary>
		public GameObject SubWnd;

		/// <summary>
		/// Visible only in state 2, where its position tween is restarted each time.
		/// </summary>
		public GameObject ContentItem2;
		
		public UIButton AddLifeButton;

		public UIButton AddCoinButton;

		public UILabel BackBtnTitle;

		public UILabel UnlockBtnTitle;

		public UILabel ContinueBtnTitle;

		public UILabel TestLabel;

		public UISlider SliderGrade;


		public UIButton BackBtn;

		public UIButton ContinueBtn;

		public UIButton UpgradeBtn;

		public UIButton UnlockBtn;

		public UIButton WeaponBtn;

		public UIButton EquipBtn;

		public UISprite Hero;

		public UISprite HeroPal;

		/// <summary>
		/// Wizard step: 0 is the gun list, 1 the companion list, 2 the final panel. It also indexes
		/// WeaponSelect, so only 0 and 1 are valid there.
		/// </summary>
		public int nState;

		/// <summary>
		/// Weapon ID, parsed from a button name, of the entry last matched by OnWeaponClick; every
		/// save, upgrade and purchase acts on it.
		/// </summary>
		public int nWeaponSel;

		/// <summary>
		/// Coins from GameState shown in CoinLabel and refreshed by GetValue; spending uses the
		/// separate nCoins read from PlayerPrefs.
		/// </summary>
		public int nCoin;

		public int nLife;

		/// <summary>
		/// Life cap; GetValue runs the regeneration countdown only while nLife is below it.
		/// </summary>
		public int nLifeSlot;

		public UILabel TimeLabel;

		public UILabel LifeLabel;

		public UILabel CoinLabel;

		public GameObject NewPlayerPanel;

		/// <summary>
		/// Seconds accumulated by Update; reset to zero each time it reaches one second and
		/// GetValue runs.
		/// </summary>
		public float fTimerLimit;

		public GameObject WeaponDetail;

		/// <summary>
		/// Button lists indexed by nState: element 0 holds gun buttons, element 1 companion
		/// buttons. The number after the last underscore in each button name is read as its weapon
		/// ID.
		/// </summary>
		public GameObject[] WeaponSelect;

		public UILabel CostLabel;

		public UILabel CoinTitleLabel;

		/// <summary>
		/// Star sprites under PowerLight, collected once on the first Refresh that finds PowerLight
		/// assigned.
		/// </summary>
		private UISprite[] GradeSprite;
		
		/// <summary>
		/// Local positions captured together with GradeSprite and restored on every Refresh; the
		/// array has five slots.
		/// </summary>
		private Vector3[] GradeSpritePos = new Vector3[5];
		
		public UITable PowerLight;
		
		public int nWeaponID;
		
		public UILabel GunNameLabel;

		public UISprite GunNameSprite;

		public UILabel GunDesc1Label;

		public UILabel GunDesc2Label;

		public UILabel GunDesc3Label;
		
		public UILabel GunSpeLabel;

		public GameObject Panel_BuyLife;
		
		/// <summary>
		/// Coin balance read from the coins key by GetData and reduced by upgrades.
		/// </summary>
		private int nCoins;
		
		/// <summary>
		/// Upgrade grade of the loaded weapon; Refresh treats 8 as the cap and shows MAX. Set to -1
		/// when nothing is loaded.
		/// </summary>
		private int nGrade;
		
		/// <summary>
		/// Cost of reaching the next grade: 0 when no cost key exists, -1 when nothing is loaded.
		/// Negative values route to the purchase event instead of a coin payment.
		/// </summary>
		private int nCost;
		
		/// <summary>
		/// Stored gun_lck value for the loaded weapon: 0 means it still needs unlocking, any other
		/// value means it is owned.
		/// </summary>
		private int nLocked;

		/// <summary>
		/// Star count from the weapon config; WeaponDetail is shown only when it is at least 1.
		/// </summary>
		private int nStar;

		/// <summary>
		/// Saved gun and companion IDs from CurGun and CurPal, re-read by GetData and InitUpdate.
		/// </summary>
		private int nCurGun;
		
		private int nCurPal;
		
		/// <summary>
		/// List position in WeaponSelect[1] of the saved companion, found once in Start; -1 if no
		/// button carries that ID.
		/// </summary>
		private int nInitPal;

		/// <summary>
		/// When true, the next Update reloads values, reruns InitUpdate and InitUI, then clears it;
		/// handlers set it to defer a full rebuild by one frame.
		/// </summary>
		public bool bFirst = true;
		
		private string strDescLine;
		
		/// <summary>
		/// PlayerPrefs key prefixes, each followed by the weapon ID plus one; for ID 2 the grade
		/// key is gun_grd3.
		/// </summary>
		private string Guns_Grd = "gun_grd";

		private string Guns_Cst = "gun_cst";

		private string Guns_Lck = "gun_lck";

		/// <summary>
		/// Main-screen side buttons, together with ContinueLevelButton and the LiBao buttons; they
		/// become visible only after backing out of state 0.
		/// </summary>
		public UIButton LeftButton;

		public UIButton RightButton;
		
		public UIButton ContinueLevelButton;

		public UIButton LiBao1Button;

		public UIButton LiBao2Button;


		public UIButton LiBao3Button;
		

		public AudioClip UpgradeSFX;
		
		
		/// <summary>
		/// Puts the screen into state 0 with side buttons, MainWnd and final-panel widgets hidden,
		/// records the saved companion's list position, forces the Language key to 1 and subscribes
		/// InitUpdate to GameState status changes. bFirst is left true, so the first Update loads
		/// the data.
		/// </summary>
		public void Start ()
		{
            if (Panel_BuyLife != null)
            {
			    Panel_BuyLife.gameObject.SetActive(false);
            }

			
			nCurPal = 0;
			if(PlayerPrefs.HasKey("CurPal"))
			{
				nCurPal = PlayerPrefs.GetInt("CurPal");
			}
			nInitPal = GetNOByWeaponID(nCurPal, 1);
			
			if(MainWnd != null)
			{
				MainWnd.SetActive(false);
			}

            if (LeftButton != null)
            {
                LeftButton.gameObject.SetActive(false);
            }
            if (RightButton != null)
            {
                RightButton.gameObject.SetActive(false);
            }
            if (ContinueLevelButton != null)
            {
                ContinueLevelButton.gameObject.SetActive(false);
            }
            if (LiBao1Button != null)
            {
                LiBao1Button.gameObject.SetActive(false);
            }
            if (LiBao2Button != null)
            {
                LiBao2Button.gameObject.SetActive(false);
            }
            if (LiBao3Button != null)
            {
                LiBao3Button.gameObject.SetActive(false);
            }

			WeaponBtn.enabled = false;
			WeaponBtn.gameObject.SetActive(false);
			
			
			EquipBtn.enabled = false;
			EquipBtn.gameObject.SetActive(false);
			
			
			// GetData and UpdateUIByState read this key; the value 1 selects the _zh text fields
			// of the weapon config.
			int Language = 1;
			PlayerPrefs.SetInt("Language", Language);
			
			fTimerLimit = 0;
			if(HeroPal != null)
			{
				HeroPal.spriteName = "pal_NULL";
			}
			
			if(ContentItem2 != null)
			{
				ContentItem2.SetActive(false);
			}
			
			nState = 0;
			
			InitUI();
            bFirst = true;
			
			GameState.Instance.StatusChanged += InitUpdate;
		}

		
		/// <summary>
		/// Loads everything the detail panel needs for one weapon ID: config text and star count,
		/// coin balance, saved gun and companion, lock flag, grade and next-grade cost. A negative
		/// ID clears the labels and sets grade, cost and stars to -1, so Refresh hides the cost
		/// widgets and the detail panel. Refresh must run afterwards to draw these fields.
		/// </summary>
		public void GetData(int _nWeaponID)
		{
			bool bExist = false;
			if (_nWeaponID >= 0)
			{
				WeaponItemConfig weapon = GameState.Instance.WeaponState.GetWeaponConfig(_nWeaponID);
				nStar = weapon.star;
				
				string gunname = weapon.gunname;
				string sdesc = weapon.desc;
				string special = weapon.special;
				
				int Language = PlayerPrefs.GetInt("Language");
				if(Language == 1)
				{
					gunname = weapon.gunname_zh;
					sdesc = weapon.desc_zh;
					special = weapon.special_zh;
				}
				
				// The name sprite uses the config's ID plus one, so ID 0 shows w1.
				GunNameSprite.spriteName = "w" + (weapon.ID+1).ToString();
				
				nCoins = 0;
				if(PlayerPrefs.HasKey("coins"))
				{
					nCoins = PlayerPrefs.GetInt("coins");
				}
				
				// Splits the description on '^' into at most three labels: A^B^C gives A, B, C;
				// A^B gives A, B and an empty third; text with no caret fills only the first. Any
				// later carets stay inside the third label.
				int nPos = sdesc.IndexOf("^");;
				if(nPos >= 0 && nPos < sdesc.Length)
				{
					strDescLine = sdesc.Substring(0, nPos);
					GunDesc1Label.text = strDescLine;
					sdesc = sdesc.Substring(nPos+1, sdesc.Length-nPos-1);		
											
					nPos = sdesc.IndexOf("^");
					if(nPos >= 0 && nPos < sdesc.Length)
					{
						strDescLine = sdesc.Substring(0, nPos);
						GunDesc2Label.text = strDescLine;
						strDescLine = sdesc.Substring(nPos+1, sdesc.Length-nPos-1);
						GunDesc3Label.text = strDescLine;
					}
					else
					{
						GunDesc2Label.text = sdesc;
						GunDesc3Label.text = string.Empty;
					} 
				}
				else
				{
					GunDesc1Label.text = sdesc;
					GunDesc2Label.text = string.Empty;
					GunDesc3Label.text = string.Empty;	
				}
				GunSpeLabel.text = special;

                nCurGun = 0;
                if (PlayerPrefs.HasKey("CurGun"))
                {
                    nCurGun = PlayerPrefs.GetInt("CurGun");
                }
				
				nCurPal = 0;
				if(PlayerPrefs.HasKey("CurPal"))
				{
					nCurPal = PlayerPrefs.GetInt("CurPal");
				}
				
				nLocked = 0;
				bExist = PlayerPrefs.HasKey(Guns_Lck+(_nWeaponID+1).ToString());
				if(bExist)
				{
					nLocked = PlayerPrefs.GetInt(Guns_Lck+(_nWeaponID+1).ToString());
				}
				
				nGrade = 0;
				if(PlayerPrefs.HasKey(Guns_Grd+(_nWeaponID+1).ToString()))
				{
					nGrade = PlayerPrefs.GetInt(Guns_Grd+(_nWeaponID+1).ToString());
				}
				
				// Cost is looked up for the next grade under gun_cst + (id+1) + (grade+1), so
				// weapon 2 at grade 3 reads gun_cst34. A stored grade of -1 maps to 0 through the
				// clamp, and a missing key leaves the cost at 0, which OnBtnUpOrLckClick treats as
				// free.
				int grade = nGrade+1;
				if(grade<0)
				{
					grade = 0;
				}
				
				nCost = 0;
				if(PlayerPrefs.HasKey(Guns_Cst+(_nWeaponID+1).ToString() + grade.ToString()))
				{
					nCost = PlayerPrefs.GetInt(Guns_Cst+(_nWeaponID+1).ToString() + grade.ToString());
				}
			}
			else
			{
				strDescLine = string.Empty;
				nGrade = -1;
				GunDesc1Label.text = string.Empty;
				GunDesc2Label.text = string.Empty;
				GunDesc3Label.text = string.Empty;
				GunSpeLabel.text = string.Empty;

				nCost = -1;
				nStar = -1;
			}
		}
		
		/// <summary>
		/// Sets the companion portrait from nCurPal. IDs at or below zero, or IDs with no button in
		/// WeaponSelect[1], show pal_NULL; otherwise the button's list position plus one is used,
		/// so ID 5 on the third button gives pal_3.
		/// </summary>
		public void RefreshHero()
		{
			if(HeroPal != null)
			{
				if(nCurPal <= 0)
				{
					HeroPal.spriteName = "pal_NULL";
				}
				else
				{
					int nNO = GetNOByWeaponID(nCurPal, 1);
					if(nNO >= 0)
					{
						HeroPal.spriteName = "pal_" + (nNO+1).ToString();
					}
					else
					{
						HeroPal.spriteName = "pal_NULL";
					}
				}
			}
		}
		/// <summary>
		/// Draws the fields GetData loaded: star sprites, grade slider, cost text, caption and the
		/// states of the unlock and upgrade buttons.
		/// </summary>
		public void Refresh() 
		{
            Debug.Log("Refresh()() nStar = " + nStar.ToString());
            WeaponDetail.SetActive(nStar >= 1);

			// Children are collected only once and their positions go into the five-slot
			// GradeSpritePos, which bounds how many star sprites PowerLight can hold.
			if(PowerLight != null && GradeSprite == null)
			{
				GradeSprite = PowerLight.GetComponentsInChildren<UISprite>();
				
				for( int i = 0; i < GradeSprite.Length; ++i)
				{
					GradeSpritePos[i] = GradeSprite[i].transform.localPosition;
				}
			}
			
			if(GradeSprite != null)
			{
				for( int i = 0; i < GradeSprite.Length; ++i)
				{
					if(GradeSprite[i] != null)
					{
						GradeSprite[i].transform.localPosition = GradeSpritePos[i];
						// Shows the first nStar stars: nStar 3 enables indexes 0 to 2, and -1
						// hides all of them.
						GradeSprite[i].enabled = (i < nStar);
					}
				}
			}
				
			if(SliderGrade != null)
			{
				SliderGrade.enabled = false;
				// Eight grades fill the slider, so grade 3 gives 0.375; the slider is disabled so
				// the player cannot drag it.
				SliderGrade.value = nGrade*1.0f/8;		
			}

            // Grade 8 is the cap: the cost text reads MAX and the upgrade button is disabled
            // further down.
            if (nGrade == 8)
			{
				if(CostLabel != null)
				{
					CostLabel.text = "MAX";
				}
			}
			else
			{
				if(CostLabel != null)
				{
					CostLabel.text = nCost.ToString();
					CostLabel.gameObject.SetActive(nCost >= 0);
				}
			}
			
			if(CoinTitleLabel != null)
			{
				// The caption uses the unlock wording while nLocked is 0 and the upgrade wording
				// otherwise; it is hidden when the cost is negative.
				CoinTitleLabel.text = (nLocked == 0)? " 金币 解锁武器": " 金币 升级武器";
				CoinTitleLabel.gameObject.SetActive(nCost >= 0);
			}
			
            if (UnlockBtn != null)
            {
                if (UnlockBtn.GetComponentInChildren<UISprite>() != null)
                {
                    // The unlock sprite is active only for a weapon that is still locked. The
                    // upgrade sprite is active only when the weapon is owned and below grade 8,
                    // though the upgrade button stays enabled below 8 either way.
                    UnlockBtn.GetComponentInChildren<UISprite>().spriteName = (nLocked == 0) ? "Button_Unlock_1" : "Button_Unlock_3";
                }
                if (nLocked == 0)
                {
                    UnlockBtn.enabled = true;
                }
                else
                {
                    UnlockBtn.enabled = false;
                }
            }
            if (UpgradeBtn != null)
            {
                if (UpgradeBtn.GetComponentInChildren<UISprite>() != null)
                {
                    UpgradeBtn.GetComponentInChildren<UISprite>().spriteName = (nLocked != 0 && nGrade < 8) ? "Button_Upgrade_1" : "Button_Upgrade_3";
                }
                if (nGrade == 8)
                {
                    UpgradeBtn.enabled = false;
                }
                else
                {
                    UpgradeBtn.enabled = true;
                }
            }

			if(GunSpeLabel != null)
			{
				// Special text is shown only while the weapon is still locked.
				GunSpeLabel.enabled = (nLocked == 0);
			}
         }
		
		/// <summary>
		/// Re-reads CurGun and CurPal and highlights the saved choice in the current state's list
		/// by weapon ID (bNO false): the gun in state 0, the companion in state 1. State 2 touches
		/// no list. Runs from Update when bFirst is set and on GameState.StatusChanged.
		/// </summary>
		public void InitUpdate() 
		{
            Debug.Log("InitUpdate() nState = " + nState.ToString());
            int nWeaponID = 0;
			if(nState == 0)
			{
				nCurGun = 0;
				if(PlayerPrefs.HasKey("CurGun"))
				{
					nCurGun = PlayerPrefs.GetInt("CurGun");
				}
				
				nCurPal = 0;
				if(PlayerPrefs.HasKey("CurPal"))
				{
					nCurPal = PlayerPrefs.GetInt("CurPal");
				}
		
				nWeaponID = nCurGun;
                Debug.Log("InitUpdate() _nWeaponID = " + nWeaponID.ToString());
                OnWeaponClick(nWeaponID, false);
			}
			else if(nState == 1)
			{
				nCurGun = 0;
				if(PlayerPrefs.HasKey("CurGun"))
				{
					nCurGun = PlayerPrefs.GetInt("CurGun");
				}
				
				nCurPal = 0;
				if(PlayerPrefs.HasKey("CurPal"))
				{
					nCurPal = PlayerPrefs.GetInt("CurPal");
				}
				
				nWeaponID = nCurPal;
				OnWeaponClick(nWeaponID, false);
			}
			RefreshHero();
       }
		
		
		public void Update ()
		{
            if (bFirst)
            {
				// GetValue runs first so coin and life values are current. InitUpdate runs before
				// InitUI so that nStar is fresh when UpdateUIByState decides on WeaponDetail.
				GetValue();
				InitUpdate();
                InitUI();
                bFirst = false;
            }

			// Once-per-second poll of coins, lives and the regeneration timer.
			fTimerLimit += Time.deltaTime;
			if(fTimerLimit >= 1.0f)
			{
				fTimerLimit = 0.0f;
				
				GetValue();
			}
			CheckESC();
		}
		
		public void InitUI()
		{
			UpdateUIByState(nState);
		}
		
		/// <summary>
		/// Switches the visible widgets for a wizard state, and does nothing unless BackBtnTitle is
		/// assigned. States 0 and 1 show one WeaponSelect list, hide the other, hide the side
		/// buttons and ContentItem2, and expose unlock and upgrade. State 2 hides both lists and
		/// WeaponDetail, shows ContentItem2 and WeaponBtn, and swaps the continue sprite.
		/// WeaponSelect needs at least two entries.
		/// </summary>
		public void UpdateUIByState(int _State)
		{
            int Language = PlayerPrefs.GetInt("Language");

            if (BackBtnTitle != null)
            {
				if(	_State == 0)
				{
                    Debug.Log("UpdateUIByState() 2 ");
                    if (WeaponSelect[_State] != null)
					{
						WeaponSelect[_State].SetActive(true);
						// Reset then Play restarts the slide-in each time the list appears.
						var tp = WeaponSelect[_State].GetComponent<TweenPosition>();
						if (tp != null)
						{
	                        tp.Reset();
	                        tp.Play();
						}
					}
					// WeaponDetail follows nStar from the last GetData, so it stays hidden after
					// an empty selection.
					if (nStar >= 1)
                    {
                    	WeaponDetail.SetActive(true);
						var tp = WeaponDetail.GetComponent<TweenPosition>();
						if (tp != null)
						{
	                        tp.Reset();
	                        tp.Play();
						}
                    }

                    WeaponSelect[_State + 1].SetActive(false);

					if(MainWnd != null)
					{
						MainWnd.SetActive(false);
					}
					
					if(LeftButton != null)
					{
						LeftButton.gameObject.SetActive(false);
					}
					if(RightButton != null)
					{
						RightButton.gameObject.SetActive(false);
					}
					if(ContinueLevelButton != null)
					{
						ContinueLevelButton.gameObject.SetActive(false);
					}
					if (LiBao1Button != null)
                    {
                        LiBao1Button.gameObject.SetActive(false);
                    }
					if (LiBao2Button != null)
                    {
                        LiBao2Button.gameObject.SetActive(false);
                    }
					if (LiBao3Button != null)
                    {
                        LiBao3Button.gameObject.SetActive(false);
                    }
					if(SubWnd != null)
					{
						SubWnd.SetActive(true);
					}
					if(ContentItem2 != null)
					{
						ContentItem2.SetActive(false);
					}
					
					UnlockBtn.enabled = true;
					UnlockBtn.gameObject.SetActive(true);
					
					UpgradeBtn.enabled = true;
					UpgradeBtn.gameObject.SetActive(true);
					
					WeaponBtn.enabled = false;
					WeaponBtn.gameObject.SetActive(false);
					
					
					EquipBtn.enabled = false;
					EquipBtn.gameObject.SetActive(false);
					
					if(ContinueBtn != null &&  ContinueBtn.isEnabled)
					{
						ContinueBtn.GetComponentInChildren<UISprite>().spriteName = "Button_start";
					}

				}
				else if(_State == 1)
				{
                    WeaponSelect[_State].SetActive(true);
                    WeaponDetail.SetActive(nStar >= 1);
                    WeaponSelect[_State - 1].SetActive(false);
					
					if(MainWnd != null)
					{
						MainWnd.SetActive(false);
					}
					
					if(LeftButton != null)
					{
						LeftButton.gameObject.SetActive(false);
					}
					if(RightButton != null)
					{
						RightButton.gameObject.SetActive(false);
					}
					if(ContinueLevelButton != null)
					{
						ContinueLevelButton.gameObject.SetActive(false);
					}
					if (LiBao1Button != null)
                    {
                        LiBao1Button.gameObject.SetActive(false);
                    }
					if (LiBao2Button != null)
                    {
                        LiBao2Button.gameObject.SetActive(false);
                    }
					if (LiBao3Button != null)
                    {
                        LiBao3Button.gameObject.SetActive(false);
                    }
					if(SubWnd != null)
					{
						SubWnd.SetActive(true);
					}
					if(ContentItem2 != null)
					{
						ContentItem2.SetActive(false);
					}
					
					UnlockBtn.enabled = true;
					UnlockBtn.gameObject.SetActive(true);
					UpgradeBtn.enabled = true;
					UpgradeBtn.gameObject.SetActive(true);
					WeaponBtn.enabled = false;
					WeaponBtn.gameObject.SetActive(false);
					EquipBtn.enabled = false;
					EquipBtn.gameObject.SetActive(false);
					
					if(ContinueBtn != null &&  ContinueBtn.isEnabled)
					{
						ContinueBtn.GetComponentInChildren<UISprite>().spriteName = "Button_start";
					}
				}
				else if(_State == 2)
				{
					if(MainWnd != null)
					{
						MainWnd.SetActive(false);
					}
					
					if(LeftButton != null)
					{
						LeftButton.gameObject.SetActive(false);
					}
					if(RightButton != null)
					{
						RightButton.gameObject.SetActive(false);
					}
					if(ContinueLevelButton != null)
					{
						ContinueLevelButton.gameObject.SetActive(false);
					}
					if (LiBao1Button != null)
                    {
                        LiBao1Button.gameObject.SetActive(false);
                    }
					if (LiBao2Button != null)
                    {
                        LiBao2Button.gameObject.SetActive(false);
                    }
					if (LiBao3Button != null)
                    {
                        LiBao3Button.gameObject.SetActive(false);
                    }
					if(SubWnd != null)
					{
						SubWnd.SetActive(true);
					}
					if(ContentItem2 != null)
					{
						ContentItem2.SetActive(true);
						var tp = ContentItem2.GetComponent<TweenPosition>();
						if (tp != null)
						{
							tp.Reset();
							tp.Play();
						}
					}
					
					UnlockBtn.enabled = false;
					UnlockBtn.gameObject.SetActive(false);
					
					UpgradeBtn.enabled = false;
					UpgradeBtn.gameObject.SetActive(false);
	
					WeaponBtn.enabled = true;
					WeaponBtn.gameObject.SetActive(true);
	
					if(ContinueBtn != null &&  ContinueBtn.isEnabled)
					{
						ContinueBtn.GetComponentInChildren<UISprite>().spriteName = "Button_start3";
					}
					
					WeaponDetail.SetActive(false);

					WeaponSelect[_State - 1].SetActive(false);
                    WeaponSelect[_State - 2].SetActive(false);
				}
			}
		}

        /// <summary>
        /// Reads the tutorial gate from two PlayerPrefs values: the result is true only when
        /// NewPlayer1 is negative and equals NewPlayerInGame.supply7, and NewPlayer2 is at least
        /// NewPlayerStatus2.awardget. Missing keys count as 0, which returns false. While it is
        /// true, the list click handlers ignore input.
        /// </summary>
        public bool GetNewPlayerState()
        {
            bool bNewPlayer = false;
            int nMission = 0;
            if (PlayerPrefs.HasKey("NewPlayer1"))
            {
                nMission = PlayerPrefs.GetInt("NewPlayer1");
            }
            if (nMission < 0)
            {
                int nMissionEX = 0;
                if (PlayerPrefs.HasKey("NewPlayer2"))
                {
                    nMissionEX = PlayerPrefs.GetInt("NewPlayer2");
                }
                if (nMission == (int)NewPlayerInGame.supply7 && nMissionEX >= (int)NewPlayerStatus2.awardget)
                {
                    bNewPlayer = true;
                }
            }
            return bNewPlayer;
        }
		/// <summary>
		/// Advances the wizard. In every state at least one life is required (a missing or negative
		/// count is treated as 0); otherwise the buy-life panel opens instead. State 0 with an
		/// owned gun saves it and jumps to state 2, while a locked gun with a negative cost sends a
		/// purchase event. State 1 with an owned companion saves it and moves to state 2. State 2
		/// stores the selected level and loads the Loading scene.
		/// </summary>
		public void OnBtnContinueClick()
		{
			if(nState == 0)
			{
               
                bool bNewPlayer = GetNewPlayerState();
                if (NewPlayerPanel != null && bNewPlayer)
                {
                    GameNewPlayerLevelPanel _Panel = NewPlayerPanel.GetComponent<GameNewPlayerLevelPanel>();
                    if (_Panel != null)
                    {
                        _Panel.ShowBtn4();	
                    }
                }

                int nLives = 0;
                if (PlayerPrefs.HasKey("lives"))
                {
                    nLives = PlayerPrefs.GetInt("lives");
                }
                if (nLives < 0)
                {
                    nLives = 0;
                }
                if (nLives == 0)
                {
                    OnLifeButtonClick();
                    return;
                }

				if(nLocked != 0)
				{
					SelectWeapon();
					// Adds 2, skipping the companion list; bFirst makes the next Update reload the
					// data for the new state.
					nState += 2;
					UpdateUIByState(nState);
                    bFirst = true;
				}
				else if(nCost < 0)
				{			
					// Only selections 1 and 3 have a purchase event; other locked weapons with a
					// negative cost do nothing here.
					if(nWeaponSel == 1) 
					{
						MegaAPIBridge.sendAndroidEvent("IAP_WEAP_3", onPurchaseResponse);
					}
					else if(nWeaponSel == 3) 
					{
						MegaAPIBridge.sendAndroidEvent("IAP_WEAP_4", onPurchaseResponse);
					}
				}

			}
			else if(nState == 1)
			{
                int nLives = 0;
                if (PlayerPrefs.HasKey("lives"))
                {
                    nLives = PlayerPrefs.GetInt("lives");
                }
                if (nLives < 0)
                {
                    nLives = 0;
                }
                if (nLives == 0)
                {
                    OnLifeButtonClick();
                    return;
                }

				if(nLocked != 0)
				{
                    SelectWeapon();
					UpdateUIByState(nState += 1);
					
                    bool bNewPlayer = GetNewPlayerState();
                    if (NewPlayerPanel != null && bNewPlayer)
                    {
                        GameNewPlayerLevelPanel _Panel = NewPlayerPanel.GetComponent<GameNewPlayerLevelPanel>();
                        if (_Panel != null)
                        {
                            _Panel.ShowBtn5();	
                        }
                    }
				}
			}
			else
			{
                int nLives = 0;
                if (PlayerPrefs.HasKey("lives"))
                {
                    nLives = PlayerPrefs.GetInt("lives");
                }
                if (nLives < 0)
                {
                    nLives = 0;
                }
                if (nLives == 0)
                {
                    OnLifeButtonClick();
                    return;
                }

                int CurLevel = PlayerPrefs.GetInt("levelID_Sel");

                // Negative level selections are clamped to 0 before being stored as the level to
                // load.
                if (CurLevel <= 0)
                {
                    CurLevel = 0;
                }

                PlayerPrefs.SetInt("levelID", CurLevel);
				GameState.Instance.PlayerState.levelcur = CurLevel;
				
                // When the tutorial gate is open, its progress values are overwritten before the
                // scene loads.
                bool bNewPlayer = GetNewPlayerState();
                if (bNewPlayer)
                {
                    PlayerPrefs.SetInt("NewPlayer2", -8);
                    GameState.Instance.PlayerState.newplayer = 9;
                }

				GameState.Instance.MyStart(false);
				GameState.Instance.bHome = false;
				Application.LoadLevel("Loading");
			}
		}
		
		/// <summary>
		/// Opens the buy-life panel and resets its fTime to 0; does nothing when Panel_BuyLife is
		/// unassigned.
		/// </summary>
		public void OnLifeButtonClick()
		{
			if(Panel_BuyLife != null)
			{
				Panel_BuyLife.SetActive(true);
				GameBuyLifePanel bp = Panel_BuyLife.GetComponent<GameBuyLifePanel>();
				if (bp != null)
				{
					bp.gameObject.SetActive(true);
					bp.fTime = 0;
				}
			}
		}
		
		/// <summary>
		/// Steps back: state 0 returns to MainWnd with its scale tween and hides SubWnd; state 1
		/// goes to 0; state 2 also goes to 0, not 1, mirroring the jump made by continue from state
		/// 0. Side buttons become visible only when leaving from state 0, and bFirst triggers the
		/// reload on the next frame.
		/// </summary>
		public void OnBtnBackClick()
		{
            if (LeftButton != null)
            {
                LeftButton.gameObject.SetActive(nState == 0);
            }
            if (RightButton != null)
            {
                RightButton.gameObject.SetActive(nState == 0);
            }
            if (ContinueLevelButton != null)
            {
                ContinueLevelButton.gameObject.SetActive(nState == 0);
            }
            if (LiBao1Button != null)
            {
                LiBao1Button.gameObject.SetActive(nState == 0);
            }
            if (LiBao2Button != null)
            {
                LiBao2Button.gameObject.SetActive(nState == 0);
            }
            if (LiBao3Button != null)
            {
                LiBao3Button.gameObject.SetActive(nState == 0);
            }


			if(nState == 0)
			{
				if(MainWnd != null)
				{
					MainWnd.SetActive(true);
					var tp = MainWnd.GetComponent<TweenScale>();
					if (tp != null)
					{
						tp.Reset();
						tp.Play();
					}
				}
				if(SubWnd != null)
				{
					SubWnd.SetActive(false);
				}
			}
			else if(nState == 1)
			{
				UpdateUIByState(nState -= 1);
                bFirst = true;
            }
			else if(nState == 2)
			{
				nState -= 2;
				UpdateUIByState(nState);
                bFirst = true;
			}
		}
		
		/// <summary>
		/// Returns to MainWnd from any state and resets nState to 0, so reopening the wizard starts
		/// at the gun list; unlike the back path, it leaves the side buttons hidden.
		/// </summary>
		public void OnBtnCoinsClick()
		{
			if(LeftButton != null)
			{
				LeftButton.gameObject.SetActive(false);
			}
			if(RightButton != null)
			{
				RightButton.gameObject.SetActive(false);
			}
			if(ContinueLevelButton != null)
			{
				ContinueLevelButton.gameObject.SetActive(false);
			}
			if (LiBao1Button != null)
            {
                LiBao1Button.gameObject.SetActive(false);
            }
			if (LiBao2Button != null)
            {
                LiBao2Button.gameObject.SetActive(false);
            }
			if (LiBao3Button != null)
            {
                LiBao3Button.gameObject.SetActive(false);
            }

			nState = 0;
			
			if(MainWnd != null)
			{
				MainWnd.SetActive(true);
			}
			if(SubWnd != null)
			{
				SubWnd.SetActive(false);
			}

            bFirst = true;
		}

        /// <summary>
        /// Saves nWeaponSel as the current gun in state 0, or as the companion in any other state,
        /// writes the loaded grade back to its key, then reloads and redraws. It performs the same
        /// steps as SelectWeapon.
        /// </summary>
        public void OnBtnSelectClick()
		{
            if (nState == 0)
            {
			    PlayerPrefs.SetInt("CurGun", nWeaponSel);
				GameState.Instance.PlayerState.weapon1 = nWeaponSel;
            }
            else
            {
			    PlayerPrefs.SetInt("CurPal", nWeaponSel);
				GameState.Instance.PlayerState.weapon2 = nWeaponSel;
            }
			
			PlayerPrefs.SetInt(Guns_Grd + (nWeaponSel + 1).ToString(), nGrade);
			GameState.Instance.PlayerState.SetWeaponGrade(nWeaponSel, nGrade);
			
			GetData(nWeaponSel);
			Refresh();
			GameState.Instance.UpdateStatus();
		}
		/// <summary>
		/// Persists the selection to both PlayerPrefs and GameState.PlayerState. GetData then
		/// reloads nCoins, nGrade and nCost from PlayerPrefs, so callers see the stored values
		/// afterwards.
		/// </summary>
		public void SelectWeapon()
		{
			 if (nState == 0)
            {
				PlayerPrefs.SetInt("CurGun", nWeaponSel);
				GameState.Instance.PlayerState.weapon1 = nWeaponSel;
            }
            else
            {
				PlayerPrefs.SetInt("CurPal", nWeaponSel);
				GameState.Instance.PlayerState.weapon2 = nWeaponSel;
            }
			
			PlayerPrefs.SetInt(Guns_Grd + (nWeaponSel + 1).ToString(), nGrade);
			GameState.Instance.PlayerState.SetWeaponGrade(nWeaponSel, nGrade);
			
			GetData(nWeaponSel);
			Refresh();
			GameState.Instance.UpdateStatus();
		}
		
		/// <summary>
		/// Unlocks or upgrades nWeaponSel. It proceeds when the cost is zero, or positive and
		/// affordable; otherwise a negative cost sends the purchase event, and a positive
		/// unaffordable cost shows the coin tip. On success it spends the coins, raises the grade
		/// by one, and sets the lock flag to 1 when it was 0, so the first payment both unlocks the
		/// weapon and upgrades it.
		/// </summary>
		public void OnBtnUpOrLckClick()
		{
			if(( nCoins >= nCost && nCost > 0 ) || nCost == 0)
			{
                bool bNewPlayer = GetNewPlayerState();
                if (NewPlayerPanel != null && bNewPlayer)
                {
                    GameNewPlayerLevelPanel _Panel = NewPlayerPanel.GetComponent<GameNewPlayerLevelPanel>();
                    if (_Panel != null)
                    {
                        _Panel.ShowBtn3();
                    }
                }
				
				// SelectWeapon saves the grade and reloads nCoins and nCost from PlayerPrefs
				// before the deduction below.
				SelectWeapon();

				nCoins = nCoins-nCost;
				PlayerPrefs.SetInt("coins", nCoins);
				GameState.Instance.PlayerState.coins = nCoins;

                // The event name carries the weapon ID plus one and the new grade, so weapon 2
                // going from grade 3 sends CONS_UPWP_3_4.
                MegaAPIBridge.sendAndroidEvent("CONS_UPWP_" + (nWeaponSel + 1).ToString() + "_" + (nGrade + 1).ToString(), null);
				
                PlayerPrefs.SetInt(Guns_Grd + (nWeaponSel + 1).ToString(), nGrade + 1);
				GameState.Instance.PlayerState.SetWeaponGrade(nWeaponSel, nGrade + 1);
				
				nLocked = 0;
				bool bExist = PlayerPrefs.HasKey(Guns_Lck+(nWeaponSel + 1).ToString());
				if(bExist)
				{
					nLocked = PlayerPrefs.GetInt(Guns_Lck+(nWeaponSel + 1).ToString());
				}
				if(nLocked == 0)
				{
					PlayerPrefs.SetInt(Guns_Lck+(nWeaponSel + 1).ToString(), 1);
					nLocked = 1;
				}
				
                // The upgrade sound plays only when soundon is 0 and the tutorial value is not
                // negative.
                if (GameState.Instance.PlayerState.soundon == 0 && GameState.Instance.PlayerState.newplayer >= 0)
                {
                    AudioManager.Instance.PlaySFX(UpgradeSFX);
                }
          		
				GetData(nWeaponSel);
                Refresh();
			}
			else
			{
				if(nCost < 0)
				{
					if(nWeaponSel == 1) 
					{
						MegaAPIBridge.sendAndroidEvent("IAP_WEAP_3", onPurchaseResponse);
					}
					else if(nWeaponSel == 3) 
					{
						MegaAPIBridge.sendAndroidEvent("IAP_WEAP_4", onPurchaseResponse);
					}
				}
				else
				{
					if(Panel_Tip != null)
					{
						Panel_Tip.gameObject.SetActive(true);
						
						GameGetGiftTipPanel tp = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
						tp.ShowTip ("金币不足，请先购买金币。", 2);
					}
				}
                return;
            }
			// Reached only on success, because every failure path returns above.
			GameState.Instance.UpdateStatus();
		}

		/// <summary>
		/// Callback for the purchase events: only the two weapon event IDs are handled, and only
		/// the exact response success applies the purchase.
		/// </summary>
		public void onPurchaseResponse(string eventID, string response)
        {
			if(eventID == "IAP_WEAP_3" || eventID == "IAP_WEAP_4")
			{
				if (response == "success")
				{
					 OnBuyWeaponSuc();
				}
				else
				{
					Debug.Log ("IAP_WEAP_3 Or IAP_WEAP_4 Error");
				}
			}
		}
		/// <summary>
		/// Applies a paid purchase without spending coins. It raises nGrade by one, stores it and
		/// sets the lock flag; SelectWeapon then saves the selection, writing the already raised
		/// grade again, and the panel reloads.
		/// </summary>
		public void OnBuyWeaponSuc()
		{
			Debug.Log ("IAP_WEAP_3 Or IAP_WEAP_4 OnBuyWeaponSuc" + (nWeaponSel + 1).ToString());
			if (GameState.Instance.PlayerState.soundon == 0 && GameState.Instance.PlayerState.newplayer >= 0)
            {
                AudioManager.Instance.PlaySFX(UpgradeSFX);
            }
          	
			nGrade = nGrade + 1; 
            PlayerPrefs.SetInt(Guns_Grd + (nWeaponSel + 1).ToString(), nGrade);
			GameState.Instance.PlayerState.SetWeaponGrade(nWeaponSel, nGrade);
			
			
			nLocked = 0;
			bool bExist = PlayerPrefs.HasKey(Guns_Lck+(nWeaponSel + 1).ToString());
			if(bExist)
			{
				nLocked = PlayerPrefs.GetInt(Guns_Lck+(nWeaponSel + 1).ToString());
			}
			if(nLocked == 0)
			{
				PlayerPrefs.SetInt(Guns_Lck+(nWeaponSel + 1).ToString(), 1);
				nLocked = 1;
			}
			
			SelectWeapon();
			GetData(nWeaponSel);
            Refresh();
		}
		
		private void CheckESC()
        {
            // Escape acts as the back button, except while PlayerState.newplayer is 7.
            if (Input.GetKeyDown(KeyCode.Escape) && GameState.Instance.PlayerState.newplayer != 7)
            {
                OnBtnBackClick();
            }
        }
		
		//===================================购买体力		
		//购买1元体力  
		public void GetLifeOneDollar()
		{
		}
		public void GetLifeOneDollarSuc()
		{
			// Only asks GameState to update its status.
			GameState.Instance.UpdateStatus();
		}
		
		//购买金币体力
		public void GetLifeCoin()
		{
		}
		//===================================购买体力
		
		//=============================================================================
		//timer
		private void GetValue()
		{
			// Copies coins, lives and the life cap from GameState, regenerates lives from the
			// stored TimeStart, and writes the counters to the labels. One life is due per ten
			// minutes of elapsed time.
			nCoin = GameState.Instance.PlayerState.coins;
			nLife = GameState.Instance.PlayerState.lives;
			nLifeSlot = GameState.Instance.PlayerState.liveslot;

			
			if(TimeLabel != null){TimeLabel.enabled = false; TimeLabel.gameObject.SetActive(false);}
			if(nLife < nLifeSlot)
			{
				if(TimeLabel != null){TimeLabel.enabled = true;}
				
				int nMinutes = 10;
	
				bool bExist = false;
				string sTimeStart = string.Empty;
				long nTimeStart = -1;
				// TimeStart holds DateTime.Now ticks as text. An empty string counts as absent,
				// and an absent value starts a new countdown shown as 10:00.
				bExist = PlayerPrefs.HasKey("TimeStart");
				if(bExist)
				{
					sTimeStart = PlayerPrefs.GetString("TimeStart");
					if(sTimeStart.Length > 0)
					{
						nTimeStart = long.Parse(sTimeStart); 
					}
					else
					{
						bExist = false;
					}
				}
				if(bExist && nTimeStart != -1)
				{
					long nTimeCur = System.DateTime.Now.Ticks;
					// Ticks are 100-nanosecond units; TimeSpan converts the difference so whole
					// seconds can be taken.
					long nTimeOut = nTimeCur - nTimeStart;
					System.TimeSpan tp = new System.TimeSpan(nTimeOut);
					int OutSec = (int)tp.TotalSeconds;
					// Once a full period has passed, whole periods become lives, capped at the
					// slot count, and TimeStart is deleted so the next poll restarts the
					// countdown: 1500 seconds gives 1500/600 = 2 lives.
					if(OutSec >= 60*nMinutes)
					{
						int OutLife = Mathf.FloorToInt(OutSec / (60*nMinutes));
						int LifeNo = nLife + OutLife;
						if(LifeNo >= nLifeSlot)
						{
							LifeNo = nLifeSlot;
							TimeLabel.text = string.Format("00:00", 0, 0);
						}
						PlayerPrefs.SetInt("lives", LifeNo);
						GameState.Instance.PlayerState.lives = LifeNo;
						
						PlayerPrefs.DeleteKey("TimeStart");
						return;
					}
	
					// Remaining time within the current period: 125 seconds gives minute 10-1-2 =
					// 7 and second 60-5 = 55, shown as 07:55. At zero seconds into a period the
					// second would read 60, so 00:00 is shown instead.
					int OutMinute = nMinutes-1-Mathf.FloorToInt((OutSec % (60*nMinutes)) / 60);
					int OutSecond = 60 - ((OutSec % (60*nMinutes)) % 60);
					
					if(OutMinute == nMinutes-1 && OutSecond == 60)
					{
						TimeLabel.text = string.Format("00:00", 0, 0);
					}
					else
					{
						TimeLabel.text = string.Format("{0:D2}:{1:D2}", OutMinute, OutSecond);
					}
				}
				else
				{
					long nTimeCur = System.DateTime.Now.Ticks;
					PlayerPrefs.SetString("TimeStart", nTimeCur.ToString());
	
					TimeLabel.text = string.Format("{0:D2}:00", nMinutes);
				}
			}
			else
			{
				if(TimeLabel != null){TimeLabel.enabled = false;}
			}
			
			if(TimeLabel != null){TimeLabel.enabled = false; TimeLabel.gameObject.SetActive(false);}
			LifeLabel.text = nLife.ToString();
			CoinLabel.text = nCoin.ToString();
		}
		
		//=============================================================================

		public void OnWeaponClick(int nNO, bool bNO)
		{
			// Highlights one button of the current list and loads its weapon. With bNO true, nNO
			// is a one-based button position; with bNO false, it is a weapon ID matched against
			// the number after the last underscore of each button name (Gun_3 gives 3, a name with
			// no such part gives 0). A match sets nWeaponSel and calls GetData and Refresh; no
			// match clears the panel through GetData(-1).
			bool bIsCur = false;
			UIButton[] buttons = WeaponSelect[nState].GetComponentsInChildren<UIButton>();
			for(int i = 0; i < buttons.Length; i++)
			{
				if(buttons[i] != null)
				{
					
					int nIndex = 0;
					string szName = buttons[i].gameObject.name;
					string[] strs = szName.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
					if (strs.Length >= 2 && strs[strs.Length - 1].Length > 0)
					{
						nIndex = int.Parse(strs[strs.Length - 1]);
					}
					int nLocked = 0;
					bool bExist = PlayerPrefs.HasKey(Guns_Lck+(nIndex+1).ToString());
					if(bExist)
					{
						nLocked = PlayerPrefs.GetInt(Guns_Lck+(nIndex+1).ToString());
					}

					int nHighlight = 1;

                    if (bNO)
                    {
                        nHighlight = (i == nNO - 1) ? 2 : 1;
                    }
                    else
                    {
                        nHighlight = (nIndex == nNO) ? 2 : 1;
                    }
					
					UISprite[] sprites = buttons[i].gameObject.GetComponentsInChildren<UISprite>();
					if(sprites.Length >= 2)
					{
						string szSprite = sprites[1].spriteName;
						int lastIndex = szSprite.LastIndexOf("_");
						if (lastIndex > 0)
						{
							// Replaces everything after the last underscore, so btn_1 becomes
							// btn_2 for the chosen button; a name with no underscore, or one only
							// at index 0, is left as it is.
							szSprite = szSprite.Substring(0, lastIndex + 1) + nHighlight.ToString();
						}
						sprites[1].spriteName = szSprite;
						// The first child sprite tracks the stored lock flag, fully opaque while
						// the flag is 0 and transparent otherwise.
						sprites[0].alpha = (nLocked == 0)? 255: 0;
					}
					if( (bNO && i == nNO - 1) || (!bNO && nIndex == nNO))
					{
						nWeaponSel = nIndex;
						
                
						GetData(nIndex);
						
						bIsCur = true;
						
						if(Hero != null && nState == 0)
						{
							// Portrait sprites follow the button position, not the weapon ID: the
							// third button gives hero_3 or pal_3.
							Hero.spriteName = "hero_" + (i + 1).ToString();
						}
						if(HeroPal != null && nState == 1)
						{
							HeroPal.spriteName = "pal_" + (i + 1).ToString();
						}
                        
						Refresh();
					}

				}

			}
			if(!bIsCur)
			{
				GetData(-1);
				Refresh();
			}
        }

        /// <summary>
        /// Returns the weapon ID parsed from the name of the nNO-th button (one-based) in the list
        /// for _nState. Returns 0 when the list is too short, the button is null, or its name has
        /// no underscore-separated suffix.
        /// </summary>
        public int GetWeaponID(int nNO, int _nState)
        {
            int nWeaponID = 0;
            UIButton[] buttons = WeaponSelect[_nState].GetComponentsInChildren<UIButton>();
            if (buttons.Length >= nNO)
            {
                if (buttons[nNO - 1] != null)
                {
                    string szName = buttons[nNO - 1].gameObject.name;
                    string[] strs = szName.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length >= 2 && strs[strs.Length - 1].Length > 0)
                    {
                        nWeaponID = int.Parse(strs[strs.Length - 1]);
                    }
                }
            }
            return nWeaponID;
        }
        /// <summary>
        /// Reverse of GetWeaponID: returns the zero-based position of the first button whose name
        /// suffix equals _ID, or -1 when none matches. Buttons without a suffix read as ID 0, so an
        /// ID of 0 can match them.
        /// </summary>
        public int GetNOByWeaponID(int _ID, int _nState)
        {
            int nNO = -1;
            UIButton[] buttons = WeaponSelect[_nState].GetComponentsInChildren<UIButton>();
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i] != null)
                {
                    int nWeaponID = 0;
                    string szName = buttons[i].gameObject.name;
                    string[] strs = szName.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (strs.Length >= 2 && strs[strs.Length - 1].Length > 0)
                    {
                        nWeaponID = int.Parse(strs[strs.Length - 1]);
                    }

                    if (_ID == nWeaponID)
                    {
                        nNO = i;
                        break;
                    }
                }
            }
            return nNO;
        }
		/// <summary>
		/// The gun click handlers pass a one-based position; every click is ignored while
		/// GetNewPlayerState is true.
		/// </summary>
		public void Weapon1Click()
		{
            if (GetNewPlayerState())
            {
                return;
            }
			int Index = 1;
			OnWeaponClick(Index, true);
		}
		public void Weapon2Click()
		{
            if (GetNewPlayerState())
            {
                return;
            }
			int Index = 2;
			OnWeaponClick(Index, true);
		}
		public void Weapon3Click()
		{
            if (GetNewPlayerState())
            {
                return;
            }
			int Index = 3;
			OnWeaponClick(Index, true);
		}
		public void Weapon4Click()
		{
            if (GetNewPlayerState())
            {
                return;
            }
			int Index = 4;
			OnWeaponClick(Index, true);
		}
		
		/// <summary>
		/// The companion handlers do the same as the gun ones; the list they act on comes from
		/// nState, not from the handler.
		/// </summary>
		public void Pal1Click()
		{
            if (GetNewPlayerState())
            {
                return;
            }
			int Index = 1;
			OnWeaponClick(Index, true);
		}
		public void Pal2Click()
		{
            if (GetNewPlayerState())
            {
                return;
            }
			int Index = 2;
			OnWeaponClick(Index, true);
		}
		public void Pal3Click()
		{
            if (GetNewPlayerState())
            {
                return;
            }
			int Index = 3;
			OnWeaponClick(Index, true);
		}
	}
}
