// The home scene (start-up routing, promo and daily-login popups, wipe, play, shop, settings, exit, music) and the
// Loading scene, driven through the example's scene builders.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Cytania.ProjectAircraft.Tests
{
    /// <summary>
    /// Each test writes the saved prefs it depends on before a scene loads, because the scenes read
    /// them at start-up; assertions then check the current scene, panel activity, prefs and the
    /// events recorded by MegaAPIBridge.
    /// </summary>
    public class HomeTests : GameTest
    {
        /// <summary>
        /// The defaults -1 and 0 make a returning player who stays on the menu with no tutorial
        /// (first row of the theory below). Prefs are written before Load so HomeStart sees them
        /// when the scene starts, and the live HomeStart is returned so tests can call its handlers
        /// directly.
        /// </summary>
        static HomeStart Home(int newPlayer1 = -1, int newPlayer2 = 0)
        {
            PlayerPrefs.SetInt("NewPlayer1", newPlayer1);
            PlayerPrefs.SetInt("NewPlayer2", newPlayer2);
            Load("home");
            return Live<HomeStart>();
        }

        /// <summary>
        /// Holds Escape for one frame and then releases it, so two calls count as two separate
        /// presses rather than one long hold.
        /// </summary>
        static void Esc()
        {
            Input.SetKey(KeyCode.Escape, true);
            Frames(1);
            Input.SetKey(KeyCode.Escape, false);
        }

        /// <summary>
        /// Searches every object the host knows, hidden ones included, but counts a match only when
        /// it is active in the hierarchy, so a child of a hidden parent reads as not shown. Used
        /// for objects the test holds no field for, such as Panel_Tip.
        /// </summary>
        static bool Shown(string name)
        {
            return EngineHost.AllObjects.Any(g => g.name == name && g.activeInHierarchy);
        }

        [Fact]
        public void FreshInstall_GoesStraightToTheTutorial()
        {
            // No NewPlayer prefs are written here (Home() is not used), so start-up takes the
            // first-run path and leaves home at once for GamePlay with nLevelState 0.
            Load("home");

            Assert.Equal("GamePlay", EngineHost.CurrentScene);
            Assert.True(GameState.Instance.IsNewPlayer);
            Assert.Equal(0, GameState.Instance.nLevelState);
        }

        // NewPlayer1 < 0 stays on the menu; only -7 with NewPlayer2 >= 0 is the menu tutorial.
        [Theory]
        [InlineData(-1, 0, false)]
        [InlineData(-7, 0, true)]
        [InlineData(-7, -1, false)]
        public void Menu_TutorialLocksShopAndGiftAndShowsTheHand(int newPlayer1, int newPlayer2, bool tutorial)
        {
            // Row -7/0 disables both buttons, shows hand and black and writes 8 into newplayer;
            // rows -1/0 and -7/-1 leave the buttons usable, the overlays hidden and newplayer at
            // 0.
            HomeStart home = Home(newPlayer1, newPlayer2);

            Assert.Equal("home", EngineHost.CurrentScene);
            Assert.Equal(!tutorial, home.ShopBtn.GetComponent<UIButton>().isEnabled);
            Assert.Equal(!tutorial, home.GiftBtn.GetComponent<UIButton>().isEnabled);
            Assert.Equal(tutorial, home.hand.activeSelf);
            Assert.Equal(tutorial, home.black.activeSelf);
            Assert.Equal(tutorial, GameState.Instance.IsNewPlayer);
            Assert.Equal(tutorial ? 8 : 0, GameState.Instance.PlayerState.newplayer);
        }

        [Fact]
        public void Promo_ShowsFirstAndTheDailyLoginAfterItCloses()
        {
            // The promo (Panel_HaoHua) is still hidden right after load and appears within 0.6 s,
            // with nDengLuState at 1 while it is up.
            HomeStart home = Home();
            Assert.False(home.Panel_HaoHua.activeSelf);
            Seconds(0.6f);
            Assert.True(home.Panel_HaoHua.activeSelf);
            Assert.Equal(1, GameState.Instance.nDengLuState);
            // A further second passes and the login panel is still hidden, so it waits for the
            // promo to close rather than for a timer.
            Seconds(1f);
            Assert.False(home.Panel_DengLu.activeSelf);

            // Closing the promo hands over: 0.6 s later Panel_HaoHua is gone, Panel_DengLu is up
            // and nDengLuState has moved from 1 to 4.
            home.onCloseHaoHua();
            Seconds(0.6f);
            Assert.False(home.Panel_HaoHua.activeSelf);
            Assert.True(home.Panel_DengLu.activeSelf);
            Assert.Equal(4, GameState.Instance.nDengLuState);
        }

        // The popup shows for a day slot 0..6 not yet taken, on another calendar day than the last claim.
        [Theory]
        [InlineData(3, 0, -1, true)]
        [InlineData(3, 0, 0, false)]
        [InlineData(3, 1, -1, false)]
        [InlineData(7, 0, -1, false)]
        public void DailyLogin_ShowsOnlyForAnOpenSlotOnANewDay(int dayLogin, int dayTaken, int lastClaimDays, bool shows)
        {
            // Rows: slot 3 open with the last claim yesterday shows; a claim today hides it; Day3
            // already 1 hides it; DayLogin 7 is past the last slot 6 and hides it.
            PlayerPrefs.SetInt("DayLogin", dayLogin);
            PlayerPrefs.SetInt("Day" + dayLogin, dayTaken);
            // CurDay holds the DateTime as text; AddDays(-1) puts the last claim on yesterday and
            // AddDays(0) on today.
            PlayerPrefs.SetString("CurDay", DateTime.Now.Date.AddDays(lastClaimDays).ToString());
            HomeStart home = Home();
            GameGetLoginPanel login = home.Panel_DengLu.GetComponent<GameGetLoginPanel>();
            // The seven day sprites get distinct x positions 0, 100, ..., 600, so the selector's
            // position shows which slot it moved to; DayLogin 3 must place it at x 300.
            for (int i = 0; i < 7; i++)
                login.SpParent.transform.GetChild(i).position = new Vector3(100f * i, 50f, 0f);

            Seconds(0.6f);
            home.onCloseHaoHua();
            Seconds(0.6f);

            // The rows that do not show end with nDengLuState 0, not the 1 that the promo test
            // sees while the promo is up.
            Assert.Equal(shows, home.Panel_DengLu.activeSelf);
            Assert.Equal(shows ? 4 : 0, GameState.Instance.nDengLuState);
            if (shows)
                Assert.Equal(new Vector3(300f, 50f, 0f), login.Sprite_Select.transform.position);
        }

        // Each of the seven days grants its own reward (capped at 99), sends its event and moves to the next slot.
        [Theory]
        [InlineData(0, "addhealth", 97, 99, "PROD_CHK_1")]
        [InlineData(1, "coins", 10, 210, "PROD_CHK_2")]
        [InlineData(2, "bombs", 10, 15, "PROD_CHK_3")]
        [InlineData(3, "addshield", 10, 15, "PROD_CHK_4")]
        [InlineData(4, "baoji50", 10, 15, "PROD_CHK_5")]
        [InlineData(5, "mushroom", 10, 15, "PROD_CHK_6")]
        [InlineData(6, "coins", 10, 2010, "PROD_CHK_7")]
        public void DailyLogin_EachDayGrantsItsReward(int day, string key, int before, int after, string ev)
        {
            // Worked rewards: day 0 adds health but clips 97 to 99, day 1 adds 200 coins (10 to
            // 210), days 2 to 5 add 5 of their item, and day 6 adds 2000 coins.
            PlayerPrefs.SetInt("DayLogin", day);
            PlayerPrefs.SetInt(key, before);
            HomeStart home = Home();
            Seconds(0.6f);
            home.onCloseHaoHua();
            Seconds(0.6f);

            // GetGiftSuc is called on the live panel once it is open, taking the successful claim
            // path.
            Live<GameGetLoginPanel>().GetGiftSuc();

            Assert.Equal(after, PlayerPrefs.GetInt(key));
            // The claimed slot is marked 1 and DayLogin moves on by one, so claiming day 6 leaves
            // DayLogin at 7, which the previous theory shows brings no further popup.
            Assert.Equal(1, PlayerPrefs.GetInt("Day" + day));
            Assert.Equal(day + 1, PlayerPrefs.GetInt("DayLogin"));
            Assert.Equal(ev, MegaAPIBridge.SentEvents.Last());
            Assert.False(home.Panel_DengLu.activeSelf);
            // Coin rewards must land in PlayerState as well as in prefs, so both stores agree
            // after the grant.
            if (key == "coins")
                Assert.Equal(after, GameState.Instance.PlayerState.coins);
        }

        // The promo pack: unpaid, nothing is granted; paid (the test's own answer), the pack and a tip that closes itself.
        [Fact]
        public void Promo_GrantsThePackOnlyWhenPaid()
        {
            HomeStart home = Home();
            Seconds(0.6f);
            GameGetGift1Panel promo = Live<GameGetGift1Panel>();
            // Baselines are read before any call so the paid grant can be checked as a delta of 10
            // each.
            int health = PlayerPrefs.GetInt("addhealth"), bombs = PlayerPrefs.GetInt("bombs");

            // MegaAPIBridge.Answer is not set yet, so the call only sends IAP_PACK_1: health and
            // gun_lck4 stay unchanged and the panel stays open.
            promo.GetGift();
            Assert.Equal("IAP_PACK_1", MegaAPIBridge.SentEvents.Last());
            Assert.Equal(health, PlayerPrefs.GetInt("addhealth"));
            Assert.Equal(0, PlayerPrefs.GetInt("gun_lck4"));
            Assert.True(home.Panel_HaoHua.activeSelf);

            // With the answer "success" the same call grants the pack: health and bombs go up by
            // 10 (bombs read from PlayerState), gun_lck4 becomes 1, the panel closes and Panel_Tip
            // appears.
            MegaAPIBridge.Answer = "success";
            promo.GetGift();
            Assert.Equal(health + 10, PlayerPrefs.GetInt("addhealth"));
            Assert.Equal(bombs + 10, GameState.Instance.PlayerState.bombs);
            Assert.Equal(1, PlayerPrefs.GetInt("gun_lck4"));
            Assert.False(home.Panel_HaoHua.activeSelf);
            Assert.True(Shown("Panel_Tip"));
            // The tip hides itself within 1.2 s with no input from the test.
            Seconds(1.2f);
            Assert.False(Shown("Panel_Tip"));
        }

        [Fact]
        public void WipeData_TakesFiveTapsThenStartsAsAFreshInstall()
        {
            // Values away from the defaults make the wipe visible: coins must drop from 9000 to
            // 2000 and the Star_3 key must vanish.
            PlayerPrefs.SetInt("coins", 9000);
            PlayerPrefs.SetInt("Star_3", 3);
            HomeStart home = Home();
            Assert.False(home.UILabelCount.enabled);

            // Four taps show the counter with "4" but wipe nothing, even after a frame has run;
            // the fifth tap hides the counter and starts the wipe.
            for (int i = 0; i < 4; i++) home.onDelClic();
            Assert.True(home.UILabelCount.enabled);
            Assert.Equal("4", home.UILabelCount.text);
            Frames(1);
            Assert.Equal(9000, PlayerPrefs.GetInt("coins"));

            home.onDelClic();
            Assert.False(home.UILabelCount.enabled);
            // Two frames allow the switch to GamePlay, where the first-run path runs again with
            // IsNewPlayer true.
            Frames(2);

            Assert.Equal("GamePlay", EngineHost.CurrentScene);
            Assert.False(PlayerPrefs.HasKey("Star_3"));
            // 2000 is the starting balance after a wipe, written to PlayerState and to prefs
            // alike.
            Assert.Equal(2000, GameState.Instance.PlayerState.coins);
            Assert.Equal(2000, PlayerPrefs.GetInt("coins"));
            Assert.True(GameState.Instance.IsNewPlayer);
        }

        // Play goes to the level map; no saved level starts level 1 in GamePlay; the menu tutorial forces level 1.
        [Theory]
        [InlineData(-1, 3, "Level", 3)]
        [InlineData(-1, -1, "GamePlay", 1)]
        [InlineData(-7, 5, "Level", 1)]
        public void Play_GoesToTheMapOrStraightIntoLevelOne(int newPlayer1, int levelID, string scene, int savedLevel)
        {
            // Rows: a saved level 3 goes to the Level map and keeps 3; no saved level (-1) writes
            // 1 and enters GamePlay at level 1; in the menu tutorial the saved 5 is overwritten
            // with 1, yet the map still opens.
            PlayerPrefs.SetInt("levelID", levelID);
            HomeStart home = Home(newPlayer1);

            home.onPlayClick();
            // One frame is enough for the scene switch.
            Frames(1);

            Assert.Equal(scene, EngineHost.CurrentScene);
            Assert.Equal(savedLevel, PlayerPrefs.GetInt("levelID"));
            Assert.Equal(newPlayer1 == -7, GameState.Instance.IsNewPlayer);
            if (scene == "GamePlay")
                Assert.Equal(1, GameState.Instance.Level.ID);
        }

        [Fact]
        public void Shop_OpensTheLevelSceneOnTheShopPage()
        {
            Home().onShop();
            // Two frames: one to leave home and one for Level to open on its shop page, with
            // Panel_ChaoZhi popping up alongside it.
            Frames(2);

            Assert.Equal("Level", EngineHost.CurrentScene);
            Assert.True(Shown("Page_Shop"));
            Assert.False(Shown("Page_Map"));
            Assert.True(Shown("Panel_ChaoZhi"));
        }

        // ESC closes the settings first; then it asks the platform, whose refusal keeps the game running.
        [Fact]
        public void Settings_EscClosesThemThenExitIsAskedAndDeclined()
        {
            HomeStart home = Home();
            // Opening settings activates Panel, little and back together; a second later the promo
            // still has not appeared, so open settings hold it back.
            home.onSetClic();
            Assert.True(home.Panel.activeSelf && home.little.activeSelf && home.back.activeSelf);
            Seconds(1f);
            Assert.False(home.Panel_HaoHua.activeSelf);

            // The first Escape only closes settings and clears bSetSound, sending no exit request;
            // one frame later the held-back promo comes up.
            Esc();
            Assert.False(home.Panel.activeSelf || home.little.activeSelf);
            Assert.False(GameState.Instance.bSetSound);
            Assert.DoesNotContain("EXIT_YES", MegaAPIBridge.SentEvents);
            Frames(1);
            Assert.True(home.Panel_HaoHua.activeSelf);

            // With nothing open, Escape sends EXIT_YES to the platform but does not quit and stays
            // on home; quitting waits for onExitResponse to return "success".
            Esc();
            Frames(1);
            Assert.Contains("EXIT_YES", MegaAPIBridge.SentEvents);
            Assert.False(EngineHost.QuitRequested);
            Assert.Equal("home", EngineHost.CurrentScene);

            home.onExitResponse("EXIT_YES", "success");
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void Settings_FacebookOpensThePageAndClosesThem()
        {
            HomeStart home = Home();
            home.onSetClic();
            // Exactly one URL is opened, and settings close with bSetSound cleared, the same as
            // with Escape.
            home.onFaceBookClick();

            Assert.Single(EngineHost.OpenedUrls);
            Assert.False(home.Panel.activeSelf);
            Assert.False(GameState.Instance.bSetSound);
        }

        [Fact]
        public void Music_EachSceneStartsItsTrack()
        {
            // Home and then Level each play their own track once, in that order, and each scene
            // sends one SOUND_QUERY, hence the count of 2.
            Home().onPlayClick();
            Frames(2);

            Assert.Equal(new[] { "bgm_home", "bgm_Level" }, AudioSource.Played);
            Assert.Equal(2, MegaAPIBridge.SentEvents.Count(e => e == "SOUND_QUERY"));
            Assert.True(Live<AudioManager>().GetComponent<AudioSource>().isPlaying);
        }

        // MusicOn 1 is off; only a successful platform answer changes the prefs, and the next track obeys them.
        [Fact]
        public void Music_PlatformToggleStopsAndStartsTheTrack()
        {
            // MusicOn 1 at start means home plays nothing and PlayerState.musicon mirrors the 1.
            PlayerPrefs.SetInt("MusicOn", 1);
            HomeStart home = Home();
            BGMTransition bgm = Live<BGMTransition>();
            Assert.Empty(AudioSource.Played);
            Assert.Equal(1, GameState.Instance.PlayerState.musicon);

            // A "failure" answer leaves the prefs untouched; a "success" answer to SOUND_ON writes
            // 0 to both MusicOn and SoundOn but starts no playback by itself.
            bgm.onSoundResponse("SOUND_ON", "failure");
            Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
            bgm.onSoundResponse("SOUND_ON", "success");
            Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
            Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
            Assert.Empty(AudioSource.Played);

            // Two PlayMusic calls record bgm_home only once, so a repeated call does not restart
            // the same track.
            bgm.PlayMusic();
            bgm.PlayMusic();
            Assert.Equal(new[] { "bgm_home" }, AudioSource.Played);

            // SOUND_OFF with success writes SoundOn 1; the Level scene then starts no track and
            // its AudioSource stays silent.
            bgm.onSoundResponse("SOUND_OFF", "success");
            Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
            home.onShop();
            Frames(2);
            Assert.Equal(new[] { "bgm_home" }, AudioSource.Played);
            Assert.False(Live<AudioManager>().GetComponent<AudioSource>().isPlaying);
        }

        // Loading shows its progress markers and goes on to GamePlay (restart) or home (return to menu).
        [Theory]
        [InlineData(false, "GamePlay")]
        [InlineData(true, "home")]
        public void Loading_ShowsProgressThenGoesOn(bool toHome, string scene)
        {
            PlayerPrefs.SetInt("NewPlayer1", -1);
            // nLevelState 3 is set first so each path shows whether it resets it: RestartGame ends
            // at 0 and ReturnToMainMenu keeps 3.
            GameState.Instance.nLevelState = 3;
            if (toHome) GameState.Instance.ReturnToMainMenu();
            else GameState.Instance.RestartGame();
            Frames(1);
            Assert.Equal("Loading", EngineHost.CurrentScene);
            GameLoadingPanel loading = Live<GameLoadingPanel>();
            // The markers are captured while Loading is still current, before the next frame
            // leaves the scene.
            UISprite[] steps = loading.ProgressObj.GetComponentsInChildren<UISprite>();

            Frames(1);

            Assert.Equal(scene, EngineHost.CurrentScene);
            // All nine markers are lit and spStart is at full alpha by the time the next scene is
            // reached.
            Assert.Equal(9, steps.Count(s => s.alpha == 1f));
            Assert.Equal(1f, loading.spStart.alpha);
            Assert.Equal(toHome ? 3 : 0, GameState.Instance.nLevelState);
        }

        // Without a progress object, loading still goes on, and so does the progress panel.
        [Fact]
        public void Loading_GoesOnWithoutProgressMarkers()
        {
            PlayerPrefs.SetInt("NewPlayer1", -1);
            // ProgressObj is cleared on both panels before any frame runs, so each panel updates
            // for the first time with no markers, and loading must still reach GamePlay.
            EngineHost.LoadScene("Loading");
            Live<GameLoadingPanel>().ProgressObj = null;
            GameShopPanel panel = Live<GameShopPanel>();
            panel.ProgressObj = null;
            Frames(2);
            Assert.Equal("GamePlay", EngineHost.CurrentScene);

            // Second pass: with GameLoadingPanel disabled the scene cannot move on, which leaves
            // GameShopPanel to run alone; after 1.1 s Live finds no active one.
            EngineHost.LoadScene("Loading");
            Live<GameLoadingPanel>().enabled = false;
            Live<GameShopPanel>().ProgressObj = null;
            Seconds(1.1f);
            Assert.Null(Live<GameShopPanel>());            // hidden after its second
        }

        [Fact]
        public void Loading_EscGoesBackHomeInsteadOfIntoPlay()
        {
            PlayerPrefs.SetInt("NewPlayer1", -1);
            GameState.Instance.RestartGame();
            Frames(1);
            // Escape is held without release throughout Loading; two frames later the game is back
            // home with bHome set, instead of in GamePlay.
            Input.SetKey(KeyCode.Escape, true);
            Frames(2);

            Assert.Equal("home", EngineHost.CurrentScene);
            Assert.True(GameState.Instance.bHome);
        }

        // The progress panel lights its markers over one second, then hides (the loading panel held back).
        [Fact]
        public void ShopPanel_LightsMarkersOverOneSecondThenHides()
        {
            EngineHost.LoadScene("Loading");
            // GameLoadingPanel is disabled so the scene stays on Loading and only GameShopPanel's
            // timing is observed.
            Live<GameLoadingPanel>().enabled = false;
            GameShopPanel panel = Live<GameShopPanel>();
            UISprite[] steps = panel.ProgressObj.GetComponentsInChildren<UISprite>();

            // After one frame spStart is full while every marker is still dark.
            Frames(1);
            Assert.Equal(1f, panel.spStart.alpha);
            Assert.All(steps, s => Assert.Equal(0f, s.alpha));
            // At 0.35 s four markers are lit, spEnd is still 0 and the panel is active.
            Seconds(0.35f);
            Assert.Equal(4, steps.Count(s => s.alpha == 1f));
            Assert.Equal(0f, panel.spEnd.alpha);
            Assert.True(panel.gameObject.activeSelf);

            // By 1.05 s in total, spEnd is full and the panel has deactivated its own object.
            Seconds(0.7f);
            Assert.Equal(1f, panel.spEnd.alpha);
            Assert.False(panel.gameObject.activeSelf);

            panel.ClosePanel();                 // closed and shown again: the markers light over a second once more
            panel.gameObject.SetActive(true);
            Seconds(0.35f);
            Assert.Equal(4, steps.Count(s => s.alpha == 1f));
            Assert.True(panel.gameObject.activeSelf);
        }
    }
}
