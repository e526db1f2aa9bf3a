// Stand-in for NGUI's UIDraggableCamera, as the game's paging version: the page index, page steps and a static page-change event.
using System;
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public static Action onPageChange;

	public int currentIndex;

	public void gotoPos(float x, float y)
	{
		transform.localPosition = new Vector3(x, y, transform.localPosition.z);
	}

	// Steps the page by nDelta (the game passes -1, 1 or a page difference) and reports the change.
	public void gotoPosIndex(int nDelta)
	{
		currentIndex += nDelta;
		if (onPageChange != null)
		{
			onPageChange();
		}
	}
}
