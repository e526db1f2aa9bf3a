// Stand-in for NGUI's UITweener: the base of the tweens, running a factor 0..1 over duration while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	private float mFactor = 0f;
	private float mDirection = 1f;

	protected void Update()
	{
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		if (mDirection > 0f ? mFactor >= 0.9999f : mFactor <= 0.0001f)
		{
			mFactor = mDirection > 0f ? 1f : 0f;
			enabled = false;
		}
		OnUpdate(mFactor);
	}

	public void Play()
	{
		mDirection = 1f;
		enabled = true;
	}

	// Back to the start of the current direction, shown at once.
	public void Reset()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	// Plays back from where it is if it has moved, else forward.
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -1f : 1f;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor);
}
