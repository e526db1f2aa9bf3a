// Stand-in for 2D Toolkit's tk2dSprite: the sprite drawn from a collection, with its tint colour.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}
