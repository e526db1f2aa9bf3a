/*
 * Shows one upgradable item: its description from the supply config, its grade as lit sprites, and
 * the next upgrade's cost or MAX, all read from PlayerPrefs by Refresh. Refresh first runs on the
 * first Update. Start subscribes InitUpdate to GameState.StatusChanged, so Refresh runs again
 * whenever UpdateStatus is raised. onUpGradeClick spends the cost read by the last Refresh, saves
 * the raised grade, then calls UpdateStatus, which refreshes this row; when coins fall short it
 * opens the gift panel instead. Start must run first, since it fills GradeSprite and hides both
 * panels.
 */
using UnityEngine;
using Cytania.ProjectAircraft;
using Cytania.ProjectAircraft.Config;

namespace Cytania.ProjectAircraft
{
    public class NWItem : MonoBehaviour
    {
        public GameObject itemIntro;
        public UILabel DescLabel;
        /// <summary>
        /// Upgrades bought so far, read from PlayerPrefs; 4 is the top grade.
        /// </summary>
        private int nGrade = 0;
        /// <summary>
        /// Price of the next grade as read by Refresh; it stays 0 when no cost key exists, so a
        /// click then spends nothing.
        /// </summary>
        private int nCost = 0;
        private string strDesc = "";
        private UISprite[] GradeSprite;
        public int nItemID = 0;

        public UITable GradeTable;

        public UILabel CostLabel;

        public UIButton UpgradeButton;
        public UISprite UpgradeFull;

        private bool introState = false;
        

        /// <summary>
        /// Start saves each grade sprite's local position here and onUpGradeClick puts it back, so
        /// GradeTable may hold at most four sprites.
        /// </summary>
        Vector3[] GradeSpritePos = new Vector3[4];

        /// <summary>
        /// PlayerPrefs key prefixes, each followed by nItemID + 1.
        /// </summary>
        private string Items_Grd = "item_grd";
        private string Items_Cst = "item_cst";

        public GameObject GetGiftPanel;
        public GameObject LittleWindow;

        /// <summary>
        /// Makes Update call InitUpdate once, on the first frame only.
        /// </summary>
        public bool bFirst = true;

        // Use this for initialization
        void Start()
        {
            GradeSprite = GradeTable.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < GradeSprite.Length; ++i)
            {
                GradeSpritePos[i] = GradeSprite[i].transform.localPosition;
            }

            bFirst = true;

            // Any later UpdateStatus, such as the one after an upgrade, reruns Refresh through
            // InitUpdate.
            GameState.Instance.StatusChanged += InitUpdate;

            GetGiftPanel.SetActive(false);

            LittleWindow.SetActive(false);
        }

        public void Refresh()
        {
            strDesc = "";
            SupplyConfig itemConfig = GameState.Instance.ItemState.GetSupplyConfig(nItemID);

            // Language 1 selects desc_zh; any other value selects desc, including a missing key,
            // which GetInt reads as 0.
            int nLanguage = PlayerPrefs.GetInt("Language");
            if (nLanguage == 1)
            {
                strDesc = itemConfig.desc_zh;
            }
            else
            {
                strDesc = itemConfig.desc;
            }
            nGrade = 0;
            // For nItemID 0 the key is item_grd1; with no key the grade stays 0.
            if (PlayerPrefs.HasKey(Items_Grd + (nItemID + 1).ToString()))
            {
                nGrade = PlayerPrefs.GetInt(Items_Grd + (nItemID + 1).ToString());
            }
            // The cost key takes the next grade number: item 0 at grade 2 reads item_cst13.
            int nGradeCount = nGrade + 1;
            if (nGradeCount < 0)
            {
                nGradeCount = 0;
            }
            nCost = 0;
            if (PlayerPrefs.HasKey(Items_Cst + (nItemID + 1).ToString() + (nGradeCount).ToString()))
            {
                nCost = PlayerPrefs.GetInt(Items_Cst + (nItemID + 1).ToString() + (nGradeCount).ToString());
            }

            // Sprite i is lit only below the grade, so grade 2 lights sprites 0 and 1.
            for (int i = 0; i < GradeSprite.Length; ++i)
            {
                if (GradeSprite[i] != null)
                {
                    GradeSprite[i].enabled = i < nGrade;
                }
            }

            if (CostLabel != null)
            {
                CostLabel.enabled = true;
            }
            // Grade 4 is the top: the cost label shows MAX and the upgrade button is disabled.
            if (nGrade == 4)
            {
                if (CostLabel != null)
                {
                    CostLabel.text = "MAX";
                }
                if (UpgradeFull != null)
                {
                    UpgradeFull.alpha = 255;
                }
                if (UpgradeButton != null)
                {
                    UpgradeButton.enabled = false;
                }
            }
            else
            {
                if (CostLabel != null)
                {
                    CostLabel.text = nCost.ToString();
                }

                int nCoins = 0;
                if (PlayerPrefs.HasKey("coins"))
                {
                    nCoins = PlayerPrefs.GetInt("coins");
                }

                // Copies the saved coin total into PlayerState so both agree before the button is
                // set.
                GameState.Instance.PlayerState.coins = nCoins;

                if (nCoins > nCost)
                {
                    if (UpgradeFull != null)
                    {
                        UpgradeFull.alpha = (0);
                    }
                    if (UpgradeButton != null)
                    {
                        UpgradeButton.enabled = (true);
                    }
                }
                else
                {
                    if (UpgradeFull != null)
                    {
                        UpgradeFull.alpha = (0);
                    }
                    if (UpgradeButton != null)
                    {
                        UpgradeButton.enabled = (true);
                    }
                }
            }
        }
        
        /// <summary>
        /// Relies on nCost and nGrade from the last Refresh; a click before any Refresh uses 0 for
        /// both.
        /// </summary>
        public void onUpGradeClick()
        {
            for (int i = 0; i < GradeSprite.Length; ++i)
            {
                GradeSprite[i].transform.localPosition = GradeSpritePos[i];
            }
            int nCoins = 0;
            if (PlayerPrefs.HasKey("coins"))
            {
                nCoins = PlayerPrefs.GetInt("coins");
            }
            GameState.Instance.PlayerState.coins = nCoins;

            // Exact change is enough: 100 coins against a cost of 100 leaves 0.
            if (nCoins >= nCost)
            {
                nCoins = nCoins - nCost;
                PlayerPrefs.SetInt("coins", nCoins);
                GameState.Instance.PlayerState.coins = nCoins;

                PlayerPrefs.SetInt(Items_Grd + (nItemID + 1).ToString(), (nGrade + 1));
                GameState.Instance.PlayerState.SetItemGrade(nItemID, nGrade + 1);
            }
            else
            {
                CostLabel.text = nCost.ToString(); ;

                // This path returns before UpdateStatus, so the row is not refreshed.
                GetGiftPanel.SetActive(true);
                LittleWindow.SetActive(true);
                return;
            }

            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Each click flips the intro; child 1 of itemIntro and the label follow the flag, and the
        /// text is the one chosen by the last Refresh.
        /// </summary>
        public void OnIntroClick()
        {
            introState = !introState;

            itemIntro.transform.GetChild(1).gameObject.SetActive(introState);

            DescLabel.text = strDesc;
            DescLabel.enabled = (introState);
            
        }

        public void InitUpdate()
        {
            Refresh();
        }


        // Update is called once per frame
        void Update()
        {
            if (bFirst)
            {
                InitUpdate();
                bFirst = false;
            }
        }
    }
}
