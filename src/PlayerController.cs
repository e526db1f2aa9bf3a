/*
 * Drives one player craft each frame from the shared GameState, as hero or ghost according to ID.
 * Update does nothing while paused or in test. When the run ends with health at zero or below it
 * kills the hero, and it idles during revive or after death; otherwise it advances its own clock,
 * mTime. The hero counts down the shield, fire-power and slow-down timers, then either places a
 * pending item or moves and fires, and appends its position and mTime to LastPosList; the ghost
 * instead replays PosArray against its own clock. Fire keeps one cooldown per weapon part and
 * Launch spawns one missile per non-zero angle, while the item methods spend a PlayerState count,
 * save it to PlayerPrefs and refresh the status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Cytania.ProjectAircraft.Config;
using System.Globalization;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Flies and fires the player craft. The hero follows the pointer while the button is held,
    /// fires every weapon part of PlayerState.WeaponList and records its path for the ghost; the
    /// ghost replays the stored path (PlayerState.PosArray) and fires on its own. The hero faces
    /// the middle of the play area: right on the left half, left on the right half.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {
        public PlayerIndex ID;
        public bool mIsShield;
        public event Action GetItemAction;
        public event Action DispearGhostAction;

        public GameObject MissilePrefab;
        public GameObject BombItemPrefab;
        public GameObject BatteryItemPrefab;
        public GameObject BombEffectPrefab;
        /// <summary>
        /// Pointer-chasing speed in units per second: at 800 and a 0.02 s frame, the hero moves at
        /// most 16 units.
        /// </summary>
        public float Speed = 800.0f;

        private PlayerAircraft mAircraft;
        private bool mIsFiring;
        /// <summary>
        /// Seconds of unpaused, live play since this controller started. Cooldowns and the recorded
        /// path both use it, and Replay compares PosArray times with the ghost's own copy.
        /// </summary>
        private float mTime;
        /// <summary>
        /// The next time each weapon part may fire, indexed like WeaponList. It starts empty so
        /// that the first Fire sizes it, and the zeros let every part fire at once.
        /// </summary>
        private float[] mNextFire = new float[0];
        private bool mBaoji50;
        private bool mShanghai75;
        private Vector3 mStartPos;

        private void Awake()
        {
            mAircraft = GetComponent<PlayerAircraft>();
            // The spawn point; ContinueRevive starts the next hero here.
            mStartPos = transform.position;
            // The boosts count for the level they were held at when it began (GameUI counts them
            // down as the level starts).
            mBaoji50 = GameState.Instance.PlayerState.baoji50 >= 0;
            mShanghai75 = GameState.Instance.PlayerState.shanghai75 >= 0;
        }

        private void Start()
        {
            GetComponent<PlayerAircraftGraphic>().SetCurGun(GameState.Instance.PlayerState.weapon1);
            // Only the first life starts a fresh recording; after a death, the next hero keeps
            // adding to the same list.
            if (ID == PlayerIndex.Hero && GameState.Instance.nDeathNum == 0)
            {
                GameState.Instance.PlayerState.LastPosList.Clear();
            }
        }

        /// <summary>
        /// The flag holds from OnSpaceDown to OnSpaceUp, and while it holds the hero both follows
        /// the pointer and fires.
        /// </summary>
        public void OnSpaceDown()
        {
            mIsFiring = true;
        }

        public void OnSpaceUp()
        {
            mIsFiring = false;
        }

        private void Update()
        {
            GameState gs = GameState.Instance;
            PlayerConfig ps = gs.PlayerState;
            // Returns before mTime advances, so paused time is neither recorded nor counted toward
            // cooldowns.
            if (gs.IsPaused || gs.IsTest)
            {
                return;
            }
            if (gs.IsGameOver || gs.IsLevelWin || gs.IsLevelFailed)
            {
                // The run ended with the hero dead: final death.
                if (ID == PlayerIndex.Hero && ps.health <= 0 && mAircraft.IsAlive)
                {
                    mAircraft.DoDead();
                }
                return;
            }
            // During revive, or while the craft is dead, nothing moves and no position is
            // recorded.
            if (gs.IsRevive || !mAircraft.IsAlive)
            {
                return;
            }
            mTime += Time.deltaTime;

            // The ghost skips the timers and the recording, and it fires whether or not the button
            // is held.
            if (ID == PlayerIndex.Ghost)
            {
                Replay();
                Fire();
                return;
            }

            // Each timer falls by the frame time and stops at zero: 0.01 s left and a 0.02 s frame
            // give 0.
            ps.shieldtime = Mathf.Max(0f, ps.shieldtime - Time.deltaTime);
            mIsShield = ps.shieldtime > 0f;
            ps.firepowertime = Mathf.Max(0f, ps.firepowertime - Time.deltaTime);
            ps.slowdowntime = Mathf.Max(0f, ps.slowdowntime - Time.deltaTime);

            // While an item is being placed the hero neither moves nor fires, but its position is
            // still recorded below.
            if (gs.nItemState == 4 || gs.nItemState == 5)
            {
                // The next press places the chosen item where it lands.
                if (Input.GetMouseButtonDown(0))
                {
                    PlaceItem(gs.nItemState == 4);
                }
            }
            else if (mIsFiring && ps.health > 0)
            {
                Vector3 target = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);
                // MoveTowards never overshoots: a target 5 units away with a 16-unit step is
                // reached exactly, and z stays unchanged.
                mAircraft.MoveTo(Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime));
                Fire();
            }

            // One sample is taken per live frame, even when standing still, so the ghost's replay
            // keeps the hero's timing.
            ps.LastPosList.Add(new TimePos(transform.position, mTime));
            ps.CurtElaspedTime = mTime;
        }

        private void Replay()
        {
            PlayerConfig ps = GameState.Instance.PlayerState;
            // Catches up on every sample due by now, so a long frame applies several and the last
            // one wins; the index lives in PlayerState, not in this controller.
            while (ps.PosArrayIndex < ps.PosArray.Length && ps.PosArray[ps.PosArrayIndex].fTime <= mTime)
            {
                mAircraft.MoveTo(ps.PosArray[ps.PosArrayIndex].vPos);
                ps.PosArrayIndex++;
            }
            // An empty or used-up path raises DispearGhostAction and ends the ghost.
            if (ps.PosArrayIndex >= ps.PosArray.Length)
            {
                if (DispearGhostAction != null)
                {
                    DispearGhostAction();
                }
                mAircraft.GhostExplode();
            }
        }

        private void Fire()
        {
            List<WeaponParam> list = GameState.Instance.PlayerState.WeaponList;
            // A change in the number of weapon parts reallocates the array, so every part is ready
            // to fire at once.
            if (mNextFire.Length != list.Count)
            {
                mNextFire = new float[list.Count];
            }
            bool bPower = GameState.Instance.PlayerState.firepowertime > 0f;
            for (int i = 0; i < list.Count; i++)
            {
                if (mTime < mNextFire[i])
                {
                    continue;
                }
                WeaponParam wp = list[i];
                // The ghost has its own cooldown; the hero uses weapon_cd2 while fire power runs.
                float cd = ID == PlayerIndex.Ghost ? wp.weapon_ghost_cd1 : (bPower ? wp.weapon_cd2 : wp.weapon_cd1);
                mNextFire[i] = mTime + cd;
                // weapon_anglearray is read for degrees 0 to 359, and each non-zero entry fires
                // one missile at that angle.
                for (int nAngle = 0; nAngle < 360; nAngle++)
                {
                    if (wp.weapon_anglearray[nAngle] != 0f)
                    {
                        Launch(i, wp, nAngle, cd, bPower);
                    }
                }
            }
        }

        private void Launch(int nPart, WeaponParam wp, int nAngle, float cd, bool bPower)
        {
            // The craft faces right left of x = 640 and left from there on; at x = 300, facing is
            // 1.
            float facing = transform.position.x < 640f ? 1f : -1f;
            // The muzzle offset is mirrored with the facing, so weapon_posx is always measured
            // forward.
            Vector3 pos = transform.position + new Vector3(wp.weapon_posx * facing, wp.weapon_posy, 0f);
            GameObject go = (GameObject)Instantiate(MissilePrefab, pos, Quaternion.identity);
            // The sprite is flipped against the facing: a facing of 1 gives an x scale of -1.
            go.transform.localScale = new Vector3(-facing, 1f, 1f);
            float rad = nAngle * Mathf.Deg2Rad;

            Missile missile = go.GetComponent<Missile>();
            // Angle 0 points forward and 90 points straight up; the x part is mirrored, so 45
            // degrees while facing left gives (-0.71, 0.71).
            missile.mDirectionNew = new Vector3(Mathf.Cos(rad) * facing, Mathf.Sin(rad), 0f);
            missile.StantardSpeed = ID == PlayerIndex.Ghost ? wp.weapon_ghost_speed : wp.weapon_speed;
            missile.Power = GetDamage(wp, bPower);
            missile.nType = wp.weapon_bullettype;
            missile.nAI = wp.FindAIByAngleIndex(nAngle);
            missile.mWeaponPartID = nPart;
            missile.bFollow = wp.weapon_follow;
            // The missile lives for weapon_destroyratio cooldowns: a 0.2 s cooldown and a ratio of
            // 5 give 1 s.
            missile.fTimeOut = cd * wp.weapon_destroyratio;
            missile.ID = ID;
            // This is null when no enemy is alive.
            missile.EnemyLocked = NearestEnemy();
        }

        /// <summary>
        /// damage2 while firepowertime runs, else damage1; shanghai75 adds 75%, and baoji50 doubles
        /// the hit half of the time. The ghost hits with its own damage.
        /// </summary>
        private int GetDamage(WeaponParam wp, bool bPower)
        {
            if (ID == PlayerIndex.Ghost)
            {
                return wp.weapon_ghost_damage1;
            }
            float damage = bPower ? wp.weapon_damage2 : wp.weapon_damage1;
            if (mShanghai75)
            {
                // Worked: a damage1 of 10 becomes 17.5 here, or 35 on a critical roll. The cast
                // truncates, so without the critical the hit is 17.
                damage *= 1.75f;
            }
            if (mBaoji50 && UnityEngine.Random.value < 0.5f)
            {
                damage *= 2f;
            }
            return (int)damage;
        }

        private static IEnumerable<Aircraft> LiveEnemies()
        {
            // Enemies are found through tagged, active AircraftPart objects and yielded lazily, so
            // IsAlive is checked as each one is reached.
            return from enemy in GameObject.FindGameObjectsWithTag("Enemy")
                   let part = enemy.GetComponent<AircraftPart>()
                   where part != null && part.Aircraft != null && part.Aircraft.IsAlive
                   select part.Aircraft;
        }

        private GameObject NearestEnemy()
        {
            // FirstOrDefault gives null when no enemy is found.
            Aircraft nearest = LiveEnemies().OrderBy(enemy => Vector3.Distance(enemy.transform.position, transform.position)).FirstOrDefault();
            return nearest != null ? nearest.gameObject : null;
        }

        /// <summary>
        /// Spends one bomb or battery at the pointer with z 0, saves the new count at once and
        /// clears nItemState, so the next press moves and fires again. UseBomb and UseBattery clear
        /// the state beforehand when the count is already zero.
        /// </summary>
        private void PlaceItem(bool bBomb)
        {
            PlayerConfig ps = GameState.Instance.PlayerState;
            Vector3 pos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f);
            if (bBomb)
            {
                ps.bombs--;
                PlayerPrefs.SetInt("bombs", ps.bombs);
                Instantiate(BombItemPrefab, pos, Quaternion.identity);
            }
            else
            {
                ps.battery--;
                PlayerPrefs.SetInt("battery", ps.battery);
                Instantiate(BatteryItemPrefab, pos, Quaternion.identity);
            }
            GameState.Instance.nItemState = 0;
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Item2 3: adds param1 health, up to healthceiling.
        /// </summary>
        public void AddHealth()
        {
            PlayerConfig ps = GameState.Instance.PlayerState;
            if (ps.addhealth <= 0)
            {
                return;
            }
            ps.addhealth--;
            PlayerPrefs.SetInt("addhealth", ps.addhealth);
            // Worked: a health of 3, a param1 of "2" and a healthceiling of 4 give 4; param1 is
            // parsed as an integer with the current culture.
            ps.health = Mathf.Min(ps.health + int.Parse(GameState.Instance.Item2State.GetSupply2Config(3).param1), ps.healthceiling);
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Item2 2: a shield for param1 seconds that soaks the next hit.
        /// </summary>
        public void AddShield()
        {
            PlayerConfig ps = GameState.Instance.PlayerState;
            if (ps.addshield <= 0)
            {
                return;
            }
            ps.addshield--;
            PlayerPrefs.SetInt("addshield", ps.addshield);
            // The duration replaces any time left rather than adding to it.
            ps.shieldtime = float.Parse(GameState.Instance.Item2State.GetSupply2Config(2).param1, CultureInfo.InvariantCulture);
            GetComponent<PlayerAircraftGraphic>().PlayAnimShield();
            GameState.Instance.UpdateStatus();
        }

        /// <summary>
        /// Item2 4: the next press places a BombItem (GameUI has set nItemState 4).
        /// </summary>
        public void UseBomb()
        {
            // This only cancels the placement when none are left; otherwise the state stays for
            // PlaceItem.
            if (GameState.Instance.PlayerState.bombs <= 0)
            {
                GameState.Instance.nItemState = 0;
            }
        }

        /// <summary>
        /// Item2 5: the next press places a BatteryItem (GameUI has set nItemState 5).
        /// </summary>
        public void UseBattery()
        {
            if (GameState.Instance.PlayerState.battery <= 0)
            {
                GameState.Instance.nItemState = 0;
            }
        }

        /// <summary>
        /// Item2 6: enemies fly at param2 times their speed for param1 seconds.
        /// </summary>
        public void UseMushroom()
        {
            PlayerConfig ps = GameState.Instance.PlayerState;
            if (ps.mushroom > 0)
            {
                ps.mushroom--;
                PlayerPrefs.SetInt("mushroom", ps.mushroom);
                ps.slowdowntime = float.Parse(GameState.Instance.Item2State.GetSupply2Config(6).param1, CultureInfo.InvariantCulture);
                ps.slowdowngrade = float.Parse(GameState.Instance.Item2State.GetSupply2Config(6).param2, CultureInfo.InvariantCulture);
                GameState.Instance.UpdateStatus();
            }
            // The item state is cleared whether or not a mushroom was spent.
            GameState.Instance.nItemState = 0;
        }

        public void AddFirePowerTime(float value)
        {
            // Adds to any time left, so pickups stack.
            GameState.Instance.PlayerState.firepowertime += value;
        }

        public void GetItem()
        {
            if (GetItemAction != null)
            {
                GetItemAction();
            }
        }

        /// <summary>
        /// Spends a big bomb: every live enemy explodes. nEnemiesCount keeps how many it took.
        /// </summary>
        public void LaunchBomb(int nMode)
        {
            GameState gs = GameState.Instance;
            // With no big bomb left nothing happens, and nEnemiesCount keeps its old value.
            if (gs.PlayerState.bigbombs <= 0)
            {
                return;
            }
            gs.PlayerState.bigbombs--;
            int nCount = 0;
            foreach (Aircraft enemy in LiveEnemies())
            {
                GameObject bombObj = (GameObject)Instantiate(BombEffectPrefab, enemy.transform.position, Quaternion.identity);
                BombLauncher launcher = bombObj.GetComponent<BombLauncher>();
                launcher.EffectName = "boom3";
                launcher.nMode = nMode;
                launcher.nEnemy = enemy;
                launcher.Launch();
                // The damage goes through the enemy's own ReceiveDamage, so its base check still
                // applies.
                enemy.ReceiveDamage(10000);
                nCount++;
            }
            gs.nEnemiesCount = nCount;
        }

        /// <summary>
        /// Revive spending a life: this hero goes (DoRevive) and a new one starts where this one
        /// did; its Start brings in the ghost of the recorded run.
        /// </summary>
        public void ContinueRevive()
        {
            mAircraft.DoRevive();
            foreach (AircraftPart part in GetComponentsInChildren<AircraftPart>(true))
            {
                // Untagging the old parts stops enemies from treating them as the player on
                // contact and keeps them out of tag lookups.
                part.tag = "Untagged";
            }
            // The ID is set on the prefab itself before cloning, so this clone and every later
            // clone start as hero.
            mAircraft.PlayerPrefab.GetComponent<PlayerAircraft>().nID = PlayerIndex.Hero;
            GameObject hero = (GameObject)Instantiate(mAircraft.PlayerPrefab, mStartPos, Quaternion.identity);
            // The prefab is handed on so that the new hero can revive the same way.
            hero.GetComponent<PlayerAircraft>().PlayerPrefab = mAircraft.PlayerPrefab;
            PlayerController controller = hero.GetComponent<PlayerController>();
            // The boosts are copied because the new hero's Awake reads counts that may have been
            // counted down since the level began.
            controller.mBaoji50 = mBaoji50;
            controller.mShanghai75 = mShanghai75;
            // When an input manager is present, it is pointed at the new controller so that
            // presses reach it.
            InputManager input = (InputManager)FindObjectOfType(typeof(InputManager));
            if (input != null)
            {
                input.Player = controller;
            }
        }

        /// <summary>
        /// Revive in place (after the bomb): health back, the magnet on.
        /// </summary>
        public void ContinueGame()
        {
            mAircraft.DoRevive_UseBomb();
        }
    }
}
