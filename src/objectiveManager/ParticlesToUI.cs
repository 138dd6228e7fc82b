/*
 * Flies a spawned resource icon toward its balance label and, on arrival, refreshes that
 * resource's display and destroys the icon. Start picks the label from the object's name, which
 * carries the (Clone) suffix Unity gives instantiated copies.
 */
using UnityEngine;

namespace objectiveManager {
    public class ParticlesToUI : MonoBehaviour {
        public float moveSpeed = 700f;
        public GameObject resourcePosition;
        ResourceManager resourceManager;
        void Start() {
            resourceManager = GameObject.Find("LevelManager").GetComponent<ResourceManager>();
            if (this.transform.name == "BiomassUI(Clone)") {
                resourcePosition = GameObject.Find("BiomassBalance");
            }
            else if (this.transform.name == "EnergyUI(Clone)") {
                resourcePosition = GameObject.Find("EnergyBalance");

            }
            else if (this.transform.name == "WaterUI(Clone)") {
                resourcePosition = GameObject.Find("WaterBalance");
            }
        }

        // Update is called once per frame
        void Update() {
            SpawnNumbers();
        }
        public void SpawnNumbers() {
            if (this != null) {
                // Moves moveSpeed units per second; 700 at 0.016 seconds per frame is 11.2 units.
                transform.position = Vector3.MoveTowards(transform.position, resourcePosition.transform.position, moveSpeed * Time.deltaTime);
            }
            // Arrival means within 0.5 units; the matching balance text is refreshed only now, so
            // the number changes when the icon lands.
            if (Vector3.Distance(transform.position, resourcePosition.transform.position) < 0.5f) {
                if (transform.name == "BiomassUI(Clone)") {
                    resourceManager.UpdateBiomassUI();
                }
                else if (transform.name == "EnergyUI(Clone)") {
                    resourceManager.UpdateEnergyUI();

                }
                else if (transform.name == "WaterUI(Clone)") {
                    resourceManager.UpdateWaterUI();
                }
                Destroy(gameObject);
            }

        }
    }

}
