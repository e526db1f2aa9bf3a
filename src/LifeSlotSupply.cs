/*
 * Pickup that raises the player's life-slot count by an amount that depends on the item's grade.
 * Awake reads supply config 8, whose param1 is a comma-separated list of per-grade amounts, and
 * resets static per-grade pickup counters shared by all instances. OnSupply applies the amount and
 * increments the counter that GetGradeValue reports.
 */
using Cytania.ProjectAircraft.Config;
using System;
using UnityEngine;

namespace Cytania.ProjectAircraft
{
	public class LifeSlotSupply : Supply
	{
		private static string[] gradevalue;

		private static int[] nGetItemNum;

		protected override void Awake()
		{
			this.mSupplyConfigID = 8;
			if (this.mSupplyConfigID >= 0 && this.mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				SupplyConfig supplyConfig = GameState.Instance.ItemState.supplys[this.mSupplyConfigID];
				// Empty entries are dropped, so "1,,2" yields two grades.
				LifeSlotSupply.gradevalue = supplyConfig.param1.Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
				LifeSlotSupply.nGetItemNum = new int[LifeSlotSupply.gradevalue.Length];
				LifeSlotSupply.nGetItemNum.Initialize();
				for (int i = 0; i < LifeSlotSupply.gradevalue.Length; i++)
				{
					LifeSlotSupply.nGetItemNum[i] = 0;
				}
				this.mTimeOut = supplyConfig.timeout;
			}
		}

		public static int GetGradeValue(int nGrade)
		{
			// Returns how many pickups of that grade were collected, not the configured amount;
			// nGrade must be within the grade count.
			return LifeSlotSupply.nGetItemNum[nGrade];
		}

		protected override void OnSupply(Collider other)
		{
			AircraftPart part = other.GetComponent<AircraftPart>();
			PlayerController controller = part.Aircraft.GetComponent<PlayerController>();
			if (LifeSlotSupply.gradevalue.Length > 0)
			{
				int itemGrade = GameState.Instance.PlayerState.GetItemGrade(this.mSupplyConfigID);
				if (itemGrade < 0)
				{
					return;
				}
				// Grades beyond the list give nothing. Example: param1 "1,2,3" and grade 1 add 2,
				// so liveslot 9 with livesceiling 10 ends at 10.
				if (itemGrade < LifeSlotSupply.gradevalue.Length)
				{
					int value = int.Parse(LifeSlotSupply.gradevalue[itemGrade]);
					GameState.Instance.PlayerState.liveslot += value;
					if (GameState.Instance.PlayerState.liveslot > GameState.Instance.PlayerState.livesceiling)
					{
						GameState.Instance.PlayerState.liveslot = GameState.Instance.PlayerState.livesceiling;
					}
					PlayerPrefs.SetInt("lives_slot", GameState.Instance.PlayerState.liveslot);
					LifeSlotSupply.nGetItemNum[itemGrade]++;
					controller.GetItem();
				}
			}
		}
	}
}
