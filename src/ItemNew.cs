/*
 * Base for items that react when an object tagged Enemy enters their trigger. Such an item plays
 * SupplySFX when the sound conditions hold and passes the collider to the OnItemNew hook. It
 * removes its parent object when the level ends, a revive starts or its timeout runs out.
 */
using UnityEngine;


namespace Cytania.ProjectAircraft {
	public class ItemNew : MonoBehaviour {
		public AudioClip SupplySFX;
		protected virtual void Awake(){
			mTimeOut=0.0f;
		}

		protected virtual void OnItemNew(Collider other) {
			
		}

		protected void OnTriggerEnter(Collider other){
			if (other.tag != "Enemy" || mIsDestoryed) {
				return;
			}
			if(GameState.Instance.PlayerState.soundon==0&&GameState.Instance.PlayerState.newplayer>=0)
			{
				AudioManager.Instance.PlaySFX(SupplySFX);
			}
			OnItemNew (other);
		}

		protected void Update(){
			if (GameState.Instance.IsGameOver
				|| GameState.Instance.IsLevelWin
					|| GameState.Instance.IsLevelFailed
					|| GameState.Instance.IsRevive
			       ) {
				destroy();
					return;
			}

			if(GameState.Instance.IsPaused||GameState.Instance.IsTest||GameState.Instance.IsLevelWin)
			{
				return;
			}

			if (GameState.Instance.IsGameOver
			    || GameState.Instance.IsLevelFailed
			    ) {
				mTimeOut=0.01f;
			}
			
			if(GameState.Instance.IsRevive)
			{
				mTimeOut=500;
			}

			// A timeout of 0, the value this Awake sets, means the item never expires on its own.
			if (!Mathf.Approximately(mTimeOut, 0f)) {
				// The elapsed time only advances on frames that are not paused or in test.
				mElaspedTime += Time.deltaTime;
				if (mElaspedTime > mTimeOut) {
					destroy ();
				}
			}
		}

		/// <summary>
		/// Marks the item so that later triggers are ignored, then destroys the parent GameObject
		/// rather than this one.
		/// </summary>
		protected void destroy() {
			if (!mIsDestoryed) {
				mIsDestoryed = true;
				
			}
			if (transform != null && transform.parent != null) {
                Destroy(transform.parent.gameObject);  
            }
		}
		
		public int mItemNewID=0;
		public float mTimeOut = 0.0f;
		private bool mIsDestoryed = false;
		private float mElaspedTime = 0.0f;
	}
}
