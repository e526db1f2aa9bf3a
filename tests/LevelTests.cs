// The Level scene: the level map, picking a level, tabs and shop pages, the life refill timer, the store,
// the weapon wizard, item upgrades, consumables, buying a life with coins and the menu tutorial's highlights.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Cytania.ProjectAircraft.Tests
{
    /// <summary>
    /// Coins start at 2000 unless a test overrides them, which is where figures such as 1900, 1800,
    /// 1700 and 1500 below come from.
    /// </summary>
    public class LevelTests : GameTest
    {
        // A returning player (tutorials done) enters the Level scene; extra saved values are set first.
        static HomeLevel Enter(params (string key, int value)[] prefs)
        {
            // These NewPlayer values mark both tutorials as done, so no tutorial highlight
            // appears.
            PlayerPrefs.SetInt("NewPlayer1", -7);
            PlayerPrefs.SetInt("NewPlayer2", -8);
            foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
            Load("Level");
            // One frame lets the scene finish starting before SentEvents is cleared, so events
            // sent at start-up, such as the SOUND_QUERY each scene sends, never reach the
            // assertions; tests compare whole event lists from here on.
            Frames(1);
            MegaAPIBridge.SentEvents.Clear();
            return Live<HomeLevel>();
        }

        // The wizard opened from the map's continue button and stepped on to its consumables page.
        static Item2Select[] ItemPage(HomeLevel home)
        {
            // The wizard is on nState 0 for weapons and 2 for consumables; a frame after each
            // click lets the next page build before Item2Array is read. Row 0 is lives, 1 the
            // random item, 4 bombs and 7 coins2x, as the consumable tests use them.
            GameSetWizardWnd wizard = home.SubWnd.GetComponent<GameSetWizardWnd>();
            home.OnLevelContinueClick();
            Frames(1);
            wizard.OnBtnContinueClick();
            Frames(1);
            return wizard.ContentItem2.GetComponent<GameItem2Wnd>().Item2Array;
        }

        // The map node of a 1-based level.
        static LevelNode Node(int level)
        {
            // Node parents are named Spawn0, Spawn1, ..., so level 1 sits under Spawn0; First
            // throws if no node matches.
            return EngineHost.AllObjects.Select(g => g.GetComponent<LevelNode>()).First(n => n != null && n.transform.parent.name == "Spawn" + (level - 1));
        }

        // The first component of that type, on an active object or not.
        static T Find<T>() where T : Component
        {
            // First throws InvalidOperationException when no such component exists.
            return EngineHost.AllObjects.Select(g => g.GetComponent<T>()).First(c => c != null);
        }

        [Fact]
        public void MapShowsStarsLocksAndThePageOfTheCurrentLevel()
        {
            // levelID_finish 16 makes level 16 the frontier and levelID 15 the current level; only
            // Star_1 and Star_2 are written, so level 3 has no key.
            Enter(("levelID_finish", 16), ("levelID", 15), ("Star_1", 3), ("Star_2", 2));
            // A node's marks as 0/1: mark sprites 0..7, then the current-level marker.
            Func<int, string> marks = level => string.Concat(Node(level).GetComponentsInChildren<UISprite>().Select(s => s.enabled ? '1' : '0'));
            Assert.Equal("011111110", marks(1));   // three stars
            Assert.Equal("011111100", marks(2));   // two stars
            Assert.Equal("011111000", marks(3));   // no key: one star
            Assert.Equal("001111001", marks(15));  // current level: its star and the marker
            Assert.Equal("000000001", marks(16));  // the frontier
            Assert.Equal("100000000", marks(17));  // locked
            LevelSelect map = Live<LevelSelect>();
            // Level 15 puts the map on page 2 (0-based); the map index, the camera and the page
            // dots all follow it, with dot 2 set to level_yuan_2 and dot 0 to level_yuan_1.
            Assert.Equal(2, map.nCurIndex);
            Assert.Equal(2, map.Level_Camera.GetComponent<UIDraggableCamera>().currentIndex);
            Assert.Equal("level_yuan_2", map.UIPageSprites[2].spriteName);
            Assert.Equal("level_yuan_1", map.UIPageSprites[0].spriteName);

            PlayerPrefs.SetInt("Star_15", 2);    // a current level already finished: its stars and the marker
            // Reloading rebuilds the node marks from the changed prefs.
            Load("Level");
            Assert.Equal("001111101", marks(15));
        }

        [Fact]
        public void MapAndGiftPagesClampAndFollowTheCamera()
        {
            HomeLevel home = Enter();
            LevelSelect map = Live<LevelSelect>();
            UIDraggableCamera camera = map.Level_Camera.GetComponent<UIDraggableCamera>();
            // Left on page 0 stays at 0, and Right from page 5 (index 4) stays at 4, the last
            // page.
            map.OnButtonLeft();
            Assert.Equal(0, map.nCurIndex);
            map.OnButtonPage5();
            map.OnButtonRight();
            Assert.Equal(4, map.nCurIndex);
            Assert.Equal(4, camera.currentIndex);
            // A drag of -3 from page 4 lands on page 1, and the map index and page dots follow the
            // camera.
            camera.gotoPosIndex(-3);             // a drag
            Assert.Equal(1, map.nCurIndex);
            Assert.Equal("level_yuan_2", map.UIPageSprites[1].spriteName);

            home.SelectPage3();
            Frames(1);
            GiftSelect gifts = Live<GiftSelect>();
            // Six Right presses stop at 4, the last gift page, with the shop camera kept in step.
            for (int i = 0; i < 6; i++) gifts.OnButtonRight();
            Assert.Equal(4, gifts.nCurIndex);
            Assert.Equal(4, home.ShopGiftCamera.currentIndex);
            gifts.OnButtonPage2();
            Assert.Equal(1, home.ShopGiftCamera.currentIndex);
            Assert.Equal("level_yuan_2", gifts.UIPageSprites[1].spriteName);
            Assert.Equal("level_yuan_1", gifts.UIPageSprites[4].spriteName);
            Assert.Equal(1, map.nCurIndex);      // the map keeps its page
        }

        [Fact]
        public void PickingALevelOpensTheWizardAndLockedLevelsIgnoreClicks()
        {
            // With levelID_finish 4, level 6 lies beyond the frontier and ignores the click; level
            // 3 opens the wizard at nState 0 and saves 3 in levelID_Sel.
            HomeLevel home = Enter(("levelID_finish", 4));
            Node(6).OnLevelNodeClick();
            Assert.False(home.SubWnd.activeSelf);
            Node(3).OnLevelNodeClick();
            Assert.True(home.SubWnd.activeSelf);
            Assert.Equal(3, PlayerPrefs.GetInt("levelID_Sel"));
            Assert.Equal(0, home.SubWnd.GetComponent<GameSetWizardWnd>().nState);
        }

        [Fact]
        public void WithNoLivesPickingALevelSendsToBuyALife()
        {
            HomeLevel home = Enter(("lives", 0));
            Node(1).OnLevelNodeClick();
            Assert.False(home.SubWnd.activeSelf);
            Assert.True(home.Panel_BuyLife.activeSelf);
            Assert.True(GameState.Instance.IsLevelFailed);
            // health is forced to 0 along with the failed flag.
            Assert.Equal(0, PlayerPrefs.GetInt("health"));
            Seconds(0.2f);                        // then the lucky pack is offered in its place
            Assert.True(home.Panel_XinYun.activeSelf);
            Assert.False(home.Panel_BuyLife.activeSelf);
            home.OnLevelContinueClick();          // the continue button too
            Assert.True(home.Panel_BuyLife.activeSelf);
        }

        [Fact]
        public void TabsSwitchPagesAndTheShopOpensFromHome()
        {
            // The same prefs as Enter, but entered through home's shop button, so Level opens on
            // tab 3 with the gift panel; three frames cover both scene changes.
            PlayerPrefs.SetInt("NewPlayer1", -7);
            PlayerPrefs.SetInt("NewPlayer2", -8);
            Load("home");
            Live<HomeStart>().onShop();
            Frames(3);
            HomeLevel home = Live<HomeLevel>();
            Assert.Equal("Level", EngineHost.CurrentScene);
            Assert.True(home.TabContentPage[3].activeSelf);
            Assert.True(home.GiftPanel.activeSelf);
            Assert.True(home.Panel_ChaoZhi.activeSelf);   // the value pack pops with the shop
            // SelectShopPage1 swaps the gift panel for the gold-coin panel within tab 3; moving to
            // tab 1 hides tab 3 with its gold panel and moves the highlight alpha from 3 to 1.
            home.SelectShopPage1();
            Assert.True(home.GoldCoinPanel.activeSelf);
            Assert.False(home.GiftPanel.activeSelf);
            home.SelectPage1();
            Assert.True(home.TabContentPage[1].activeSelf);
            Assert.False(home.TabContentPage[3].activeSelf);
            Assert.False(home.GoldCoinPanel.activeSelf);
            Assert.Equal(1f, home.HilightSpt[1].alpha);
            Assert.Equal(0f, home.HilightSpt[3].alpha);
            // SelectPage0 also resets nLevelState to 0.
            home.SelectPage0();
            Assert.Equal(0, GameState.Instance.nLevelState);
            Assert.True(home.TabContentPage[0].activeSelf);
            // Escape held on the Level scene goes back to home within two frames.
            Input.SetKey(KeyCode.Escape, true);   // back to the menu
            Frames(2);
            Assert.Equal("home", EngineHost.CurrentScene);
        }

        [Fact]
        public void RefillTimerStartsCountsDownAndStopsAtTheSlots()
        {
            // Four lives is below the slot count, so a refill interval starts on entry, showing
            // the full 10:00 and saving TimeStart.
            HomeLevel home = Enter(("lives", 4));
            Assert.Equal("10:00", home.TimeLabel.text);   // no interval running: one starts now
            Assert.True(PlayerPrefs.HasKey("TimeStart"));

            // TimeStart holds DateTime ticks as a string; starting it 130.2 s ago leaves about
            // 469.8 s of the 600, shown as 07:50, and no life is added yet.
            PlayerPrefs.SetString("TimeStart", DateTime.Now.AddSeconds(-130.2).Ticks.ToString());
            Seconds(1.1f);
            Assert.Equal("07:50", home.TimeLabel.text);
            Assert.Equal(4, PlayerPrefs.GetInt("lives"));

            // Once full at 5, the timer reads 00:00 and TimeStart is removed, so no interval runs
            // while lives are full.
            PlayerPrefs.SetString("TimeStart", DateTime.Now.AddMinutes(-21).Ticks.ToString());
            Seconds(1.1f);                        // two intervals, but only one slot is free
            Assert.Equal(5, PlayerPrefs.GetInt("lives"));
            Assert.Equal("00:00", home.TimeLabel.text);
            Assert.False(PlayerPrefs.HasKey("TimeStart"));
        }

        [Fact]
        public void StorePurchasesStayUnpaid()
        {
            // Answer is not set, so each purchase only sends its IAP event, in call order; coins
            // stay 2000, lives 0 and bombs at their default 1. The node click with no lives opens
            // the buy-life panel whose OnOneDollar is called.
            HomeLevel home = Enter(("lives", 0));
            home.onGetCoins10000();
            home.onGetCoins100000();
            home.SelectPage3();
            // Gift page 2 makes OnGetButtonClick buy IAP_PACK_3.
            home.ShopGiftCamera.currentIndex = 2;
            home.OnGetButtonClick();
            Node(1).OnLevelNodeClick();
            Live<GameBuyLifePanel>().OnOneDollar();
            Assert.Equal(new[] { "IAP_COIN_1", "IAP_COIN_4", "IAP_PACK_3", "IAP_LIFE_2" }, MegaAPIBridge.SentEvents);
            Assert.Equal(2000, PlayerPrefs.GetInt("coins"));
            Assert.Equal(0, PlayerPrefs.GetInt("lives"));
            Assert.Equal(1, PlayerPrefs.GetInt("bombs"));
        }

        [Fact]
        public void PaidStorePurchasesAreGranted()
        {
            HomeLevel home = Enter(("lives", 0), ("bombs", 95));
            MegaAPIBridge.Answer = "success";
            // A 25000 grant on the 2000 balance shows 27000 once a frame has refreshed the label.
            home.onGetCoins25000();
            Frames(1);
            Assert.Equal("27000", home.CoinsLabel.text);
            // Gift page 0 is the pack that unlocks the fourth gun; bombs 95 plus its grant stop at
            // the 99 cap.
            home.ShopGiftCamera.currentIndex = 0;
            home.OnGetButtonClick();              // deluxe pack: items and the fourth gun
            Assert.Equal(99, PlayerPrefs.GetInt("bombs"));
            Assert.Equal(11, PlayerPrefs.GetInt("mushroom"));
            Assert.Equal(1, PlayerPrefs.GetInt("gun_lck4"));
            Assert.Equal(0, PlayerPrefs.GetInt("gun_grd4"));
            home.OnGetButtonClick();              // owned already: the gun goes up a grade
            // GetWeaponGrade(3) is the fourth gun counting from 0, the same gun as gun_grd4.
            Assert.Equal(1, GameState.Instance.PlayerState.GetWeaponGrade(3));
            Node(1).OnLevelNodeClick();
            // The paid OnOneDollar gives 10 lives and closes the buy-life panel.
            Live<GameBuyLifePanel>().OnOneDollar();
            Assert.Equal(10, PlayerPrefs.GetInt("lives"));
            Assert.False(home.Panel_BuyLife.activeSelf);
        }

        [Fact]
        public void WeaponWizardUnlocksUpgradesAndStartsTheLevel()
        {
            HomeLevel home = Enter(("levelID_finish", 3));
            Node(2).OnLevelNodeClick();
            Frames(1);
            GameSetWizardWnd wizard = home.SubWnd.GetComponent<GameSetWizardWnd>();
            // Weapon3Click picks the third gun (CurGun 2 once unlocked): unlocking costs 500 (2000
            // to 1500) and grade 1 then costs 150 (1500 to 1350); the events end in _0 for the
            // unlock and _1 for the upgrade.
            wizard.Weapon3Click();
            Assert.Equal("500", wizard.CostLabel.text);
            wizard.OnBtnUpOrLckClick();           // unlock
            Assert.Equal(1500, PlayerPrefs.GetInt("coins"));
            Assert.Equal(1, PlayerPrefs.GetInt("gun_lck3"));
            Assert.Equal(2, PlayerPrefs.GetInt("CurGun"));
            Assert.Equal("150", wizard.CostLabel.text);
            wizard.OnBtnUpOrLckClick();           // upgrade
            Assert.Equal(1350, PlayerPrefs.GetInt("coins"));
            Assert.Equal(1, PlayerPrefs.GetInt("gun_grd3"));
            Assert.Equal(new[] { "CONS_UPWP_3_0", "CONS_UPWP_3_1" }, MegaAPIBridge.SentEvents);

            // The first continue goes to nState 2, the consumable page; the second starts the
            // level through Loading, which reaches GamePlay within a second on level 2 with
            // weapon1 2.
            wizard.OnBtnContinueClick();
            Assert.Equal(2, wizard.nState);
            Assert.True(wizard.ContentItem2.activeSelf);
            wizard.OnBtnContinueClick();
            Frames(1);
            Assert.Equal("Loading", EngineHost.CurrentScene);
            Seconds(1f);
            Assert.Equal("GamePlay", EngineHost.CurrentScene);
            Assert.Equal(2, GameState.Instance.Level.ID);
            Assert.Equal(2, GameState.Instance.PlayerState.weapon1);
        }

        [Fact]
        public void WizardRefusesShortCoinsSendsStoreGunsToTheStoreAndCapsTheGrade()
        {
            // gun_grd1 8 makes the default gun show MAX with sprite Button_Upgrade_3; 499 coins
            // are one short of the 500 unlock.
            HomeLevel home = Enter(("coins", 499), ("gun_grd1", 8));
            GameSetWizardWnd wizard = home.SubWnd.GetComponent<GameSetWizardWnd>();
            home.OnLevelContinueClick();
            Frames(1);
            Assert.Equal("MAX", wizard.CostLabel.text);
            Assert.Equal("Button_Upgrade_3", wizard.UpgradeBtn.GetComponentInChildren<UISprite>().spriteName);

            wizard.Weapon3Click();                // costs 500
            wizard.OnBtnUpOrLckClick();
            // Short of coins: the tip opens and nothing is spent or unlocked.
            Assert.True(home.Panel_Tip.activeSelf);
            Assert.Equal(499, PlayerPrefs.GetInt("coins"));
            Assert.Equal(0, PlayerPrefs.GetInt("gun_lck3"));

            wizard.Weapon2Click();                // sold in the store only
            Assert.False(wizard.CostLabel.gameObject.activeSelf);
            // Unpaid, both the button and continue send IAP_WEAP_3 for this gun; nothing unlocks
            // and the wizard stays on nState 0.
            wizard.OnBtnUpOrLckClick();
            wizard.OnBtnContinueClick();
            Assert.Equal(new[] { "IAP_WEAP_3", "IAP_WEAP_3" }, MegaAPIBridge.SentEvents);
            Assert.Equal(0, PlayerPrefs.GetInt("gun_lck2"));
            Assert.Equal(0, wizard.nState);

            // With "success" the store gun unlocks at grade 0 and becomes CurGun 1 without costing
            // coins.
            MegaAPIBridge.Answer = "success";
            wizard.OnBtnUpOrLckClick();
            Assert.Equal(1, PlayerPrefs.GetInt("gun_lck2"));
            Assert.Equal(0, PlayerPrefs.GetInt("gun_grd2"));
            Assert.Equal(1, PlayerPrefs.GetInt("CurGun"));
            Assert.Equal(499, PlayerPrefs.GetInt("coins"));
        }

        [Fact]
        public void WizardBackStepsOutAndContinueNeedsALife()
        {
            HomeLevel home = Enter();
            GameSetWizardWnd wizard = home.SubWnd.GetComponent<GameSetWizardWnd>();
            ItemPage(home);
            // Back steps from the consumable page to the weapon page (nState 0), and a second Back
            // closes the wizard and shows tab 0.
            wizard.OnBtnBackClick();
            Frames(1);
            Assert.Equal(0, wizard.nState);
            Assert.True(wizard.WeaponSelect[0].activeSelf);
            Assert.False(wizard.ContentItem2.activeSelf);
            wizard.OnBtnBackClick();
            Assert.False(home.SubWnd.activeSelf);
            Assert.True(home.TabContentPage[0].activeSelf);

            home.OnLevelContinueClick();
            Frames(1);
            // Lives are emptied while the wizard is open: continue then stays on nState 0 and
            // opens the buy-life panel.
            PlayerPrefs.SetInt("lives", 0);
            wizard.OnBtnContinueClick();
            Assert.Equal(0, wizard.nState);
            Assert.True(home.Panel_BuyLife.activeSelf);
        }

        [Fact]
        public void ItemUpgradeSpendsCoinsAndRaisesTheGrade()
        {
            HomeLevel home = Enter();
            home.SelectPage1();
            Frames(1);
            NWItem row = home.TabContentPage[1].GetComponentsInChildren<NWItem>()[0];
            // Grade 1 costs 100 (2000 to 1900) and the next costs 200; the grade table lights one
            // sprite per grade out of four.
            Assert.Equal("100", row.CostLabel.text);
            row.onUpGradeClick();
            Assert.Equal(1900, PlayerPrefs.GetInt("coins"));
            Assert.Equal(1, PlayerPrefs.GetInt("item_grd1"));
            // GetItemGrade(0) reads item_grd1, counting from 0.
            Assert.Equal(1, GameState.Instance.PlayerState.GetItemGrade(0));
            Assert.Equal("200", row.CostLabel.text);
            Assert.Equal(new[] { true, false, false, false }, row.GradeTable.GetComponentsInChildren<UISprite>().Select(s => s.enabled));
        }

        [Fact]
        public void ItemUpgradeNeedsTheCostAndStopsAtGradeFour()
        {
            // Row 0 at grade 1 costs 200, exactly the balance, leaving 0; row 1 then cannot pay
            // and opens its gift panel and little window instead; row 2 at grade 4 shows MAX with
            // upgrade disabled.
            HomeLevel home = Enter(("coins", 200), ("item_grd1", 1), ("item_grd2", 1), ("item_grd3", 4));
            home.SelectPage1();
            Frames(1);
            NWItem[] rows = home.TabContentPage[1].GetComponentsInChildren<NWItem>();
            rows[0].onUpGradeClick();             // exactly the cost
            Assert.Equal(0, PlayerPrefs.GetInt("coins"));
            Assert.Equal(2, PlayerPrefs.GetInt("item_grd1"));
            rows[1].onUpGradeClick();
            Assert.Equal(0, PlayerPrefs.GetInt("coins"));
            Assert.Equal(1, PlayerPrefs.GetInt("item_grd2"));
            Assert.True(rows[1].GetGiftPanel.activeSelf);
            Assert.True(rows[1].LittleWindow.activeSelf);
            Assert.Equal("MAX", rows[2].CostLabel.text);
            Assert.False(rows[2].UpgradeButton.enabled);
        }

        [Fact]
        public void ConsumablesAreBoughtWithCoins()
        {
            HomeLevel home = Enter();
            Item2Select bombs = ItemPage(home)[4];
            // Bombs cost 200 (2000 to 1800) and go from the default 1 to 2, with the count label
            // refreshed.
            bombs.OnBtnBuyOrActiveClick();
            Assert.Equal(1800, PlayerPrefs.GetInt("coins"));
            Assert.Equal(2, PlayerPrefs.GetInt("bombs"));
            Assert.Equal("2", bombs.BuyCountLabel.text);
            Assert.Equal(new[] { "CONS_ITEM_2" }, MegaAPIBridge.SentEvents);
            Assert.False(home.NewPlayerPanel.activeSelf);   // the menu tutorial is over: no highlight
        }

        [Fact]
        public void ConsumablesRespectCoinsSlotsAndTheRandomItem()
        {
            Item2Select[] rows = ItemPage(Enter(("lives", 10), ("coins", 350)));
            // With 350 coins, coins2x costs 300 (350 to 50) and bombs at 200 can no longer be paid
            // for; the label then shows the 200 price.
            rows[0].OnBtnBuyOrActiveClick();      // lives are at their limit of 10
            Assert.Equal(10, PlayerPrefs.GetInt("lives"));
            Assert.Contains("10", rows[0].ActiveBgUILabel.text);
            rows[7].OnBtnBuyOrActiveClick();      // a buff counts from -1
            Assert.Equal(0, PlayerPrefs.GetInt("coins2x"));
            Assert.Equal(50, PlayerPrefs.GetInt("coins"));
            rows[4].OnBtnBuyOrActiveClick();      // 50 coins: not enough
            Assert.Equal(1, PlayerPrefs.GetInt("bombs"));
            Assert.Contains("200", rows[4].ActiveBgUILabel.text);

            PlayerPrefs.SetInt("coins", 150);
            // These are the nine stocks the random item can add to; summing them checks that
            // exactly one grew by one, whichever it was.
            string[] keys = { "lives", "addshield", "addhealth", "bombs", "battery", "mushroom", "coins2x", "baoji50", "shanghai75" };
            int before = keys.Sum(k => PlayerPrefs.GetInt(k));
            rows[1].OnBtnBuyOrActiveClick();      // one random item
            Assert.Equal(before + 1, keys.Sum(k => PlayerPrefs.GetInt(k)));
            // The random item costs 100: 150 to 50.
            Assert.Equal(50, PlayerPrefs.GetInt("coins"));
            Assert.Equal("CONS_BUFF_1", MegaAPIBridge.SentEvents.Last());
            Assert.Equal(PlayerPrefs.GetInt("bombs").ToString(), rows[4].BuyCountLabel.text);  // every row refreshed
        }

        [Fact]
        public void ALifeBoughtWithCoinsLetsTheLevelStart()
        {
            HomeLevel home = Enter(("lives", 0), ("health", 0));
            // OnOneLife costs 300 (2000 to 1700), gives one life, restores health to 100, shows
            // the tip and clears the failed flag, so the next click on the node opens the wizard.
            Node(1).OnLevelNodeClick();
            Live<GameBuyLifePanel>().OnOneLife();
            Assert.Equal(1, PlayerPrefs.GetInt("lives"));
            Assert.Equal(1700, PlayerPrefs.GetInt("coins"));
            Assert.Equal(100, PlayerPrefs.GetInt("health"));
            Assert.True(home.Panel_Tip.activeSelf);
            Assert.False(home.Panel_BuyLife.activeSelf);
            Assert.False(GameState.Instance.IsLevelFailed);
            Node(1).OnLevelNodeClick();
            Assert.True(home.SubWnd.activeSelf);
        }

        [Fact]
        public void LifePurchaseRulesAndGrants()
        {
            HomeLevel home = Enter(("lives", 2), ("coins", 1000));
            GameMainRestorePanel restore = Find<GameMainRestorePanel>();
            restore.GetLifeCoin();                // 999 coins a life, while below the slots
            Assert.Equal(3, PlayerPrefs.GetInt("lives"));
            // 1000 - 999 leaves 1 coin.
            Assert.Equal(1, PlayerPrefs.GetInt("coins"));
            PlayerPrefs.SetInt("coins", 999);
            restore.GetLifeCoin();                // exactly the price
            Assert.Equal(4, PlayerPrefs.GetInt("lives"));
            Assert.Equal(0, PlayerPrefs.GetInt("coins"));
            // 998 is one short, so lives stay at 4.
            PlayerPrefs.SetInt("coins", 998);
            restore.GetLifeCoin();
            Assert.Equal(4, PlayerPrefs.GetInt("lives"));
            PlayerPrefs.SetInt("coins", 5000);
            PlayerPrefs.SetInt("lives", 5);
            restore.GetLifeCoin();                // no free slot
            Assert.Equal(5, PlayerPrefs.GetInt("lives"));
            // 299 is one short of the 300 price on the buy-life panel.
            PlayerPrefs.SetInt("coins", 299);
            PlayerPrefs.SetInt("lives", 0);
            Node(1).OnLevelNodeClick();
            Live<GameBuyLifePanel>().OnOneLife(); // 300 a life
            Assert.Equal(0, PlayerPrefs.GetInt("lives"));

            restore.GetLifeOneDollarSuc();        // the platform's grants: fill up to the slots
            Assert.Equal(5, PlayerPrefs.GetInt("lives"));
            home.SelectPage3();
            Frames(1);
            Live<NWShop>().RestoreLivesSuc();     // three more slots, up to the ceiling
            // 5 + 3 = 8 slots; the second grant would reach 11 but stops at 10, and lives fill up
            // to the slot count.
            Assert.Equal(8, PlayerPrefs.GetInt("lives_slot"));
            Live<NWShop>().RestoreLivesSuc();
            Assert.Equal(10, PlayerPrefs.GetInt("lives"));
            Assert.Equal(10, GameState.Instance.PlayerState.liveslot);
        }

        [Fact]
        public void GameOverRestorePanelSellsALifeForCoins()
        {
            PlayerPrefs.SetInt("NewPlayer1", -7);
            PlayerPrefs.SetInt("NewPlayer2", -8);
            PlayerPrefs.SetInt("lives", 4);
            // Loaded straight into GamePlay with 4 lives: GetLifeCoin2 costs 999 (2000 to 1001)
            // for the fifth life, and at 5 lives a second call spends nothing.
            Load("GamePlay");
            GameRestorePanel restore = Find<GameRestorePanel>();
            restore.GetLifeCoin2();
            Assert.Equal(5, PlayerPrefs.GetInt("lives"));
            Assert.Equal(1001, PlayerPrefs.GetInt("coins"));
            restore.GetLifeCoin2();               // no free slot
            Assert.Equal(1001, PlayerPrefs.GetInt("coins"));
            restore.CurtLevel();
            Frames(1);
            Assert.Equal("Loading", EngineHost.CurrentScene);
        }

        [Fact]
        public void MenuTutorialHighlightsEachStepInTurn()
        {
            PlayerPrefs.SetInt("NewPlayer1", -7);
            // NewPlayer2 0 with NewPlayer1 -7 is the menu tutorial; the guide shows exactly one
            // BtnShow at a time and enables the matching BtnDis.
            PlayerPrefs.SetInt("NewPlayer2", 0);
            Load("Level");
            Frames(1);
            HomeLevel home = Live<HomeLevel>();
            GameNewPlayerLevelPanel guide = home.NewPlayerPanel.GetComponent<GameNewPlayerLevelPanel>();
            Func<int> shown = () => Array.FindIndex(guide.BtnShow, b => b.gameObject.activeSelf);
            Assert.True(home.NewPlayerPanel.activeSelf);
            Assert.Equal(0, shown());
            Assert.Equal(1, guide.BtnShow.Count(b => b.gameObject.activeSelf));
            Assert.True(guide.BtnDis[0].enabled);
            Assert.False(guide.BtnDis[1].enabled);
            GameSetWizardWnd wizard = home.SubWnd.GetComponent<GameSetWizardWnd>();
            home.OnLevelContinueClick();
            Frames(1);
            Assert.Equal(1, shown());
            wizard.Weapon3Click();                // weapons stay fixed in the tutorial
            Assert.Equal(0, wizard.nWeaponSel);
            // The upgrade button moves the guide to step 2, continue to step 3, and buying bombs
            // (row 4) to step 4.
            wizard.OnBtnUpOrLckClick();
            Assert.Equal(2, shown());
            wizard.OnBtnContinueClick();
            Assert.Equal(3, shown());
            Frames(1);
            wizard.ContentItem2.GetComponent<GameItem2Wnd>().Item2Array[4].OnBtnBuyOrActiveClick();
            Assert.Equal(4, shown());
            Assert.True(guide.BtnDis[4].enabled);
            wizard.OnBtnContinueClick();          // the level starts and the tutorial ends
            Frames(1);
            // NewPlayer2 becomes -8, the value Enter writes for a finished tutorial.
            Assert.Equal(-8, PlayerPrefs.GetInt("NewPlayer2"));
            Assert.Equal("Loading", EngineHost.CurrentScene);
        }

        [Fact]
        public void NewPlayerGiftPanelClosesOnTheGrantAndShowsTheGiftTip()
        {
            HomeLevel home = Enter();
            GameNewPlayerPanel gift = Find<GameNewPlayerPanel>();
            // The panel starts hidden and is shown by hand; GetGiftSuc closes it, opens home's
            // Panel_Tip and gives the tip panel the same Panel_Parent reference.
            gift.gameObject.SetActive(true);
            Frames(1);
            Assert.True(gift.gameObject.activeSelf);
            gift.GetGiftSuc();                    // the platform's grant
            Assert.False(gift.gameObject.activeSelf);
            Assert.True(home.Panel_Tip.activeSelf);
            Assert.Same(gift.Panel_Parent, home.Panel_Tip.GetComponent<GameGetGiftTipPanel>().Panel_Parent);
        }
    }
}
