// Stand-in for NGUI's UIWidget: the base of labels and sprites, with a colour and its alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	// NGUI alpha runs 0..1; larger values (the game writes 255) show fully opaque, so they read back as 1.
	public float alpha
	{
		get { return color.a; }
		set { color.a = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}
