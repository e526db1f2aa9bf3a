using UnityEngine;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// Base of the pickups: taken once by the hero (a part tagged Player), gone after mTimeOut
    /// seconds (0 = never) or when the run ends, and pulled toward the hero while
    /// GameState.bMagnet holds. Subclasses read their SupplyConfig in Awake.
    /// </summary>
    public abstract class Supply : MonoBehaviour
    {
        public AudioClip SupplySFX;
        public int mSupplyConfigID = 0;
        public float mTimeOut = 0.0f;
        public float MagnetSpeed = 600.0f;

        private bool mIsDestoryed = false;
        private float mElaspedTime = 0.0f;

        protected virtual void Awake()
        {
            mTimeOut = 0.0f;
        }

        protected abstract void OnSupply(Collider other);

        protected void OnTriggerEnter(Collider other)
        {
            if (other.tag != "Player" || mIsDestoryed)
            {
                return;
            }
            if (GameState.Instance.PlayerState.soundon == 0 && GameState.Instance.PlayerState.newplayer >= 0)
            {
                AudioManager.Instance.PlaySFX(SupplySFX);
            }
            // A collider without an AircraftPart or an owning aircraft takes the pickup but gets nothing.
            AircraftPart part = other.GetComponent<AircraftPart>();
            if (part != null && part.Aircraft != null)
            {
                OnSupply(other);
            }
            destroy();
        }

        protected void Update()
        {
            if (GameState.Instance.IsGameOver
                || GameState.Instance.IsLevelWin
                || GameState.Instance.IsLevelFailed
                || GameState.Instance.IsRevive)
            {
                destroy();
                return;
            }
            if (GameState.Instance.IsPaused || GameState.Instance.IsTest)
            {
                return;
            }

            if (GameState.Instance.bMagnet)
            {
                GameObject hero = GameObject.FindGameObjectWithTag("Player");
                if (hero != null)
                {
                    transform.position = Vector3.MoveTowards(transform.position, hero.transform.position, MagnetSpeed * Time.deltaTime);
                }
            }

            if (!Mathf.Approximately(mTimeOut, 0f))
            {
                mElaspedTime += Time.deltaTime;
                if (mElaspedTime > mTimeOut)
                {
                    destroy();
                }
            }
        }

        private void destroy()
        {
            if (!mIsDestoryed)
            {
                mIsDestoryed = true;
                if (GameState.Instance.nItemsCount > 0)
                {
                    GameState.Instance.nItemsCount--;
                }
                Destroy(gameObject);
            }
        }
    }
}
