// Stand-in for NGUI's UIWidget: the base of labels and sprites, with its alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	private float mAlpha = 1f;

	// NGUI alpha runs 0..1; larger values (the game writes 255) show fully opaque, so they read back as 1.
	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
