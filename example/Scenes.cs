// The engine's part of the scenes: a builder for each scene the game loads, the prefabs it instantiates, and one helper
// that gives every reference a scene object leaves unset a blank placeholder. Tests reuse these builders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Cytania.ProjectAircraft.Example
{
    public static class Scenes
    {
        // Levels on the map: five pages of seven (LevelSelect pages 0 to 4).
        const int LevelCount = 35;

        // Scene objects that fields of the same name share (panels, the windows they switch).
        static readonly Dictionary<string, GameObject> Named = new Dictionary<string, GameObject>();
        static readonly List<Component> Wired = new List<Component>();

        /// <summary>
        /// Registers the builders of "home", "Level", "Loading" and "GamePlay" and the prefabs. Call it after
        /// EngineHost.Reset, then EngineHost.LoadScene("home").
        /// </summary>
        public static void RegisterAll()
        {
            EngineHost.RegisterScene("home", BuildHome);
            EngineHost.RegisterScene("Level", BuildLevel);
            EngineHost.RegisterScene("Loading", BuildLoading);
            EngineHost.RegisterScene("GamePlay", BuildGamePlay);
            RegisterPrefabs();
        }

        static void BuildHome()
        {
            Begin(true);
            Panel<GameGetGiftTipPanel>("Panel_Tip", true);
            Panel<GameGetGift1Panel>("Panel_HaoHua", true);
            GameGetLoginPanel login = Panel<GameGetLoginPanel>("Panel_DengLu", false);
            HomeStart home = Fill(Go("HomeStart", null).AddComponent<HomeStart>(), true);
            FillAll();
            // The settings panel opens only through onSetClic.
            home.Panel.SetActive(false);
            home.little.SetActive(false);
            home.back.SetActive(false);
            home.ShopBtn.AddComponent<UIButton>();
            home.GiftBtn.AddComponent<UIButton>();
            Children(login.SpParent, "Day", 7, typeof(UISprite));
        }

        static void BuildLevel()
        {
            Begin(true);
            Panel<GameGetGiftTipPanel>("Panel_Tip", true);
            Panel<GameBuyLifePanel>("Panel_BuyLife", true);
            Named["GetGiftPanel"] = Panel<GameGetGift1Panel>("Panel_HaoHua", true).gameObject;
            Panel<GameGetGift2Panel>("Panel_ChaoZhi", true);
            Panel<GameGetGift3Panel>("Panel_XinYun", true);
            Panel<GameNewPlayerLevelPanel>("NewPlayerPanel", true);
            Panel<GameNewPlayerPanel>("Panel_NewPlayerGift", false);   // the new player's gift offer; no code opens it
            GameSetWizardWnd wizard = Panel<GameSetWizardWnd>("SubWnd", false);

            HomeLevel home = Go("HomeLevel", null).AddComponent<HomeLevel>();
            home.TabPage = Children(home.gameObject, "Tab", 4, typeof(UIButton), typeof(UIToggle));
            home.TabContentPage = new[] { Go("Page_Map", home.gameObject), Go("Page_Upgrade", home.gameObject),
                Go("Page_Rank", home.gameObject), Go("Page_Shop", home.gameObject) };
            home.HilightSpt = Array.ConvertAll(Children(home.gameObject, "Hilight", 4, typeof(UISprite)), g => g.GetComponent<UISprite>());
            GameObject map = home.TabContentPage[0], upgrade = home.TabContentPage[1], shop = home.TabContentPage[3];
            Named["MainWnd"] = map;

            // The level map: one spawn point per level under NodeParent, paged by the level camera.
            LevelSelect select = Built(Go("LevelSelect", map).AddComponent<LevelSelect>());
            select.NodePrefab_L = (GameObject)Resources.Load("LevelNode");
            select.NodeParent = Go("NodeParent", select.gameObject);
            GameObject[] spawns = Children(select.NodeParent, "Spawn", LevelCount);
            for (int i = 0; i < spawns.Length; i++) spawns[i].transform.localPosition = new Vector3(150f * i, 0f, 0f);
            select.Level_Camera = Go("Level_Camera", map, typeof(UIDraggableCamera));
            Panel<GameMainRestorePanel>("Panel_Restore", true).Panel = Named["Panel_Restore"];

            // The upgrade page: one NWItem row per item.
            Built(Go("Weapons", upgrade).AddComponent<NWWeaponPanel>());
            for (int i = 0; i < 9; i++)
            {
                NWItem row = Go("Item_" + i, upgrade).AddComponent<NWItem>();
                row.nItemID = i;
                Fill(row);
                Children(row.itemIntro, "Intro", 2);
                Children(row.GradeTable.gameObject, "Grade", 4, typeof(UISprite));
            }

            // The shop page: packs and coins, paged by their own camera.
            Built(Go("Shop", shop).AddComponent<NWShop>());
            Built(Go("ShopTitle", shop).AddComponent<NWShopTitle>());
            GiftSelect gifts = Built(Go("GiftSelect", shop).AddComponent<GiftSelect>());
            gifts.Level_Camera = Go("ShopGiftCamera", shop, typeof(UIDraggableCamera));
            home.ShopGiftCamera = gifts.Level_Camera.GetComponent<UIDraggableCamera>();

            // The wizard: weapon buttons (state 0), palette buttons (state 1), consumables (state 2).
            wizard.WeaponSelect = new[] { Go("WeaponSelect", wizard.gameObject), Go("PalSelect", wizard.gameObject) };
            for (int i = 0; i < 4; i++) WeaponButton(wizard.WeaponSelect[0], "Weapon_" + i);
            for (int i = 1; i < 4; i++) WeaponButton(wizard.WeaponSelect[1], "Pal_" + i);
            wizard.ContentItem2 = Go("ContentItem2", wizard.gameObject);
            GameItem2Wnd item2Wnd = Built(wizard.ContentItem2.AddComponent<GameItem2Wnd>());
            item2Wnd.Panel = wizard.ContentItem2;
            item2Wnd.Item2Array = new Item2Select[10];
            for (int i = 0; i < item2Wnd.Item2Array.Length; i++)
            {
                item2Wnd.Item2Array[i] = Built(Go("Item2_" + i, wizard.ContentItem2).AddComponent<Item2Select>());
                item2Wnd.Item2Array[i].nItem2ID = i;
            }
            Fill(home, true);
            FillAll();
        }

        static void BuildLoading()
        {
            Begin(false);
            GameLoadingPanel loading = Panel<GameLoadingPanel>("Panel_Loading", true);
            GameShopPanel progress = Panel<GameShopPanel>("Panel_Progress", true);
            FillAll();
            Children(loading.ProgressObj, "Step", 10, typeof(UISprite));
            Children(progress.ProgressObj, "Step", 10, typeof(UISprite));
        }

        static void BuildGamePlay()
        {
            Begin(true);
            Panel<GameGetGiftTipPanel>("Panel_Tip", true);
            GameGetGift1Panel haoHua = Panel<GameGetGift1Panel>("Panel_HaoHua", true);
            Panel<GameGetGift2Panel>("Panel_ChaoZhi", true);
            GameGetGift3Panel xinYun = Panel<GameGetGift3Panel>("Panel_XinYun", true);
            Panel<GameGetLoginPanel>("Panel_DengLu", true);
            Panel<GameGetGift4Panel>("Panel_XinShou", true);
            Panel<GameBuyLifePanel>("Panel_BuyLife", true);
            GameGetBonusPanel bonus = Panel<GameGetBonusPanel>("Panel_Bonus", true);
            GameResultPanel result = Panel<GameResultPanel>("goGameResultPanel", true);
            Panel<GameRevivePanel>("goGameRevivePanel", true);
            GameResult2Panel result2 = Panel<GameResult2Panel>("goGameResult2Panel", true);
            GamePausePanel pause = Panel<GamePausePanel>("goGamePausePanel", true);
            Panel<GameGetGiftPanel>("GameGetGiftPanel", true);
            Panel<GameRestorePanel>("Panel_Restore", true).Panel = Named["Panel_Restore"];
            result.GetGiftPanel = haoHua.gameObject;
            result.GetBonusPanel = bonus.gameObject;
            result2.GetGiftPanel = xinYun.gameObject;
            result2.GetBonusPanel = bonus.gameObject;

            // The hero, with the prefab its ghost and a revived hero come from.
            GameObject prefab = (GameObject)Resources.Load("Hero");
            GameObject hero = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(200f, 360f, 0f), Quaternion.identity);
            hero.name = "Hero";
            hero.GetComponent<PlayerAircraft>().nID = PlayerIndex.Hero;
            hero.GetComponent<PlayerAircraft>().PlayerPrefab = prefab;
            Built(Go("InputManager", null).AddComponent<InputManager>()).Player = hero.GetComponent<PlayerController>();

            // The lightning effect, from the top of the play area down to its bottom.
            LSrun lightning = Built(Go("Lightning", null).AddComponent<LSrun>());
            lightning.start = Go("LightningStart", lightning.gameObject).transform;
            lightning.start.position = new Vector3(640f, 720f, 0f);
            lightning.finish = Go("LightningFinish", lightning.gameObject, typeof(BoxCollider));
            lightning.finish.transform.position = new Vector3(640f, 0f, 0f);
            lightning.Ls = (GameObject)Resources.Load("LeS");

            GameUI ui = Go("GameUI", null).AddComponent<GameUI>();
            ui.PlayerObj = hero;
            Fill(ui, true);
            FillAll();
            ui.Panel_Loading.SetActive(false);
            ui.StorySprite2.gameObject.AddComponent<TweenPosition>();
            ui.StorySprite3.gameObject.AddComponent<TweenPosition>();
            ui.SpMidLine.AddComponent<TweenPosition>();
            ui.GoldCoinLabel.gameObject.AddComponent<TweenScale>();
            // The pause panel's toggles are the sprites 1, 2 (music) and 4, 5 (sound) under Panel.
            Children(pause.Panel, "Button", 6, typeof(UISprite));
            pause.Panel.AddComponent<TweenPosition>();
            // Ten bonus cards, each a face sprite with its cover sprite below it.
            foreach (GameObject card in Children(bonus.Gift_Parent, "Card", 10, typeof(UIButton), typeof(UISprite)))
                Go("Cover", card, typeof(UISprite));
        }

        static void RegisterPrefabs()
        {
            GameObject node = Prefab("LevelNode", typeof(LevelNode));
            Children(node, "Mark", 8, typeof(UISprite));
            Go("Boy", Go("BoyHolder", node), typeof(UISprite), typeof(UISpriteAnimation));
            Register(node);

            GameObject effect = Prefab("BombEffect", typeof(BombLauncher));
            Clips(effect, "boom3", "boom4");
            Register(effect);

            GameObject bullet = Prefab("MBullet", typeof(MBullet));
            Box(bullet, 12f, 12f);
            Register(bullet);

            GameObject turretBullet = Prefab("MBulletMonster", typeof(MBulletMonster));
            Box(turretBullet, 12f, 12f);
            Register(turretBullet);

            GameObject missile = Prefab("Missile", typeof(Missile));
            Box(missile, 24f, 8f);
            Register(missile);

            // The pickups by their ItemConfig ID, as EnemyAircraft drops them (SUP).
            Type[] supplies = { null, typeof(FirePowerSupply), typeof(HealthSupply), typeof(DoubleMissileSupply),
                typeof(GoldCoinSupply), typeof(GoldCoinBigSupply), null, typeof(LifeSupply), typeof(LifeSlotSupply) };
            GameObject[] supplyPrefabs = new GameObject[supplies.Length];
            for (int i = 0; i < supplies.Length; i++)
            {
                if (supplies[i] == null) continue;
                supplyPrefabs[i] = Prefab(supplies[i].Name, supplies[i]);
                Box(supplyPrefabs[i], 32f, 32f);
                supplyPrefabs[i].GetComponent<Supply>().SupplySFX = new AudioClip("SupplySFX");
                Register(supplyPrefabs[i]);
            }

            Register(Enemy("Enemy", "enemy_idle", "enemy_explode", supplyPrefabs, bullet));

            // The worm (monster "Worm"): its head spawns the segments; a segment that comes to lead plays "insect_idle".
            GameObject segment = Enemy("WormBody", "insect_body", "insect_explode", supplyPrefabs, bullet, typeof(EnemyWorm));
            Clips(segment, "insect_body", "insect_explode", "insect_idle");
            Register(segment);
            GameObject head = Enemy("Worm", "insect_idle", "insect_explode", supplyPrefabs, bullet, typeof(EnemyWorm));
            EnemyWorm worm = head.GetComponent<EnemyWorm>();
            worm.bIsHead = true;
            worm.NumOfBody = 3;
            worm.BodyOfWorm = segment;
            Register(head);

            // The items in play sit under a holder that ItemNew removes when it goes.
            GameObject bomb = Prefab("BombItem");
            BombItem bombItem = Go("Item", bomb, typeof(BombItem)).GetComponent<BombItem>();
            Box(bombItem.gameObject, 64f, 64f);
            bombItem.SpriteAnimator = Clips(bombItem.gameObject, "bomb_idle", "bomb_explode");
            bombItem.IdleClipName = "bomb_idle";
            bombItem.ExplodeClipName = "bomb_explode";
            bombItem.BombEffectPrefeb = effect;
            bombItem.SupplySFX = new AudioClip("SupplySFX");
            bombItem.ExplodeSFX = new AudioClip("ExplodeSFX");
            Register(bomb);

            GameObject battery = Prefab("BatteryItem");
            BatteryItem turret = Go("Item", battery, typeof(tk2dSprite), typeof(BatteryItem)).GetComponent<BatteryItem>();
            Box(turret.gameObject, 64f, 64f);
            turret.MBulletMonsterPrefeb = turretBullet;
            turret.BombEffectPrefeb = effect;
            turret.SupplySFX = new AudioClip("SupplySFX");
            turret.ExplodeSFX = new AudioClip("ExplodeSFX");
            Register(battery);

            GameObject boltChild = Bolt("LeSChild", null);
            Register(boltChild);
            Register(Bolt("LeS", boltChild));

            // The hero: the scene's hero is made from it, and so are its ghost and a revived hero.
            GameObject hero = Prefab("Hero", typeof(PlayerController), typeof(PlayerAircraftGraphic), typeof(PlayerAircraft));
            hero.tag = "P_P";
            Craft(hero, "Player", "hero_idle", "hero_explode");
            PlayerAircraftGraphic graphic = hero.GetComponent<PlayerAircraftGraphic>();
            graphic.InitClipName = "hero_init";
            graphic.GetItemClipName = "hero_getitem";
            graphic.ShieldClipName = "hero_shield";
            graphic.Dispear1ClipName = "hero_dispear1";
            graphic.Dispear2ClipName = "hero_dispear2";
            graphic.SpriteAnimatorEffect = Clips(Go("Effect", hero), "hero_init", "hero_getitem", "hero_shield", "hero_dispear1", "hero_dispear2");
            graphic.HeroInitWord = Go("HeroInitWord", hero);
            graphic.GunArray = Children(hero, "Gun", 4);
            PlayerController controller = hero.GetComponent<PlayerController>();
            controller.MissilePrefab = missile;
            controller.BombItemPrefab = bomb;
            controller.BatteryItemPrefab = battery;
            controller.BombEffectPrefab = effect;
            Register(hero);
        }

        // An enemy craft with these idle and explode clips, its drops and its shot.
        static GameObject Enemy(string path, string idle, string explode, GameObject[] supplyPrefabs, GameObject bullet, params Type[] more)
        {
            GameObject enemy = Prefab(path, typeof(AircraftGraphic), typeof(EnemyAircraft), typeof(EnemyAircraftController));
            foreach (Type t in more) enemy.AddComponent(t);
            Craft(enemy, "Enemy", idle, explode);
            enemy.GetComponent<EnemyAircraft>().SupplyPrefabs = supplyPrefabs;
            enemy.GetComponent<EnemyAircraftController>().BulletPrefab = bullet;
            return enemy;
        }

        // A craft's sprite with its idle and explode clips, and its body: an AircraftPart with the given tag.
        static void Craft(GameObject craft, string tag, string idle, string explode)
        {
            Clips(craft, idle, explode);
            AircraftGraphic graphic = craft.GetComponent<AircraftGraphic>();
            graphic.IdleClipName = idle;
            graphic.ExplodeClipName = explode;
            GameObject body = Go("Body", craft, typeof(AircraftPart));
            body.tag = tag;
            Box(body, 64f, 48f);
        }

        static GameObject Bolt(string path, GameObject child)
        {
            GameObject bolt = Prefab(path, typeof(LeS), typeof(Light), typeof(LensFlare), typeof(TrailRenderer));
            Box(bolt, 8f, 8f);
            bolt.GetComponent<LeS>().child = child;
            return bolt;
        }

        // ---- helpers ----

        static void Begin(bool bMusic)
        {
            Named.Clear();
            Wired.Clear();
            if (!bMusic)
            {
                return;
            }
            GameObject music = Go("Music", null);
            music.tag = "Music";
            BGMTransition bgm = music.AddComponent<BGMTransition>();
            bgm.AudioClip = new AudioClip("bgm_" + EngineHost.CurrentScene);
            bgm.IsLoop = true;
        }

        static GameObject Go(string name, GameObject parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        static GameObject[] Children(GameObject parent, string name, int count, params Type[] components)
        {
            GameObject[] list = new GameObject[count];
            for (int i = 0; i < count; i++) list[i] = Go(name + i, parent, components);
            return list;
        }

        // A panel: a root object named as the fields that show it, with its component and the TweenPosition panels play.
        static T Panel<T>(string name, bool active) where T : Component
        {
            GameObject go = Go(name, null, typeof(TweenPosition));
            go.SetActive(active);
            Named[name] = go;
            return Built(go.AddComponent<T>());
        }

        static T Built<T>(T component) where T : Component
        {
            Wired.Add(component);
            return component;
        }

        static void FillAll()
        {
            foreach (Component c in Wired) Fill(c);
        }

        // Gives each null public field of c a blank placeholder: a GameObject or a library component (UILabel,
        // UISprite, UIButton, tweens, ...) on a new child named after the field (the object of that name when the
        // scene has one; "Panel_This" is c's own object), a few of them for arrays, and an AudioClip named after
        // the field. With share, the new placeholders serve later fields of the same name.
        static T Fill<T>(T c, bool share = false) where T : Component
        {
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) == null)
                {
                    object blank = Blank(c.gameObject, f.Name, f.FieldType, share);
                    if (blank != null) f.SetValue(c, blank);
                }
            }
            return c;
        }

        static object Blank(GameObject owner, string name, Type t, bool share)
        {
            if (t == typeof(AudioClip)) return new AudioClip(name);
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                if (e != typeof(GameObject) && !IsLibraryComponent(e)) return null;
                Array list = Array.CreateInstance(e, 5);
                for (int i = 0; i < list.Length; i++) list.SetValue(Blank(owner, name + i, e, false), i);
                return list;
            }
            if (t != typeof(GameObject) && !IsLibraryComponent(t)) return null;
            GameObject go;
            if (name == "Panel_This") go = owner;
            else if (!Named.TryGetValue(name, out go))
            {
                go = Go(name, owner);
                if (share) Named[name] = go;
            }
            if (t == typeof(GameObject)) return go;
            // Buttons show a sprite, which the game looks up below them.
            if (t == typeof(UIButton) && go.GetComponent<UISprite>() == null) go.AddComponent<UISprite>();
            Component c = go.GetComponent(t);
            return c != null ? c : go.AddComponent(t);
        }

        static bool IsLibraryComponent(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(GameObject).Assembly;
        }

        // A weapon button: its name ends in the weapon ID; below it the lock sprite and the icon, whose name ends in _1/_2.
        static void WeaponButton(GameObject parent, string name)
        {
            GameObject button = Go(name, parent, typeof(UIButton));
            Go("Lock", button, typeof(UISprite));
            Go("Icon", button, typeof(UISprite)).GetComponent<UISprite>().spriteName = name.ToLowerInvariant() + "_1";
        }

        // A prefab under construction: inactive, so that nothing runs before it is registered.
        static GameObject Prefab(string path, params Type[] components)
        {
            GameObject go = new GameObject(path);
            go.SetActive(false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        static void Register(GameObject prefab)
        {
            EngineHost.RegisterPrefab(prefab.name, prefab);
        }

        static void Box(GameObject go, float width, float height)
        {
            // Shots already carry the BoxCollider their RequireComponent added: size that one, not a second.
            BoxCollider box = go.GetComponent<BoxCollider>();
            (box != null ? box : go.AddComponent<BoxCollider>()).size = new Vector3(width, height, 1f);
        }

        // A sprite animator with these clips, four frames each at 20 fps; only idle clips loop.
        static tk2dSpriteAnimator Clips(GameObject go, params string[] names)
        {
            tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
            if (animator == null) animator = go.AddComponent<tk2dSpriteAnimator>();
            animator.Clips = new tk2dSpriteAnimationClip[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                animator.Clips[i] = new tk2dSpriteAnimationClip
                {
                    name = names[i],
                    fps = 20f,
                    frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame() },
                    wrapMode = names[i].EndsWith("idle") ? tk2dSpriteAnimationClip.WrapMode.Loop : tk2dSpriteAnimationClip.WrapMode.Once,
                };
            }
            return animator;
        }
    }
}
