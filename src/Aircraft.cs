using UnityEngine;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Base of the hero, the ghost and the enemies. A hit counts at most once per damage window:
    /// after a counted hit at fStartTime (GameState.ElaspedTime) further hits are ignored until
    /// fDamageTime seconds have passed.
    /// </summary>
    public abstract class Aircraft : MonoBehaviour
    {
        public float fStartTime = -1000f;
        public float fDamageTime;

        private bool mIsDead;

        public AircraftGraphic Graphic
        {
            get { return GetComponent<AircraftGraphic>(); }
        }

        public bool IsAlive
        {
            get { return !mIsDead; }
        }

        protected virtual void Awake()
        {
            foreach (AircraftPart part in GetComponentsInChildren<AircraftPart>(true))
            {
                part.Aircraft = this;
            }
        }

        protected virtual void Start()
        {
        }

        public virtual void MoveTo(Vector3 pos)
        {
            transform.position = pos;
        }

        /// <summary>
        /// True when the hit counts: the craft is alive and outside its damage window.
        /// </summary>
        public virtual bool ReceiveDamage(int damage)
        {
            if (mIsDead)
            {
                return false;
            }
            float now = GameState.Instance.ElaspedTime;
            if (now >= fStartTime && now - fStartTime < fDamageTime)
            {
                return false;
            }
            return true;
        }

        public virtual void BombExplode()
        {
            mIsDead = true;
        }

        protected virtual void explode()
        {
            mIsDead = true;
            Graphic.Explode(() =>
            {
                GameObject.Destroy(this.gameObject);
            });
            OnExploded();
        }

        protected virtual void OnExploded()
        {
        }

        /// <summary>
        /// A trigger on one of the craft's parts (see CollisionEventDispatcher).
        /// </summary>
        public virtual void OnPartTriggerEnter(Collider other)
        {
        }
    }
}
