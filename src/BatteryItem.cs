/*
 * Turns a placed item into a turret that fires an MBulletMonster at a live enemy within range on a
 * timer. Awake loads supply slot 5: the timeout, the range (param1), the splash radius (param2)
 * and the firing interval in seconds (param3). These strings sit in static fields, so every
 * BatteryItem shares the values from the most recent Awake. Update adds up frame time and calls
 * LaunchBullet once the interval is passed. LaunchBullet turns the sprite toward the chosen target
 * and passes the bullet its direction, its splash radius and the target's position.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace Cytania.ProjectAircraft
{
    public class BatteryItem : ItemNew
    {
        public GameObject MBulletMonsterPrefeb;

        private static string gradevalue1;
        private static string gradevalue2;
        private static string gradevalue3;

        public string ExplodeClipName;
        public AudioClip ExplodeSFX;
        private List<EnemyItem> mEnemyList = new List<EnemyItem>();
        
        public GameObject BombEffectPrefeb;
        public tk2dSprite SpritePao;
        
        public float fTimeCur;
        public float fTimeLimit;
        public bool bRepare;

        protected override void Awake()
        {
            mItemNewID = 5;  // for test
            if (mItemNewID >= 0 && mItemNewID < GameState.Instance.Item2State.supply2s.Length)
            {
                Cytania.ProjectAircraft.Config.Supply2Config cof = GameState.Instance.Item2State.supply2s[mItemNewID];
                mTimeOut = cof.timeout;
                gradevalue1 = cof.param1;
                gradevalue2 = cof.param2;
                gradevalue3 = cof.param3;
                fTimeCur = 0.0f;
                
                SpritePao = GetComponent<tk2dSprite>();
                fTimeLimit = 0.0f;
                // This is parsed with the invariant culture so a decimal point works on any
                // locale. param1 and param2 are parsed later with int.Parse and the current
                // culture.
                fTimeLimit = float.Parse(gradevalue3, CultureInfo.InvariantCulture);
                bRepare = false;

                // Shifts the item 0.0001 down on local z. LaunchBullet applies one more such
                // shift, only the first time it turns the sprite, guarded by bRepare.
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z - 0.0001f);
                
            }

        }
        protected void Update()
        {
            base.Update();
            // The test is strict, and the firing frame adds no time, so the real period is longer
            // than fTimeLimit. With a limit of 1.5 and 0.5 s frames, fTimeCur goes 0.5, 1.0, 1.5,
            // 2.0 and the shot comes on the fifth frame, every 2.5 s. The timer resets even when
            // no target is found.
            if (fTimeCur > fTimeLimit)
            {
                LaunchBullet();
                fTimeCur = 0;
            }
            else
            {
                fTimeCur += Time.deltaTime;
                if ((GameState.Instance.PlayerState.newplayer == 7) && (GameState.Instance.PlayerState.newplayer_state2 > 20))
                {
                    destroy();
                }
            }

        }
        
        protected override void OnItemNew(Collider other)
        {
            AircraftPart part = other.GetComponent<AircraftPart>();
            EnemyAircraftController enemyAC = part.Aircraft.GetComponent<EnemyAircraftController>();

           
        }
        protected void LaunchBullet()
        {
            if (mItemNewID >= 0 && mItemNewID < GameState.Instance.Item2State.supply2s.Length)
            {
                int range = 500;
                int splashRadius = 200;
                range = int.Parse(gradevalue1);
                splashRadius = int.Parse(gradevalue2);
                // Counts only objects tagged Enemy whose AircraftPart links to a live Aircraft.
                // Distances below use x and y only.
                var mapEnemies =
                from enemy in GameObject.FindGameObjectsWithTag("Enemy")
                let airpart = enemy.GetComponent<AircraftPart>()
                where airpart != null && airpart.Aircraft.IsAlive
                select airpart.Aircraft;
                int i = 0;
                // The list is reused across shots, so it is cleared first. i counts only the
                // enemies inside range.
                mEnemyList.Clear();
                foreach (Aircraft enemy in mapEnemies)
                {
                    Vector2 p_enemy = new Vector2(enemy.transform.position.x, enemy.transform.position.y);
                    Vector2 pos = new Vector2(transform.position.x, transform.position.y);
                    float distance = Vector2.Distance(p_enemy, pos);
                    if (distance < range)
                    {
                        mEnemyList.Add(new EnemyItem(i, distance, enemy));
                        i++;
                    }
                }
                // The order comes from EnemyItem's own comparison, and entry 0 after sorting
                // becomes the target.
                mEnemyList.Sort();
                Aircraft mTarget = null;
                
                // Aim at the nearest enemy in range
                if (mEnemyList.Count() > 0)
                {   
                    mTarget = (Aircraft)mEnemyList[0].EnemyObj;
                    Vector2 p_target = new Vector2(mTarget.transform.position.x, mTarget.transform.position.y);
                    Vector2 p = new Vector2(transform.position.x, transform.position.y);
                    Vector2 target = p_target - p;

                    Vector3 m_direction = new Vector3(target.x, target.y, 0.0f);
                    m_direction.Normalize();
                    Vector3 m_position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 0.001f);

                    if(SpritePao != null)
                    {
                        // Atan2 gives radians, which are then turned into degrees; subtracting 90
                        // points the sprite's up axis at the target. A target straight right gives
                        // 0 and a rotation of -90; one straight above gives 90 and a rotation of
                        // 0. SpritePao is on this same object, so the whole battery turns.
                        float factor =  Mathf.Atan2(target.y, target.x);
                        factor = factor * 180 / Mathf.PI; 
                        SpritePao.transform.localEulerAngles = new Vector3(0.0f, 0.0f, factor - 90.0f);
                        
                        if(bRepare == false)
                        {
                            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z - 0.0001f);
                            bRepare = true;
                        }
  
                    }
                    
                    GameObject mBulletObj = (GameObject)Object.Instantiate(MBulletMonsterPrefeb, m_position, Quaternion.identity);
                    
                    mBulletObj.GetComponent<MBulletMonster>().BombEffectPrefeb = BombEffectPrefeb;
                    mBulletObj.GetComponent<MBulletMonster>().mDirection = m_direction;
                    
                    mBulletObj.GetComponent<MBulletMonster>().nPixel = splashRadius;
                    // mPosition is a snapshot of where the target was when the shot was fired. The
                    // bullet spawns 0.001 above the battery's z.
                    mBulletObj.GetComponent<MBulletMonster>().mPosition = new Vector3(mTarget.transform.position.x, mTarget.transform.position.y, mTarget.transform.position.z);

                }
                
                
            }

        }
       
    }
}
