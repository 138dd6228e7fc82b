using UnityEngine;
using plantManager;

namespace PestManager
{
	/*
	 * Sits on the pest prefab: damages the plant that PestManager sends it to
	 */
	public class PestBehaviour : MonoBehaviour {

		public int damage;

		public void setTargetPlant (PlantManager plant){
			plant.PestDamage (damage);
		}
	}
}
