/*
 * Builds a chain of worm segments. The head spawns the body pieces, each piece steers toward the
 * node ahead of it, and a piece becomes the head once that node's health reaches zero.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft{
	public class EnemyWorm : MonoBehaviour {
		
		public bool bIsHead;
		public int NumOfBody;
		public GameObject BodyOfWorm;
		public GameObject pNode;
		private Vector3 tOffset;
		private Vector3 mRight = new Vector3(1f,1f,1f);
		private float fBodyGap;
		private Transform mTransform;
		// Use this for initialization
		void Start () {
			mTransform = transform;
			fBodyGap = 18;
			if(bIsHead)
				BodySpawn();
		}
		
		// Update is called once per frame
		void Update () {
			if(bIsHead)
				return;
			
			if(pNode.GetComponent<EnemyAircraft>().Health <= 0)
			{
				bIsHead = true;
				
				if(GetComponent<EnemyAircraft>().Health > 0 )
				{
					tk2dSpriteAnimator anim = mTransform.GetComponentInChildren<tk2dSpriteAnimator>();
					tk2dSpriteAnimationClip clip =anim.GetClipByName ("insect_idle");
					anim.ClipFps = 60;
					anim.Play(clip);
					mTransform.GetComponent<EnemyAircraftController>().TraceAction = true;
				}							
			}
			else
			if(!bIsHead && pNode != null)
			{
				tOffset = new Vector3(0f,0f,0f);
				if(pNode.GetComponent<EnemyWorm>().bIsHead)
				{
					// When following a head, the target is shifted 8 units sideways and 10 down.
					// The shift is to the left when the head's scale is exactly (1,1,1) and to the
					// right otherwise.
					tOffset = pNode.GetComponent<EnemyWorm>().transform.localScale == mRight ? new Vector3(-8f,-10f,0f) : new Vector3(8f,-10f,0f);
				}
				Vector3 tDir = getDir (pNode.transform.localPosition + tOffset);
				// Moves only while more than 18 units away, at 130 units per second. For example,
				// at distance 20 with a 0.02 s frame it steps 2.6 units.
				if(tDir.magnitude > fBodyGap)
				{
					mTransform.Translate (tDir.normalized* 130.0f * Time.deltaTime);
				}
			}
		}
		
		private void BodySpawn()
		{
			GameObject tNode = gameObject;
			for( int i = 0; i < NumOfBody;  i++)
			{
				// Set on the prefab before cloning so each copy inherits the previous node as its
				// pNode. This chains every segment to the one spawned before it, and the first to
				// the head.
				BodyOfWorm.GetComponent<EnemyWorm>().pNode = tNode;
				GameObject body = (GameObject)Instantiate(BodyOfWorm, mTransform.localPosition, Quaternion.identity);
				tNode = body;
			}
		}
		
		private Vector3 getDir(Vector3 target)
		{
			return (target - mTransform.localPosition) ;
		}
	}
}
