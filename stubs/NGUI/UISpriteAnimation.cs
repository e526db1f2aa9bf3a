// Stand-in for NGUI's UISpriteAnimation: the rate and loop flag the game sets; with no atlas frames, Reset has nothing to rewind.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;

	public void Reset()
	{
	}
}
