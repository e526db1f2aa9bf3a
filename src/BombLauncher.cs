using UnityEngine;

namespace Cytania.ProjectAircraft
{
    /// <summary>
    /// An explosion effect: Launch plays the clip named EffectName and the object goes away when
    /// the clip has played (at once when there is no such clip).
    /// </summary>
    public class BombLauncher : MonoBehaviour
    {
        public string EffectName;
        public int nMode;
        public Aircraft nEnemy;
        public tk2dSpriteAnimator SpriteAnimator;

        public void Launch()
        {
            if (SpriteAnimator == null)
            {
                SpriteAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
            }
            tk2dSpriteAnimationClip clip = SpriteAnimator != null ? SpriteAnimator.GetClipByName(EffectName) : null;
            if (clip == null)
            {
                Destroy(gameObject);
                return;
            }
            SpriteAnimator.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip played)
            {
                SpriteAnimator.AnimationCompleted = null;
                Destroy(gameObject);
            };
            SpriteAnimator.Play(clip);
        }
    }
}
