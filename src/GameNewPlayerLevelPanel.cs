/*
 * Drives a panel that highlights one of several buttons. Each ShowBtnN call activates the panel
 * and passes a fixed slot to ShowBtn, which shows that slot's BtnShow entry, hides the others and
 * sets the enabled flag across the parallel BtnDis array. Start hides Panel_Tip and stops the
 * alpha tweens under BtnShow[3], which ShowBtn re-enables and replays when slot 3 is chosen. Every
 * frame, Escape closes the panel unless the player state's newplayer field equals 7. GetGiftSuc
 * refreshes game status, opens the tip panel with Panel_Parent handed on, and then closes this
 * panel through OnClose.
 */
using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace  Cytania.ProjectAircraft
{
    public class GameNewPlayerLevelPanel: MonoBehaviour
	{ 
		public GameObject Panel_This;
		public GameObject BtnReturn;
		public GameObject Panel_Tip;
		public GameObject Panel_Parent;
        public UIButton[] BtnShow;
        public UIButton[] BtnDis;
        public int nIndexShow = 0;

        public void Awake()
        {
            // Panel_This is made active on load, whatever its state in the scene.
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

            for (int i = 0; i < BtnShow.Length; ++i)
            {
                if (BtnShow[i] != null)
                {
                    // Only BtnShow[3]'s tweens are stopped here, once per non-null entry, so its
                    // fade stays still until ShowBtn(3, ...) turns the tweens back on.
                    TweenAlpha[] tweens = BtnShow[3].GetComponentsInChildren<TweenAlpha>();
                    for (int j = 0; j < tweens.Length; ++j)
                    {
                        tweens[j].enabled = false;
                    }
                }
            }
		}

        /// <summary>
        /// ShowBtn1 to ShowBtn5 map to slots 0 to 4, and each one reactivates the panel first,
        /// because Escape or OnClose may have hidden it.
        /// </summary>
        public void ShowBtn1()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
            ShowBtn(0, true);
        }

        public void ShowBtn2()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
            ShowBtn(1, true);
        }

        public void ShowBtn3()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
            ShowBtn(2, true);
        }

        public void ShowBtn4()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
            ShowBtn(3, true);
        }

        public void ShowBtn5()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
            ShowBtn(4, true);
        }

        /// <summary>
        /// Example with four entries, _Index 1 and bShow true: (i != 1) ^ true is true only at i 1,
        /// so only BtnShow[1] stays active. With bShow false the pattern inverts and every entry
        /// except 1 is shown. An _Index outside BtnShow's range skips that array, and BtnDis is
        /// checked against its own length.
        /// </summary>
        public void ShowBtn(int _Index, bool bShow)
        {
            if (_Index >= 0 && _Index < BtnShow.Length)
            {
                for (int i = 0; i < BtnShow.Length; ++i)
                {
                    if (BtnShow[i] != null)
                    {
                        // Equality binds tighter than ^, so this reads (_Index != i) ^ bShow.
                        BtnShow[i].gameObject.SetActive(_Index != i ^ bShow);

                        // 如果是第四个按钮，重置动画
                        if (_Index == 3)
                        {
                            // The sprites start from alpha 0, and their TweenAlpha components,
                            // disabled in Start, are re-enabled and played.
                            UISprite[] sprites = BtnShow[3].GetComponentsInChildren<UISprite>();
                            for (int j = 0; j < sprites.Length; ++j)
                            {
                                sprites[j].alpha = 0;
                            }
                            TweenAlpha[] tweens = BtnShow[3].GetComponentsInChildren<TweenAlpha>();
                            for (int j = 0; j < tweens.Length; ++j)
                            {
                                tweens[j].enabled = true;
                                tweens[j].Play();
                            }
                        }
                    }
                }
            }

            if (_Index >= 0 && _Index < BtnDis.Length)
            {
                for (int i = 0; i < BtnDis.Length; ++i)
                {
                    if (BtnDis[i] != null)
                    {
                        // A button can appear in several BtnDis slots. The inner loop finds the
                        // first earlier slot j holding the same reference and reads that slot's
                        // isEnabled. Example: [A, B, A] with _Index 0 and bShow true gives A true,
                        // then B false. At slot 2, j is 0, which is the chosen slot, so A keeps
                        // its earlier value instead of being switched off.
                        bool isEnabled = false;
                        bool isEqual = false;
                        int j = 0;
                        for (j = 0; j < i; ++j)
                        {
                            if (BtnDis[i] == BtnDis[j])
                            {
                                isEqual = true;
                                isEnabled = BtnDis[j].isEnabled;
                                break;
                            }
                        }

                        bool isEnabledNew = _Index != i ^ bShow;
                        if (!isEqual)
                        {
                            BtnDis[i].enabled = isEnabledNew;
                        }
                        else
                        {
                            // The result is taken from the shared first slot only when that slot
                            // is the chosen one. Otherwise the later slot's own XOR value wins.
                            if (j != _Index)
                            {
                                BtnDis[i].enabled = isEnabledNew;
                            }
                            else
                            {
                                BtnDis[i].enabled = isEnabled;
                            }
                        }
                    }
                }
            }
        }

		public void onVoid()
		{

		}

		public void Update()
		{	
			CheckESC();
		}

		private void CheckESC()
		{
			// Escape is ignored while the player state's newplayer field equals 7.
			if((Input.GetKeyDown(KeyCode.Escape)) && GameState.Instance.PlayerState.newplayer != 7)
			{
				if(Panel_This != null)
				{
					// Here the panel is deactivated before its tween is reset and toggled. OnClose
					// does the same steps in the opposite order.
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
			
			if(Panel_Tip != null)
			{
				Panel_Tip.SetActive(true);
				// The component is used without a null check, so Panel_Tip must carry a
				// GameGetGiftTipPanel.
				GameGetGiftTipPanel panel = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
				panel.Panel_Parent = Panel_Parent;
			}
			
			OnClose();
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
