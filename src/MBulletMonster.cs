/*
 * Moves a projectile each frame in local space along mDirection at StantardSpeed units per second.
 * It freezes while the game is paused or in test mode, and it removes itself on revive or when it
 * leaves the 1280 by 720 area. A trigger contact with an Enemy-tagged collider deals Power once to
 * that part's aircraft. On coming within 5 units of mPosition, it damages every living enemy
 * aircraft within nPixel, spawns a BombLauncher effect and removes itself.
 */
using UnityEngine;

using System.Linq;

namespace Cytania.ProjectAircraft
{
	[RequireComponent(typeof(BoxCollider))]
	public class MBulletMonster : MonoBehaviour
	{
		/// <summary>
		/// Target point; only its x and y take part in the distance test in Update.
		/// </summary>
		public Vector3 mPosition;
		public int Power = 10000;
		public float StantardSpeed = 500;
		public Vector3 mDirection = Vector3.left;
		public GameObject BombEffectPrefeb;
		/// <summary>
		/// Blast radius, compared with the x-y distance between each enemy aircraft's world
		/// position and this object's world position.
		/// </summary>
		public int nPixel;
		
		private Transform mTransform;
		private float fTimeElasped;
		private int nCountSend;
		
		protected void Awake()
		{
			mTransform = transform;
		}
		
		
		protected void OnTriggerEnter(Collider other)
		{
			// Only collides with the Enemy.
			if(other.tag != "Enemy")
				return;
			
			// destroy this.
			Destroy(gameObject);
			
			// Tell the Enemy to receive a damage.
			AircraftPart ap = other.GetComponent<AircraftPart>();
			// Destroy takes effect at the end of the frame, so this damage still runs after the
			// call above.
			ap.Aircraft.ReceiveDamage(Power);
		}
		
		/***
		* Update this instance.
		* 
		*/
		protected void Update()
		{
			if (GameState.Instance.IsPaused || GameState.Instance.IsTest)
				return;
			
            if (GameState.Instance.IsGameOver ||
                GameState.Instance.IsLevelWin || 
                GameState.Instance.IsLevelFailed)
            {
                StopAllCoroutines();
                return;
            }
            if (GameState.Instance.IsRevive)
            {
                Destroy(gameObject);
                return;
            }
			// At 500 units per second and a 0.02 s frame, the step is 10 units.
			var delta = StantardSpeed * Time.deltaTime;
			var pos = mTransform.localPosition + mDirection * delta;

            if (pos.x > 1280 || pos.x < 0 ||
                pos.y > 720 || pos.y < 0)
            {
                Destroy(gameObject);
                return ;
            }
            mTransform.localPosition = pos;

            float distance = Vector2.Distance(
                new Vector2(mPosition.x, mPosition.y),
                new Vector2(pos.x, pos.y)
                );
            if (distance < 5)
            {
                // Parts without an AircraftPart, or whose aircraft is dead, are filtered out.
                // Several parts of one aircraft each yield that aircraft, so it can be damaged
                // once per part.
                var aplist = (from enemy in GameObject.FindGameObjectsWithTag("Enemy")
                              let airpart = enemy.GetComponent<AircraftPart>()
                              where airpart != null && airpart.Aircraft.IsAlive
                              select airpart.Aircraft).AsEnumerable<Aircraft>();
                int nHurt = 0;
                foreach (Aircraft craft in aplist)
                {
                    Vector2 v2Enemy = new Vector2(craft.transform.position.x, craft.transform.position.y);
                    Vector2 v2This = new Vector2(transform.position.x, transform.position.y);
                    var distanceAttach = Vector2.Distance(v2Enemy, v2This);
                    if (distanceAttach < nPixel)
                    {
                        craft.ReceiveDamage(Power);
                        nHurt++;
                    }
                }
                // The effect is placed at the new position with z fixed at 0.25 and launched in
                // mode 1 with no target.
                Vector3 boomPos = new Vector3(pos.x, pos.y, 0.25f);
                GameObject boom = Object.Instantiate(BombEffectPrefeb, boomPos, Quaternion.identity) as GameObject;
                BombLauncher launcher = boom.GetComponent(typeof(BombLauncher)) as BombLauncher;
                launcher.EffectName = "boom3";
                launcher.nMode = 1;
                launcher.nEnemy = null;
                launcher.Launch();
                Destroy(gameObject);
            }
        }
	}
}
