using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Cytania.ProjectAircraft.AI;
using Cytania.ProjectAircraft.Config;
using System.Globalization;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// The game's state, kept across scenes: the configs from Resources, the player's save
    /// (defaults overlaid with PlayerPrefs) and the run of the current level, which Update plays
    /// while the hero is in the scene.
    /// </summary>
    public class GameState : MonoBehaviour
    {
        private static GameState mInstance;
        /// <summary>
        /// Lazily creates a persistent "_GameState" object on first access and loads everything
        /// at once, so the first caller already sees the configs and the save.
        /// </summary>
        public static GameState Instance
        {
            get
            {
                if (mInstance == null)
                {
                    GameObject go = new GameObject()
                    {
                        name = "_GameState",
                    };
                    GameObject.DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<GameState>();
                    mInstance.LoadAll();
                }
                return mInstance;
            }
        }

        public event Action StatusChanged;
        public event Action PlayerChanged;
        public event Action LevelWin;
        public event Action LevelFailed;
        public event Action CfgLoaded;

        public ItemConfig ItemState;
        public Item2Config Item2State;
        public WeaponConfig WeaponState;
        public WeaponPartConfig WeaponPartState;
        public MonsterConfig MonsterState;
        public PlayerConfig PlayerStateDef;
        public PlayerConfig PlayerState;

        // the run of the current level
        public LevelConfig Level;
        public float ElaspedTime;
        public int Score;
        public int Coins;
        public int Items;

        public bool IsPaused;
        public bool IsTest;
        public bool IsGameOver;
        public bool IsLevelWin;
        public bool IsLevelFailed;
        public bool IsRevive;
        public bool IsNewPlayer;

        public int nWinState;
        public int nFailedState;
        public int nLevelState;
        public int nDengLuState;
        public int nClickCount;
        public int nDeathNum;
        public int nItemState;
        public int nItemsCount;
        public int nEnemiesCount;
        public float mGetItemTime;
        public bool bMagnet;
        public bool bNeedGhost;
        public bool bSetSound;
        public bool bHome;
        public int[] nToggle = new int[4];

        private int mTutorialKey;
        private float mTutorialTime;

        private static T LoadConfig<T>(string name)
        {
            TextAsset asset = Resources.Load(name) as TextAsset;
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(asset.text))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        private void LoadAll()
        {
            ItemState = LoadConfig<ItemConfig>("items");
            Item2State = LoadConfig<Item2Config>("item2s");
            WeaponState = LoadConfig<WeaponConfig>("weapons");
            WeaponPartState = LoadConfig<WeaponPartConfig>("weaponparts");
            MonsterState = LoadConfig<MonsterConfig>("monsters");
            PlayerStateDef = LoadConfig<PlayerConfig>("player");
            PlayerState = LoadConfig<PlayerConfig>("player");

            LoadPrefs();
            MyStart(false);

            Raise(ref CfgLoaded);
        }

        /// <summary>
        /// The saved value of key; a missing key is saved with the given default, so the screens
        /// that read PlayerPrefs see the same values as PlayerState.
        /// </summary>
        private static int LoadPref(string key, int value)
        {
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetInt(key);
            }
            PlayerPrefs.SetInt(key, value);
            return value;
        }

        /// <summary>
        /// One cost key per entry of a comma list, the entry's index appended to the 1-based ID:
        /// price "0,100" of weapon 0 gives gun_cst10 = 0 and gun_cst11 = 100.
        /// </summary>
        private static void LoadPrices(string prefix, int nID, string price)
        {
            string[] prices = price.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < prices.Length; i++)
            {
                LoadPref(prefix + (nID + 1).ToString() + i.ToString(), int.Parse(prices[i]));
            }
        }

        /// <summary>
        /// Overlays the keys the screens save on the defaults from the data.
        /// </summary>
        private void LoadPrefs()
        {
            PlayerConfig p = PlayerState;
            p.coins = LoadPref("coins", p.coins);
            p.score = LoadPref("score", p.score);
            p.lives = LoadPref("lives", p.lives);
            p.liveslot = LoadPref("lives_slot", p.liveslot);
            p.levelcur = LoadPref("levelID", p.levelcur);
            p.levelfinish = LoadPref("levelID_finish", p.levelfinish);
            p.weapon1 = LoadPref("CurGun", p.weapon1);
            p.weapon2 = LoadPref("CurPal", p.weapon2);
            p.addhealth = LoadPref("addhealth", p.addhealth);
            p.addshield = LoadPref("addshield", p.addshield);
            p.bombs = LoadPref("bombs", p.bombs);
            p.battery = LoadPref("battery", p.battery);
            p.mushroom = LoadPref("mushroom", p.mushroom);
            p.baoji50 = LoadPref("baoji50", p.baoji50);
            p.shanghai75 = LoadPref("shanghai75", p.shanghai75);
            p.coins2x = LoadPref("coins2x", p.coins2x);
            p.musicon = LoadPref("MusicOn", p.musicon);
            p.soundon = LoadPref("SoundOn", p.soundon);
            // Weapon and item keys are 1-based, as the wizard and NWItem write them.
            foreach (WeaponItemConfig weapon in WeaponState.weapons)
            {
                p.SetWeaponGrade(weapon.ID, LoadPref("gun_grd" + (weapon.ID + 1).ToString(), p.GetWeaponGrade(weapon.ID)));
                LoadPref("gun_lck" + (weapon.ID + 1).ToString(), weapon.unlock ? 1 : 0);
                LoadPrices("gun_cst", weapon.ID, weapon.price);
            }
            foreach (SupplyConfig supply in ItemState.supplys)
            {
                p.SetItemGrade(supply.ID, LoadPref("item_grd" + (supply.ID + 1).ToString(), p.GetItemGrade(supply.ID)));
                LoadPrices("item_cst", supply.ID, supply.price);
            }
        }

        /// <summary>
        /// Calls the handlers whose MonoBehaviour still lives; handlers of objects destroyed with
        /// an earlier scene are dropped.
        /// </summary>
        private static void Raise(ref Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                UnityEngine.Object target = handler.Target as UnityEngine.Object;
                if (handler.Target is UnityEngine.Object && target == null)
                {
                    handlers -= handler;
                }
                else
                {
                    handler();
                }
            }
        }

        public void UpdateStatus()
        {
            Raise(ref StatusChanged);
        }

        /// <summary>
        /// Called as the home screen starts. A save wiped meanwhile (no coins key left) starts
        /// again from the defaults, as a fresh install does.
        /// </summary>
        public void InitSDK()
        {
            if (!PlayerPrefs.HasKey("coins"))
            {
                LoadAll();
            }
        }

        public void MyStart()
        {
            MyStart(true);
        }

        /// <summary>
        /// Prepares the run of PlayerState.levelcur. bGhost true restarts the level for a revived
        /// player (score, coins, kills and the ghost kept); false starts a fresh run.
        /// </summary>
        public void MyStart(bool bGhost)
        {
            if (PlayerState.levelcur < 1)
            {
                PlayerState.levelcur = 1;
            }
            LevelConfig prev = Level;
            Level = LoadConfig<LevelConfig>("level" + PlayerState.levelcur.ToString());

            ElaspedTime = 0f;
            IsPaused = false;
            IsTest = false;
            IsGameOver = false;
            IsLevelWin = false;
            IsLevelFailed = false;
            IsRevive = false;
            nWinState = 0;
            nFailedState = 0;
            nItemState = 0;
            bMagnet = false;
            bNeedGhost = bGhost;

            if (!bGhost)
            {
                Score = 0;
                Coins = 0;
                Items = 0;
                PlayerState.bStar3 = true;
                PlayerState.health = PlayerStateDef.health;
                PlayerState.shieldtime = 0f;
                PlayerState.firepowertime = 0f;
                PlayerState.slowdowntime = 0f;
            }
            else if (prev != null)
            {
                // The kills carry on, as the score does.
                Level.nEnemyTotal = prev.nEnemyTotal;
                Level.nEnemyDead = prev.nEnemyDead;
            }

            BuildWeapons();
        }

        private static string GradeValue(string values, int nGrade)
        {
            string[] grades = values.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return grades[Mathf.Min(nGrade, grades.Length - 1)];
        }

        /// <summary>
        /// One WeaponParam per part of the current gun, with the values of the gun's grade.
        /// </summary>
        private void BuildWeapons()
        {
            PlayerState.WeaponList.Clear();
            WeaponItemConfig weapon = WeaponState.GetWeaponConfig(PlayerState.weapon1);
            int nGrade = Mathf.Max(PlayerState.GetWeaponGrade(weapon.ID), 0);

            for (int i = 0; i < weapon.GetWeaponPartsCount(); i++)
            {
                WeaponPartItemConfig part = weapon.GetWeaponParts(i);
                WeaponParam wp = PlayerState.NewWP();
                wp.weapon_posx = part.posx;
                wp.weapon_posy = part.posy;
                wp.weapon_follow = part.follow;
                wp.weapon_destroyratio = part.destroyratio;
                wp.weapon_speed = part.speed;
                wp.weapon_bullettrc_param = part.bullettrc_param;
                wp.weapon_spprc = part.spprc;
                wp.weapon_nodamage = part.nodamage;
                wp.weapon_bullettype = weapon.weapontype;
                wp.weapon_damage1 = int.Parse(GradeValue(part.damage1, nGrade));
                wp.weapon_damage2 = int.Parse(GradeValue(part.damage2, nGrade));
                wp.weapon_cd1 = float.Parse(GradeValue(part.cooldowntime1, nGrade), CultureInfo.InvariantCulture);
                wp.weapon_cd2 = float.Parse(GradeValue(part.cooldowntime2, nGrade), CultureInfo.InvariantCulture);
                wp.weapon_ghost_speed = wp.weapon_speed;
                wp.weapon_ghost_damage1 = wp.weapon_damage1;
                wp.weapon_ghost_cd1 = wp.weapon_cd1;

                // The shots of the highest listed grade not above the gun's grade.
                int nAngleGrade = part.GradeAngles.Where(ga => ga.grade <= nGrade).Max(ga => ga.grade);
                foreach (GradeAngleConfig ga in part.GradeAngles)
                {
                    if (ga.grade == nAngleGrade)
                    {
                        int nAngle = (ga.angle % 360 + 360) % 360;
                        wp.weapon_anglearray[nAngle] = 1;
                        wp.weapon_aiarray[nAngle] = ga.ai;
                    }
                }
            }
        }

        public void PauseGame()
        {
            IsPaused = true;
        }

        public void ResumeGame()
        {
            IsPaused = false;
        }

        public void RestartGame()
        {
            MyStart(false);
            bHome = false;
            Application.LoadLevel("Loading");
        }

        public void ReturnToMainMenu()
        {
            IsPaused = false;
            bHome = true;
            Application.LoadLevel("Loading");
        }

        public void GameOver()
        {
            IsGameOver = true;
        }

        /// <summary>
        /// 0 keeps the level for a revived player; 1 leaves a finished level, moving on to the
        /// next level after a win and staying on it after a failure.
        /// </summary>
        public void ChangeLevel(int nMode)
        {
            if (nMode == 0)
            {
                Raise(ref PlayerChanged);
            }
            else if (IsLevelWin)
            {
                if (Resources.Load("level" + (Level.ID + 1).ToString()) != null)
                {
                    PlayerState.levelcur = Level.ID + 1;
                    PlayerPrefs.SetInt("levelID", PlayerState.levelcur);
                }
                Raise(ref LevelWin);
            }
            else
            {
                Raise(ref LevelFailed);
            }
        }

        /// <summary>
        /// Saves the level's stars, the next level unlocked, and the run's coins and score.
        /// </summary>
        private void OnLevelWin()
        {
            IsLevelWin = true;

            int nStar = PlayerState.bStar3 ? 3 : 2;
            string key = "Star_" + Level.ID.ToString();
            if (PlayerPrefs.GetInt(key) < nStar)
            {
                PlayerPrefs.SetInt(key, nStar);
            }
            if (PlayerState.levelfinish < Level.ID + 1)
            {
                PlayerState.levelfinish = Level.ID + 1;
                PlayerPrefs.SetInt("levelID_finish", PlayerState.levelfinish);
            }

            // The result panel shows the coins doubled while coins2x is on.
            int nCoins = PlayerState.coins2x >= 0 ? Coins * 2 : Coins;
            PlayerState.coins = LoadPref("coins", PlayerState.coins) + nCoins;
            PlayerPrefs.SetInt("coins", PlayerState.coins);
            PlayerState.score = LoadPref("score", PlayerState.score) + Score;
            PlayerPrefs.SetInt("score", PlayerState.score);

            UpdateStatus();
        }

        /// <summary>
        /// The in-game tutorial's waiting steps: clicks move the story on, the item steps wait
        /// for the item (the mushroom used, the turret chosen; it is placed once the hero is back),
        /// and the play steps wait a few seconds.
        /// </summary>
        private void UpdateNewPlayer()
        {
            if (Input.GetMouseButtonDown(0))
            {
                nClickCount++;
            }
            int key = PlayerState.newplayer * 100 + PlayerState.newplayer_state2;
            if (key != mTutorialKey)
            {
                mTutorialKey = key;
                mTutorialTime = 0f;
            }
            mTutorialTime += Time.deltaTime;

            int nNewPlayer = PlayerState.newplayer;
            if (nNewPlayer == 1 || nNewPlayer == 3 || nNewPlayer == 5)
            {
                if (nClickCount > 0)
                {
                    PlayerState.newplayer = nNewPlayer + 1;
                }
                return;
            }
            if (nNewPlayer != 7)
            {
                return;
            }
            int nState2 = PlayerState.newplayer_state2;
            if ((nState2 < 2 || nState2 == 9 || nState2 == 18) && mTutorialTime > 8f)
            {
                PlayerState.newplayer_state2 = (nState2 < 2) ? 2 : nState2 + 2;
            }
            else if ((nState2 == 3 || nState2 == 12 || nState2 == 21) && nClickCount > 0)
            {
                PlayerState.newplayer_state2 = nState2 + 1;
            }
            else if ((nState2 == 5 && PlayerState.mushroom <= 0) || (nState2 == 14 && nItemState == 5))
            {
                PlayerState.newplayer_state2 = nState2 + 1;
            }
            else if ((nState2 == 7 || nState2 == 16) && mTutorialTime > 0.5f)
            {
                PlayerState.newplayer_state2 = nState2 + 1;
            }
        }

        private void SpawnGroups(float fFrom, float fTo)
        {
            foreach (WaveConfig wave in Level.Waves)
            {
                foreach (GroupConfig group in wave.GetGroupConfig(fFrom - wave.WaveSpawnTime))
                {
                    if (group.GroupSpawnTime >= fTo - wave.WaveSpawnTime)
                    {
                        break;
                    }
                    foreach (EnemyConfig enemy in group.Enemies)
                    {
                        // The monster names its prefab (a worm's head, say); "Enemy" when it names none.
                        string name = MonsterState.GetMonItemConfig(enemy.MonsterID).name;
                        GameObject prefab = Resources.Load(string.IsNullOrEmpty(name) ? "Enemy" : name) as GameObject;
                        GameObject go = (GameObject)Instantiate(prefab, new Vector3(enemy.x, enemy.y, 0f), Quaternion.identity);
                        go.GetComponent<EnemyAircraftController>().Init(enemy);
                    }
                }
            }
        }

        protected void Update()
        {
            bool bTutorial = IsNewPlayer && PlayerState.newplayer >= 0 && PlayerState.newplayer < 8;
            if (bTutorial)
            {
                UpdateNewPlayer();
            }

            // A level failed on the last life goes on to the result panel.
            if (IsLevelFailed && !IsRevive && nFailedState == 0)
            {
                IsRevive = true;
                nFailedState = 2;
            }

            // The level runs only in play, while the hero is in the scene.
            if (GameObject.FindGameObjectWithTag("Player") == null)
            {
                return;
            }

            if (IsPaused || IsTest || IsGameOver || IsLevelWin || IsLevelFailed || IsRevive)
            {
                return;
            }

            float fPrev = ElaspedTime;
            ElaspedTime += Time.deltaTime;
            SpawnGroups(fPrev, ElaspedTime);

            if (bTutorial)
            {
                // The tutorial has no end by time: the waves come round again.
                if (ElaspedTime > Level.LevelTime)
                {
                    ElaspedTime = 0f;
                }
                return;
            }

            // The same countdown as the HUD shows.
            if ((int)(Level.LevelTime + 5f - ElaspedTime) <= 0)
            {
                OnLevelWin();
            }
        }
    }
}
