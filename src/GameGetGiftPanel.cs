/*
 * Holds the references for a basic gift panel that Awake hides. Of its handlers, only GetGiftSuc
 * acts, refreshing status through GameState.Instance.UpdateStatus; GetGift and the Update body
 * grant nothing.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class GameGetGiftPanel : MonoBehaviour
    {
        public GameObject Panel;
        public UIButton BtnGet;
        public GameObject BtnReturn;
        public UILabel LabelMoney;

        public UISprite Sprite_BK;
        /// <summary>
        /// Four sprite names at indexes 0 through 3; any index chosen into this array must stay in
        /// that range.
        /// </summary>
        public string[] strSpName = 
		{
		"pack_get_1",
		"pack_get_2",
		"pack_get_3",
		"pack_get_4"
		};


        // Use this for initialization
        public void Awake()
        {
            if (Panel != null)
            {
                Panel.SetActive(false);
            }
        }
        public void Start()
        {

        }

        // Update is called once per frame
        public void Update()
        {
            if (BtnGet != null)
            {

            }
        }

        void CheckESC()
        {
            // Hides the panel and resets its TweenPosition on Escape, but only when Panel is
            // assigned.
            if (Input.GetKeyDown(KeyCode.Escape) && Panel != null)
            {
                Panel.SetActive(false);
                Panel.GetComponent<TweenPosition>().Reset();
            }
        }

        public void GetGift()
        {

        }

        public void GetGiftSuc()
        {
            GameState.Instance.UpdateStatus();
        }
    }
}
