/*
 * Shop panel whose purchase handlers are empty apart from two success callbacks. UnlockWeaponSuc
 * just raises GameState.UpdateStatus. RestoreLivesSuc grows the lives slot count, refills lives to
 * it and saves both. InitUI, also empty, runs in Start and again on the first Update through
 * bFirst.
 */
using UnityEngine;
using Cytania.ProjectAircraft;
using Cytania.ProjectAircraft.Config;

namespace Cytania.ProjectAircraft
{
    public class NWShop : MonoBehaviour
    {
        public UIButton[] ButtonArray;
        public UIButton[] ButtonCYArray;
        private bool bFirst = true;

        // Use this for initialization
        void Start()
        {
            InitUI();
        }

        public void InitUI()
        {
        }


        public void Update()
        {
            if (bFirst)
            {
                InitUI();
                bFirst = false;
            }
        }

        public void UnlockWeapon()
        {
        }

        public void UnlockWeaponSuc()
        {
            GameState.Instance.UpdateStatus();
        }

        public void Get10kCoins()
        {
        }

        public void Get10kCoinsSuc()
        {
        }

        public void Get100kCoins()
        {
        }

        public void Get100kCoinsSuc()
        {
        }

        public void RestoreLives()
        {
        }

        /// <summary>
        /// Sets AD to 1, then adds three slots, capped at livesceiling: with no saved slot this
        /// gives 3 + 3 = 6, cut to 5 if the ceiling is 5, and lives is set to that full count.
        /// </summary>
        public void RestoreLivesSuc()
        {
            PlayerPrefs.SetInt("AD", 1);

            int nLives = 0;
            if (PlayerPrefs.HasKey("lives"))
            {
                nLives = PlayerPrefs.GetInt("lives");
            }

            int nLivesSlot = 3;
            if (PlayerPrefs.HasKey("lives_slot"))
            {
                nLivesSlot = PlayerPrefs.GetInt("lives_slot");
            }

            nLivesSlot += 3;

            if (nLivesSlot >= GameState.Instance.PlayerState.livesceiling)
            {
                nLivesSlot = GameState.Instance.PlayerState.livesceiling;

            }

            nLives = nLivesSlot;
            PlayerPrefs.SetInt("lives", nLives);
            GameState.Instance.PlayerState.lives = nLives;

            // Both values go to PlayerPrefs and PlayerState before UpdateStatus, so listeners see
            // the new numbers.
            PlayerPrefs.SetInt("lives_slot", nLivesSlot);
            GameState.Instance.PlayerState.liveslot = nLivesSlot;

            GameState.Instance.UpdateStatus();
        }

        public void ItemUp()
        {
        }

        public void ItemUpSuc()
        {
        }

    }
}
