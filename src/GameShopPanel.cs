/*
 * Plays a timed fill animation on entry, then hides its panel. Update steps a small state machine:
 * state 0 shows the start sprite, hides the end sprite and every progress sprite, then state 1
 * lights progress sprites in proportion to elapsed time until fTimeLimit passes, and state 2
 * idles. ClosePanel resets the timer and state to replay the sequence.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft {
	public class GameShopPanel : MonoBehaviour {
		public GameObject Panel_This, ParentPanel;
		int nState = 0;
		public UISprite spStart, spEnd;
		UISprite [] spProgress = new UISprite[0];
		public GameObject ProgressObj;
		float fTimeElasped = 0f;
		public bool bFirst = true;
		float fTimeLimit = 1f;

		public void Start () {
			fTimeLimit = 1f;
			bFirst = true;

			this.Panel_This.gameObject.SetActive (true);
			this.nState = 0;
		}

		public void Update () 
		{
			if (nState == 0) {
				if( spStart != null ) spStart.alpha = 1f;
				if( spEnd != null ) spEnd.alpha = 0f;
				if( ProgressObj != null ) {
					spProgress = ProgressObj.GetComponentsInChildren<UISprite> ();
					for( int i = 0; i < spProgress.Length; i++ ) spProgress [i].alpha = 0f;
				}
				nState = 1;
			} else if( nState == 1 ) {
				fTimeElasped += Time.deltaTime;
				if( fTimeElasped > fTimeLimit ) {
					if( spEnd != null ) spEnd.alpha = 1f;
					this.Panel_This.gameObject.SetActive (false);
					nState = 2;
				}
				else {
					// Rounding up: with four progress sprites, fTimeLimit 1 and 0.6 seconds
					// elapsed, fFrame is 2.4, so the loop lights indices 0, 1 and 2.
					float fFrame = fTimeElasped * ( spProgress.Length * 1f ) / fTimeLimit;
					for( int i = 0; i < fFrame; i++ ) spProgress[i].alpha = 1f;
				}
			}
		}

		void CheckESC() {

			if( Input.GetKeyDown(KeyCode.Escape) )
			{
				nState = 2;
				Return();
			}	
		}

		public void Return() {
			GameState.Instance.ReturnToMainMenu();
		}

		public void Restart() {
			GameState.Instance.PlayerState.levelcur=GameState.Instance.Level.ID;
			GameState.Instance.RestartGame();
		}

		public void ClosePanel() {
			ParentPanel.SetActive (true);
			// Without clearing the timer, a replay would pass the limit on its first frame and
			// skip the fill.
			fTimeElasped = 0f;
			this.nState = 0;
		}
	}
}
