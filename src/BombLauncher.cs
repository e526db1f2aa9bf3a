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

        public void Launch()
        {
            tk2dSpriteAnimator animator = GetComponentInChildren<tk2dSpriteAnimator>();
            tk2dSpriteAnimationClip clip = animator.GetClipByName(EffectName);
            if (clip == null)
            {
                Destroy(gameObject);
                return;
            }
            animator.AnimationCompleted = delegate
            {
                Destroy(gameObject);
            };
            animator.Play(clip);
        }
    }
}
