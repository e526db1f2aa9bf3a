using UnityEngine;
using Cytania.ProjectAircraft;

namespace Cytania.ProjectAircraft {
	public class InputManager : MonoBehaviour {
		public PlayerController Player;
		private Ray ray;
		private RaycastHit hit;
		private Transform button;
		private LayerMask mask = -1;
		private Vector3 PosPre;
		private void Awake(){
			PosPre=new Vector2(0.0f,0.0f);
		}

		private void Update() {
            GetClicks();
		}
		
		/// <summary>
		/// While an item state is active, presses do not reach the player, so firing is suspended;
		/// a release still does.
		/// </summary>
		private void GetClicks() {
			if(GameState.Instance.nItemState > 0 && !Input.GetMouseButtonUp(0))
			{
				return;
			}
			// Press starts firing and release stops it; a tap that does both in one frame ends
			// with firing stopped.
			if (Input.GetMouseButtonDown(0)) {
				if(Player!=null)
				{
					Player.OnSpaceDown();
				}
			}
			if(Input.GetMouseButtonUp(0)) {
				if(Player!=null)
				{
					Player.OnSpaceUp();
				}
			}
		}
	}
}
