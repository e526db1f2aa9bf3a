// Stand-in for NGUI's UISlider: a bar whose value runs 0..1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
