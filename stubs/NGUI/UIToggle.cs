// Stand-in for NGUI's UIToggle: a tab marker; the game only finds it and the tweens below it.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
}
