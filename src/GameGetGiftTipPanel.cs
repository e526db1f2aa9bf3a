/*
 * Shows a tip message that either closes itself on a timer or waits for the return button. ShowTip
 * sets the text and either starts a countdown (any positive timeout other than 9999) or, for
 * exactly 9999, shows LabelContinue and BtnReturn instead. Update advances fTime each frame and
 * calls OnClose once it passes fTimeOut. OnClose hides the panel, reactivates Panel_Parent, and
 * advances shared GameState flags: nWinState from 3 to 4, newplayer_state2 from 29 to 30 and
 * newplayer from 10 to 11. Callers set Panel_Parent before calling ShowTip.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class GameGetGiftTipPanel : MonoBehaviour
    {
        public GameObject Panel_This;
        public UILabel LabelTip;
        public GameObject BtnReturn;
        public GameObject Panel_Parent;
        public UILabel LabelContinue;

        /// <summary>
        /// A negative fTime means no countdown is running; ShowTip sets it to 0 to start one, and
        /// Update sets it back to -1 when it fires.
        /// </summary>
        float fTime = -1f;
        /// <summary>
        /// 9999 is the value ShowTip treats as "wait for input"; only a timed call replaces it.
        /// </summary>
        float fTimeOut = 9999f;

        // Use this for initialization
        public void Awake()
        {
            // Clears any countdown and hides the continue label and return button, so they appear
            // only through ShowTip with 9999.
            fTime = -1f;
            if (LabelContinue != null)
            {
                LabelContinue.gameObject.SetActive(false);
            }
            if (BtnReturn != null)
            {
                BtnReturn.gameObject.SetActive(false);
            }
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(true);
            }
        }
        public void Start()
        {

        }

        // Update is called once per frame
        public void Update()
        {
            if (fTime >= 0f)
            {
                // Example: ShowTip with 1.0 starts fTime at 0. Once the summed deltaTime exceeds
                // 1.0, fTime goes back to -1 before OnClose, so the close happens once.
                fTime += Time.deltaTime;
                if (fTime > fTimeOut)
                {
                    fTime = -1f;
                    if (LabelContinue != null)
                    {
                        LabelContinue.gameObject.SetActive(false);
                    }
                    if (LabelTip != null)
                    {
                        LabelTip.gameObject.SetActive(false);
                    }


                    OnClose();

                }
            }
        }

        void CheckESC()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && Panel_This != null)
            {
                Panel_This.gameObject.SetActive(false);
                TweenScale tween = Panel_This.GetComponent<TweenScale>();
                if (tween != null)
                {
                    tween.Reset();
                    tween.Toggle();
                }
            }
        }

        public void GetGift()
        {

        }

        public void GetGiftSuc()
        {
            GameState.Instance.UpdateStatus();
            OnClose();
        }

        public void OnClose()
        {
            if (Panel_This != null)
            {
                Panel_This.gameObject.SetActive(false);

                // Each flag advances only from its exact value, so a second close does not step it
                // again.
                if (GameState.Instance.nWinState == 3)
                {
                    GameState.Instance.nWinState = 4;
                }

                if (Panel_Parent != null)
                {
                    Panel_Parent.gameObject.SetActive(true);
                }


                if (GameState.Instance.PlayerState.newplayer_state2 == 29)
                {
                    GameState.Instance.PlayerState.newplayer_state2 = 30;
                }
                if (GameState.Instance.PlayerState.newplayer == 10)
                {
                    GameState.Instance.PlayerState.newplayer = 11;
                }



                TweenScale tween = Panel_This.GetComponent<TweenScale>();
                if (tween != null)
                {
                    tween.Reset();
                    tween.Toggle();
                }

            }
        }

        public void ShowTip(string strTip, float _fTimeOut)
        {
            // A zero or negative timeout skips this block: the text still shows, and any running
            // countdown is left as it is.
            if (_fTimeOut > 0f)
            {
                // An exact float match with 9999.0f selects wait-for-input mode; a timed call
                // keeps LabelContinue and BtnReturn hidden.
                if (_fTimeOut != 9999.0f)
                {
                    fTimeOut = _fTimeOut;
                    fTime = 0f;
                    if (LabelContinue != null)
                    {
                        LabelContinue.gameObject.SetActive(false);
                    }
                    if (BtnReturn != null)
                    {
                        BtnReturn.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (LabelContinue != null)
                    {
                        LabelContinue.gameObject.SetActive(true);
                    }
                    if (BtnReturn != null)
                    {
                        BtnReturn.gameObject.SetActive(true);
                    }
                }

            }

            // Runs on every call, because the timer hides LabelTip when it fires and the label has
            // to be shown again.
            if (LabelTip != null)
            {
                LabelTip.gameObject.SetActive(true);
                LabelTip.text = strTip;
            }
        }
    }
}
