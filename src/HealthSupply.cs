/*
 * Health pickup using supply config 2, where param1 lists the heal amount and param2 the health
 * cap for each grade; OnSupply heals according to the player's grade and clamps the result.
 */
using UnityEngine;
using System;

namespace Cytania.ProjectAircraft {
	
	public class HealthSupply : Supply {
		private string[] gradevalue1 = null;
		private string[] gradevalue2 = null;
		protected override void Awake()
		{
			mSupplyConfigID=2;	
			if(mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				var config = GameState.Instance.ItemState.supplys[mSupplyConfigID];
				gradevalue1 = config.param1.Split (new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
				gradevalue2 = config.param2.Split (new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
				mTimeOut = config.timeout;
            }
        }

        protected override void OnSupply(Collider other)
        {
			var player = other.GetComponent<AircraftPart>();
			var controller = player.Aircraft.GetComponent<PlayerController>();	
			if(mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				// A negative grade from GetItemGrade ends the pickup with no effect.
				int nGrade = GameState.Instance.PlayerState.GetItemGrade(mSupplyConfigID);
				if(nGrade<0)
				{
					return;
				}
				// The grade must index both lists, so a grade past the shorter list heals nothing.
				if(nGrade < gradevalue1.Length && nGrade<gradevalue2.Length)
				{
					int nValue = int.Parse(gradevalue1[nGrade]);
					int nValueCeil = int.Parse(gradevalue2[nGrade]);

					GameState.Instance.PlayerState.health += nValue;
					// Two caps apply in turn; for example, health 80, heal 30, grade cap 100 and
					// healthceiling 90 give 110, then 100, then 90.
					if(GameState.Instance.PlayerState.health > nValueCeil)
					{
						GameState.Instance.PlayerState.health = nValueCeil;
					}

					if(GameState.Instance.PlayerState.health > GameState.Instance.PlayerState.healthceiling)
					{
						GameState.Instance.PlayerState.health = GameState.Instance.PlayerState.healthceiling;
					}
					controller.GetItem();
				}
			}			
		}
	}
}
