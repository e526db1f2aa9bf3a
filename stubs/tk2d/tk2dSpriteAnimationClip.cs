// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip and tk2dSpriteAnimationFrame: a named run of sprite frames played at fps.
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name = "Default";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

// One frame of a clip; nothing is drawn, so a frame only counts towards the clip's length.
public class tk2dSpriteAnimationFrame
{
}
