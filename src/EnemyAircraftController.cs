using UnityEngine;
using Cytania.ProjectAircraft.Config;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Flies an enemy: from its entry point across the play area at Speed (slowed while the
    /// mushroom's slowdowntime runs), or toward the hero while TraceAction holds, and fires an
    /// MBullet at the hero every FireTime seconds. It leaves once it is off the area.
    /// </summary>
    public class EnemyAircraftController : MonoBehaviour
    {
        public GameObject BulletPrefab;
        public float Speed = 100f;
        public float FireTime;
        public bool TraceAction;
        public int MonsterID;

        private EnemyAircraft mAircraft;
        private Vector3 mDirection = Vector3.zero;
        private float mFireElasped;

        private void Awake()
        {
            mAircraft = GetComponent<EnemyAircraft>();
            // A worm's segment comes from the one ahead of it, not from a level entry: it is the same monster.
            EnemyWorm worm = GetComponent<EnemyWorm>();
            if (worm != null && !worm.bIsHead && worm.pNode != null)
            {
                SetMonster(worm.pNode.GetComponent<EnemyAircraftController>().MonsterID);
            }
        }

        private void SetMonster(int nMonsterID)
        {
            MonItemConfig monster = GameState.Instance.MonsterState.GetMonItemConfig(nMonsterID);
            MonsterID = nMonsterID;
            mAircraft.Health = monster.health;
            mAircraft.Score = monster.score;
            mAircraft.Damage = monster.damage;
            mAircraft.Graphic.RenderColor = monster.GetColor(true);
            mAircraft.Graphic.UnderAttackColor = monster.GetColor(false);
        }

        /// <summary>
        /// Sets the enemy up from its level entry and its monster config.
        /// </summary>
        public void Init(EnemyConfig cfg)
        {
            SetMonster(cfg.MonsterID);
            mAircraft.SUP = cfg.SUP;
            Speed = cfg.Speed;
            FireTime = cfg.FireTime;
            mDirection = cfg.x > 640f ? Vector3.left : Vector3.right;
        }

        private void Update()
        {
            GameState gs = GameState.Instance;
            if (gs.IsPaused || gs.IsTest || gs.IsGameOver || gs.IsLevelWin || gs.IsLevelFailed || gs.IsRevive)
            {
                return;
            }
            if (!mAircraft.IsAlive)
            {
                return;
            }

            GameObject hero = GameObject.FindGameObjectWithTag("Player");
            Vector3 direction = mDirection;
            if (TraceAction && hero != null)
            {
                direction = (hero.transform.position - transform.position).normalized;
            }
            float speed = Speed;
            if (gs.PlayerState.slowdowntime > 0f)
            {
                speed *= gs.PlayerState.slowdowngrade;
            }
            Vector3 pos = transform.position + direction * speed * Time.deltaTime;
            if (pos.x < -100f || pos.x > 1380f || pos.y < -100f || pos.y > 820f)
            {
                Destroy(gameObject);
                return;
            }
            mAircraft.MoveTo(pos);

            if (FireTime > 0f && hero != null)
            {
                mFireElasped += Time.deltaTime;
                if (mFireElasped >= FireTime)
                {
                    mFireElasped = 0f;
                    GameObject bullet = (GameObject)Instantiate(BulletPrefab, transform.position, Quaternion.identity);
                    MBullet mb = bullet.GetComponent<MBullet>();
                    mb.Power = mAircraft.Damage;
                    mb.mDirection = (hero.transform.position - transform.position).normalized;
                }
            }
        }
    }
}
