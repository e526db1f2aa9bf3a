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

        private EnemyAircraft mAircraft;
        private Vector3 mDirection = Vector3.zero;
        private float mFireElasped;

        private void Awake()
        {
            mAircraft = GetComponent<EnemyAircraft>();
        }

        /// <summary>
        /// Sets the enemy up from its level entry and its monster config.
        /// </summary>
        public void Init(EnemyConfig cfg)
        {
            MonItemConfig monster = GameState.Instance.MonsterState.GetMonItemConfig(cfg.MonsterID);
            mAircraft.Health = monster.health;
            mAircraft.Score = monster.score;
            mAircraft.Damage = monster.damage;
            mAircraft.SUP = cfg.SUP;
            mAircraft.Graphic.RenderColor = monster.GetColor(true);
            mAircraft.Graphic.UnderAttackColor = monster.GetColor(false);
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
