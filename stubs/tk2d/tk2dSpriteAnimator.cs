// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays its clips by name over their frames and reports a finished clip.
using System;
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
	// The clips it can play (tk2d keeps them in a library asset); the host fills them.
	public tk2dSpriteAnimationClip[] Clips = new tk2dSpriteAnimationClip[0];

	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	private tk2dSpriteAnimationClip mCurrentClip;
	private bool mPlaying;
	private float mClipTime;
	private float mClipFps;
	private float mFpsOverride;

	public tk2dSprite Sprite { get { return GetComponent<tk2dSprite>(); } }

	// The rate the current clip plays at; a value set here overrides the clip's fps from then on.
	public float ClipFps
	{
		get { return mClipFps; }
		set
		{
			mFpsOverride = value;
			if (mCurrentClip != null)
			{
				mClipFps = value > 0f ? value : mCurrentClip.fps;
			}
		}
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (tk2dSpriteAnimationClip clip in Clips)
		{
			if (clip != null && clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}

	public void Play(string name)
	{
		Play(GetClipByName(name));
	}

	// Starts the clip from its first frame; a null clip is ignored.
	public void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null)
		{
			return;
		}
		mCurrentClip = clip;
		mPlaying = true;
		mClipTime = 0f;
		mClipFps = mFpsOverride > 0f ? mFpsOverride : clip.fps;
	}

	// A clip that plays once ends when its last frame has shown; a looping clip runs on.
	private void Update()
	{
		if (!mPlaying || mCurrentClip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Once)
		{
			return;
		}
		mClipTime += Time.deltaTime * mClipFps;
		if (mClipTime >= mCurrentClip.frames.Length - 0.0001f)
		{
			mPlaying = false;
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, mCurrentClip);
			}
		}
	}
}
