/*
 * Asset holding how many WaterPlant ticks pass between water spurts.
 */
using TimeTick;
using UnityEngine;


namespace plantManager {
	public class WaterPlantParameters : ScriptableObject {
		[Tooltip("Every X second")]
		public int waterDispensingRate;
	}
}
