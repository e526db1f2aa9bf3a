/*
 * Shows a gift panel that activates itself on load, hides its tip panel in Start, and closes on
 * Escape unless the player state's newplayer field equals 7. GetGiftSuc refreshes game status and
 * closes this panel through OnClose. It then opens the tip panel, passes it Panel_Parent, and
 * shows a fixed message for 1.0f.
 */
using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace  Cytania.ProjectAircraft
{
	public class GameNewPlayerPanel: MonoBehaviour
	{
		public GameObject Panel_This;
		public UIButton BtnGet;
		public GameObject BtnReturn;
		public GameObject Panel_Tip;
		public GameObject Panel_Parent;

        public void Awake()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
        }

        public void Start()
		{
			if(Panel_Tip != null)
			{
				Panel_Tip.SetActive(false);
			}
		}

		public void Update()
		{	
			CheckESC();
		}

		private void CheckESC()
		{
			if ((Input.GetKeyDown(KeyCode.Escape)) && GameState.Instance.PlayerState.newplayer != 7)
			{
				if(Panel_This != null)
				{
					Panel_This.gameObject.SetActive(false);
					
					//添加关闭动画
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
			GameState.Instance.UpdateStatus();
			// The panel closes before the tip is shown, which is the reverse of the level panel's
			// order. The tip component is not null-checked, so Panel_Tip must carry a
			// GameGetGiftTipPanel.
			OnClose();

			if(Panel_Tip != null)
			{
				Panel_Tip.SetActive(true);
				GameGetGiftTipPanel panel = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
				panel.Panel_Parent = Panel_Parent;
				
                panel.ShowTip("获得幸运礼包。", 1.0f);
			}
		}
		
		public void OnClose()
		{
			if(Panel_This != null)
			{
				//添加关闭动画
				TweenPosition tween = Panel_This.GetComponent<TweenPosition>();
				if(tween != null)
				{
					tween.Reset();
					tween.Toggle();
				}
				
				Panel_This.gameObject.SetActive(false);
			}
		}
	}
}
