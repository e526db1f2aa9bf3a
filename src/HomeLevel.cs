/*
 * Runs the home screen: tab switching, a shop with item packs and coin bundles, a life refill
 * countdown, and the route into level selection. Start hides every optional control, decides
 * whether the new-player panel shows, picks a tab, and subscribes InitUpdate to GameState's config
 * and status events. Update then does one-time setup on the first frame, reacts to
 * GameState.nLevelState, and reloads values about once per second. Purchases go out through
 * MegaAPIBridge with onPurchaseResponse as the callback; on "success" it credits the matching
 * reward to both PlayerPrefs and GameState.Instance.PlayerState and then calls UpdateStatus.
 * Persistent values live in PlayerPrefs with PlayerState mirroring them, so each reward reloads
 * the stored value, adds to it, clamps it and writes it back.
 */
#region

using System;
using Cytania.ProjectAircraft.Config;
using UnityEngine;

#endregion

namespace Cytania.ProjectAircraft
{
    public class HomeLevel : MonoBehaviour
    {
        /// <summary>
        /// Start enables these and GetValue rewrites their text; Coins2Label always shows the same
        /// count as CoinsLabel.
        /// </summary>
        public UILabel	CoinsLabel;
        public UILabel	LifeLabel;
        public UILabel	TimeLabel;
        /// <summary>
        /// Tab objects by position; their UIToggle children carry the scale tweens that StartAni
        /// and DisnableAni control, and GameState.nToggle is indexed by the same positions.
        /// </summary>
        public GameObject []TabPage;

        /// <summary>
        /// Display copies that GetValue refills from PlayerState and PlayerPrefs on every refresh,
        /// so values written here do not persist.
        /// </summary>
        public int	nScore;
        public int	nCoin;
        public int	nLife;
        public int	nLifeSlot;
        public int	nWeapon1;
        public int	nWeaponGrade;
        public UITable WeaponTable;
        /// <summary>
        /// Current shop page: 0 for the gift panel and gift button, any other value for the gold
        /// coin panel. SelectPage reapplies it whenever the tab changes.
        /// </summary>
        public int		nPageShop;
        /// <summary>
        /// Current tab index, 0 to 3. Tab 0 shows the level navigation and pack buttons, tab 2 the
        /// rank title, and tab 3 the shop controls.
        /// </summary>
        public int		nPageSelect;

        public GameObject RankTitle;					// RankTitle- disable
        public GameObject GiftButton;					// GiftButton- disable
        public GameObject GoldCoinButton;				// GoldCoinButton- disable
        public GameObject CoinButton;					// CoinButton- disable
        public UILabel Coins2Label;
        public GameObject GetButton;					// GetButton- disable

        /// <summary>
        /// Init hides this, and OnLevelNodeClick shows it and resets its GameSetWizardWnd.
        /// </summary>
        public GameObject SubWnd;				// pop out
        public GameObject Panel_HaoHua;
        public GameObject Panel_ChaoZhi;
        public GameObject Panel_XinYun;
        public GameObject Panel_Tip;
        public GameObject Panel_BuyLife;
        /// <summary>
        /// Guard flags so each onPop method activates its panel only once. Update clears all three
        /// whenever nLevelState is neither 1 nor 3, which lets the panel pop again.
        /// </summary>
        public bool		bPopHaoHua;
        public bool		bPopChaoZhi;
        public bool		bPopXinYun;
        /// <summary>
        /// Its currentIndex decides which pack OnGetButtonClick buys.
        /// </summary>
        public UIDraggableCamera ShopGiftCamera;
        public GameObject GiftPanel;					// GiftPanel- disable
        public GameObject GoldCoinPanel;				// GoldCoinPanel- disable
 
        /// <summary>
        /// Update runs its first-frame setup while this is true and then clears it. Start sets it
        /// back to true.
        /// </summary>
        public bool		bFirst = true;					// get player info first

        public GameObject NewPlayerPanel;

        public UIButton ContinueButton;
        public UIButton LeftButton;
        public UIButton RightButton;
        public UIButton LiBao1Button;
        public UIButton LiBao2Button;
        public UIButton LiBao3Button;
        /// <summary>
        /// Matched by index with TabPage and HilightSpt. SetCurPage reads indices 0 to 3 of all
        /// three arrays, so each array must have at least four entries.
        /// </summary>
        public GameObject []TabContentPage;
        public UISprite []HilightSpt;

        /// <summary>
        /// Collects Time.deltaTime in Update. When it reaches one second it is reset to zero and
        /// the displayed values are reloaded.
        /// </summary>
        public float fTimerLimit;

        // Use this for initialization
        private void Start()
        {
            bPopHaoHua	= false;
            bPopChaoZhi	= false;
            bPopXinYun	= false;

            nPageSelect	= 0;
            nPageShop	= 0;

            // Every optional control starts hidden. SetCurPage and SelectShopPage later show the
            // ones that belong to the selected tab and shop page.
            if (LeftButton != null)
            {
                LeftButton.gameObject.SetActive(false);
            }
            if (RightButton != null)
            {
                RightButton.gameObject.SetActive(false);
            }
            if (ContinueButton != null)
            {
                ContinueButton.gameObject.SetActive(false);
            }
            if (LiBao1Button != null)
            {
                LiBao1Button.gameObject.SetActive(false);
            }
            if (LiBao2Button != null)
            {
                LiBao2Button.gameObject.SetActive(false);
            }
            if (LiBao3Button != null)
            {
                LiBao3Button.gameObject.SetActive(false);
            }

            if (GiftButton != null)
            {
                GiftButton.gameObject.SetActive(false);
            }
            if (GoldCoinButton != null)
            {
                GoldCoinButton.gameObject.SetActive(false);
            }
            if (GiftPanel != null)
            {
                GiftPanel.gameObject.SetActive(false);
            }
            if (GoldCoinPanel != null)
            {
                GoldCoinPanel.gameObject.SetActive(false);
            }
            if (CoinButton != null)
            {
                CoinButton.gameObject.SetActive(false);
            }
            if (GetButton != null)
            {
                GetButton.gameObject.SetActive(false);
            }
            if (RankTitle != null)
            {
                RankTitle.gameObject.SetActive(false);
            }

            // The panel shows only when NewPlayer1 is negative and also equals
            // NewPlayerInGame.supply7, and NewPlayer2 is at least NewPlayerStatus2.awardget. A
            // missing key counts as 0, which fails the first test. OnLevelNodeClick repeats the
            // same test.
            bool bNewPlayer = false;
            int newplayer1 = 0;
            if (PlayerPrefs.HasKey ("NewPlayer1")) {
                newplayer1 = PlayerPrefs.GetInt ("NewPlayer1");
            }

            if (newplayer1 < 0) {
                int newplayer2 = 0;
                if (PlayerPrefs.HasKey ("NewPlayer2")) {
                    newplayer2 = PlayerPrefs.GetInt ("NewPlayer2");
                }

                if (newplayer1 == (int)NewPlayerInGame.supply7 && newplayer2 >= (int)NewPlayerStatus2.awardget) {
                    bNewPlayer = true;
                }
            }

            SetStatus (bNewPlayer);

            fTimerLimit = 0.0f;

            CoinsLabel.enabled	= true;
            LifeLabel.enabled	= true;
            bFirst = true;

            // Stops all tab scale tweens, so no tab animates until StartAni runs for the tabs
            // flagged in GameState.nToggle.
            for (int i = 0; i < TabPage.Length; i++) {
                GameObject mGUIPage = TabPage [i];
                if (mGUIPage != null) {
                    UIToggle toggle = mGUIPage.GetComponent<UIToggle> ();
                    if (toggle != null) {
                        TweenScale[] comTweenScale = toggle.GetComponentsInChildren<TweenScale> ();
                        foreach (TweenScale child in comTweenScale) {
                            child.enabled = false;
                        }
                    }
                }
            }

            SetCurPage (0);

            // With exactly four tabs, a pending WeaponPage request or a NewPlayer_F1 or
            // NewPlayer_F3 value of 1 opens tab 1 instead of tab 0. WeaponPage is then reset to 0
            // so one request redirects once; the F1 and F3 keys are left as they are.
            if (TabPage.Length == 4) {
                int nNewPlayer_F1 = 0;
                if (PlayerPrefs.HasKey ("NewPlayer_F1")) {
                    nNewPlayer_F1 = PlayerPrefs.GetInt ("NewPlayer_F1");
                }

                int nNewPlayer_F3 = 0;
                if (PlayerPrefs.HasKey ("NewPlayer_F3")) {
                    nNewPlayer_F3 = PlayerPrefs.GetInt ("NewPlayer_F3");
                }

                int nWeaponPage = 0;
                if (PlayerPrefs.HasKey ("WeaponPage")) {
                    nWeaponPage = PlayerPrefs.GetInt ("WeaponPage");
                }

                if (nWeaponPage > 0 || nNewPlayer_F1 == 1 || nNewPlayer_F3 == 1) {
                    SetCurPage (1);
                    PlayerPrefs.SetInt ("WeaponPage", 0);
                }
            }

            // InitUpdate then also runs on config load and on every status change, including the
            // UpdateStatus after each reward, so the labels update without waiting for the
            // one-second refresh.
            GameState.Instance.CfgLoaded += InitUpdate;
            GameState.Instance.StatusChanged += InitUpdate;	
            Init ();
        }

        /// <summary>
        /// Subscribes the level node handlers and hides the sub window and every pop-up panel, so
        /// the screen opens with no dialog showing.
        /// </summary>
        public void Init()
        {
            // These are static events on LevelNode, so each call to Init adds one more
            // subscription of this instance's handlers.
            LevelNode.onAddLifeClick += OnLifeButtonClick;
            LevelNode.onLevelNodeClick += OnLevelNodeClick;

            if (SubWnd != null) {
                SubWnd.SetActive(false);
            }

            if (Panel_BuyLife != null)
            {
                Panel_BuyLife.SetActive(false);
            }
            if (Panel_HaoHua != null)
            {
                Panel_HaoHua.SetActive(false);
            }
            if (Panel_ChaoZhi != null)
            {
                Panel_ChaoZhi.SetActive(false);
            }
            if (Panel_XinYun != null)
            {
                Panel_XinYun.SetActive(false);
            }
            if (Panel_Tip!= null)
            {
                Panel_Tip.SetActive(false);
            }

            if (Panel_BuyLife != null) {
                Panel_BuyLife.SetActive(false);
            }
        }

        /// <summary>
        /// Grants the IAP_PACK_1 rewards: ten each of addhealth, bombs and mushroom, each clamped
        /// to 99, plus one grade step on weapon index 3. For example, a stored addhealth of 95
        /// becomes 105 and is then clamped to 99.
        /// </summary>
        public void GetHaoHua()
        {
            Debug.LogWarning("onGetHaoHua()");
            PlayerPrefs.SetInt ("AD", 1);

            // Reloads from PlayerPrefs before adding, so the stored value is the base. When the
            // key is absent, the in-memory PlayerState value is used instead.
            if(PlayerPrefs.HasKey("addhealth"))	{
                GameState.Instance.PlayerState.addhealth	= PlayerPrefs.GetInt("addhealth");
            }
            GameState.Instance.PlayerState.addhealth	+=10;
            if (GameState.Instance.PlayerState.addhealth > 99) {
                GameState.Instance.PlayerState.addhealth = 99;
            }
            PlayerPrefs.SetInt("addhealth", GameState.Instance.PlayerState.addhealth);

            if(PlayerPrefs.HasKey("bombs"))	{
                GameState.Instance.PlayerState.bombs	= PlayerPrefs.GetInt("bombs");
            }
            GameState.Instance.PlayerState.bombs	+=10;
            if (GameState.Instance.PlayerState.bombs > 99) {
                GameState.Instance.PlayerState.bombs = 99;
            }
            PlayerPrefs.SetInt("bombs", GameState.Instance.PlayerState.bombs);

            if(PlayerPrefs.HasKey("mushroom"))	{
                GameState.Instance.PlayerState.mushroom	= PlayerPrefs.GetInt("mushroom");
            }
            GameState.Instance.PlayerState.mushroom	+=10;
            if (GameState.Instance.PlayerState.mushroom > 99) {
                GameState.Instance.PlayerState.mushroom = 99;
            }
            PlayerPrefs.SetInt("mushroom", GameState.Instance.PlayerState.mushroom);

            // Weapon index 3 is stored under the gun_grd4 and gun_lck4 keys. If gun_lck4 is 0 or
            // absent, the grade becomes 0; otherwise it rises by one up to 8, so grade 5 becomes 6
            // and grade 8 stays 8.
            string codestr = "gun_grd4";
            int nWeaponLv = 0;
            if(PlayerPrefs.HasKey(codestr))	{
                nWeaponLv	= PlayerPrefs.GetInt(codestr);
            }

            WeaponItemConfig weaponConfig	= GameState.Instance.WeaponState.GetWeaponConfig(3);
            if(weaponConfig != null) {
                codestr		= "gun_lck4";
                int islock	= PlayerPrefs.GetInt(codestr);
                weaponConfig.unlock = islock == 1;

                if (islock == 0) {
                    nWeaponLv = 0;
                } else {
                    nWeaponLv++;
                    if (nWeaponLv >= 8) {
                        nWeaponLv = 8;
                    }
                }
                // gun_lck4 is set to 1 after the check, so a later pack raises the grade instead
                // of setting it to 0.
                PlayerPrefs.SetInt (codestr, 1);
            }
            // When no config exists for index 3, the grade read from gun_grd4 is written back
            // unchanged.
            GameState.Instance.PlayerState.SetWeaponGrade(3,nWeaponLv);
            codestr			= "gun_grd4";
            PlayerPrefs.SetInt(codestr, nWeaponLv);

            // Called only after every PlayerPrefs write, so anything refreshed from it reads the
            // new totals.
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Grants the same items, the same 99 caps and the same weapon index 3 grade step as
        /// GetHaoHua, for a successful IAP_PACK_2 purchase.
        /// </summary>
        public void GetChaoZhi()
        {
            Debug.LogWarning("onGetChaoZhi()");
            PlayerPrefs.SetInt ("AD", 1);

            if(PlayerPrefs.HasKey("addhealth"))	{
                GameState.Instance.PlayerState.addhealth	= PlayerPrefs.GetInt("addhealth");
            }
            GameState.Instance.PlayerState.addhealth	+=10;
            if (GameState.Instance.PlayerState.addhealth > 99) {
                GameState.Instance.PlayerState.addhealth = 99;
            }
            PlayerPrefs.SetInt("addhealth", GameState.Instance.PlayerState.addhealth);

            if(PlayerPrefs.HasKey("bombs"))	{
                GameState.Instance.PlayerState.bombs	= PlayerPrefs.GetInt("bombs");
            }
            GameState.Instance.PlayerState.bombs	+=10;
            if (GameState.Instance.PlayerState.bombs > 99) {
                GameState.Instance.PlayerState.bombs = 99;
            }
            PlayerPrefs.SetInt("bombs", GameState.Instance.PlayerState.bombs);

            if(PlayerPrefs.HasKey("mushroom"))	{
                GameState.Instance.PlayerState.mushroom	= PlayerPrefs.GetInt("mushroom");
            }
            GameState.Instance.PlayerState.mushroom	+=10;
            if (GameState.Instance.PlayerState.mushroom > 99) {
                GameState.Instance.PlayerState.mushroom = 99;
            }
            PlayerPrefs.SetInt("mushroom", GameState.Instance.PlayerState.mushroom);

            string codestr = "gun_grd4";
            int nWeaponLv = 0;

            if(PlayerPrefs.HasKey(codestr))	{
                nWeaponLv	= PlayerPrefs.GetInt(codestr);
            }

            WeaponItemConfig weaponConfig	= GameState.Instance.WeaponState.GetWeaponConfig(3);
            if(weaponConfig != null) {
                codestr		= "gun_lck4";
                int islock = PlayerPrefs.GetInt (codestr);
                weaponConfig.unlock = islock == 1;

                if (islock == 0) {
                    nWeaponLv = 0;
                } else {
                    nWeaponLv++;
                    if (nWeaponLv >= 8) {
                        nWeaponLv = 8;
                    }
                }
                PlayerPrefs.SetInt (codestr, 1);
            }
            GameState.Instance.PlayerState.SetWeaponGrade(3,nWeaponLv);
            codestr			= "gun_grd4";
            PlayerPrefs.SetInt(codestr, nWeaponLv);
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Grants twelve each of battery, lives, bombs, addshield and baoji50, each clamped to 99,
        /// with no weapon change. For example, 90 lives become 99, not 102.
        /// </summary>
        public void GetXinYun()
        {
            Debug.LogWarning("onGetXinYun()");
            PlayerPrefs.SetInt ("AD", 1);

            if(PlayerPrefs.HasKey("battery"))	{
                GameState.Instance.PlayerState.battery	= PlayerPrefs.GetInt("battery");
            }
            GameState.Instance.PlayerState.battery	+=12;
            if (GameState.Instance.PlayerState.battery > 99) {
                GameState.Instance.PlayerState.battery = 99;
            }
            PlayerPrefs.SetInt("battery", GameState.Instance.PlayerState.battery);

            // Lives can go above liveslot here, up to 99. GetValue runs the refill countdown only
            // while lives are below liveslot, so such a total stops it.
            if(PlayerPrefs.HasKey("lives"))	{
                GameState.Instance.PlayerState.lives	= PlayerPrefs.GetInt("lives");
            }
            GameState.Instance.PlayerState.lives	+=12;
            if (GameState.Instance.PlayerState.lives > 99) {
                GameState.Instance.PlayerState.lives = 99;
            }
            PlayerPrefs.SetInt("lives", GameState.Instance.PlayerState.lives);

            if(PlayerPrefs.HasKey("bombs"))	{
                GameState.Instance.PlayerState.bombs	= PlayerPrefs.GetInt("bombs");
            }
            GameState.Instance.PlayerState.bombs	+=12;
            if (GameState.Instance.PlayerState.bombs > 99) {
                GameState.Instance.PlayerState.bombs = 99;
            }
            PlayerPrefs.SetInt("bombs", GameState.Instance.PlayerState.bombs);

            if(PlayerPrefs.HasKey("addshield"))	{
                GameState.Instance.PlayerState.addshield	= PlayerPrefs.GetInt("addshield");
            }
            GameState.Instance.PlayerState.addshield	+=12;
            if (GameState.Instance.PlayerState.addshield > 99) {
                GameState.Instance.PlayerState.addshield = 99;
            }
            PlayerPrefs.SetInt("addshield", GameState.Instance.PlayerState.addshield);
            if(PlayerPrefs.HasKey("baoji50"))	{
                GameState.Instance.PlayerState.baoji50	= PlayerPrefs.GetInt("baoji50");
            }
            GameState.Instance.PlayerState.baoji50	+=12;
            if (GameState.Instance.PlayerState.baoji50 > 99) {
                GameState.Instance.PlayerState.baoji50 = 99;
            }
            PlayerPrefs.SetInt("baoji50", GameState.Instance.PlayerState.baoji50);
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Handles the result of a purchase started by one of the onGet methods. Only the exact
        /// response "success" grants anything; any other response or an unknown event ID changes
        /// nothing. Each event ID maps to one reward method, so a new product needs both a branch
        /// here and a matching sender.
        /// </summary>
        public void onPurchaseResponse(string eventID, string response)
        {
            if (response == "success") {
                if (eventID == "IAP_COIN_4") {
                    GetCoins100000 ();
                } else if (eventID == "IAP_COIN_3") {
                    GetCoins55000 ();
                } else if (eventID == "IAP_COIN_2") {
                    GetCoins25000 ();
                } else if (eventID == "IAP_COIN_1") {
                    GetCoins10000 ();
                } else if (eventID == "IAP_PACK_1") {
                    GetHaoHua ();
                } else if (eventID == "IAP_PACK_2") {
                    GetChaoZhi ();
                } else if (eventID == "IAP_PACK_3") {
                    GetXinYun ();
                }
            } else {
            }
        }

        /// <summary>
        /// Only starts the IAP_PACK_1 purchase. The reward is granted in onPurchaseResponse, not
        /// here.
        /// </summary>
        public void onGetHaoHua()
        {
            MegaAPIBridge.sendAndroidEvent("IAP_PACK_1", onPurchaseResponse);
        }

        public void onGetChaoZhi()
        {
            MegaAPIBridge.sendAndroidEvent("IAP_PACK_2", onPurchaseResponse);
        }

        public void onGetXinYun()
        {
            MegaAPIBridge.sendAndroidEvent("IAP_PACK_3", onPurchaseResponse);
        }

        /// <summary>
        /// Coin bundle IDs run from IAP_COIN_1 for 10000 coins up to IAP_COIN_4 for 100000.
        /// </summary>
        public void onGetCoins100000()
        {
            MegaAPIBridge.sendAndroidEvent("IAP_COIN_4", onPurchaseResponse);
        }

        public void onGetCoins55000()
        {
            MegaAPIBridge.sendAndroidEvent("IAP_COIN_3", onPurchaseResponse);
        }

        public void onGetCoins25000()
        {
            MegaAPIBridge.sendAndroidEvent("IAP_COIN_2", onPurchaseResponse);
        }

        public void onGetCoins10000()
        {
            MegaAPIBridge.sendAndroidEvent("IAP_COIN_1", onPurchaseResponse);
        }

        /// <summary>
        /// Adds 100000 to the stored coin total and copies the result into PlayerState. Coins have
        /// no upper cap, unlike pack items, and a missing coins key starts from 0 rather than from
        /// the in-memory count.
        /// </summary>
        public void GetCoins100000()
        {
            Debug.LogWarning("Get Coins 100000");

            int nCoins = 0;
            if (PlayerPrefs.HasKey("coins")) {
                nCoins = PlayerPrefs.GetInt("coins");
            }
            nCoins += 100000;
            PlayerPrefs.SetInt("coins", nCoins);

            GameState.Instance.PlayerState.coins = nCoins;
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Same flow as GetCoins100000 with 55000; the base is always the PlayerPrefs value, never
        /// PlayerState.coins.
        /// </summary>
        public void GetCoins55000()
        {
            Debug.LogWarning("Get Coins 55000");

            int nCoins = 0;
            if (PlayerPrefs.HasKey("coins")) {
                nCoins = PlayerPrefs.GetInt("coins");
            }
            nCoins += 55000;
            PlayerPrefs.SetInt("coins", nCoins);

            GameState.Instance.PlayerState.coins = nCoins;
            GameState.Instance.UpdateStatus();
        }

        public void GetCoins25000()
        {
            Debug.LogWarning("Get Coins 25000");

            int nCoins = 0;
            if (PlayerPrefs.HasKey("coins")) {
                nCoins = PlayerPrefs.GetInt("coins");
            }
            nCoins += 25000;
            PlayerPrefs.SetInt("coins", nCoins);

            GameState.Instance.PlayerState.coins = nCoins;
            GameState.Instance.UpdateStatus();
        }

        public void GetCoins10000()
        {
            Debug.LogWarning("Get Coins 10000");

            int nCoins = 0;
            if (PlayerPrefs.HasKey("coins")) {
                nCoins = PlayerPrefs.GetInt("coins");
            }
            nCoins += 10000;
            PlayerPrefs.SetInt("coins", nCoins);

            GameState.Instance.PlayerState.coins = nCoins;
            GameState.Instance.UpdateStatus();
        }

       
        /// <summary>
        /// Stores the chosen level under levelID, the same key OnLevelContinueClick writes.
        /// </summary>
        void onLevelClick (int LevelId)
        {
            PlayerPrefs.SetInt ("levelID", LevelId);
        }

        public void OnLevelClick()
        {

        }

        /// <summary>
        /// Runs from LevelNode.onAddLifeClick and from OnLevelContinueClick when lives are 0. It
        /// shows the buy-life panel and resets that panel's fTime to 0.
        /// </summary>
        public void OnLifeButtonClick()
        {
            if (Panel_BuyLife != null) {
                Panel_BuyLife.SetActive (true);
                GameBuyLifePanel mGameBuyLifePanel = Panel_BuyLife.GetComponent<GameBuyLifePanel> ();
                if (mGameBuyLifePanel != null) {
                    mGameBuyLifePanel.gameObject.SetActive (true);
                    mGameBuyLifePanel.fTime = 0.0f;
                }
            }
        }

        /// <summary>
        /// Activates the panel at most once until Update clears bPopHaoHua.
        /// </summary>
        public void onPopHaoHua()
        { 
            if (Panel_HaoHua != null && !bPopHaoHua) {
                Panel_HaoHua.SetActive (true);
                bPopHaoHua = true;
            }
        }

        /// <summary>
        /// Besides showing the panel once, this resets nLevelState to 0. Update calls this while
        /// the state is 3, so on the next frame Update takes the branch that clears the pop flags.
        /// </summary>
        public void onPopChaoZhi()
        { 
            if (Panel_ChaoZhi != null && !bPopChaoZhi) {
                Panel_ChaoZhi.SetActive (true);
                bPopChaoZhi = true;

                GameState.Instance.nLevelState = 0;
            }
        }

        public void onPopXinYun()
        { 
            if (Panel_XinYun != null && !bPopXinYun) {
                Panel_XinYun.SetActive (true);
                bPopXinYun = true;
            }
        }

        /// <summary>
        /// Buys the pack centred in ShopGiftCamera: indices 0, 1 and 2 start IAP_PACK_1, IAP_PACK_2
        /// and IAP_PACK_3. Any other index, or no camera, does nothing.
        /// </summary>
        public void OnGetButtonClick()
        {
            if (ShopGiftCamera != null) {
                if (ShopGiftCamera.currentIndex == 0) {
                    onGetHaoHua();
                } else if (ShopGiftCamera.currentIndex == 1) {
                    onGetChaoZhi();
                } else if (ShopGiftCamera.currentIndex == 2) {
                    onGetXinYun();
                }
            }
        }

        /// <summary>
        /// Continues from PlayerState.levelcur. A negative stored life count is treated as 0. With
        /// 0 lives the buy-life panel opens, but the level is still stored and the level window
        /// still opens, so both end up showing.
        /// </summary>
        public void OnLevelContinueClick()
        {
            int nlives	= 0;
            if(PlayerPrefs.HasKey("lives"))	{
                nlives	= PlayerPrefs.GetInt("lives");
            }
            if (nlives < 0)
                nlives = 0;

            if (nlives == 0) {
                OnLifeButtonClick();
            }

            int level = GameState.Instance.PlayerState.levelcur;
            // levelID and levelID_Sel always receive the same level here.
            PlayerPrefs.SetInt("levelID", level);
            PlayerPrefs.SetInt("levelID_Sel", level);

            OnLevelNodeClick();
        }

        /// <summary>
        /// Shows the sub window and sets its GameSetWizardWnd to bFirst true and nState 0, so the
        /// wizard starts from its first state every time. A player who passes the new-player test
        /// also gets ShowBtn2 on the new-player panel.
        /// </summary>
        public void OnLevelNodeClick()
        {

            bool bNewPlayer = false;
            int newplayer1 = 0;
            if (PlayerPrefs.HasKey ("NewPlayer1")) {
                newplayer1 = PlayerPrefs.GetInt ("NewPlayer1");
            }

            if (newplayer1 < 0) {
                int newplayer2 = 0;
                if (PlayerPrefs.HasKey ("NewPlayer2")) {
                    newplayer2 = PlayerPrefs.GetInt ("NewPlayer2");
                }
           
                if (newplayer1 == (int)NewPlayerInGame.supply7 && newplayer2 >= (int)NewPlayerStatus2.awardget) {
                    bNewPlayer = true;
                }
            }

            if (NewPlayerPanel != null) {
                if (bNewPlayer) {
                    GameNewPlayerLevelPanel mGameNewPlayerLevelPanel = NewPlayerPanel.GetComponent<GameNewPlayerLevelPanel> ();
                    if (mGameNewPlayerLevelPanel != null) {
                        mGameNewPlayerLevelPanel.ShowBtn2 ();
                    }
                }
            }

            if (SubWnd != null) {
                SubWnd.SetActive(true);
                GameSetWizardWnd wizardWnd = SubWnd.GetComponent<GameSetWizardWnd> ();
                if (wizardWnd != null) {
                    wizardWnd.bFirst = true;
                    wizardWnd.nState = 0;
                }
            }
        }

        public void OnReturnButtonClick()
        {
            if (Panel_BuyLife != null) {
                Panel_BuyLife.SetActive (false);
            }
        }

        /// <summary>
        /// Reloads the scene named home through Application.LoadLevel.
        /// </summary>
        public void OnReturnMain()
        {
            Application.LoadLevel("home");
        }

        /// <summary>
        /// The panel is activated first and then deactivated again when bNewPlayer is false, so
        /// only a player who passes the new-player test sees it, with ShowBtn1.
        /// </summary>
        public void SetStatus(bool bNewPlayer)
        {
            if (NewPlayerPanel != null) {
                NewPlayerPanel.gameObject.SetActive(true);
                if (bNewPlayer) {
                    GameNewPlayerLevelPanel mGameNewPlayerLevelPanel = NewPlayerPanel.GetComponent<GameNewPlayerLevelPanel>();
                    if (mGameNewPlayerLevelPanel != null) {
                        mGameNewPlayerLevelPanel.ShowBtn1();
                    }
                } else {
                    NewPlayerPanel.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows the content page and highlight for nPage and hides those of the other three tabs.
        /// A tab is updated only when its object has a UIButton, and SelectPage runs once for each
        /// such tab with the same nPage.
        /// </summary>
        public void SetCurPage(int nPage)
        {
            for (int i = 0; i < 4; i++) {
                GameObject mGUIPage = TabPage[i];
                if (mGUIPage != null) {
                    UIButton button = mGUIPage.GetComponent<UIButton> ();
                    if (button != null) {
                        SelectPage (nPage);
                        if (TabContentPage [i] != null) {
                            TabContentPage [i].gameObject.SetActive (nPage == i);
                        }
                        if (HilightSpt [i] != null) {
                            // The selected tab's highlight gets alpha 255 and the rest get 0.
                            HilightSpt [i].alpha = (nPage == i) ? 255 : 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reloads display values from PlayerState and PlayerPrefs, runs the life refill clock and
        /// writes the coin and life labels. It is reached through InitUpdate on the first frame,
        /// once per second, and on GameState events.
        /// </summary>
        void GetValue()
        {
            nScore								= GameState.Instance.PlayerState.score;

            nCoin								= GameState.Instance.PlayerState.coins;
            // Lives always come from PlayerPrefs here and overwrite the in-memory count. A missing
            // key reads as 0.
            GameState.Instance.PlayerState.lives= PlayerPrefs.GetInt("lives");
            nLife								= GameState.Instance.PlayerState.lives;
            nLifeSlot							= GameState.Instance.PlayerState.liveslot;	

            if (TimeLabel != null) {
                TimeLabel.enabled = false;
                TimeLabel.gameObject.SetActive (false);
            }

            // The refill clock runs only while lives are below liveslot. Its start time is kept as
            // DateTime ticks in the TimeStart string.
            if (nLife < nLifeSlot) {
                if (TimeLabel != null) {
                    TimeLabel.enabled = true;
                    TimeLabel.gameObject.SetActive (true);
                }

                int nRefillMinutes = 10;
                long nStartTime = -1;
                bool bkey = PlayerPrefs.HasKey ("TimeStart");   
                if (bkey) {
                    string strTime = PlayerPrefs.GetString ("TimeStart");   
                    // An empty TimeStart string counts as no start time, which starts a new clock
                    // in the else branch below.
                    if (strTime.Length > 0) {
                        nStartTime = long.Parse (strTime);
                    } else {
                        bkey = false;
                    }
                }
                // One life is gained per ten full minutes since TimeStart. With 1300 seconds
                // elapsed, 1300 / 600 floors to 2, so 3 lives become 5, capped at liveslot. The
                // key is then deleted so the next refresh starts a new clock, and the method
                // returns before the weapon and label updates.
                if (bkey && nStartTime != -1) {
                    long nDateTime = System.DateTime.Now.Ticks;
                    long nGapTicks = nDateTime - nStartTime;
                    TimeSpan span = new TimeSpan (nGapTicks);

                    int nTotalSec = (int)span.TotalSeconds;
                    if (nTotalSec >= 60 * nRefillMinutes) {
                        int nGainLife = Mathf.FloorToInt ((float)nTotalSec / (60 * nRefillMinutes));
                        int nCurlive = nLife + nGainLife;
                        if (nCurlive >= nLifeSlot) {
                            nCurlive = nLifeSlot;
                            TimeLabel.text = string.Format ("00:00"); 
                        }

                        PlayerPrefs.SetInt ("lives", nCurlive);
                        GameState.Instance.PlayerState.lives = nCurlive;
                        PlayerPrefs.DeleteKey ("TimeStart");
                        return;
                    } else {
                        // Time left in the current ten-minute period. At 125 seconds, minute is 9
                        // - 2 = 7 and sec is 60 - 5 = 55, giving 07:55. At 60 seconds, minute is 8
                        // and sec is 60, and minute + sec / 60 carries this to 09:00.
                        int minute = (nRefillMinutes - 1) - Mathf.FloorToInt ((nTotalSec % (60 * nRefillMinutes)) / 60);
                        int sec = 60 - (nTotalSec % (60 * nRefillMinutes)) % 60;
                        // At exactly 0 elapsed seconds, minute is 9 and sec is 60, and this branch
                        // shows 00:00.
                        if (minute == (nRefillMinutes - 1) && sec == 60) {
                            TimeLabel.text = string.Format ("00:00"); 
                        } else {
                            TimeLabel.text = string.Format ("{0:D2}:{1:D2}", minute + sec / 60, sec % 60); 
                        }
                    }
                } else {
                    // With no usable start time, the clock starts now and the label shows the full
                    // 10:00.
                    long nDateTime = System.DateTime.Now.Ticks;
                    PlayerPrefs.SetString ("TimeStart", nDateTime.ToString ());
                    TimeLabel.text = string.Format ("{0:D2}:00", nRefillMinutes); 
                }
            } else {
                if (TimeLabel != null) {
                    TimeLabel.enabled = false;
                    TimeLabel.gameObject.SetActive (false);
                }
            }

            if (TimeLabel != null) {
                TimeLabel.enabled = false;
                TimeLabel.gameObject.SetActive (false);
            }


            // The current weapon comes from CurGun, default 0, and its grade comes from
            // PlayerState.GetWeaponGrade.
            nWeapon1	= 0;
            if(PlayerPrefs.HasKey("CurGun"))	{
                nWeapon1	= PlayerPrefs.GetInt("CurGun");
            }
            GameState.Instance.PlayerState.weapon1 = nWeapon1;

            nWeaponGrade	= GameState.Instance.PlayerState.GetWeaponGrade(nWeapon1);

            // Both coin labels show the same count with no decimals.
            CoinsLabel.text	= string.Format("{0:0}", nCoin);
            Coins2Label.text	= string.Format("{0:0}", nCoin);
            LifeLabel.text	= nLife.ToString();
        }

        /// <summary>
        /// Records the tab, shows the level navigation and pack buttons only on tab 0, and then
        /// reapplies the current shop page so the shop controls follow the new tab.
        /// </summary>
        public void SelectPage(int nPage)
        {
            nPageSelect = nPage;
            if (LeftButton != null)
            {
                LeftButton.gameObject.SetActive(nPageSelect == 0);
            }
            if (RightButton != null)
            {
                RightButton.gameObject.SetActive(nPageSelect == 0);
            }
            if (ContinueButton != null)
            {
                ContinueButton.gameObject.SetActive(nPageSelect == 0);
            }
            if (LiBao1Button != null)
            {
                LiBao1Button.gameObject.SetActive(nPageSelect == 0);
            }
            if (LiBao2Button != null)
            {
                LiBao2Button.gameObject.SetActive(nPageSelect == 0);
            }
            if (LiBao3Button != null)
            {
                LiBao3Button.gameObject.SetActive(nPageSelect == 0);
            }
            if (nPageShop == 0)
            {
                SelectShopPage0();
            }
            else
            {
                SelectShopPage1();
            }
        }

        /// <summary>
        /// Tab 0 resets nLevelState to 0, so Update stops popping the ChaoZhi panel.
        /// </summary>
        public void SelectPage0()
        {
            GameState.Instance.nLevelState = 0;
            SetCurPage(0);
        }

        public void SelectPage1()
        {
            SetCurPage(1);
        }

        public void SelectPage2()
        {
            SetCurPage(2);
        }

        /// <summary>
        /// Setting nLevelState to 3 makes the next Update call onPopChaoZhi, which shows that panel
        /// once and sets the state back to 0.
        /// </summary>
        public void SelectPage3()
        {
            GameState.Instance.nLevelState = 3;
            SetCurPage(3);
        }

        public void SelectShopPage0()
        {
            nPageShop = 0;
            SelectShopPage(0);
        }

        public void SelectShopPage1()
        {
            nPageShop = 1;
            SelectShopPage(1);
        }

        /// <summary>
        /// The two shop buttons and CoinButton show only on tab 3. The gift sprite uses its up
        /// variant only on shop page 0, and the gold coin sprite only on page 1. The gift panel and
        /// GetButton need page 0 and the gold coin panel needs page 1. The rank title depends only
        /// on tab 2.
        /// </summary>
        public void SelectShopPage(int _nPageShop)
        {
            if (GiftButton != null) {
                GiftButton.gameObject.SetActive(nPageSelect == 3);
                UISprite sprt = GiftButton.GetComponentInChildren<UISprite>();
                if (sprt != null) {
                    sprt.spriteName = (nPageSelect == 3 && _nPageShop == 0) ? "buttonlibao_up" : "buttonlibao_down";
                }
            }
            if (GoldCoinButton != null) {
                GoldCoinButton.gameObject.SetActive(nPageSelect == 3);
                UISprite sprt = GoldCoinButton.GetComponentInChildren<UISprite>();
                if (sprt != null)
                {
                    sprt.spriteName = (nPageSelect == 3 && _nPageShop == 1) ? "buttonjinbi_up" : "buttonjinbi_down";
                }
            }
                
            if (GiftPanel != null) {
                GiftPanel.gameObject.SetActive(nPageSelect == 3 && _nPageShop == 0);
            }
            if (GoldCoinPanel != null) {
                GoldCoinPanel.gameObject.SetActive(nPageSelect == 3 && _nPageShop == 1);
            }
            if (CoinButton != null) {
                CoinButton.gameObject.SetActive(nPageSelect == 3);
            }
            if (GetButton != null) {
                GetButton.gameObject.SetActive(nPageSelect == 3 && _nPageShop == 0);
            }
            if (RankTitle != null) {
                RankTitle.gameObject.SetActive(nPageSelect == 2);
            }
        }

        /// <summary>
        /// Stops the scale tweens of every tab whose GameState.nToggle entry is 1 and clears that
        /// entry, so StartAni will not restart them. nToggle needs at least as many entries as
        /// TabPage.
        /// </summary>
        public void DisnableAni()
        {
            for (int i = 0; i < TabPage.Length; i++) {
                GameObject mGUIPage = TabPage [i];
                if (mGUIPage != null) {
                    UIToggle toggle = mGUIPage.GetComponent<UIToggle> ();
                    if (toggle != null && GameState.Instance.nToggle[i] == 1) {
                        TweenScale[] comTweenScale = toggle.GetComponentsInChildren<TweenScale> ();
                        foreach (TweenScale child in comTweenScale) {
                            child.enabled = false;
                        }
                        GameState.Instance.nToggle[i] = 0;
                    }
                }
            }
        }
    
        /// <summary>
        /// Enables and plays the scale tweens of tabs flagged 1 in nToggle. The flags stay set, so
        /// DisnableAni can stop these tweens later.
        /// </summary>
        public void StartAni()
        {
            for (int i = 0; i < TabPage.Length; i++) {
                GameObject mGUIPage = TabPage [i];
                if (mGUIPage != null) {
                    UIToggle toggle = mGUIPage.GetComponent<UIToggle> ();
                    if (toggle != null && GameState.Instance.nToggle[i] == 1) {
                        TweenScale[] comTweenScale = toggle.GetComponentsInChildren<TweenScale> ();
                        foreach (TweenScale child in comTweenScale) {
                            child.enabled = true;
                            child.Play();
                        }
                    }
                }
            }
        }
    
        /// <summary>
        /// Single refresh entry point, shared by the GameState events, the first frame and the
        /// one-second timer.
        /// </summary>
        public void InitUpdate()
        {
            GetValue ();
        }

        // Update is called once per frame
        private void Update()
        {
            // On the first frame values are loaded and a tab is chosen from nLevelState: 3 opens
            // the shop tab, any other value opens tab 0.
            if (bFirst)
            {
                InitUpdate();
                if (GameState.Instance.nLevelState == 3)
                {
                    SelectPage3();
                }
                else
                {
                    SetCurPage(0);
                }
                bFirst = false;
            }

            // State 1 continues the current level once and then resets to 0. Any state other than
            // 1 or 3 clears the pop flags so the panels can pop again.
            if (GameState.Instance.nLevelState == 3)
            {
                onPopChaoZhi();
            }
            else if(GameState.Instance.nLevelState == 1) {
                OnLevelContinueClick();

                GameState.Instance.nLevelState = 0;
            }
            else {
                bPopChaoZhi	= false;
                bPopHaoHua	= false;
                bPopXinYun	= false;
            }

            fTimerLimit	+= Time.deltaTime;
            // When the timer resets, any time beyond one second is dropped, so refreshes happen
            // about once per second.
            if (fTimerLimit >= 1.0f) {
                fTimerLimit = 0.0f;

                InitUpdate();
            }

            CheckESC();
        }

        /// <summary>
        /// Escape loads the home scene unless the player state's newplayer value is 7, in which
        /// case the key is ignored.
        /// </summary>
        void CheckESC()
        {
            if (Input.GetKeyDown (KeyCode.Escape)) {
                int nNewPlayerState   = GameState.Instance.PlayerState.newplayer;
                if (nNewPlayerState != 7) {
                    OnReturnMain ();
                }
            }

        }
    }
}
