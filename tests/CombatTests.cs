// GamePlay: the HUD, flying and firing, enemies and waves, pickups and the items in play, driven through the
// GamePlay scene the example builds, as a returning player who is past the tutorial.
using System.Linq;
using Cytania.ProjectAircraft.Config;
using UnityEngine;
using Xunit;

namespace Cytania.ProjectAircraft.Tests
{
    /// <summary>
    /// Each test saves the PlayerPrefs it needs before Play starts the level, then moves time on
    /// with Frames or Seconds and checks what the game code leaves; after changing state directly,
    /// a test steps a frame before reading the HUD.
    /// </summary>
    public class CombatTests : GameTest
    {
        /// <summary>
        /// Loads the named prefab from Resources, clones it at (x, y, 0) with no rotation, and
        /// returns the first T on the clone or below it, so a prefab whose T sits on a child still
        /// works.
        /// </summary>
        static T Place<T>(string prefab, float x, float y) where T : Component
        {
            GameObject go = (GameObject)Object.Instantiate(Resources.Load(prefab), new Vector3(x, y, 0f), Quaternion.identity);
            return go.GetComponentInChildren<T>();
        }

        /// <summary>
        /// Counts objects, not components: an object with two T components counts once, and
        /// inactive ones do not count.
        /// </summary>
        static int Count<T>() where T : Component
        {
            return EngineHost.AllObjects.Count(g => g.activeInHierarchy && g.GetComponent<T>() != null);
        }

        [Fact]
        public void Hud_ShowsCountdownLevelLivesHealthCoinsAndItems_AndCountsBoostsDown()
        {
            PlayerPrefs.SetInt("lives", 3);
            PlayerPrefs.SetInt("bombs", 2);
            PlayerPrefs.SetInt("battery", 4);
            PlayerPrefs.SetInt("shanghai75", 2);
            PlayerPrefs.SetInt("baoji50", -1);
            PlayerPrefs.SetInt("coins2x", 0);
            PlayerPrefs.SetInt("gun_grd1", 2);               // damage1 2
            // By the first frame one shanghai75 has been spent, baoji50 stays at -1 and coins2x
            // goes from 0 to -1, as the checks below show.
            Play(14);
            GameUI ui = Live<GameUI>();
            // Set after Play, so the Frames(1) below is needed before the HUD shows them.
            GameState.Instance.Coins = 30;
            GameState.Instance.PlayerState.health = 60;
            GameState.Instance.ElaspedTime = 9.5f;
            Frames(1);

            Assert.Equal("17", ui.LevelLabel.text);          // LevelTime 22 + 5 - 9.5, floored
            Assert.Equal("2-7关", ui.WaveLabel.text);         // level 14 is the last of group 2
            Assert.Equal("3", ui.LifeLabel.text);
            Assert.Equal("60", ui.LabelHealth.text);
            // The slider shows health as a fraction of 100: 60 gives 0.6, checked to three places.
            Assert.Equal(0.6f, ui.HealthSlider.value, 3);
            Assert.Equal("30", ui.GoldCoinLabel.text);
            Assert.Equal("2", ui.LabelBomb.text);
            Assert.Equal("4", ui.LabelBattery.text);
            Assert.Equal("1", ui.LabelMushroom.text);
            Assert.Equal(1, PlayerPrefs.GetInt("shanghai75"));
            Assert.Equal(-1, PlayerPrefs.GetInt("baoji50"));
            Assert.Equal(-1, PlayerPrefs.GetInt("coins2x"));
            // The frame lets the missile appear; its power traces as 2 (gun_grd1) times 1.75 =
            // 3.5, floored to 3.
            Live<PlayerController>().OnSpaceDown();
            Frames(1);
            Assert.Equal(3, Live<Missile>().Power);            // shanghai75: 75% more, rounded down
        }

        [Fact]
        public void Hud_CountdownStopsAtZero_LivesFollowTheSavedValue_NegativeShownAsZero()
        {
            PlayerPrefs.SetInt("lives", 2);
            Play();
            GameUI ui = Live<GameUI>();
            // Paused, so the frame below does not move on the elapsed time set next; 40 s is past
            // the countdown, which shows 0.
            ui.MyPause();
            GameState.Instance.ElaspedTime = 40f;
            // The label shows the saved 2, not the 7 set here.
            GameState.Instance.PlayerState.lives = 7;
            Frames(1);
            Assert.Equal("0", ui.LevelLabel.text);
            Assert.Equal("2", ui.LifeLabel.text);

            // Changed after play began; one frame is enough for both the label and
            // PlayerState.lives to be held at 0.
            PlayerPrefs.SetInt("lives", -2);
            Frames(1);
            Assert.Equal("0", ui.LifeLabel.text);
            Assert.Equal(0, GameState.Instance.PlayerState.lives);
        }

        [Fact]
        public void FlyAndFire_HeroFollowsThePressedPointer_ItsMissilesKillAnEnemy_ReleaseStops()
        {
            PlayerAircraft hero = Play();
            EnemyAircraft enemy = Place<EnemyAircraft>("Enemy", 700f, 300f);
            // Three points of health, so it dies within the second of fire below.
            enemy.Health = 3;
            Input.mousePosition = new Vector3(400f, 300f, 0f);
            Input.SetMouseButton(0, true);
            // Half a second is enough for the hero to reach the pointer exactly and for at least
            // one missile to be in the air.
            Seconds(0.5f);
            Assert.Equal(new Vector3(400f, 300f, 0f), hero.transform.position);
            Assert.True(Count<Missile>() > 0);

            Seconds(1f);
            Assert.False(enemy.IsAlive);
            Assert.Equal(1, GameState.Instance.Level.nEnemyDead);

            Input.SetMouseButton(0, false);
            // Two seconds after release every missile has left play, and the hero, with no button
            // held, stays where it was.
            Seconds(2f);
            Assert.Equal(0, Count<Missile>());
            Assert.Equal(new Vector3(400f, 300f, 0f), hero.transform.position);

            Input.SetMouseButton(0, true);      // a tap, pressed and released within one frame
            Input.SetMouseButton(0, false);
            // No frame saw the button held, so a second later there is still no missile.
            Seconds(1f);
            Assert.Equal(0, Count<Missile>());
        }

        [Fact]
        public void PlayerAircraft_MoveTo_KeepsTheHeroInside1280By720_AndIgnoresMovesWhileDying()
        {
            PlayerAircraft hero = Play();
            hero.MoveTo(new Vector3(-100f, 1000f, 0f));
            // Each axis is held half the body inside the screen: x to 32..1248 (64 / 2 and 1280 -
            // 32), y to 24..696 (48 / 2 and 720 - 24).
            Assert.Equal(new Vector3(32f, 696f, 0f), hero.transform.position);   // body 64x48
            hero.MoveTo(new Vector3(2000f, -50f, 0f));
            Assert.Equal(new Vector3(1248f, 24f, 0f), hero.transform.position);
            hero.MoveTo(new Vector3(640f, 360f, 0f));
            Assert.Equal(new Vector3(640f, 360f, 0f), hero.transform.position);

            // fTimeCur at 0 is how this test puts the hero in its dying state, so the move below
            // is dropped.
            hero.fTimeCur = 0f;
            hero.MoveTo(new Vector3(100f, 100f, 0f));
            Assert.Equal(new Vector3(640f, 360f, 0f), hero.transform.position);
        }

        [Fact]
        public void Missile_Homing_SeekerShotsTurnOntoAnEnemyOffTheirLine()
        {
            PlayerPrefs.SetInt("CurGun", 2);   // two shots at -20 and +20 degrees, ai 2
            PlayerAircraft hero = Play();
            // Up and to the right of the hero, off the straight line of fire, so only turning
            // shots can reach it.
            EnemyAircraft enemy = Place<EnemyAircraft>("Enemy", 700f, 600f);
            // The pointer rests on the hero, so the hero holds still while firing.
            Input.mousePosition = hero.transform.position;
            Input.SetMouseButton(0, true);
            Seconds(1.5f);
            Assert.False(enemy.IsAlive);
        }

        // Heading just under 180 degrees, the enemy just past -180: a small turn that the cone takes.
        [Fact]
        public void Missile_Homing_TheConeWrapsAroundTheBack()
        {
            Play();
            // Cleared before the missile is placed, since a missile reads the weapon's trace
            // string when it starts (see the next test).
            GameState.Instance.PlayerState.WeaponList[0].weapon_bullettrc_param = "";
            EnemyAircraft enemy = Place<EnemyAircraft>("Enemy", 400f, 380f);
            enemy.Health = 10;
            Missile m = Place<Missile>("Missile", 700f, 400f);
            m.nType = 2;
            m.nAI = 2;
            // Heading atan2(0.05, -1) is about 177.1 degrees; the enemy lies along (-300, -20),
            // about -176.2 degrees; the raw gap of 353.3 wraps to 6.7 degrees.
            m.mDirectionNew = new Vector3(-1f, 0.05f, 0f);
            m.EnemyLocked = enemy.gameObject;
            Seconds(0.6f);
            // 10 to 9 is one hit: the missile reached the enemy and the enemy survived.
            Assert.Equal(9, enemy.Health);
        }

        [Fact]
        public void Missile_TraceParameters_ReadFromTheWeapon_OutOfRangeFallBack()
        {
            Play();
            WeaponParam wp = GameState.Instance.PlayerState.WeaponList[0];
            // The first field is skipped; the rest give nPixelAttack, fStartTime, fIntTime and
            // nCountTrace in that order.
            wp.weapon_bullettrc_param = "x,300,0.5,0.2,10";
            Missile inRange = Place<Missile>("Missile", 100f, 100f);
            // A frame after each placement, so each missile has read the string before it is
            // changed for the next.
            Frames(1);
            wp.weapon_bullettrc_param = "x,3000,9,0.05,600";
            Missile outOfRange = Place<Missile>("Missile", 100f, 100f);
            Frames(1);

            // Boxed values compare with their types, so the int and float literals must match the
            // fields' types.
            Assert.Equal(new object[] { 300, 0.5f, 0.2f, 10 }, new object[] { inRange.nPixelAttack, inRange.fStartTime, inRange.fIntTime, inRange.nCountTrace });
            // Each value out of range falls back on its own: 3000 gives 0, 9 gives 0.01, 0.05
            // gives 0.3 and 600 gives 100.
            Assert.Equal(new object[] { 0, 0.01f, 0.3f, 100 }, new object[] { outOfRange.nPixelAttack, outOfRange.fStartTime, outOfRange.fIntTime, outOfRange.nCountTrace });
        }

        // A still shot laid on an enemy: nAI 1 and 4 pierce; with weapon_spprc only types 0 and 1 pierce. A homing
        // shot with a radius takes each craft in it once, however many Enemy parts it has.
        [Fact]
        public void Missile_Pierce_ByAiOneOrFour_OrBySpprcForTypesZeroAndOne_ARadiusTakesEachCraftOnce()
        {
            Play();
            EnemyAircraft enemy = Place<EnemyAircraft>("Enemy", 900f, 600f);
            enemy.Health = 10;
            // Each shot lies on the enemy with no speed, so it hits in its first frame and stays
            // there unless it is used up.
            System.Func<int, int, Missile> shot = (nAI, nType) =>
            {
                Missile m = Place<Missile>("Missile", 900f, 600f);
                m.StantardSpeed = 0f;
                m.nAI = nAI;
                m.nType = nType;
                return m;
            };
            Missile ai1 = shot(1, 2), ai4 = shot(4, 2), ai0 = shot(0, 2);
            Frames(1);
            Assert.True(ai1 != null && ai4 != null);
            // A used-up shot is destroyed, and a destroyed Unity object compares equal to null.
            Assert.True(ai0 == null);
            // 10 - 3: each of the three shots hit once.
            Assert.Equal(7, enemy.Health);

            GameState.Instance.PlayerState.WeaponList[0].weapon_spprc = true;
            Missile type1 = shot(0, 1), type2 = shot(0, 2);
            Frames(1);
            Assert.True(type1 != null);
            Assert.True(type2 == null);
            // 7 - 2 for the two new shots; the piercing shots still lying on the enemy add no
            // further hits.
            Assert.Equal(5, enemy.Health);

            GameState.Instance.PlayerState.WeaponList[0].weapon_bullettrc_param = "x,300";
            // A second Enemy-tagged part of the same craft, tied to it through AircraftPart.
            GameObject wing = new GameObject("Wing");
            wing.transform.parent = enemy.transform;
            wing.tag = "Enemy";
            wing.AddComponent<AircraftPart>().Aircraft = enemy;
            // Type 2 with ai 2 pierces by neither rule; its 300 px radius is set on the shot
            // itself.
            shot(2, 2).nPixelAttack = 300;
            Frames(1);
            Assert.Equal(3, enemy.Health);      // 1 for the hit, 1 for the radius
        }

        [Fact]
        public void Waves_GroupsSpawnOnTime_AKillScoresAndDrops_EnemiesShootTheHero()
        {
            PlayerAircraft hero = Play(1);
            GameState gs = GameState.Instance;
            // Just past the first group's spawn in level 1: two enemies in play and counted.
            Seconds(1.1f);
            Assert.Equal(2, Count<EnemyAircraft>());
            Assert.Equal(2, gs.Level.nEnemyTotal);

            // The lead flies at y = 360; two hits of 1 kill it, so it has 2 health.
            EnemyAircraft lead = EngineHost.AllObjects.Select(g => g.GetComponent<EnemyAircraft>()).First(e => e != null && e.transform.position.y == 360f);
            lead.ReceiveDamage(1);
            Assert.True(lead.IsAlive);
            lead.ReceiveDamage(1);
            // Ten frames let the death run its course: removal, score, dead count and drop.
            Frames(10);
            Assert.Equal(1, Count<EnemyAircraft>());
            Assert.Equal(100, gs.Score);
            Assert.Equal(1, gs.Level.nEnemyDead);
            Assert.Equal(1, Count<HealthSupply>());    // its SUP 2

            // A second group of two: 3 alive is the survivor plus the newcomers, and 4 have come
            // in all.
            Seconds(3f);
            Assert.Equal(3, Count<EnemyAircraft>());
            Assert.Equal(4, gs.Level.nEnemyTotal);

            Seconds(3.3f);   // the other enemy of the first group fires 5 s after it came in
            // The hero starts at 100 (see the damage test), so one enemy shot costs 5.
            Assert.Equal(95, gs.PlayerState.health);
        }

        [Fact]
        public void DamageWindow_OneHitPerWindow_ShieldSoaksTheNextHit()
        {
            PlayerAircraft hero = Play();
            PlayerConfig ps = GameState.Instance.PlayerState;
            // Two hits of 10 in one damage window: only the first counts, 100 to 90.
            hero.ReceiveDamage(10);
            hero.ReceiveDamage(10);
            Assert.Equal(90, ps.health);
            // After 1.1 s the window has passed and the next hit lands.
            Seconds(1.1f);
            hero.ReceiveDamage(10);
            Assert.Equal(80, ps.health);

            // Spends the saved addshield and raises the shield, which takes the whole next hit and
            // then ends.
            Live<GameUI>().AddShield();
            Assert.Equal(0, PlayerPrefs.GetInt("addshield"));
            Seconds(1.1f);
            hero.ReceiveDamage(10);
            Assert.Equal(80, ps.health);
            Assert.Equal(0f, ps.shieldtime);
            Assert.False(hero.GetComponent<PlayerController>().mIsShield);

            // A one-second window for enemies too, so of the two hits below only one counts: 5 to
            // 4.
            ps.enemydamagetime = 1f;
            EnemyAircraft enemy = Place<EnemyAircraft>("Enemy", 900f, 600f);
            enemy.Health = 5;
            // A frame so the placed enemy has started before it is hit.
            Frames(1);
            enemy.ReceiveDamage(1);
            enemy.ReceiveDamage(1);
            Assert.Equal(4, enemy.Health);
        }

        [Fact]
        public void EnemyWorm_ComesWithLevelThree_BodyFollowsTheHead_TheNextSegmentLeadsAndChasesWhenTheHeadDies()
        {
            PlayerAircraft hero = Play(3);
            GameState gs = GameState.Instance;
            Seconds(4.5f);                        // the worm comes with the group at 4 s
            EnemyWorm[] worm = EngineHost.AllObjects.Select(g => g.GetComponent<EnemyWorm>()).Where(w => w != null).ToArray();
            EnemyWorm head = worm.Single(w => w.bIsHead);
            Assert.Equal(4, worm.Length);         // the head and its three segments
            Assert.All(worm, w => Assert.Equal(3, w.GetComponent<EnemyAircraft>().Health));   // all the worm monster
            // The head has only just come in at the right edge of the 1280-wide screen.
            Assert.InRange(head.transform.position.x, 1230f, 1250f);
            EnemyWorm next = worm.Single(w => w.pNode == head.gameObject);
            // each segment keeps within 18 px of the one ahead (of the head's tail point 8 px back, 10 px down)
            Assert.InRange(Vector3.Distance(next.transform.position, head.transform.position + new Vector3(-8f, -10f, 0f)), 0f, 19f);
            foreach (EnemyWorm w in worm.Where(w => w != head && w != next))
                Assert.InRange(Vector3.Distance(w.transform.position, w.pNode.transform.position), 0f, 19f);

            int dead = gs.Level.nEnemyDead, score = gs.Score;
            // Three points kill the head, whose health is 3 as checked above.
            head.GetComponent<EnemyAircraft>().ReceiveDamage(3);
            // Two frames for the death and for the next segment to be made the head.
            Frames(2);
            Assert.Equal(dead + 1, gs.Level.nEnemyDead);
            // The worm's kill is worth 150.
            Assert.Equal(score + 150, gs.Score);
            Assert.True(next.bIsHead);
            Assert.True(next.GetComponent<EnemyAircraftController>().TraceAction);
            float before = Vector3.Distance(next.transform.position, hero.transform.position);
            Seconds(1f);
            // Chasing: in one second the new head closes on the hero by more than 50 px.
            Assert.True(Vector3.Distance(next.transform.position, hero.transform.position) < before - 50f);
        }

        [Fact]
        public void Pickups_EachKindTakenByTheHero()
        {
            PlayerPrefs.SetInt("lives", 3);
            PlayerAircraft hero = Play();
            GameState gs = GameState.Instance;
            gs.PlayerState.health = 50;
            string played = null;
            // Records the name of the clip the hero's effect animator finishes, to see which
            // effect a pickup started.
            hero.GetComponent<PlayerAircraftGraphic>().SpriteAnimatorEffect.AnimationCompleted = (a, clip) => played = clip.name;
            foreach (string kind in new[] { "FirePowerSupply", "HealthSupply", "GoldCoinSupply", "GoldCoinBigSupply", "LifeSupply", "LifeSlotSupply", "DoubleMissileSupply" })
                Place<Supply>(kind, hero.transform.position.x, hero.transform.position.y);
            Frames(2);

            Assert.Equal(0, Count<Supply>());
            Assert.InRange(gs.PlayerState.firepowertime, 4.9f, 5f);   // grade 0 of each list
            // 50 + 20 from the health pickup.
            Assert.Equal(70, gs.PlayerState.health);
            // The two coin pickups together give 60, from 0.
            Assert.Equal(60, gs.Coins);
            Assert.Equal(4, PlayerPrefs.GetInt("lives"));
            Assert.Equal("4", Live<GameUI>().LifeLabel.text);
            Assert.Equal(6, PlayerPrefs.GetInt("lives_slot"));
            // One pickup sound for each of the seven kinds.
            Assert.Equal(7, AudioSource.Played.Count(c => c == "SupplySFX"));
            // The get-item effect needs a little time to finish before its clip name is recorded.
            Seconds(0.3f);
            Assert.Equal("hero_getitem", played);
        }

        [Fact]
        public void Pickups_Clamps_GradeCapsSlotsAndCeilings_NoGradeNoGift()
        {
            PlayerPrefs.SetInt("lives", 5);
            PlayerPrefs.SetInt("item_grd5", -1);   // small coin without a grade
            PlayerPrefs.SetInt("item_grd6", 5);    // big coin past its list
            PlayerAircraft hero = Play();
            GameState gs = GameState.Instance;
            PlayerConfig ps = gs.PlayerState;
            // One frame per pickup, so each is taken before the test changes the next setting.
            System.Action<string> take = kind =>
            {
                Place<Supply>(kind, hero.transform.position.x, hero.transform.position.y);
                Frames(1);
            };
            ps.health = 50;
            // Every grade in the list holds the same value, so the result does not hang on the
            // hero's grade.
            gs.ItemState.supplys[2].param2 = "60,60,60,60,60";
            take("HealthSupply");
            Assert.Equal(60, ps.health);
            gs.ItemState.supplys[2].param2 = "100,100,100,100,100";
            // The ceiling stops the heal at 65.
            ps.healthceiling = 65;
            take("HealthSupply");
            Assert.Equal(65, ps.health);

            take("LifeSupply");
            Assert.Equal(5, ps.lives);                    // lives_slot 5
            // Again the same value at every grade.
            gs.ItemState.supplys[7].param2 = "3,3,3,3,3";
            take("LifeSupply");
            Assert.Equal(3, PlayerPrefs.GetInt("lives"));

            ps.liveslot = 10;
            take("LifeSlotSupply");
            Assert.Equal(10, PlayerPrefs.GetInt("lives_slot"));   // livesceiling 10

            // Neither coin has a usable grade (-1, and 5 past a five-value list), so no coins are
            // given, yet both pickups are still removed.
            take("GoldCoinSupply");
            take("GoldCoinBigSupply");
            Assert.Equal(0, gs.Coins);
            Assert.Equal(0, Count<Supply>());
        }

        [Fact]
        public void Pickups_TimeOutFromTheirConfig_TheMagnetPullsThemIn()
        {
            PlayerAircraft hero = Play();
            GoldCoinSupply coin = Place<GoldCoinSupply>("GoldCoinSupply", 900f, 600f);
            DoubleMissileSupply free = Place<DoubleMissileSupply>("DoubleMissileSupply", 900f, 100f);
            Seconds(7.5f);
            // Destroyed objects compare equal to null, which these checks rely on.
            Assert.True(coin != null);
            Seconds(1f);
            Assert.True(coin == null);                 // timeout 8
            Assert.Equal(new Vector3(900f, 100f, 0f), free.transform.position);   // no timeout of its own

            // With the magnet on, the pickup is drawn to the hero and taken within two seconds.
            GameState.Instance.bMagnet = true;
            Seconds(2f);
            Assert.True(free == null);
        }

        [Fact]
        public void Items_BombAndTurret_PlacedByAPress_DestroyTheEnemiesInRange()
        {
            PlayerPrefs.SetInt("bombs", 2);
            Play();
            GameUI ui = Live<GameUI>();
            EnemyAircraft near = Place<EnemyAircraft>("Enemy", 800f, 500f);
            EnemyAircraft close = Place<EnemyAircraft>("Enemy", 1000f, 500f);   // within the bomb's 300
            EnemyAircraft far = Place<EnemyAircraft>("Enemy", 800f, 100f);
            // A press held for one frame and released, then two frames for the placed item to act.
            System.Action<float, float> press = (x, y) =>
            {
                Input.mousePosition = new Vector3(x, y, 0f);
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Frames(2);
            };
            // Arms the bomb; the press below puts it at the pointer.
            ui.UseBomb();
            press(800f, 500f);
            Assert.Equal(1, PlayerPrefs.GetInt("bombs"));
            Assert.Equal("1", ui.LabelBomb.text);
            // From the bomb at (800, 500): near is 0 and close 200 away, within 300; far at (800,
            // 100) is 400 away.
            Assert.False(near.IsAlive);
            Assert.False(close.IsAlive);
            Assert.True(far.IsAlive);
            Assert.Contains("ExplodeSFX", AudioSource.Played);

            // The turret goes to (300, 100), on far's line, 500 px to its left.
            ui.UseBattery();
            press(300f, 100f);
            Assert.Equal(0, PlayerPrefs.GetInt("battery"));
            Seconds(1.2f);
            // After 1.2 s the turret has put out one MBulletMonster; 1.5 s more and far is
            // destroyed.
            Assert.Equal(1, Count<MBulletMonster>());
            Seconds(1.5f);
            Assert.False(far.IsAlive);
        }

        [Fact]
        public void Items_HealthAndMushroom_SpendTheSavedCount_NothingWithoutOne()
        {
            // Two saved health items; the third use below finds none.
            PlayerPrefs.SetInt("addhealth", 2);
            Play();
            GameUI ui = Live<GameUI>();
            PlayerConfig ps = GameState.Instance.PlayerState;
            ps.health = 50;
            ui.AddHealth();
            // Each use adds 30: 50 to 80.
            Assert.Equal(80, ps.health);
            ps.health = 90;
            ui.AddHealth();
            Assert.Equal(100, ps.health);               // healthceiling
            ps.health = 40;
            ui.AddHealth();
            // With none left nothing is added, and the saved count stays at 0.
            Assert.Equal(40, ps.health);
            Assert.Equal(0, PlayerPrefs.GetInt("addhealth"));

            EnemyAircraftController enemy = Place<EnemyAircraftController>("Enemy", 1000f, 600f);
            // Moving left at 120 px/s from x = 1000.
            enemy.Init(new EnemyConfig { MonsterID = 0, x = 1000f, y = 600f, Speed = 120f });
            // No mushroom was saved, yet one is spent: the first test shows a count of 1 with none
            // saved.
            ui.UseMushroom();
            Assert.Equal(0, PlayerPrefs.GetInt("mushroom"));
            Seconds(1f);
            Assert.InRange(enemy.transform.position.x, 938f, 942f);   // half of 120 px/s
            // None left now, so this use sets no item state.
            ui.UseMushroom();
            Assert.Equal(0, GameState.Instance.nItemState);
            // 5.5 s after the mushroom the slowing has worn off: the next second covers the full
            // 120 px, within 2.
            Seconds(4.5f);
            float x = enemy.transform.position.x;
            Seconds(1f);
            Assert.InRange(x - enemy.transform.position.x, 118f, 122f);
        }
    }
}
