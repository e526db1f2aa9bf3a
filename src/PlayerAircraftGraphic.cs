/*
 * Drives the player's effect animator: the init clip plays in Start, and Awake hooks the
 * PlayerController's get-item and ghost-disappear events, so a PlayerController must sit on the
 * same object. It also shows one gun from GunArray at a time and reports the hero disappear clip's
 * length.
 */
using UnityEngine;
using Cytania.ProjectAircraft;

namespace Cytania.ProjectAircraft
{
    public class PlayerAircraftGraphic
        : AircraftGraphic
    {
        public tk2dSpriteAnimator SpriteAnimatorEffect;
        private PlayerController mController;
        public string InitClipName;
        public string GetItemClipName;
        public string ShieldClipName;
        public string Dispear2ClipName;
        public string Dispear1ClipName;
        public GameObject HeroInitWord;
        /// <summary>
        /// 
        /// Weapons
        /// 
        /// </summary>
        public GameObject[] GunArray;
        /// <summary>
        /// Index of the shown gun in GunArray.
        /// </summary>
        public int nCurGun;

        protected override void Awake()
        {
            base.Awake();

            mController = GetComponent<PlayerController>();
            
            mController.GetItemAction += PlayAnimGetItem;
            mController.DispearGhostAction += PlayAnimDispearGhost;
        }

        protected void Start()
        {
            SpriteAnimatorEffect.Play(InitClipName);
        }

        protected override void Update()
        {
            base.Update();
        }

        public void PlayAnimGetItem()
        {
            // Counts each pickup in GameState.Items before playing the clip.
            GameState.Instance.Items++;
            SpriteAnimatorEffect.Play(GetItemClipName);
        }

        public void PlayAnimDispearGhost()
        {
            SpriteAnimatorEffect.Play(Dispear2ClipName);
        }
        /// <summary>
        /// An out-of-range index keeps the previous nCurGun but still refreshes every gun: with
        /// three guns, SetCurGun(5) leaves the current one showing.
        /// </summary>
        public void SetCurGun(int nGun)
        {
            if(nGun >= 0 && nGun < GunArray.Length)
            {
                nCurGun = nGun;
            }
            for (int i = 0; i < GunArray.Length; ++i)
            {
                GameObject curGO = GunArray[i];
                if (curGO != null)
                {
                    curGO.SetActive(nCurGun == i);
                }
            }
        }

        public override void SetIdleClip(string strClipName)
        {
            base.SetIdleClip(strClipName);
        }

        /// <summary>
        /// Returns the clip's length in seconds as frames over fps: 12 frames at 24 fps gives 0.5,
        /// while a missing clip or an fps of 0 gives 1.
        /// </summary>
        public float PlayAnimDispearHero()
        {
            tk2dSpriteAnimationClip clip = SpriteAnimatorEffect.GetClipByName(Dispear1ClipName);
            if(clip != null)
            {
                SpriteAnimatorEffect.Play(clip);

                float fLen = 1.0f;
                if(clip.fps > 0.0f)
                {
                    fLen = clip.frames.Length * 1.0f / clip.fps;
                }

                return fLen;
            }

            return 1.0f;
        }

        public void PlayAnimShield()
        {
            SpriteAnimatorEffect.Play(ShieldClipName);
        }
    }
}
