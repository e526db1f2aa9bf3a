/*
 * Runs the in-game HUD for one Unity scene that uses NGUI widgets. On each frame, Update reads the
 * GameState singleton and its PlayerState and writes the countdown, level number, lives, health,
 * coins and item counts to labels and a slider. It then steps a tutorial sequence keyed on
 * PlayerState.newplayer and newplayer_state2, where each handled step changes the overlay and
 * moves the value on. Outside the tutorial it shows the level-win, revive and pause overlays in
 * order, using pending flags, nShowLevelWinEnd, and GameState's nWinState and nFailedState
 * counters. Button handlers forward either to GameState or to a PlayerController that Start and
 * PlayerChanged find through the object tagged Player.
 */
using UnityEngine;
using System.Collections;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Start dereferences most panel, label and story-sprite fields without a null check, so they
    /// must be assigned on the component. Only ObjTimeLabel, WaveLabel, LevelLabel, LevelTip,
    /// BlackGround, LabelWords, LevelEndWinPanel, Health and PlayerObj are guarded before use.
    /// </summary>
    public class GameUI : MonoBehaviour
    {
        public GameObject Health;
        /// <summary>
        /// Start fills this from every UISprite under Health, including a sprite on Health itself,
        /// and disables each one.
        /// </summary>
        UISprite[]        HealthSprite;
        public UILabel    BombLabel;
        public UISprite   BombSprite;

        public UILabel  GoldCoinLabel;
        public UISprite GoldCoinSprite;
        public UILabel LifeLabel;
        public UILabel WaveLabel;
        public UILabel LevelLabel;
        public UISprite LevelTip;
        public UILabel ObjTimeLabel;

        public UILabel LabelAddHealth;
        public UILabel LabelAddShield;
        public UILabel LabelBomb;
        public UILabel LabelBattery;
        public UILabel LabelMushroom;

        public GameObject Panel_Tip;
        public GameObject Panel_HaoHua;
        public GameObject Panel_ChaoZhi;
        public GameObject Panel_XinYun;
        public GameObject Panel_DengLu;
        public GameObject Panel_XinShou;
        public GameObject Panel_BuyLife;
        public GameObject Panel_Bonus;
        public GameObject Panel_Loading;

        public GameObject goGameResultPanel;
        public GameObject goGameRevivePanel;
        public GameObject goGameResult2Panel;

        public GameObject LevelEndWinPanel;

        public GameObject goGamePausePanel;

    	public UISlider HealthSlider;
    	public UILabel  LabelHealth;

        public UISprite	StorySprite1;
        public UISprite	StorySprite2;
        public UISprite	StorySprite3;

        public UISprite	StoryMoGu;
        public UISprite	StoryPaoTai;

        public GameObject BlackGround;
        public UILabel  LabelWords;
        public GameObject SpMidLine;

        public GameObject LittleWindow;
        public GameObject GameGetGiftPanel;

        public GameObject PlayerObj;

        /// <summary>
        /// Win-end stage: 0 means the win panel has not been shown yet, 1 means OnShowLevelWinEnd
        /// has shown it, and 2 means OnHideLevelWinEnd has hidden it and result panels may follow.
        /// Start and showGameResult set it back to 0.
        /// </summary>
        private int		nShowLevelWinEnd;
        /// <summary>
        /// Start and PlayerChanged resolve this from the AircraftPart on the object tagged Player.
        /// It stays null if that object has no AircraftPart, and the item handlers call it without
        /// a check.
        /// </summary>
        private PlayerController mPlayerController;
        /// <summary>
        /// Set by showGameResult as soon as it starts and cleared by LevelWin and Start. While it
        /// is true, Update skips the win block, so one win starts the results coroutine at most
        /// once.
        /// </summary>
        private bool  mIsPendingGameResult;
        /// <summary>
        /// Set by showGameRevive and cleared by ResetGameReviveEvent, PlayerChanged and Start. It
        /// blocks a second revive coroutine for the same failure.
        /// </summary>
        private bool  mIsPendingGameRevive;
        private bool  mIsPendingGamePause;

        private float mTimeGhost;
        /// <summary>
        /// Coin total the scale tween last reacted to. It starts at 0, so the first frame that
        /// shows a nonzero total plays the tween once.
        /// </summary>
        private int nCoinsPre;

        public void Pause()
        {
            GameState.Instance.PauseGame();
        }

        public void MyPause()
        {
            // Only raises GameState.IsTest. It does not call PauseGame, so IsPaused and the pause
            // overlay are unchanged here.
            GameState.Instance.IsTest = true;
        }

        public void MyResume()
        {
            // The win, revive and pause branches of Update deactivate ObjTimeLabel, so resuming
            // and restarting turn it back on.
            if (ObjTimeLabel != null)
            {
                ObjTimeLabel.gameObject.SetActive(true);
            }
            GameState.Instance.IsTest = false;
        }

        public void Restart()
        {
            if (ObjTimeLabel != null)
            {
                ObjTimeLabel.gameObject.SetActive(true);
            }
            GameState.Instance.RestartGame();
        }

        public void Resume()
        {
            GameState.Instance.ResumeGame();
        }

        public void ReturnToMainMenu()
        {
            GameState.Instance.ReturnToMainMenu();
        }

        public void AddHealth()
        {
            mPlayerController.AddHealth();
        }

        public void AddShield()
        {
            mPlayerController.AddShield();
        }

        public void UseBomb()
        {
            // The item state is recorded before the controller call, so GameState already holds 4
            // when UseBomb runs. Battery and mushroom do the same with 5 and 6.
            GameState.Instance.nItemState = 4;
            mPlayerController.UseBomb();
        }

        public void UseBattery()
        {
            GameState.Instance.nItemState = 5;
            mPlayerController.UseBattery();
        }

        public void UseMushroom()
        {
            GameState.Instance.nItemState = 6;
            mPlayerController.UseMushroom();
        }

        public void UpdateTimeCurt()
        {
        }

        public void UpdateTimeLast()
        {
        }

        public void UpdateProgress()
        {
            // 倒计时
            if (ObjTimeLabel != null)
            {
                // Remaining seconds are the level time plus 5 minus elapsed time, truncated toward
                // zero. With LevelTime 60 and ElaspedTime 20.4 this gives (int)44.6 = 44. Once
                // elapsed passes 65 the value goes negative and is held at 0.
                int nSeconds = (int)(GameState.Instance.Level.LevelTime + 5f - GameState.Instance.ElaspedTime);
                if(nSeconds < 0)
                {
                    nSeconds = 0;
                }
                // The countdown goes into LevelLabel. It only runs when ObjTimeLabel is assigned,
                // and it re-enables LevelLabel on every frame.
                LevelLabel.enabled = true;
                LevelLabel.text = string.Format("{0}", nSeconds);
            }

            // Level IDs are 1-based and grouped in sevens. ID 9 gives group (8 / 7) + 1 = 2 and
            // position (8 % 7) + 1 = 2, shown as "2-2关". ID 7 gives "1-7关".
            int nLevelGroup = (GameState.Instance.Level.ID - 1) / 7;
            int nLevel = (GameState.Instance.Level.ID - 1) % 7;

            WaveLabel.text = string.Format("{0}-{1}关", nLevelGroup + 1, nLevel + 1);
        }

        public void UpdateLevel()
        {
        }

        bool bFirst = true;

        public void UpdateLife()
        {
            LifeLabel.enabled = true;

            // The stored "lives" preference wins over PlayerState on every frame, and a missing
            // key reads as 0. Any change made only to PlayerState.lives is overwritten here before
            // it is displayed.
            int nLives = PlayerPrefs.GetInt("lives");
            if (nLives != GameState.Instance.PlayerState.lives)
            {
                GameState.Instance.PlayerState.lives = nLives;
            }

            // A negative stored count is written back into PlayerState as 0, so the label never
            // shows a value below zero.
            if(GameState.Instance.PlayerState.lives < 0)
            {
                GameState.Instance.PlayerState.lives = 0;
            }
            LifeLabel.text = string.Format("{0}", GameState.Instance.PlayerState.lives);
        }

        public void UpdateHealth()
        {
        	if(HealthSlider != null && LabelHealth != null)
        	{
                // Health is clamped in PlayerState itself, not just for display, so later readers
                // of PlayerState.health also see at least 0.
                if (GameState.Instance.PlayerState.health < 0)
                {
                    GameState.Instance.PlayerState.health = 0;
                }
        		// Multiplying by 1f forces float division. For example, health 30 with
        		// healthceiling 120 sets the slider to 0.25 and the label to "30".
        		HealthSlider.value = ((GameState.Instance.PlayerState.health * 1f) / (GameState.Instance.PlayerState.healthceiling));
        		LabelHealth.text = string.Format("{0}", GameState.Instance.PlayerState.health);
        	}
        }

        public void UpdateGoldCoin2()
        {
            // Start calls this so the coin label's scale tween does not play on scene load.
            // UpdateGoldCoin re-enables the tween when the total changes.
            TweenScale ts = GoldCoinLabel.gameObject.GetComponent<TweenScale>();
            if (ts != null)
            {
                ts.enabled = false;
            }
        }

        public void UpdateGoldCoin()
        {
            GoldCoinLabel.enabled = true;
            GoldCoinLabel.text = string.Format("{0}", GameState.Instance.Coins);
            TweenScale ts = GoldCoinLabel.gameObject.GetComponent<TweenScale>();

            // The tween restarts only when the coin total differs from the last recorded one. The
            // new total is stored first, so the tween plays once per change and not on every
            // frame.
            if (nCoinsPre != GameState.Instance.Coins && ts != null)
            {
                ts.enabled = true;
                nCoinsPre = GameState.Instance.Coins;
                ts.Reset();
                ts.Play();
            }
        }

        public void UpdateTotal()
        {
        }

        public void UpdateDead()
        {
        }

        public void UpdateItemCount()
        {
            // Labels are re-enabled and refreshed on every frame. An item count changed anywhere,
            // such as a tutorial step setting mushroom to 1, appears on the next Update.
            LabelAddHealth.enabled = true;
            LabelAddShield.enabled = true;
            LabelBomb.enabled = true;
            LabelBattery.enabled = true;
            LabelMushroom.enabled = true;

            LabelAddHealth.text = GameState.Instance.PlayerState.addhealth.ToString();
            LabelAddShield.text = GameState.Instance.PlayerState.addshield.ToString();
            LabelBomb.text = GameState.Instance.PlayerState.bombs.ToString();
            LabelBattery.text = GameState.Instance.PlayerState.battery.ToString();
            LabelMushroom.text = GameState.Instance.PlayerState.mushroom.ToString();
        }

        public void GhostHelp()
        {
        }

        public void UpdateMidLine(bool bShow)
        {
            // The midline object is shown or hidden first. When shown, its position tween is
            // Reset, Toggled and Played so it runs again on each show.
            SpMidLine.gameObject.SetActive(bShow);
            TweenPosition tp = SpMidLine.GetComponent<TweenPosition>();
            if (tp != null)
            {
                if (bShow)
                {
                    tp.Reset();
                    tp.Toggle();
                    tp.Play();
                }
                else
                {
                    tp.gameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Puts the scene's HUD into its starting layout, resolves the PlayerController, subscribes
        /// to GameState events, and uses up one scene's share of three PlayerState counters.
        /// </summary>
        protected void Start()
        {
            // This is a static event, and nothing removes the handler. Each scene load adds
            // one more handler that points at this component.
            GameRevivePanel.ResetGameRevive += ResetGameReviveEvent;

            // Clears any win-end stage left over, so the first win in this scene starts at
            // OnShowLevelWinEnd.
            nShowLevelWinEnd = 0;
            if (LevelEndWinPanel != null)
            {
                LevelEndWinPanel.gameObject.SetActive(false);
            }

            UpdateGoldCoin2();

            bool bShowHealth = true;

            // A win always starts the chain in Update at step 0, which opens Panel_ChaoZhi.
            GameState.Instance.nWinState = 0;
            Debug.Log("GamePlay--- GameUI.cs --- Start()----GameState.Instance.nWinState = 0");

            Panel_Tip.gameObject.SetActive(false);
            Panel_HaoHua.gameObject.SetActive(false);
            Panel_ChaoZhi.gameObject.SetActive(false);
            Panel_XinYun.gameObject.SetActive(false);
            Panel_DengLu.gameObject.SetActive(false);
            Panel_BuyLife.gameObject.SetActive(false);
            Panel_Bonus.gameObject.SetActive(false);
            Panel_XinShou.gameObject.SetActive(false);
            goGameResultPanel.gameObject.SetActive(false);
            goGameRevivePanel.gameObject.SetActive(false);
            goGameResult2Panel.gameObject.SetActive(false);

            // Health starts visible. The win, revive and pause overlays and tutorial step 22 hide
            // it, and tutorial step 30 shows it again.
            HealthSlider.gameObject.SetActive(bShowHealth);
            LabelHealth.gameObject.SetActive(bShowHealth);

            StorySprite1.enabled = false;
            StorySprite2.enabled = false;
            StorySprite3.enabled = false;

            StoryMoGu.enabled = false;
            StoryPaoTai.enabled = false;

            UpdateMidLine(false);
            
            if(WaveLabel != null)
            {
                WaveLabel.gameObject.SetActive(true);
            }
            if(LevelLabel != null)
            {
                LevelLabel.gameObject.SetActive(true);
            }
            if (LevelTip != null)
            {
                LevelTip.gameObject.SetActive(true);
            }

            if (BlackGround != null)
            {
                BlackGround.gameObject.SetActive(false);
            }
            if (LabelWords != null)
            {
                LabelWords.gameObject.SetActive(false);
            }

            GameGetGiftPanel.SetActive(false);
            LittleWindow.SetActive(false);
            
            // The Player-tagged object must exist at Start, because its GetComponent call has no
            // null check. The controller comes from the Aircraft the part refers to, not from the
            // tagged object.
            GameObject body = GameObject.FindGameObjectWithTag("Player");
            AircraftPart part = body.GetComponent<AircraftPart>();

            if (part != null)
            {
                mPlayerController = part.Aircraft.GetComponent<PlayerController>();
            }

            Debug.Log("GamePlay--- GameUI.cs --- Start()----part = body.GetComponent<AircraftPart>()");

            if (Health != null)
            {
                HealthSprite = Health.GetComponentsInChildren<UISprite>();

                for (int i = 0; i < HealthSprite.Length; i++)
                {
                    HealthSprite[i].enabled = false;
                }
            }

            // Clearing all three flags lets the win, revive and pause blocks in Update fire again
            // for this scene.
            mIsPendingGameRevive = false;
            mIsPendingGameResult = false;
            mIsPendingGamePause = false;

            // 中文
            int nLanguage = PlayerPrefs.GetInt("Language");
            // A Language preference of 1 picks the Chinese caption, and any other value, including
            // a missing key (0), picks "Level:". UpdateProgress replaces this text on the first
            // Update that finds a level.
            if (WaveLabel != null)
            {
                if (nLanguage == 1)
                {
                    WaveLabel.text = "关卡:";
                }
                else
                {
                    WaveLabel.text = "Level:";
                }
            }

            // These handlers are subscribed on GameState.Instance and are never removed.
            GameState.Instance.PlayerChanged += PlayerChanged;
            GameState.Instance.LevelWin += LevelWin;
            GameState.Instance.LevelFailed += LevelFailed;

            // Each counter drops by one per scene start, never goes below -1, and is saved at
            // once. For example, 3 becomes 2, 0 becomes -1, and -1 stays at -1 after the floor.
            --GameState.Instance.PlayerState.shanghai75;
            if(GameState.Instance.PlayerState.shanghai75 < -1)
            {
                GameState.Instance.PlayerState.shanghai75 = -1;
            }
            PlayerPrefs.SetInt("shanghai75", GameState.Instance.PlayerState.shanghai75);
            --GameState.Instance.PlayerState.baoji50;
            if (GameState.Instance.PlayerState.baoji50 < -1)
            {
                GameState.Instance.PlayerState.baoji50 = -1;
            }
            PlayerPrefs.SetInt("baoji50", GameState.Instance.PlayerState.baoji50);
            --GameState.Instance.PlayerState.coins2x;
            if (GameState.Instance.PlayerState.coins2x < -1)
            {
                GameState.Instance.PlayerState.coins2x = -1;
            }
            PlayerPrefs.SetInt("coins2x", GameState.Instance.PlayerState.coins2x);
        }

        /// <summary>
        /// Sets the button and the first UISprite and UILabel found on it or its children to the
        /// same enabled state. It does not change active state.
        /// </summary>
        private void ShowObject(UIButton button, bool bShow)
        {
            button.enabled = bShow;
            button.GetComponentInChildren<UISprite>().enabled = bShow;
            button.GetComponentInChildren<UILabel>().enabled = bShow;
        }

        protected void Update()
        {
            // Without a level, the countdown and level label can't be computed. The error is
            // logged only on the first such frame because bFirst is cleared, and the HUD is not
            // refreshed until a level exists.
            if (GameState.Instance.Level == null)
            {
                if (bFirst)
                {
                    Debug.LogError("Error: Level = NULL");
                    bFirst = false;
                }
                return;
            }

            // The pause overlay follows IsPaused on every frame, independent of the once-only
            // pause block at the end.
            goGamePausePanel.gameObject.SetActive(GameState.Instance.IsPaused);

            // The HUD refresh runs before the tutorial and overlay logic. On the same frame, a
            // tutorial step that changes item counts or health visibility is shown only on the
            // next Update.
            UpdateProgress();
            UpdateLevel();
            UpdateLife();
            UpdateHealth();
            UpdateGoldCoin();
            UpdateItemCount();

            // During the tutorial this branch handles newplayer values 0, 2, 4, 6 and 7 and moves
            // each to the next value. The values 1, 3 and 5 have no case, so the screen stays as
            // the last step left it until newplayer changes. The return at the end skips the win,
            // revive and pause handling for as long as the tutorial gate holds.
            if (GameState.Instance.PlayerState.newplayer >= 0 && GameState.Instance.PlayerState.newplayer < 8 && GameState.Instance.IsNewPlayer)
            {
                // 开局对话
                if (GameState.Instance.PlayerState.newplayer == 0)
                {
                    if (WaveLabel != null)
                    {
                        WaveLabel.gameObject.SetActive(false);
                    }
                    if (LevelLabel != null)
                    {
                        LevelLabel.gameObject.SetActive(false);
                    }
                    if (LevelTip != null)
                    {
                        LevelTip.gameObject.SetActive(false);
                    }

                    StorySprite1.enabled = true;
                    StorySprite2.enabled = false;
                    StorySprite3.enabled = false;

                    // The plane tagged P_P is looked up once and cached in PlayerObj. Step 0
                    // advances even if it is not found, but the later steps advance only inside
                    // the PlayerObj check and retry on each frame until the plane exists.
                    if (PlayerObj == null)
                    {
                        GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                        if (plane != null)
                        {
                            PlayerObj = plane;
                        }
                    }
                    if (PlayerObj != null)
                    {
                        PlayerObj.gameObject.SetActive(false);
                    }
                    if (BlackGround != null)
                    {
                        BlackGround.gameObject.SetActive(true);
                    }
                    if (LabelWords != null)
                    {
                        LabelWords.gameObject.SetActive(true);
                        LabelWords.text = "Jack，你已经被困在了作业本的世界里，\n\n赶紧逃离此处！";
                    }
                    UpdateMidLine(false);

				    GameState.Instance.nClickCount = 0;
                    // Moving to 1 stops this setup from running again on the next frame. Each step
                    // transition also zeroes nClickCount, so every step starts its count from
                    // zero.
                    GameState.Instance.PlayerState.newplayer = 1;
                }
                else if (GameState.Instance.PlayerState.newplayer == 2)
                {
                    StorySprite1.enabled = false;
                    StorySprite2.enabled = false;
                    StorySprite3.enabled = true;
                    // Step 2 shows the third story sprite with its position tween running and
                    // brings the plane and midline back, in place of the dark background and
                    // dialogue.
                    StorySprite3.GetComponent<TweenPosition>().enabled = true;

                    if (PlayerObj == null)
                    {
                        GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                        if (plane != null)
                        {
                            PlayerObj = plane;
                        }
                    }
                    if (PlayerObj != null)
                    {
                        PlayerObj.gameObject.SetActive(true);
                        if (BlackGround != null)
                        {
                            BlackGround.gameObject.SetActive(false);
                        }

                        if (LabelWords != null)
                        {
                            LabelWords.gameObject.SetActive(false);
                        }
                        UpdateMidLine(true);

					    GameState.Instance.nClickCount = 0;
                        // This happens only when the plane was found, so without it step 2 repeats
                        // on the next frame.
                        GameState.Instance.PlayerState.newplayer = 3;
                    }
                }
                else if (GameState.Instance.PlayerState.newplayer == 4)
                {
                    StorySprite1.enabled = true;
                    StorySprite2.enabled = false;
                    StorySprite3.enabled = false;
                    // Step 4 returns to the dialogue layout, turning off the third sprite's tween
                    // as well as the sprite, and hides the plane behind the background again.
                    StorySprite3.GetComponent<TweenPosition>().enabled = false;

                    if (PlayerObj == null)
                    {
                        GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                        if (plane != null)
                        {
                            PlayerObj = plane;
                        }
                    }
                    if (PlayerObj != null)
                    {
                        PlayerObj.gameObject.SetActive(false);
                        if (BlackGround != null)
                        {
                            BlackGround.gameObject.SetActive(true);
                        }
                        if (LabelWords != null)
                        {
                            LabelWords.gameObject.SetActive(true);
                            LabelWords.text = "注意怪物的攻击！\n\n消灭它们！";
                        }
                        UpdateMidLine(false);

					    GameState.Instance.nClickCount = 0;
                        GameState.Instance.PlayerState.newplayer = 5;
                    }
                }
                else if (GameState.Instance.PlayerState.newplayer == 6)
                {
                    // Step 6 clears every story sprite and the dialogue and shows the plane,
                    // handing control to the sub-steps under newplayer 7.
                    StorySprite1.enabled = false;
                    StorySprite2.enabled = false;
                    StorySprite2.GetComponent<TweenPosition>().enabled = false;
                    StorySprite3.enabled = false;

                    if (PlayerObj == null)
                    {
                        GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                        if (plane != null)
                        {
                            PlayerObj = plane;
                        }
                    }
                    if (PlayerObj != null)
                    {
                        PlayerObj.gameObject.SetActive(true);
                        if (BlackGround != null)
                        {
                            BlackGround.gameObject.SetActive(false);
                        }
                        if (LabelWords != null)
                        {
                            LabelWords.gameObject.SetActive(false);
                        }
                        UpdateMidLine(false);

					    GameState.Instance.nClickCount = 0;
                        GameState.Instance.PlayerState.newplayer = 7;
                    }
                }
                else if (GameState.Instance.PlayerState.newplayer == 7)
                {
                    // Under newplayer 7 the sub-step runs along one of two parallel tracks: 2, 4,
                    // 6, 8 use StoryMoGu, the mushroom and x = 90, and 11, 13, 15, 17 use
                    // StoryPaoTai, the battery and x = -50. Each handled value moves to the next
                    // one, such as 2 to 3 or 11 to 12. After the tracks come 20 to 21 (reward
                    // dialogue), 22 to 23 (Panel_XinShou) and 30 (leave). The values in between
                    // have no case here.
                    if (GameState.Instance.PlayerState.newplayer_state2 == 2 || GameState.Instance.PlayerState.newplayer_state2 == 11)
                    {
                        StorySprite1.enabled = true;
                        StorySprite2.enabled = false;
                        StorySprite2.GetComponent<TweenPosition>().enabled = false;
                        StorySprite3.enabled = false;

                        if (PlayerObj == null)
                        {
                            GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                            if (plane != null)
                            {
                                PlayerObj = plane;
                            }
                        }
                        if (PlayerObj != null)
                        {
                            PlayerObj.gameObject.SetActive(false);
                            if (BlackGround != null)
                            {
                                BlackGround.gameObject.SetActive(true);
                            }
                            if (LabelWords != null)
                            {
                                LabelWords.gameObject.SetActive(true);
                                if (GameState.Instance.PlayerState.newplayer_state2 == 2)
                                {
                                    LabelWords.text = "干得好！更多怪物来袭，使用减速蘑菇\n\n更容易消灭它们！";
                                }
                                else
                                {
                                    LabelWords.text = "很好！一大波怪物来袭，使用炮台\n\n消灭它们！";
                                }
                            }
                            UpdateMidLine(false);

                            GameState.Instance.nClickCount = 0;
                            if (GameState.Instance.PlayerState.newplayer_state2 == 2)
                            {
                                GameState.Instance.PlayerState.newplayer_state2 = 3;
                                // The tutorial grants exactly one of the item it introduces by
                                // setting the count to 1, not adding to it. UpdateItemCount shows
                                // it on the next frame.
                                GameState.Instance.PlayerState.mushroom = 1;
                            }
                            else
                            {
                                GameState.Instance.PlayerState.newplayer_state2 = 12;
                                GameState.Instance.PlayerState.battery = 1;
                            }
                        }
                    }
                    else if (GameState.Instance.PlayerState.newplayer_state2 == 4 || GameState.Instance.PlayerState.newplayer_state2 == 13)
                    {
                        StorySprite1.enabled = false;
                        StorySprite2.gameObject.SetActive(true);
                        StorySprite2.enabled = true;
                        if (GameState.Instance.PlayerState.newplayer_state2 == 4)
                        {
                            StoryMoGu.enabled = false;
                            StoryMoGu.gameObject.SetActive(false);
                            // The sprite is placed at its tween's start point before the tween is
                            // enabled. Both tracks use y = -350 and differ only in x, 90 for the
                            // mushroom track and -50 for the battery track.
                            StorySprite2.transform.localPosition = new Vector3(90f, -350f, 0f);
                        }
                        else
                        {
                            StoryPaoTai.enabled = false;
                            StoryPaoTai.gameObject.SetActive(false);
                            StorySprite2.transform.localPosition = new Vector3(-50f, -350f, 0f);
                        }

                        TweenPosition tp = StorySprite2.GetComponent<TweenPosition>();
                        if (tp != null)
                        {
                            if (GameState.Instance.PlayerState.newplayer_state2 == 4)
                            {
                                // The tween moves the sprite straight up from y = -350 to y = 500
                                // at a fixed x. Only from, to and enabled are set here, and the
                                // tween is not Reset.
                                tp.from = new Vector3(90f, -350f, 0f);
                                tp.to = new Vector3(90f, 500f, 0f);
                            }
                            else
                            {
                                tp.from = new Vector3(-50f, -350f, 0f);
                                tp.to = new Vector3(-50f, 500f, 0f);
                            }
                            tp.enabled = true;
                        }
                        StorySprite3.enabled = false;

                        if (PlayerObj == null)
                        {
                            GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                            if (plane != null)
                            {
                                PlayerObj = plane;
                            }
                        }
                        if (PlayerObj != null)
                        {
                            PlayerObj.gameObject.SetActive(false);
                            if (BlackGround != null)
                            {
                                BlackGround.gameObject.SetActive(false);
                            }
                            if (LabelWords != null)
                            {
                                LabelWords.gameObject.SetActive(false);
                            }
                            UpdateMidLine(false);

                            GameState.Instance.nClickCount = 0;
                            if (GameState.Instance.PlayerState.newplayer_state2 == 4)
                            {
                    			GameState.Instance.PlayerState.newplayer_state2 = 5;
                            }
                            else
                            {
                    			GameState.Instance.PlayerState.newplayer_state2 = 14;
                            }
                        }
                    }
                    else if (GameState.Instance.PlayerState.newplayer_state2 == 6 || GameState.Instance.PlayerState.newplayer_state2 == 15)
                    {
                        // Steps 6 and 15 undo the pointer shown at steps 4 and 13. They hide
                        // StorySprite2 and the track's item sprite and stop the tween so it
                        // doesn't run while hidden.
                        StorySprite2.enabled = false;
                        if (GameState.Instance.PlayerState.newplayer_state2 == 6)
                        {
                            StoryMoGu.enabled = false;
                            StoryMoGu.gameObject.SetActive(false);
                        }
                        else
                        {
                            StoryPaoTai.enabled = false;
                            StoryPaoTai.gameObject.SetActive(false);
                        }
                        StorySprite2.gameObject.SetActive(false);

                        TweenPosition tp = StorySprite2.GetComponent<TweenPosition>();
                        if (tp != null)
                        {
                            tp.enabled = false;
                        }

                        GameState.Instance.nClickCount = 0;
                        if (GameState.Instance.PlayerState.newplayer_state2 == 6)
                        {
                            GameState.Instance.PlayerState.newplayer_state2 = 7;
                        }
                        else
                        {
                            GameState.Instance.PlayerState.newplayer_state2 = 16;
                        }
                    }
                    else if (GameState.Instance.PlayerState.newplayer_state2 == 8 || GameState.Instance.PlayerState.newplayer_state2 == 17)
                    {
                        // Steps 8 and 17 only bring the plane back. They advance to 9 or 18 only
                        // once the plane has been found.
                        if (PlayerObj == null)
                        {
                            GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                            if (plane != null)
                            {
                                PlayerObj = plane;
                            }
                        }
                        if (PlayerObj != null)
                        {
                            PlayerObj.gameObject.SetActive(true);

                            if (GameState.Instance.PlayerState.newplayer_state2 == 8)
                            {
                                GameState.Instance.PlayerState.newplayer_state2 = 9;
                            }
                            else
                            {
                                GameState.Instance.PlayerState.newplayer_state2 = 18;
                            }
                        }
                    }
                    else if (GameState.Instance.PlayerState.newplayer_state2 == 20)
                    {
                        // Step 20 shows the reward dialogue over the dark background with the
                        // plane hidden, then waits at 21.
                        StorySprite1.enabled = true;
                        StorySprite2.enabled = false;
                        StorySprite2.GetComponent<TweenPosition>().enabled = false;
                        StorySprite3.enabled = false;

                        if (PlayerObj == null)
                        {
                            GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                            if (plane != null)
                            {
                                PlayerObj = plane;
                            }
                        }
                        if (PlayerObj != null)
                        {
                            PlayerObj.gameObject.SetActive(false);
                            if (BlackGround != null)
                            {
                                BlackGround.gameObject.SetActive(true);
                            }
                            if (LabelWords != null)
                            {
                                LabelWords.gameObject.SetActive(true);
                                LabelWords.text = "你太厉害了，这是对你的奖励！";
                            }
                            UpdateMidLine(false);

                            GameState.Instance.nClickCount = 0;
                            GameState.Instance.PlayerState.newplayer_state2 = 21;
                        }
                    }
                    else if (GameState.Instance.PlayerState.newplayer_state2 == 22)
                    {
                        StorySprite1.enabled = false;
                        StorySprite2.enabled = false;
                        StorySprite2.GetComponent<TweenPosition>().enabled = false;
                        StorySprite3.enabled = false;

                        if (PlayerObj == null)
                        {
                            GameObject plane = GameObject.FindGameObjectWithTag("P_P");
                            if (plane != null)
                            {
                                PlayerObj = plane;
                            }
                        }
                        if (PlayerObj != null)
                        {
                            PlayerObj.gameObject.SetActive(false);
                            if (BlackGround != null)
                            {
                                BlackGround.gameObject.SetActive(false);
                            }
                            if (LabelWords != null)
                            {
                                LabelWords.gameObject.SetActive(false);
                            }
                            UpdateMidLine(false);

                            GameState.Instance.nClickCount = 0;
                            GameState.Instance.PlayerState.newplayer_state2 = 23;

                            // Step 22 hides the health bar and every overlay and opens
                            // Panel_XinShou, then waits at 23.
                            bool bShowHealth = false;
                            HealthSlider.gameObject.SetActive(bShowHealth);
                            LabelHealth.gameObject.SetActive(bShowHealth);

                            Panel_XinShou.gameObject.SetActive(true);
                        }
                    }
                    else if (GameState.Instance.PlayerState.newplayer_state2 == 30)
                    {
                        // Step 30 restores the health bar and level HUD and saves NewPlayer1 as
                        // the integer value of NewPlayerInGame.supply7. It then clears IsNewPlayer
                        // so the tutorial gate fails, and loads the "home" scene.
                        bool bShowHealth = true;
                        HealthSlider.gameObject.SetActive(bShowHealth);
                        LabelHealth.gameObject.SetActive(bShowHealth);

			            if(WaveLabel != null)
			            {
			                WaveLabel.gameObject.SetActive(true);
			            }
			            if(LevelLabel != null)
			            {
			                LevelLabel.gameObject.SetActive(true);
			            }
			            if (LevelTip != null)
			            {
			                LevelTip.gameObject.SetActive(true);
			            }
                        PlayerPrefs.SetInt("NewPlayer1", (int)NewPlayerInGame.supply7);
                        GameState.Instance.IsNewPlayer = false;
                        Application.LoadLevel("home");
                    }
                }
                // While the tutorial gate holds, nothing below runs, so wins, revives and pauses
                // are not presented during the tutorial.
                return;
            }
            else if (GameState.Instance.PlayerState.newplayer == 9)
            {
                // Outside the tutorial gate, newplayer 9 shows a one-time goal tip built from the
                // same countdown formula as UpdateProgress, with the same floor at 0.
                Panel_Tip.gameObject.SetActive(true);
                GameGetGiftTipPanel tipPanel = Panel_Tip.GetComponent<GameGetGiftTipPanel>();
                int nSeconds = (int)(GameState.Instance.Level.LevelTime + 5f - GameState.Instance.ElaspedTime);
                if (nSeconds < 0)
                {
                    nSeconds = 0;
                }
                tipPanel.ShowTip("游戏目标：还需坚持" + nSeconds.ToString() + "秒。", 2f);

                // Moving to 10 makes the tip appear once, not on every frame.
                GameState.Instance.PlayerState.newplayer = 10;
            }
            else if (GameState.Instance.PlayerState.newplayer == 11)
            {
                // Newplayer 11 saves NewPlayer3 as -12, resets newplayer to 0 and clears
                // IsNewPlayer. This branch does not return, so the overlay checks below still run
                // on this frame.
                PlayerPrefs.SetInt("NewPlayer3", -12);
                GameState.Instance.PlayerState.newplayer = 0;
                GameState.Instance.IsNewPlayer = false;
            }

            // A win is shown in stages. OnShowLevelWinEnd first shows the win-end panel (stage 1),
            // and only after OnHideLevelWinEnd sets stage 2 does the nWinState chain below run.
            if (GameState.Instance.IsLevelWin && !mIsPendingGameResult)
            {
                if (nShowLevelWinEnd == 0)
                {
                    OnShowLevelWinEnd();
                }
                else if (nShowLevelWinEnd == 2)
                {
                    if (ObjTimeLabel != null)
                    {
                        ObjTimeLabel.gameObject.SetActive(false);
                    }
                    BombLabel.enabled = false;

                    bool bShowHealth = false;
                    HealthSlider.gameObject.SetActive(bShowHealth);
                    LabelHealth.gameObject.SetActive(bShowHealth);

                    // Even nWinState values open the next panel and move to the following odd
                    // value. The odd values 1 and 3 wait until nWinState reaches 2 or 4. For
                    // example, 0 opens Panel_ChaoZhi and becomes 1; 4 opens the result panel,
                    // becomes 5, and starts showGameResult.
                    if (GameState.Instance.nWinState == 0)
                    {
                        GameState.Instance.nWinState = 1;
                        Panel_ChaoZhi.gameObject.SetActive(true);
                    }
                    else if (GameState.Instance.nWinState == 2)
                    {
                        GameState.Instance.nWinState = 3;
                        Panel_Tip.gameObject.SetActive(true);
                    }
                    else if (GameState.Instance.nWinState == 4)
                    {
                        GameState.Instance.nWinState = 5;
                        goGameResultPanel.gameObject.SetActive(true);
                        StartCoroutine(showGameResult());
                    }
                }
            }

            // A pending revive first hides the countdown, bomb label and health, then steps
            // through nFailedState in the same even-to-odd way as the win chain.
            if (GameState.Instance.IsRevive && !mIsPendingGameRevive)
            {
                if (ObjTimeLabel != null)
                {
                    ObjTimeLabel.gameObject.SetActive(false);
                }
                BombLabel.enabled = false;

                bool bShowHealth = false;
                HealthSlider.gameObject.SetActive(bShowHealth);
                LabelHealth.gameObject.SetActive(bShowHealth);

                // Failure state 0 opens the revive panel and becomes 1. State 2 replaces the
                // revive panel with goGameResult2Panel, becomes 3 and starts showGameRevive.
                if (GameState.Instance.nFailedState == 0)
                {
                    GameState.Instance.nFailedState = 1;
                    goGameRevivePanel.gameObject.SetActive(true);
                }
                else if (GameState.Instance.nFailedState == 2)
                {
                    GameState.Instance.nFailedState = 3;
                    goGameRevivePanel.gameObject.SetActive(false);
                    goGameResult2Panel.gameObject.SetActive(true);
                    StartCoroutine(showGameRevive());
                }
            }

            // The coroutine sets mIsPendingGamePause when it starts. Only Start clears it, so
            // this block runs only once per component.
            if (GameState.Instance.IsPaused && !mIsPendingGamePause)
            {
                // The pause overlay hides the same HUD items as the win and revive overlays.
                // MyResume and Restart turn ObjTimeLabel back on.
                if (ObjTimeLabel != null)
                {
                    ObjTimeLabel.gameObject.SetActive(false);
                }
                BombLabel.enabled = false;

                bool bShowHealth = false;
                HealthSlider.gameObject.SetActive(bShowHealth);
                LabelHealth.gameObject.SetActive(bShowHealth);
                
                StartCoroutine(showGamePause());
            }
        }
        
        private IEnumerator showGameResult()
        {
            // The flag is set before the first yield, so the win block in Update stays blocked
            // during the one-second wait and does not start a second coroutine.
            mIsPendingGameResult = true;

            yield return new WaitForSeconds(1f);

            GameResultPanel resultPanel = goGameResultPanel.GetComponent<GameResultPanel>();
            resultPanel.ShowScore(GameState.Instance.Score);
            resultPanel.ShowCoin(GameState.Instance.Coins);
            // After one second, the result panel shows the score, coins and enemies killed as
            // GameState holds them at that moment.
            resultPanel.ShowEnemy(GameState.Instance.Level.nEnemyDead);

            // Returning the stage to 0 and hiding and rewinding the win-end panel lets a later win
            // in the same scene go through the whole sequence again.
            nShowLevelWinEnd = 0;
            if (LevelEndWinPanel != null)
            {
                LevelEndWinPanel.gameObject.SetActive(false);
                TweenAlpha ta = LevelEndWinPanel.GetComponent<TweenAlpha>();
                if (ta != null)
                {
                    ta.Reset();
                    ta.Toggle();
                }
                UISpriteAnimation sa = LevelEndWinPanel.GetComponent<UISpriteAnimation>();
                if (sa != null)
                {
                    sa.Reset();
                }
            }
        }

        public void ResetGameReviveEvent()
        {
            // Clears both the local pending flag and GameState.IsRevive. This ends the revive
            // block in Update and lets a later failure start a new revive sequence.
            mIsPendingGameRevive = false;
            GameState.Instance.IsRevive = false;
        }

        private IEnumerator showGameRevive()
        {
            // Set before the wait for the same reason as in showGameResult, so a revive shows at
            // most one result2 panel.
            mIsPendingGameRevive = true;

            yield return new WaitForSeconds(1f);

            GameResult2Panel result2Panel = goGameResult2Panel.GetComponent<GameResult2Panel>();
            result2Panel.ShowScore(GameState.Instance.Score);
            result2Panel.ShowCoin(GameState.Instance.Coins);
            result2Panel.ShowEnemy(GameState.Instance.Level.nEnemyDead);
        }

        private IEnumerator showGameRestore()
        {

            yield return new WaitForSeconds(1f);
        }

        private IEnumerator showGamePause()
        {
            mIsPendingGamePause = true;

            yield return new WaitForSeconds(1f);

            GamePausePanel pausePanel = goGamePausePanel.GetComponent<GamePausePanel>();
        }

        public void PlayerChanged()
        {
            // Sends a "LVL_FAIL_" event with the level ID to the Android bridge, then ends the
            // revive state.
            MegaAPIBridge.sendAndroidEvent("LVL_FAIL_" + GameState.Instance.Level.ID.ToString());
            
            ResetGameReviveEvent();
            
            // The player's aircraft can be replaced, so the controller is found again and the item
            // buttons act on the current one. Unlike Start, this checks part.Aircraft for null
            // first.
            GameObject body = GameObject.FindGameObjectWithTag("Player");
            AircraftPart part = body.GetComponent<AircraftPart>();

            if (part != null)
            {
                if (part.Aircraft != null)
                {
                    mPlayerController = part.Aircraft.GetComponent<PlayerController>();
                }
            }

            GameState.Instance.IsRevive = false;
            mIsPendingGameRevive = false;
            // MyStart on GameState is called last, after revive state is cleared and the
            // controller is updated.
            GameState.Instance.MyStart();
        }

        public void LevelWin()
        {
            // Sends a "LVL_PASS_" event with the level ID, then clears the pending result so the
            // next IsLevelWin can show results again.
            MegaAPIBridge.sendAndroidEvent("LVL_PASS_" + GameState.Instance.Level.ID.ToString());
            
            mIsPendingGameResult = false;
            GameState.Instance.MyStart();
        }

        public void LevelFailed()
        {
            // Sends a "LVL_FAIL_" event with the level ID and calls GameState.MyStart. It does not
            // change any of this component's flags.
            MegaAPIBridge.sendAndroidEvent("LVL_FAIL_" + GameState.Instance.Level.ID.ToString());
            GameState.Instance.MyStart();
        }

        public void OnShowLevelWinEnd()
        {
            // Stage 1 keeps Update from calling this again on each frame while the panel is
            // showing. The panel stays up until OnHideLevelWinEnd runs.
            nShowLevelWinEnd = 1;

            if (LevelEndWinPanel != null)
            {
                LevelEndWinPanel.gameObject.SetActive(true);
            }
        }

        public void OnHideLevelWinEnd()
        {
            if (LevelEndWinPanel != null)
            {
                LevelEndWinPanel.gameObject.SetActive(false);
                // The alpha tween gets Reset and Toggle and the sprite animation gets Reset while
                // the panel is hidden, so they restart from a reset state the next time it is
                // activated.
                TweenAlpha ta = LevelEndWinPanel.GetComponent<TweenAlpha>();
                if (ta != null)
                {
                    ta.Reset();
                    ta.Toggle();
                }
                UISpriteAnimation sa = LevelEndWinPanel.GetComponent<UISpriteAnimation>();
                if (sa != null)
                {
                    sa.Reset();
                }
            }
            // Stage 2 lets the next Update with IsLevelWin set run the nWinState chain.
            nShowLevelWinEnd = 2;
        }

        public void OnGetButtonClick()
        {
            // LittleWindow starts hidden from Start. This button shows it and OnReturnButtonClick
            // hides it, with no other state involved.
            LittleWindow.SetActive(true);
        }

        public void OnReturnButtonClick()
        {
			LittleWindow.SetActive(false);
        }
    }
}
