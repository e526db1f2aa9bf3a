/*
 * Handles a fire power pickup. Awake reads per-grade values from supply config 1. When a player
 * part touches the pickup, the player's grade for that item chooses the value passed to
 * AddFirePowerTime, followed by GetItem.
 */
using System;
using UnityEngine;
using Cytania.ProjectAircraft.Config;
using System.Globalization;
namespace Cytania.ProjectAircraft
{

    public class FirePowerSupply : Supply
    {
		string[]gradevalue;
        protected override void Awake()
        {
            mSupplyConfigID = 1;

            if (mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
            {
                SupplyConfig supplyConfig = GameState.Instance.ItemState.supplys[mSupplyConfigID];
				// param1 is a comma-separated list indexed by grade, with empty entries dropped.
				// If the config index is out of range this stays null, but OnSupply repeats the
				// same range check first.
				gradevalue = supplyConfig.param1.Split(new char[]{','},StringSplitOptions.RemoveEmptyEntries);
                mTimeOut = supplyConfig.timeout;
            }
        }

        protected override void OnSupply(Collider other)
        {
			AircraftPart otherPart = other.GetComponent<AircraftPart>();
			PlayerController controller = otherPart.Aircraft.GetComponent<PlayerController>();
			
			if (mSupplyConfigID >= 0 && mSupplyConfigID < GameState.Instance.ItemState.supplys.Length)
			{
                int grade = GameState.Instance.PlayerState.GetItemGrade(mSupplyConfigID);
                if (grade < 0)
                {
                    return;
                }

                // Grades past the end of the list grant nothing. For example, with "5,8,12" grade
                // 1 parses 8, using invariant culture so a dot is always the decimal mark.
                if (grade < gradevalue.Length)
                {
					float value = float.Parse(gradevalue[grade], CultureInfo.InvariantCulture);
                    controller.AddFirePowerTime(value);
					controller.GetItem();
                }
			}		

        }
    }
}
