/*
 * Pickup that restores lives, with the gain and an optional cap both chosen by the item's grade.
 * Awake reads supply config 7, splitting param1 into per-grade gains and param2 into per-grade
 * caps, and sizes static per-grade pickup counters by param2. OnSupply applies the gain, clamps it
 * and saves lives to PlayerPrefs.
 */
using Cytania.ProjectAircraft.Config;
using System;
using UnityEngine;

namespace Cytania.ProjectAircraft
{
	public class LifeSupply : Supply
	{
		private string[] gradevalue1;

		private string[] gradevalue2;

		private static int[] nGetItemNum;

		protected override void Awake()
		{
			this.mSupplyConfigID = 7;
			if (this.mSupplyConfigID >= 0 && this.mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				SupplyConfig supplyConfig = GameState.Instance.ItemState.supplys[this.mSupplyConfigID];
				this.gradevalue1 = supplyConfig.param1.Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
				this.gradevalue2 = supplyConfig.param2.Split(new char[]
				{
					','
				}, StringSplitOptions.RemoveEmptyEntries);
				// The counters are static, so every LifeSupply shares them and each Awake resets
				// them.
				LifeSupply.nGetItemNum = new int[this.gradevalue2.Length];
				LifeSupply.nGetItemNum.Initialize();
				for (int i = 0; i < this.gradevalue2.Length; i++)
				{
					LifeSupply.nGetItemNum[i] = 0;
				}
				this.mTimeOut = supplyConfig.timeout;
			}
		}

		protected override void OnSupply(Collider other)
		{
			AircraftPart part = other.GetComponent<AircraftPart>();
			PlayerController controller = part.Aircraft.GetComponent<PlayerController>();
			if (this.mSupplyConfigID >= 0 && this.mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
				int itemGrade = GameState.Instance.PlayerState.GetItemGrade(this.mSupplyConfigID);
				if (itemGrade < 0)
				{
					return;
				}
				// The grade must exist in both lists, otherwise the pickup has no effect.
				if (itemGrade < this.gradevalue1.Length && itemGrade < this.gradevalue2.Length)
				{
					int value = int.Parse(this.gradevalue1[itemGrade]);
					int maxLives = int.Parse(this.gradevalue2[itemGrade]);
					GameState.Instance.PlayerState.lives += value;
					// Clamps in order: the grade cap (0 means none), then liveslot, then
					// livesceiling. Example: lives 3, gain 2, cap 4 and liveslot 5 give 5, then 4.
					if (GameState.Instance.PlayerState.lives > maxLives && maxLives > 0)
					{
						GameState.Instance.PlayerState.lives = maxLives;
					}
					if (GameState.Instance.PlayerState.lives > GameState.Instance.PlayerState.liveslot)
					{
						GameState.Instance.PlayerState.lives = GameState.Instance.PlayerState.liveslot;
					}
					if (GameState.Instance.PlayerState.lives > GameState.Instance.PlayerState.livesceiling)
					{
						GameState.Instance.PlayerState.lives = GameState.Instance.PlayerState.livesceiling;
					}
					PlayerPrefs.SetInt("lives", GameState.Instance.PlayerState.lives);
					LifeSupply.nGetItemNum[itemGrade]++;
					controller.GetItem();
				}
			}
		}
	}
}
