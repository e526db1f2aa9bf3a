/*
 * Enemy bullet that flies in a straight line within a 1280 by 720 local-space area and damages the
 * player aircraft on contact. Update moves it by mDirection times StantardSpeed per second unless
 * the game is paused, over or reviving, and removes it once its next step would leave the area.
 */
using System;
using UnityEngine;

namespace Cytania.ProjectAircraft
{
	[RequireComponent(typeof(BoxCollider))]
	public class MBullet : MonoBehaviour
	{
		public int Power = 1;

		public float StantardSpeed = 500f;

		public Vector3 mDirection = Vector3.left;

		private Transform mTransform;

		private float fTimeElasped;

		private int nCountSend;

		protected void Awake()
		{
			this.mTransform = base.transform;
		}

		protected void OnTriggerEnter(Collider other)
		{
			if (other.tag != "Player")
			{
				return;
			}
			// Destroy takes effect at the end of the frame, so the damage call below still runs.
			UnityEngine.Object.Destroy(base.gameObject);
			AircraftPart part = other.GetComponent<AircraftPart>();
			part.Aircraft.ReceiveDamage(this.Power);
		}

		protected void Update()
		{
			if (GameState.Instance.IsPaused || GameState.Instance.IsTest)
			{
				return;
			}
			if (GameState.Instance.IsGameOver || GameState.Instance.IsLevelWin || GameState.Instance.IsLevelFailed)
			{
				// After game over, a win or a failure the bullet stays where it is.
				base.StopAllCoroutines();
			}
			else if (GameState.Instance.IsRevive)
			{
				// During a revive every bullet removes itself.
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				Vector3 nextPosition = this.mTransform.localPosition + this.mDirection * this.StantardSpeed * Time.deltaTime;
				// Bounds are tested on the next position, so a bullet is removed before it would
				// be placed outside.
				if (nextPosition.x > 1280f || nextPosition.x < 0f || nextPosition.y > 720f || nextPosition.y < 0f)
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
				else
				{
					this.mTransform.localPosition = nextPosition;
				}
			}
		}
	}
}
