// Stand-in for NGUI's UISpriteAnimation: steps the UISprite on the same object through its frame names.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	// The atlas sprites whose names start with namePrefix, in order; the host fills them.
	public List<string> spriteNames = new List<string>();

	private bool mActive = true;
	private int mIndex = 0;
	private float mDelta = 0f;

	public bool isPlaying { get { return mActive; } }

	private void Update()
	{
		if (mActive && spriteNames.Count > 1 && framesPerSecond > 0)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / framesPerSecond;
			if (rate < mDelta)
			{
				mDelta -= rate;
				if (++mIndex >= spriteNames.Count)
				{
					mIndex = 0;
					mActive = loop;
				}
				if (mActive)
				{
					ShowFrame();
				}
			}
		}
	}

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		ShowFrame();
	}

	private void ShowFrame()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && mIndex < spriteNames.Count)
		{
			sprite.spriteName = spriteNames[mIndex];
		}
	}
}
