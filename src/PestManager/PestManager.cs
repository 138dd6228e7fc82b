using UnityEngine;
using plantManager;

namespace PestManager
{
	public class PestManager : MonoBehaviour {

		int interactableLayer = 1 << 10;   //int for which plants can be hit by rayscasting

		public Pest pest;
		GameObject[] plants;
		GameObject targerPlant;
		GameObject currentPest;

		void Update () {
			if (Input.GetKeyDown (KeyCode.P)) {

				getPlantsInScene ();

				infectPlants ();

			}
		}

		/*
		 * Spawns a pest on every plant within the pest's radius
		 * of the target plant
		 */
		public void infectPlants (){
			// Every plant in range gets its own pest, the chosen plant included.
			foreach (Collider2D overlap in Physics2D.OverlapCircleAll (targerPlant.transform.position, pest.radius, interactableLayer)) {
				if (overlap.tag == "Plant") {
					instatiatePest (overlap.transform.position, overlap.gameObject.GetComponent<PlantManager>());
				}
			}
		}

		void instatiatePest(Vector2 targetPos, PlantManager plant){
			currentPest = Instantiate (pest.pestPrefab, targetPos, Quaternion.identity);
			currentPest.SendMessage ("setTargetPlant", plant);
		}

		void getPlantsInScene(){
			plants = GameObject.FindGameObjectsWithTag ("Plant");
			// The int overload of Random.Range excludes the top, so every index is valid; it
			// throws on an empty scene.
			targerPlant = plants[Random.Range (0, plants.Length)];
		}
	}
}
