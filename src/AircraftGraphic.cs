using UnityEngine;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// A craft's look over its tk2dSpriteAnimator: idle and explode clips, tint, and a short flash
    /// in UnderAttackColor when hit.
    /// </summary>
    public class AircraftGraphic : MonoBehaviour
    {
        public string IdleClipName;
        public string ExplodeClipName;
        public Color UnderAttackColor = Color.red;
        public float UnderAttackTime = 0.1f;

        private tk2dSpriteAnimator mSpriteAnimator;
        private Color mColor;
        private float mAttackTime;

        /// <summary>
        /// World box of the craft's first collider.
        /// </summary>
        public Bounds Bounds
        {
            get { return GetComponentInChildren<BoxCollider>().bounds; }
        }

        public Color RenderColor
        {
            get { return mSpriteAnimator.Sprite.color; }
            set { mSpriteAnimator.Sprite.color = value; }
        }

        protected virtual void Awake()
        {
            mSpriteAnimator = GetComponent<tk2dSpriteAnimator>();
            mSpriteAnimator.Play(IdleClipName);
        }

        protected virtual void Update()
        {
            if (mAttackTime > 0f)
            {
                mAttackTime -= Time.deltaTime;
                if (mAttackTime <= 0f)
                {
                    RenderColor = mColor;
                }
            }
        }

        public void UnderAttack()
        {
            if (mAttackTime <= 0f)
            {
                mColor = RenderColor;
            }
            RenderColor = UnderAttackColor;
            mAttackTime = UnderAttackTime;
        }

        /// <summary>
        /// Plays the explode clip and calls back once it has played; without the clip the callback
        /// runs at once.
        /// </summary>
        public void Explode(System.Action callback)
        {
            tk2dSpriteAnimationClip clip = mSpriteAnimator.GetClipByName(ExplodeClipName);
            if (clip == null)
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            mSpriteAnimator.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip played)
            {
                mSpriteAnimator.AnimationCompleted = null;
                if (callback != null)
                {
                    callback();
                }
            };
            mSpriteAnimator.Play(clip);
        }

        public void Explode()
        {
            Explode(null);
        }

        public virtual void SetIdleClip(string strClipName)
        {
            IdleClipName = strClipName;
            mSpriteAnimator.Play(strClipName);
        }
    }
}
