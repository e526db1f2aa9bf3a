/*
 * Supply subclass whose Duration defaults to 15 and whose OnSupply override is empty.
 */
using UnityEngine;
using Cytania.ProjectAircraft;
using Cytania.ProjectAircraft.Config;

namespace Cytania.ProjectAircraft
{
	public class DoubleMissileSupply : Supply 
	{
		public float Duration = 15.0f;

		protected override void OnSupply (Collider other) 
		{
		}
	}
}
