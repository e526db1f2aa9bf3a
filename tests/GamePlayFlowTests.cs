// The GamePlay flows: pause and the sound toggles, the win flow to the result and the bonus cards, death and revive,
// the ghost replay, the in-game tutorial, the lightning effect, restart and the way back to the menu; then the rules of
// the win and revive state machines they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Cytania.ProjectAircraft.Tests
{
    public class GamePlayFlowTests : GameTest
    {
        /// <summary>
        /// The live craft playing that part (the hero or the ghost), or null.
        /// </summary>
        static PlayerAircraft Craft(PlayerIndex id)
        {
            // Only craft that are active and alive count, so a disabled or dead craft reads as
            // null. The tests use this to check that a craft is gone.
            return EngineHost.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<PlayerAircraft>())
                .FirstOrDefault(a => a != null && a.nID == id && a.IsAlive);
        }

        // A lethal hit on the hero, then the second the hero's death takes before the revive panel opens.
        static void Die()
        {
            // If the hero is not alive, Craft returns null and this call throws.
            Craft(PlayerIndex.Hero).ReceiveDamage(1000);
            Seconds(1.2f);
        }

        [Fact]
        public void PauseFreezesThePlayAndItsTogglesSaveMusicAndSound()
        {
            Play(1);
            GameUI ui = Live<GameUI>();
            Seconds(2f);
            // The music is the AudioSource on AudioManager.Instance.
            AudioSource music = AudioManager.Instance.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal("bgm_GamePlay", music.clip.name);

            // The pause panel shows one frame after Pause.
            ui.Pause();
            Frames(1);
            Assert.True(ui.goGamePausePanel.activeSelf);
            float elapsed = GameState.Instance.ElaspedTime;
            Seconds(3f);
            // Three seconds pass while paused and ElaspedTime does not move.
            Assert.Equal(elapsed, GameState.Instance.ElaspedTime);

            GamePausePanel pause = Live<GamePausePanel>();
            pause.onMusicClick();
            pause.onSoundClick();
            Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
            Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
            Assert.Equal(1, GameState.Instance.PlayerState.soundon);
            // In these prefs, 1 goes with the music stopped and 0 with it playing. The sound
            // toggle is mirrored in PlayerState.soundon.
            Assert.False(music.isPlaying);
            pause.onMusicClick();
            Assert.Equal(0, PlayerPrefs.GetInt("MusicOn"));
            Assert.True(music.isPlaying);

            ui.Resume();
            // Two frames pass before the panel is hidden and time runs again.
            Frames(2);
            Assert.False(ui.goGamePausePanel.activeSelf);
            Assert.True(GameState.Instance.ElaspedTime > elapsed);

            // Escape on the pause panel resumes too.
            ui.Pause();
            Frames(2);
            Input.SetKey(KeyCode.Escape, true);
            Frames(1);
            // The key is held for one frame and then released, which makes a single press.
            Input.SetKey(KeyCode.Escape, false);
            Frames(1);
            Assert.False(GameState.Instance.IsPaused);
            Assert.False(ui.goGamePausePanel.activeSelf);
        }

        [Fact]
        public void WinShowsTheResultAndTheBonusCardsAndSavesTheProgress()
        {
            // Starting from 100 coins shows that the level's coins are added to the stored count
            // rather than replacing it.
            PlayerPrefs.SetInt("coins", 100);
            Play(1);
            GameUI ui = Live<GameUI>();
            // The player holds the hero in place, firing, until the countdown ends.
            Input.mousePosition = new Vector3(200f, 360f, 0f);
            Input.SetMouseButton(0, true);
            // Twenty-six seconds of held fire run past level 1's countdown.
            Seconds(26f);
            Input.SetMouseButton(0, false);
            GameState gs = GameState.Instance;
            Assert.True(gs.IsLevelWin);
            Assert.True(gs.Score > 0 && gs.Level.nEnemyDead > 0);
            Assert.Equal(3, PlayerPrefs.GetInt("Star_1"));
            // levelID_finish holds the number after the won level, and Star_1 holds 3 because the
            // hero never died.
            Assert.Equal(2, PlayerPrefs.GetInt("levelID_finish"));
            Assert.Equal(100 + gs.Coins, PlayerPrefs.GetInt("coins"));
            Assert.Equal(gs.Score, PlayerPrefs.GetInt("score"));
            Assert.True(ui.LevelEndWinPanel.activeSelf);
            // Panel_ChaoZhi opens only after the win animation's end hook is called below.
            Assert.False(ui.Panel_ChaoZhi.activeSelf);

            // The end animation's last frame, then the offer (declined), then the result.
            ui.OnHideLevelWinEnd();
            Frames(1);
            Assert.True(ui.Panel_ChaoZhi.activeSelf);
            // The gift panel is closed without taking the offer.
            Live<GameGetGift2Panel>().OnClose();
            Frames(1);
            Assert.True(ui.goGameResultPanel.activeSelf);
            Seconds(1.2f);
            GameResultPanel result = Live<GameResultPanel>();
            Assert.Equal(gs.Score.ToString(), result.ScoreLabel.text);
            Assert.Equal(gs.Coins.ToString(), result.CoinsLabel.text);
            Assert.Equal(gs.Level.nEnemyDead.ToString(), result.EnemiesLabel.text);
            // SoundOn is unset here, so the panels' sounds play. The last-level test sets it to 1
            // and they stay silent.
            Assert.Contains("FlyIntoSFX", AudioSource.Played);

            // The result's animation ends: the bonus cards are shuffled, then one is picked and taken.
            result.OnAniFinish();
            Frames(1);
            Assert.True(ui.Panel_Bonus.activeSelf);
            Assert.False(ui.goGameResultPanel.activeSelf);
            GameGetBonusPanel bonus = Live<GameGetBonusPanel>();
            // The close button appears only after 3.5 seconds of card shuffling.
            Seconds(3.5f);
            Assert.True(bonus.BtnClose.gameObject.activeSelf);
            Assert.Contains("CardRevealSFX", AudioSource.Played);
            int coins = PlayerPrefs.GetInt("coins");
            bonus.OnGiftClicked_3();
            // The card picked is the third child (index 2), and its first child is hidden once
            // picked.
            Assert.False(bonus.Gift_Parent.transform.GetChild(2).GetChild(0).gameObject.activeSelf);
            bonus.OnClose();
            // The card's 888 coins are stored on close, and the card's event is sent.
            Assert.Equal(coins + 888, PlayerPrefs.GetInt("coins"));
            Assert.Contains("PROD_AWD_3", MegaAPIBridge.SentEvents);
            Assert.True(ui.goGameResultPanel.activeSelf);

            // Next: the level is left for the next one, through Loading to the menu.
            result.NextLevel();
            Assert.Contains("LVL_PASS_1", MegaAPIBridge.SentEvents);
            Assert.Equal(2, gs.PlayerState.levelcur);
            Assert.Equal(2, PlayerPrefs.GetInt("levelID"));
            Assert.Equal(2, gs.Level.ID);
            Frames(1);
            // The scene goes from Loading to home after three more frames.
            Assert.Equal("Loading", EngineHost.CurrentScene);
            Frames(3);
            Assert.Equal("home", EngineHost.CurrentScene);
        }

        [Fact]
        public void WinOnTheLastLevelAfterAReviveSavesTwoStarsDoubledCoinsAndStaysThere()
        {
            PlayerPrefs.SetInt("coins", 100);
            // coins2x doubles the 30 coins earned, so the result shows 60 and the stored coins
            // become 100 + 60 = 160.
            PlayerPrefs.SetInt("coins2x", 2);
            PlayerPrefs.SetInt("SoundOn", 1);
            Play(35);
            GameUI ui = Live<GameUI>();
            GameState gs = GameState.Instance;
            Die();
            // One revive sets nDeathNum to 1, and the stars saved below drop to 2.
            Live<GameRevivePanel>().CurtLevel();
            Frames(2);
            gs.Coins = 30;
            // Time is moved close to the level's end, so half a second of play ends the level
            // without playing it all.
            gs.ElaspedTime = gs.Level.LevelTime + 4.9f;
            Seconds(0.5f);
            Assert.True(gs.IsLevelWin);
            Assert.Equal(2, PlayerPrefs.GetInt("Star_35"));
            // 36 is stored even though 35 is the last level.
            Assert.Equal(36, PlayerPrefs.GetInt("levelID_finish"));
            Assert.Equal(160, PlayerPrefs.GetInt("coins"));

            ui.OnHideLevelWinEnd();
            Frames(1);
            Live<GameGetGift2Panel>().OnClose();
            Seconds(1.2f);
            GameResultPanel result = Live<GameResultPanel>();
            Assert.Equal("60", result.CoinsLabel.text);
            result.OnAniFinish();
            Seconds(3.5f);
            // Sound is off: the panels stay silent.
            Assert.DoesNotContain("FlyIntoSFX", AudioSource.Played);
            Assert.DoesNotContain("CardRevealSFX", AudioSource.Played);

            // Buying all the cards stays unpaid.
            GameGetBonusPanel bonus = Live<GameGetBonusPanel>();
            bonus.GetGift();
            Assert.Contains("IAP_AWD_A", MegaAPIBridge.SentEvents);
            Assert.Equal(160, PlayerPrefs.GetInt("coins"));
            // GetGift sends its event but adds no coins, and the panel stays open.
            Assert.True(bonus.gameObject.activeSelf);

            // There is no level after the last: the player stays on it.
            bonus.OnClose();
            result.Return();
            Assert.Contains("LVL_PASS_35", MegaAPIBridge.SentEvents);
            // levelcur and the level ID stay at 35 after Return.
            Assert.Equal(35, gs.PlayerState.levelcur);
            Assert.Equal(35, gs.Level.ID);
        }

        [Fact]
        public void DeathOpensTheReviveAndALifeContinuesTheLevel()
        {
            Play(3);
            GameUI ui = Live<GameUI>();
            Seconds(2f);
            Die();
            GameState gs = GameState.Instance;
            // IsRevive is set straight after the death, and the panel shows one frame later.
            Assert.True(gs.IsRevive);
            Frames(1);
            Assert.True(ui.goGameRevivePanel.activeSelf);
            float elapsed = gs.ElaspedTime;
            Seconds(1f);
            // Time stays frozen while the revive panel is open.
            Assert.Equal(elapsed, gs.ElaspedTime);
            // A score and kill count are set here so the test can see they carry on through the
            // revive.
            gs.Score = 300;
            gs.Level.nEnemyDead = 2;

            Live<GameRevivePanel>().CurtLevel();
            Assert.Contains("LVL_FAIL_3", MegaAPIBridge.SentEvents);
            // the score and the kills carry on, with what the revive's bomb adds (100 a kill)
            Assert.Equal(500, gs.Score);
            Assert.Equal(4, gs.Level.nEnemyDead);
            // Lives start at 5, as the continue test shows, so one revive leaves 4.
            Assert.Equal(4, PlayerPrefs.GetInt("lives"));
            Assert.Equal(1, gs.nDeathNum);
            Assert.False(gs.IsRevive);
            // After a death, bStar3 is false.
            Assert.False(gs.PlayerState.bStar3);
            Frames(2);
            Assert.False(ui.goGameRevivePanel.activeSelf);
            Assert.Equal("4", ui.LifeLabel.text);
            PlayerAircraft hero = Craft(PlayerIndex.Hero);
            Assert.NotNull(hero);
            // The new hero appears at (200, 360).
            Assert.Equal(new Vector3(200f, 360f, 0f), hero.transform.position);
            Assert.Equal(100, gs.PlayerState.health);
            Assert.Equal(3, gs.Level.ID);
            Seconds(1f);
            // Time was wound back at the revive: one second later it lies above 0.5 but below the
            // time of death.
            Assert.True(gs.ElaspedTime > 0.5f && gs.ElaspedTime < elapsed);

            // The touch now flies the new hero.
            Input.mousePosition = new Vector3(500f, 200f, 0f);
            Input.SetMouseButton(0, true);
            Seconds(1f);
            // The new hero moves to the touch point.
            Assert.Equal(new Vector3(500f, 200f, 0f), hero.transform.position);
        }

        [Fact]
        public void BuyingTheContinueStaysUnpaid()
        {
            Play(1);
            GameUI ui = Live<GameUI>();
            Die();
            Frames(1);
            Live<GameRevivePanel>().UseBombByAd();
            Frames(2);
            // UseBombByAd sends only IAP_REZ_F. The revive stays open, lives stay 5, no AD pref is
            // written, and no magnet is given.
            Assert.Equal(new[] { "IAP_REZ_F" }, MegaAPIBridge.SentEvents.Where(e => e.StartsWith("IAP")).ToArray());
            Assert.True(GameState.Instance.IsRevive);
            Assert.True(ui.goGameRevivePanel.activeSelf);
            Assert.Equal(5, PlayerPrefs.GetInt("lives"));
            Assert.False(PlayerPrefs.HasKey("AD"));
            Assert.False(GameState.Instance.bMagnet);
        }

        [Fact]
        public void OnTheLastLifeTheLevelFailsToTheResult()
        {
            PlayerPrefs.SetInt("lives", 1);
            Play(2);
            GameUI ui = Live<GameUI>();
            Die();
            Frames(1);
            Live<GameRevivePanel>().CurtLevel();
            // The last life is spent, so the level fails instead of continuing.
            Assert.Equal(0, PlayerPrefs.GetInt("lives"));
            Assert.True(GameState.Instance.IsLevelFailed);
            Frames(2);
            Assert.False(ui.goGameRevivePanel.activeSelf);
            Assert.True(ui.goGameResult2Panel.activeSelf);
            // No live hero remains once the fail result shows.
            Assert.Null(Craft(PlayerIndex.Hero));
            Seconds(1.2f);
            GameResult2Panel result = Live<GameResult2Panel>();
            Assert.Equal(GameState.Instance.Score.ToString(), result.ScoreLabel.text);

            result.Return();
            Assert.Contains("LVL_FAIL_2", MegaAPIBridge.SentEvents);
            Assert.DoesNotContain("LVL_PASS_2", MegaAPIBridge.SentEvents);
            Assert.Equal(2, GameState.Instance.PlayerState.levelcur);
            // A failed level keeps levelcur at 2 and writes no Star_2.
            Assert.False(PlayerPrefs.HasKey("Star_2"));
            Frames(4);
            Assert.Equal("home", EngineHost.CurrentScene);
        }

        [Fact]
        public void ClosingTheReviveSpendsALifeAndEndsTheGame()
        {
            PlayerPrefs.SetInt("lives", 3);
            Play(1);
            GameUI ui = Live<GameUI>();
            Die();
            Frames(1);
            // Closing the revive spends a life (3 to 2), ends the game, and opens the same fail
            // result.
            Live<GameRevivePanel>().OnClose();
            Assert.Equal(2, PlayerPrefs.GetInt("lives"));
            Assert.True(GameState.Instance.IsGameOver);
            Frames(2);
            Assert.False(ui.goGameRevivePanel.activeSelf);
            Assert.True(ui.goGameResult2Panel.activeSelf);
        }

        [Fact]
        public void AfterAReviveTheGhostReplaysTheLastPathThenDisappears()
        {
            Play(1);
            Input.mousePosition = new Vector3(400f, 500f, 0f);
            Input.SetMouseButton(0, true);
            Seconds(1f);
            // The hero flies to (400, 500) for one second, then the touch is released. This is the
            // path the ghost replays.
            Input.SetMouseButton(0, false);
            Seconds(1f);
            Die();
            Frames(1);
            Live<GameRevivePanel>().CurtLevel();
            Frames(2);
            PlayerAircraft ghost = Craft(PlayerIndex.Ghost);
            Assert.NotNull(ghost);
            Assert.Equal(new Vector3(200f, 360f, 0f), ghost.transform.position);
            // The ghost starts at the respawn point, and ReceiveDamage returns false for it.
            Assert.False(ghost.ReceiveDamage(1000));

            // It flies the hero's path up the screen, then stays where the hero stopped.
            Seconds(1.5f);
            Assert.Equal(new Vector3(400f, 500f, 0f), ghost.transform.position);
            // With no touch held, the hero stays at the respawn point.
            Assert.Equal(new Vector3(200f, 360f, 0f), Craft(PlayerIndex.Hero).transform.position);
            Seconds(2.5f);
            // About 4 seconds after the revive, the ghost is no longer a live craft.
            Assert.Null(Craft(PlayerIndex.Ghost));
            Frames(10);
            // Ten frames later, no object carries a ghost craft at all, active or not.
            Assert.DoesNotContain(EngineHost.AllObjects, g => g.GetComponent<PlayerAircraft>() is PlayerAircraft a && a.nID == PlayerIndex.Ghost);
            Assert.NotNull(Craft(PlayerIndex.Hero));
        }

        [Fact]
        public void AFreshInstallPlaysTheTutorialToItsEndAndGoesBackToTheMenu()
        {
            void Click()
            {
                // Each click is one frame pressed and one frame released.
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Frames(1);
            }
            Load("home");
            Frames(1);
            // On a fresh install, loading home leads to GamePlay one frame later.
            Assert.Equal("GamePlay", EngineHost.CurrentScene);
            GameState gs = GameState.Instance;
            GameUI ui = Live<GameUI>();
            Frames(1);
            Assert.True(gs.IsNewPlayer);
            Assert.True(ui.LabelWords.gameObject.activeSelf);
            Assert.False(ui.PlayerObj.activeSelf);

            // The story: three clicks, then play until the mushroom is offered.
            Click();
            Assert.True(ui.PlayerObj.activeSelf);
            Click();
            Assert.False(ui.PlayerObj.activeSelf);
            Click();
            Assert.Equal(7, gs.PlayerState.newplayer);
            // Nine seconds of play bring tutorial step 3 and one mushroom.
            Seconds(9f);
            Assert.Equal(3, gs.PlayerState.newplayer_state2);
            Assert.Equal(1, gs.PlayerState.mushroom);
            Click();
            ui.UseMushroom();
            Seconds(1f);
            Assert.Equal(9, gs.PlayerState.newplayer_state2);
            // Using the mushroom moves the tutorial to step 9 and starts a slowdown.
            Assert.True(gs.PlayerState.slowdowntime > 0f);

            // Then the turret: offered, chosen, placed with the next press.
            Seconds(9f);
            Assert.Equal(12, gs.PlayerState.newplayer_state2);
            Click();
            ui.UseBattery();
            Seconds(1f);
            Assert.Equal(18, gs.PlayerState.newplayer_state2);
            Input.mousePosition = new Vector3(600f, 300f, 0f);
            // The press at (600, 300) places the turret as an active BatteryItem.
            Click();
            Assert.Contains(EngineHost.AllObjects, g => g.GetComponent<BatteryItem>() != null && g.activeInHierarchy);

            // The reward: the starter pack, its tip, and back to the menu.
            Seconds(9f);
            Assert.Equal(21, gs.PlayerState.newplayer_state2);
            Click();
            Assert.True(ui.Panel_XinShou.activeSelf);
            Live<GameGetGift4Panel>().GetGift();
            Assert.Contains("PROD_PACK_4", MegaAPIBridge.SentEvents);
            Seconds(1.5f);
            // Taking the starter pack writes -7 to NewPlayer1 and returns to home within 1.5
            // seconds.
            Assert.Equal(-7, PlayerPrefs.GetInt("NewPlayer1"));
            Assert.Equal("home", EngineHost.CurrentScene);
            Frames(2);
            // The menu stays, on its own tutorial step.
            Assert.Equal("home", EngineHost.CurrentScene);
            Assert.Equal(8, gs.PlayerState.newplayer);
        }

        [Fact]
        public void TheRunButtonSpawnsALightningBoltThatBranchesAndGoes()
        {
            Play(1);
            // RUN sits at (5, 390) in the options window at the screen's top right; GUI y runs down from the top.
            Input.mousePosition = new Vector3(Screen.width - 180 + 50, Screen.height - 20 - 400, 0f);
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMouseButton(0, false);
            Frames(2);
            LeS[] bolts = EngineHost.AllObjects.Select(g => g.GetComponent<LeS>()).Where(b => b != null && b.gameObject.activeInHierarchy).ToArray();
            // The press spawns exactly one active bolt.
            Assert.Single(bolts);
            Frames(10);
            // Within ten frames, an active branch whose names is "child" exists.
            Assert.Contains(EngineHost.AllObjects, g => g.GetComponent<LeS>() is LeS b && b.names == "child" && g.activeInHierarchy);
            Seconds(3.5f);
            // After 3.5 seconds, no bolt or branch is active.
            Assert.DoesNotContain(EngineHost.AllObjects, g => g.GetComponent<LeS>() != null && g.activeInHierarchy);
        }

        [Fact]
        public void RestartReplaysTheLevelThroughLoadingAndAWinThenCountsOnce()
        {
            Play(4);
            GameUI ui = Live<GameUI>();
            Seconds(5f);
            GameState.Instance.Score = 500;
            ui.Restart();
            // Restart zeroes the score at once, before the scene changes.
            Assert.Equal(0, GameState.Instance.Score);
            Frames(1);
            Assert.Equal("Loading", EngineHost.CurrentScene);
            Frames(2);
            Assert.Equal("GamePlay", EngineHost.CurrentScene);
            Assert.Equal(4, GameState.Instance.Level.ID);
            // The same level 4 loads with its time started afresh.
            Assert.True(GameState.Instance.ElaspedTime < 0.5f);

            // The restarted scene's HUD alone answers the win.
            GameState.Instance.ElaspedTime = GameState.Instance.Level.LevelTime + 4.9f;
            Seconds(0.5f);
            GameState.Instance.ChangeLevel(1);
            Assert.Equal(new[] { "LVL_PASS_4" }, MegaAPIBridge.SentEvents.Where(e => e.StartsWith("LVL_")).ToArray());
            // Only one LVL_PASS_4 is sent, and levelcur moves on to 5.
            Assert.Equal(5, GameState.Instance.PlayerState.levelcur);
        }

        [Fact]
        public void ReturnFromThePauseGoesHomeThroughLoading()
        {
            Play(1);
            GameUI ui = Live<GameUI>();
            ui.Pause();
            Frames(2);
            Live<GamePausePanel>().Return();
            // Return lifts the pause at once. Loading follows one frame later and home within five
            // more, with HomeStart live.
            Assert.False(GameState.Instance.IsPaused);
            Frames(1);
            Assert.Equal("Loading", EngineHost.CurrentScene);
            Frames(5);
            Assert.Equal("home", EngineHost.CurrentScene);
            Assert.NotNull(Live<HomeStart>());
        }
    }
}
