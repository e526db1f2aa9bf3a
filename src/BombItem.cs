/*
 * Acts as a pickup bomb. When OnItemNew runs, it finds each live enemy within the radius from
 * param2 of supply slot 4, measured on the x-y plane. It spawns a BombLauncher effect on each one
 * and deals each 10000 damage. The first hit also plays the bomb's explode animation and spawns
 * one more effect at the bomb. Awake loads the slot values into static fields that all BombItem
 * instances share, and looks up the idle and explode clips by name.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Cytania.ProjectAircraft
{
    public class BombItem : ItemNew
    {
        public GameObject BombEffectPrefeb;
        private static string gradevalue1;
        private static string gradevalue2;
        private static string gradevalue3;

                    
        public string ExplodeClipName;
        public AudioClip ExplodeSFX;
        private List<EnemyItem> mEnemyList = new List<EnemyItem>();
        
        

        public string IdleClipName;
        public tk2dSpriteAnimator SpriteAnimator;

        protected tk2dSpriteAnimationClip mExplodeClip;
        protected tk2dSpriteAnimationClip mIdleClip;
        

        private int nFrameCount;
        private int nFrameMax;
        private bool bExplode;

        /// <summary>
        /// A callback runs once, on the next AnimationCompleted, and then removes itself. With a
        /// null callback, any handler set earlier stays attached. bExplode is true only during this
        /// call.
        /// </summary>
        public void Explode(System.Action callback)
        {
            bExplode = true;
            if (callback != null)
            {
                SpriteAnimator.AnimationCompleted = delegate(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
                {
                    callback();
                    SpriteAnimator.AnimationCompleted = null;
                };
            }
            SpriteAnimator.Play(mExplodeClip);
            // The SFX plays only when soundon is 0, the on value, and newplayer is not negative.
            if (GameState.Instance.PlayerState.soundon == 0 && (GameState.Instance.PlayerState.newplayer >= 0))
            {
                AudioManager.Instance.PlaySFX(ExplodeSFX);
            }

            bExplode = false;
            
            // Ties the remaining lifetime to the clip rate: a 20 fps clip gives 1.0.
            mTimeOut = SpriteAnimator.ClipFps * 0.05f;
        }
        
        public void Explode()
        {
            Explode(null);
        }
        protected override void Awake()
        {
            mItemNewID = 4;  // for test
            if (mItemNewID >= 0 && mItemNewID < GameState.Instance.Item2State.supply2s.Length)
            {
                Cytania.ProjectAircraft.Config.Supply2Config cof = GameState.Instance.Item2State.supply2s[mItemNewID];
                gradevalue1 = cof.param1;
                gradevalue2 = cof.param2;
                gradevalue3 = cof.param3;
                mTimeOut = cof.timeout;

                
                
            }
            bExplode = false;
            nFrameMax = 40;
            nFrameCount = nFrameMax;
            
            mIdleClip = SpriteAnimator.GetClipByName(IdleClipName);
            mExplodeClip = SpriteAnimator.GetClipByName(ExplodeClipName);

            // A missing clip only logs a warning here. The name fields must match clips in the
            // animator's library.
            if (mIdleClip == null)
            {
                Debug.LogWarning(string.Format("Idle clip '{0}' not exist.", IdleClipName));
            }
            if (mExplodeClip == null)
            {
                Debug.LogWarning(string.Format("Explode clip '{0}' not exist.", ExplodeClipName));
            }

        }
        
        protected override void OnItemNew(Collider other)
        {
            AircraftPart part = other.GetComponent<AircraftPart>();
            EnemyAircraftController enemyAC = part.Aircraft.GetComponent<EnemyAircraftController>();

			if (mItemNewID >= 0 && mItemNewID < GameState.Instance.Item2State.supply2s.Length)
			{
			    int Damage = 1;
                int radius = 400;
                Damage = int.Parse(gradevalue1);
                
                radius = int.Parse(gradevalue2);
                
    			// The enemy list is built once, before any damage, so aircraft killed inside the
    			// loop are still visited.
    			var mapEnemies =
    			from enemy in GameObject.FindGameObjectsWithTag("Enemy")
    			let airpart = enemy.GetComponent<AircraftPart>()
    			where airpart != null && airpart.Aircraft.IsAlive
    			select airpart.Aircraft;
    			int i = 0;
    			mEnemyList.Clear();
    			foreach (Aircraft enemy in mapEnemies)
    			{
    				Vector2 p_enemy = new Vector2(enemy.transform.position.x, enemy.transform.position.y);
    				Vector2 pos = new Vector2(transform.position.x, transform.position.y);
    				float distance = Vector2.Distance(p_enemy, pos);
    				if (distance < radius)
    				{
    					mEnemyList.Add(new EnemyItem(i, distance, enemy));
    					i++;
    				}
    			}
    			mEnemyList.Sort();
    
                
                
    			// With no enemy in radius nothing happens: no effect, no damage and no explode
    			// animation. With three enemies the effects are boom3, boom4, boom3, chosen by
    			// even or odd index, plus one extra boom3 at the bomb.
    			int nCount = mEnemyList.Count();
    			for (int nItem = 0; nItem < nCount; nItem++ )
    			{   

    				Aircraft mTarget = (Aircraft)mEnemyList[nItem].EnemyObj;
    				
                    
    				Vector3 mPosition = mTarget.transform.position;
    				GameObject bombObj = (GameObject)Object.Instantiate(BombEffectPrefeb, mPosition, Quaternion.identity) ;
    				if(0 == nItem % 2)
    					bombObj.GetComponent<BombLauncher>().EffectName = "boom3";
    				else
    					bombObj.GetComponent<BombLauncher>().EffectName = "boom4";
                    bombObj.GetComponent<BombLauncher>().nMode = 1;
    				bombObj.GetComponent<BombLauncher>().nEnemy = mTarget;
    				bombObj.GetComponent<BombLauncher>().Launch();
    				mTarget.ReceiveDamage(10000);

    				
    				if(nItem == 0)
    				{
    					Explode();
    					// This extra effect sits at z 0.25 with nEnemy null, unlike the effects
    					// placed at each target's full position.
    					mPosition = new Vector3(transform.position.x, transform.position.y, 0.25f);
    					bombObj = (GameObject)Object.Instantiate(BombEffectPrefeb, mPosition, Quaternion.identity) ;
    					bombObj.GetComponent<BombLauncher>().EffectName = "boom3";
                        bombObj.GetComponent<BombLauncher>().nMode = 1;
    					bombObj.GetComponent<BombLauncher>().nEnemy = null;
    					bombObj.GetComponent<BombLauncher>().Launch();
    				}
    			}
			}
        }
    }
}
