/*
 * Coin pickup using supply config 4: Awake splits the config's comma-separated param1 into one
 * amount per grade, and OnSupply adds the amount for the player's grade to the coins.
 */
using UnityEngine;
using System;

namespace Cytania.ProjectAircraft {
	
	public class GoldCoinSupply : Supply {
		private string[] gradevalue = null;
		protected override void Awake()
		{
			mSupplyConfigID=4;	
			if(mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				var config = GameState.Instance.ItemState.supplys[mSupplyConfigID];
				// Empty entries between commas are dropped, so "10,,20" yields only two grades.
				gradevalue = config.param1.Split (new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
				mTimeOut = config.timeout;
			}
		}
		
		protected override void OnSupply(Collider other) {
			var player = other.GetComponent<AircraftPart>();
			// Colliders without an AircraftPart, or whose part has no aircraft, are ignored.
			if(player != null && player.Aircraft != null)
			{
				var controller = player.Aircraft.GetComponent<PlayerController>();	
				if(mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
				{
					int nGrade = GameState.Instance.PlayerState.GetItemGrade(mSupplyConfigID);
					if(nGrade<0)
					{
						return;
					}
					// A grade past the end of the list awards no coins and does not call GetItem.
					if(nGrade < gradevalue.Length)
					{
						int nValue = int.Parse(gradevalue[nGrade]);
	                    GameState.Instance.Coins += nValue;
						controller.GetItem();
					}
				}	
			}
		}
	}
}
