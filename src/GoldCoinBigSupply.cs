/*
 * Coin pickup that reads a coin amount for each grade from supply config 5 and, on pickup, adds
 * the amount for the player's current grade to the coin total.
 */
using UnityEngine;
using System;

namespace Cytania.ProjectAircraft {
	
	public class GoldCoinBigSupply : Supply {
		private string[] gradevalue = null;
		protected override void Awake()
		{
			mSupplyConfigID=5;	
			if(mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				var config = GameState.Instance.ItemState.supplys[mSupplyConfigID];
				gradevalue = config.param1.Split (new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
				mTimeOut = config.timeout;
			}
		}
		
		protected override void OnSupply(Collider other) {
			var player = other.GetComponent<AircraftPart>();
			var controller = player.Aircraft.GetComponent<PlayerController>();	
			// This is the same range check as in Awake, so gradevalue, which stays null when
			// config 5 is missing, is never read.
			if(mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				int nGrade = GameState.Instance.PlayerState.GetItemGrade(mSupplyConfigID);
				if(nGrade<0)
				{
					return;
				}
				// Grades past the listed amounts award nothing; for example, param1 "10,20,30"
				// with grade 1 gives 20 coins.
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
