/*
 * Drives a life-restore panel. Start hides it and sets its title labels, and Update sets them
 * again on its first frame: Chinese text when the saved "Language" is 1, English otherwise. Update
 * also closes the panel on Escape unless PlayerState.newplayer is 7. GetLifeOneDollarSuc raises
 * lives to the lives_slot limit and resets health to PlayerStateDef.health. GetLifeCoin trades 999
 * coins for one life under the same limit. Both save the changed values to PlayerPrefs and then
 * refresh status.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft
{
    public class GameMainRestorePanel : MonoBehaviour
    {
        public GameObject Panel;
        public UIButton GetLifeOneDollarButton;
        public UIButton GetLifeOneDollarCYButton;

        // life-restore
        public UILabel RestoreTimeTitle;
        public UILabel RestoreLifeTitle;
        public UILabel RestoreOneTitle;

        /// <summary>
        /// Makes Update repeat InitUI once, on its first frame after Start.
        /// </summary>
        bool bFirst = true;

        public void Start()
        {
            Panel.SetActive(false);

            InitUI();
        }

        // Update is called once per frame
        public void Update()
        {
            if (bFirst)
            {
                InitUI();
                bFirst = false;
            }

            CheckESC();
        }

        public void InitUI()
        {
            int language = PlayerPrefs.GetInt("Language");
            if (RestoreLifeTitle != null)
            {
                if (language == 1)
                {
                    RestoreTimeTitle.text = "每 10 分 钟 回 一 条 命";
                    RestoreLifeTitle.text = "生 命 补 满：";
                    RestoreOneTitle.text = "生 命 加 一：";
                }
                else
                {
                    RestoreTimeTitle.text = "Life replenishes \n     by 1 per 10 mins";
                    RestoreLifeTitle.text = "Restore Full Life:";
                    RestoreOneTitle.text = "Restore One Life:";
                }
            }
        }

        void CheckESC()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && GameState.Instance.PlayerState.newplayer != 7)
            {
                Panel.SetActive(false);
            }
        }

        public void GetLifeOneDollar()
        {
        }

        public void GetLifeOneDollarSuc()
        {
            PlayerPrefs.SetInt("AD", 1);

            int lifeval = 0;

            if (PlayerPrefs.HasKey("lives"))
            {
                lifeval = PlayerPrefs.GetInt("lives");
            }

            // Without a saved lives_slot, the limit is 3.
            int lives_slot = 3;

            if (PlayerPrefs.HasKey("lives_slot"))
            {
                lives_slot = PlayerPrefs.GetInt("lives_slot");
            }

            // Lives only rise to the limit and never drop: 1 life with a slot of 3 becomes 3,
            // while 5 lives stay 5.
            if (lifeval < lives_slot)
            {
                lifeval = lives_slot;
            }

            PlayerPrefs.SetInt("lives", lifeval);
            GameState.Instance.PlayerState.lives = lifeval;

            GameState.Instance.PlayerState.health = GameState.Instance.PlayerStateDef.health;
            PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);

            GameState.Instance.UpdateStatus();
        }

        public void GetLifeCoin()
        {
            int coinval = 0;
            if (PlayerPrefs.HasKey("coins"))
            {
                coinval = PlayerPrefs.GetInt("coins");
            }

            int lifeval = 0;
            if (PlayerPrefs.HasKey("lives"))
            {
                lifeval = PlayerPrefs.GetInt("lives");
            }

            int lives_slot = 3;
            if (PlayerPrefs.HasKey("lives_slot"))
            {
                lives_slot = PlayerPrefs.GetInt("lives_slot");
            }

            // Both conditions must hold; otherwise nothing is changed or saved, though status is
            // still refreshed. Example: 1500 coins and 2 of 3 lives become 501 coins and 3 lives.
            if (coinval >= 999 && lifeval < lives_slot)
            {
                coinval -= 999;
                lifeval += 1;
                PlayerPrefs.SetInt("lives", lifeval);

                PlayerPrefs.SetInt("coins", coinval);

                GameState.Instance.PlayerState.coins = coinval;
                GameState.Instance.PlayerState.lives = lifeval;

                // A successful purchase also refills health to PlayerStateDef.health and saves it.
                GameState.Instance.PlayerState.health = GameState.Instance.PlayerStateDef.health;
                PlayerPrefs.SetInt("health", GameState.Instance.PlayerState.health);    // health = battery

            }

            GameState.Instance.UpdateStatus();
        }

    }
}
