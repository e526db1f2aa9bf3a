using UnityEngine;
using System;

namespace Cytania.ProjectAircraft
{
	public class GameRevivePanel : MonoBehaviour {
		
		public GameObject Panel_This;
		/// <summary>
		/// Start and every revive path set this to 0, and the next Update moves it to 1. Nothing
		/// shown here reads the value in any other way.
		/// </summary>
		private int nState;
		public UILabel LabelMoney;

		public GameObject BtnVideo;
		public GameObject BtnBomb;




		public GameObject HealthSlider;
		public GameObject LabelHealth;
		



		/// <summary>
		/// The empty delegate means UseBombByAdSuc can raise this event without a null check, even
		/// when nothing has subscribed.
		/// </summary>
		public static event Action ResetGameRevive = delegate {};
		public GameObject Panel_Parent;
		/// <summary>
		/// Awake clears Panel_Parent, so OnClose reactivates a parent only if other code assigns it
		/// after Awake. Awake also makes the panel visible.
		/// </summary>
		public void Awake()
		{
			Panel_Parent = null;
			if(Panel_This!=null)
			{
				Panel_This.gameObject.SetActive(true);
			}
		}




		public void Start () {
			nState = 0;
		}


		/// <summary>
		/// Shows the health widgets again, ends the game through GameState and clears bStar3.
		/// CheckESC and OnClose both finish by calling this.
		/// </summary>
		public void Return()
		{
			if(HealthSlider != null)
			{
				HealthSlider.gameObject.SetActive(true);
			}
			if(LabelHealth != null)
			{
				LabelHealth.gameObject.SetActive(true);
			}

			GameState.Instance.GameOver();
			
			GameState.Instance.PlayerState.bStar3 = false;
		}



		public void Update () {
			
			if (nState == 0) 
			{
				nState = 1;
				
			}
		}

		private void CheckESC()
		{
			// Escape hides the panel and ends the game, except when newplayer equals 7, where the
			// key is ignored.
			if (Input.GetKeyDown(KeyCode.Escape) && GameState.Instance.PlayerState.newplayer != 7)
			{
				if(Panel_This != null)
				{
					Panel_This.gameObject.SetActive(false);
					TweenPosition twenPosition = Panel_This.GetComponent<TweenPosition>();
					if(twenPosition!=null)
					{
						// Every path that hides the panel calls Reset and then Toggle on its
						// TweenPosition.
						twenPosition.Reset();
						twenPosition.Toggle();
					}
				}
				
				
				Return();
				
				
			}
		}
		
		public void CurtLevel()
		{
			GameState.Instance.nFailedState = 0;
			if(Panel_This != null)
			{
				Panel_This.gameObject.SetActive(false);

				TweenPosition twenPosition = Panel_This.GetComponent<TweenPosition>();
				if(twenPosition!=null)
				{
					twenPosition.Reset();
					twenPosition.Toggle();
				}
			}
			if(HealthSlider != null)
			{
				HealthSlider.gameObject.SetActive(true);
			}
			if(LabelHealth != null)
			{
				LabelHealth.gameObject.SetActive(true);
			}


			// The lives count is tested before the decrement. For example, with 1 life it becomes
			// 0 and is saved under "lives". The IsLevelFailed check lets only the first call set
			// the failure flags.
			if(GameState.Instance.PlayerState.lives <= 1) 
			{

				GameState.Instance.PlayerState.lives--;
				int lives = GameState.Instance.PlayerState.lives;
				PlayerPrefs.SetInt("lives", lives);
				GameState.Instance.UpdateStatus();
				if(!GameState.Instance.IsLevelFailed)
				{
					nState = 0;
					GameState.Instance.IsLevelFailed = true;
					GameState.Instance.IsRevive = false;
				}
			}
			else
			{
				// With 2 or more lives, the player is revived without losing a life. The
				// Player-tagged object leads to its PlayerController, which gets one big bomb,
				// launches bomb 2 and calls ContinueRevive. ChangeLevel(0) runs even if no
				// controller is found.
				GameObject player = GameObject.FindGameObjectWithTag("Player");
				AircraftPart aircraftPart = player.GetComponent<AircraftPart>();
				if(aircraftPart!=null)
				{
					PlayerController playerController = aircraftPart.Aircraft.GetComponent<PlayerController>();
					if(playerController!=null)
					{
						GameState.Instance.PlayerState.bigbombs = 1;
						playerController.LaunchBomb(2);
						GameState.Instance.PlayerState.bStar3 = false;
						playerController.ContinueRevive();
					}
				}
				GameState.Instance.ChangeLevel(0);
				
				
				nState = 0;
			}
			
		}





		public  void UseBombByAd()
		{
			// The revive waits for onPurchaseResponse, which receives the result of this event.
			MegaAPIBridge.sendAndroidEvent("IAP_REZ_F", onPurchaseResponse);
		}


		public void onPurchaseResponse(string eventID, string response)
		{			
			// Responses for any other event id are ignored. A response other than "success" only
			// logs an error and leaves the panel open.
			if(eventID == "IAP_REZ_F")
			{
				if (response == "success")
				{
					UseBombByAdSuc();
				}
				else
				{
					Debug.LogError("IAP_REZ_F Error");
				}
			}
		}




		public void UseBombByAdSuc() 
		{
			Debug.Log("IAP_REZ_F UseBombByAdSuc()");

			// Subscribers are notified before any state is reset.
			ResetGameRevive();
			GameState.Instance.nFailedState = 0;
			if(HealthSlider != null)
			{
				HealthSlider.gameObject.SetActive(true);
			}
			if(LabelHealth != null)
			{
				LabelHealth.gameObject.SetActive(true);
			}
			
			GameState.Instance.IsRevive = false;
			PlayerPrefs.SetInt("AD", 1);
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			AircraftPart aircraftPart = player.GetComponent<AircraftPart>();
			if(aircraftPart!=null)
			{
				PlayerController playerController = aircraftPart.Aircraft.GetComponent<PlayerController>();
				if(playerController!=null)
				{
					GameState.Instance.PlayerState.bigbombs = 1;
					// Unlike CurtLevel, this path launches bomb 0 and calls ContinueGame, not
					// ContinueRevive.
					playerController.LaunchBomb(0);
					playerController.ContinueGame();
				}
			}
			if(Panel_This != null)
			{
				Panel_This.gameObject.SetActive(false);
				TweenPosition twenPosition = Panel_This.GetComponent<TweenPosition>();
				if(twenPosition!=null)
				{
					twenPosition.Reset();
					twenPosition.Toggle();
				}
			}
			nState = 0;
		}

		/// <summary>
		/// Only resets the failure state. The revive steps themselves are in UseBombSuc.
		/// </summary>
		public void UseBomb()
		{
			GameState.Instance.nFailedState = 0;

		}


		/// <summary>
		/// Repeats UseBombByAdSuc's steps without the log line and without raising ResetGameRevive.
		/// </summary>
		public void UseBombSuc() 
		{
			GameState.Instance.nFailedState = 0;
			if(HealthSlider != null)
			{
				HealthSlider.gameObject.SetActive(true);
			}
			if(LabelHealth != null)
			{
				LabelHealth.gameObject.SetActive(true);
			}
			
			GameState.Instance.IsRevive = false;
			PlayerPrefs.SetInt("AD", 1);
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			AircraftPart aircraftPart = player.GetComponent<AircraftPart>();
			if(aircraftPart!=null)
			{
				PlayerController playerController = aircraftPart.Aircraft.GetComponent<PlayerController>();
				if(playerController!=null)
				{
					GameState.Instance.PlayerState.bigbombs = 1;
					playerController.LaunchBomb(0);
					playerController.ContinueGame();
				}
			}
			if(Panel_This != null)
			{
				Panel_This.gameObject.SetActive(false);
				TweenPosition twenPosition = Panel_This.GetComponent<TweenPosition>();
				if(twenPosition!=null)
				{
					twenPosition.Reset();
					twenPosition.Toggle();
				}
			}
			nState = 0;
		}



		
		public void OnClose()
		{
			if(Panel_This!=null)
			{
				// Each close costs one life, floored at 0. For example, 1 becomes 0, and 0 becomes
				// -1 and is then clamped back to 0. The result is saved before UpdateStatus runs.
				GameState.Instance.PlayerState.lives--;
				if(GameState.Instance.PlayerState.lives <= 0)
				{
					GameState.Instance.PlayerState.lives = 0;
				}
				int lives = GameState.Instance.PlayerState.lives;
				PlayerPrefs.SetInt("lives", lives);
				GameState.Instance.UpdateStatus();
				
				Panel_This.gameObject.SetActive(false);

				// nFailedState moves only from 1 to 2; any other value is left unchanged.
				if(GameState.Instance.nFailedState == 1)
				{
					GameState.Instance.nFailedState = 2;
				}
				if(Panel_Parent != null)
				{
					Panel_Parent.gameObject.SetActive(true);
				}

				TweenPosition twenPosition = Panel_This.GetComponent<TweenPosition>();
				if(twenPosition!=null)
				{
					twenPosition.Reset();
					twenPosition.Toggle();
				}

				
				// If Panel_This is null, the whole close is skipped, including the life loss and
				// Return.
				Return();
				
			}
		}
		
		
		public void ShowScore(int score){

		}
		
		public void ShowEnemy(int enemy){

		}

		public void ShowCoin(int coin){
			
		}

	}
}
