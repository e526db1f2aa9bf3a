// Stand-in for NGUI's UIButton: a clickable widget container; isEnabled follows the component's enabled flag.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return enabled; }
	}
}
