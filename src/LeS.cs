/*
 * Moves one segment of the lightning: each LateUpdate it steps forward, jitters sideways at random
 * and re-aims at finish, leaving a TrailRenderer streak. A top-level bolt may spawn up to
 * max_child short-lived child bolts from its own position, each a parented copy of the child
 * prefab with a third of the widths. A bolt stops when it touches finish and is then destroyed.
 */
using System;
using UnityEngine;

public class LeS : MonoBehaviour
{
	public GameObject finish;

	public GameObject child;

	public float speed;

	public string names;

	public float start_time;

	public float start_width;

	public float end_width;

	public int max_child;

	public int number_child;

	public int Id_child;

	private void Start()
	{
		// Children lose light and flare, run at a fixed speed of 15 and get max_child 0, so they
		// never branch; they live 2 seconds, a top-level bolt 3.
		if (this.names == "child")
		{
			base.GetComponent<Light>().enabled = false;
			base.GetComponent<LensFlare>().enabled = false;
			this.speed = 15f;
			this.max_child = 0;
			UnityEngine.Object.Destroy(base.gameObject, 2f);
		}
		else
		{
			// Only a top-level bolt can branch, since children receive Id_child - 1, which is 0.
			this.Id_child = 1;
			UnityEngine.Object.Destroy(base.gameObject, 3f);
		}
		base.GetComponent<TrailRenderer>().startWidth = this.start_width;
		base.GetComponent<TrailRenderer>().endWidth = this.end_width;
		if (this.finish != null)
		{
			base.transform.LookAt(this.finish.transform);
		}
		this.start_time = Time.time;
	}

	private void LateUpdate()
	{
		if (this.speed != 0f)
		{
			base.transform.Translate(Vector3.forward * Time.deltaTime * this.speed);
			base.transform.Rotate(Vector3.right * Time.deltaTime);
			// A random sideways step of up to 50 units per second in local x and y gives the path
			// its zigzag.
			base.transform.Translate(new Vector3(UnityEngine.Random.Range(-50f, 50f), UnityEngine.Random.Range(-50f, 50f), 0f) * Time.deltaTime);
			// Branches at most every 0.05 seconds, up to max_child times, and only while
			// start_width is above 0.1; for example width 2 gives children 0.667.
			if (this.start_time + 0.05f < Time.time & this.number_child < this.max_child & this.Id_child > 0 && (double)this.start_width > 0.1)
			{
				this.CreateChildLS();
				this.number_child++;
				this.start_time = Time.time;
			}
		}
		if (this.finish != null)
		{
			base.transform.LookAt(this.finish.transform);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (this.finish != null && other.gameObject == this.finish)
		{
			// Speed 0 halts both movement and branching in LateUpdate; children have finish null,
			// so they never reach this.
			this.speed = 0f;
			UnityEngine.Object.Destroy(base.gameObject, 0.5f);
		}
	}

	private void CreateChildLS()
	{
		GameObject childBolt = (GameObject)UnityEngine.Object.Instantiate(this.child, base.transform.position, UnityEngine.Random.rotation);
		// Parenting makes children follow the parent's later moves and be destroyed along with it.
		childBolt.transform.parent = base.gameObject.transform;
		childBolt.GetComponent<LeS>().Id_child = this.Id_child - 1;
		childBolt.GetComponent<LeS>().names = "child";
		childBolt.GetComponent<LeS>().finish = null;
		childBolt.GetComponent<LeS>().start_width = this.start_width / 3f;
		childBolt.GetComponent<LeS>().end_width = this.end_width / 3f;
	}
}
