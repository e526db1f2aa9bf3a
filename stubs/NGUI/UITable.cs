// Stand-in for NGUI's UITable: a layout parent; the game only looks up the widgets below it.
using UnityEngine;

public class UITable : MonoBehaviour
{
}
