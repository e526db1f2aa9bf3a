/*
 * Plain holder pairing a position with a time value. The default constructor zeroes both.
 */
using UnityEngine;

namespace Cytania.ProjectAircraft{
	public class TimePos {
		public Vector3 vPos;	
		public float fTime;
		public TimePos()
		{
			vPos = new Vector3(0.0f, 0.0f,0.0f);
			fTime = 0.0f;
		}
		public TimePos(Vector3 _vPos, float _fTime)
		{
			vPos = _vPos;
			fTime = _fTime;
		}
		
	}
}
