/*
 * Spawns lightning bolts from the start transform while runState is "start", at most one every 0.4
 * seconds, and lets an IMGUI window tune the values copied into each new bolt's LeS component.
 * Update reads the mouse buttons and the timer, CreateLS instantiates the prefab and pushes the
 * slider values into it, and DoMyWindow edits those same fields and flips runState with its RUN
 * button. With "One shot" on, each start produces a single bolt and runState returns to "stop".
 */
using System;
using UnityEngine;

/// <summary>
/// Demo driver for the lightning effect. It spawns the Ls prefab at start, aimed at finish, and
/// shows an options window. runState is only ever "start" or "stop".
/// </summary>
public class LSrun : MonoBehaviour
{
	public Transform start;

	public GameObject finish;

	public GameObject Ls;

	public float start_time;

	public float finish_time;

	public float time;

	private string runState = "stop";

	public string menu = "On";

	public Rect windowRect = new Rect((float)(Screen.width - 180), 20f, 180f, 424f);

	public float parent_start_width = 2f;

	public float parent_end_width = 2f;

	private float speed_lightning = 100f;

	private bool toggleTxt = true;

	private bool toggle_flare = true;

	private int max_child_lightning = 2;

	private void Start()
	{
		// Recomputed here so the 180-pixel-wide window sits against the right edge of the screen
		// as measured when the component starts; GUI.Window in OnGUI then keeps any position the
		// user drags it to.
		this.windowRect = new Rect((float)(Screen.width - 180), 20f, 180f, 424f);
	}

	private void Update()
	{
		// Middle button starts and right button stops; both are held-state checks, so holding the
		// middle button in one-shot mode restarts the run every frame, still limited by the timer
		// below.
		if (Input.GetMouseButton(2) && this.runState != "start")
		{
			this.runState = "start";
		}
		if (Input.GetMouseButton(1) && this.runState == "start")
		{
			this.runState = "stop";
		}
		// A bolt fires once Time.time passes start_time - 0.1; CreateLS sets start_time to now
		// plus 0.5, so a bolt at 10.0 allows the next after 10.4, and the initial value 0 lets the
		// first one fire at once.
		if (this.runState == "start" && this.start_time - 0.1f < Time.time)
		{
			this.CreateLS();
			if (this.toggleTxt)
			{
				this.runState = "stop";
			}
		}
	}

	/// <summary>
	/// The fields are set right after Instantiate and before LeS.Start runs on the new bolt, so
	/// Start sees them when it sets the trail widths and aims at finish.
	/// </summary>
	private void CreateLS()
	{
		GameObject bolt = (GameObject)UnityEngine.Object.Instantiate(this.Ls, this.start.transform.position, this.start.transform.rotation);
		bolt.GetComponent<LeS>().finish = this.finish;
		bolt.GetComponent<LeS>().start_width = this.parent_start_width;
		bolt.GetComponent<LeS>().end_width = this.parent_end_width;
		bolt.GetComponent<LeS>().speed = this.speed_lightning;
		bolt.GetComponent<LeS>().max_child = this.max_child_lightning;
		// The prefab must carry a LensFlare; it is only touched when the Flare toggle is off.
		if (!this.toggle_flare)
		{
			bolt.GetComponent<LensFlare>().enabled = false;
		}
		this.start_time = Time.time + 0.5f;
	}

	private void OnGUI()
	{
		if (this.menu == "On")
		{
			this.windowRect = GUI.Window(0, this.windowRect, new GUI.WindowFunction(this.DoMyWindow), "options");
		}
	}

	private void DoMyWindow(int windowID)
	{
		GUI.Label(new Rect(5f, 20f, 170f, 30f), "Parent start width =" + this.parent_start_width);
		this.parent_start_width = GUI.HorizontalSlider(new Rect(5f, 50f, 165f, 30f), this.parent_start_width, 0.1f, 15f);
		GUI.Label(new Rect(5f, 80f, 170f, 30f), "Parent end width =" + this.parent_end_width);
		this.parent_end_width = GUI.HorizontalSlider(new Rect(5f, 110f, 165f, 30f), this.parent_end_width, 0.1f, 15f);
		GUI.Label(new Rect(5f, 140f, 170f, 30f), "Speed lightning =" + this.speed_lightning);
		this.speed_lightning = GUI.HorizontalSlider(new Rect(5f, 170f, 165f, 30f), this.speed_lightning, 0f, 200f);
		GUI.Label(new Rect(5f, 200f, 200f, 30f), "Max child lightning =" + this.max_child_lightning);
		// The cast truncates, so 6 children is reached only at the slider's far right end.
		this.max_child_lightning = (int)GUI.HorizontalSlider(new Rect(5f, 230f, 165f, 30f), (float)this.max_child_lightning, 0f, 6f);
		this.toggle_flare = GUI.Toggle(new Rect(105f, 360f, 50f, 30f), this.toggle_flare, "Flare ");
		this.toggleTxt = GUI.Toggle(new Rect(5f, 360f, 100f, 30f), this.toggleTxt, "One shot ");
		// RUN toggles, so with one-shot off it starts continuous firing and a second press stops
		// it.
		if (GUI.Button(new Rect(5f, 390f, 165f, 30f), "RUN"))
		{
			if (this.runState != "start")
			{
				this.runState = "start";
			}
			else
			{
				this.runState = "stop";
			}
		}
	}
}
