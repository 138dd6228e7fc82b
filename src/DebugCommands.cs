using UnityEngine;
using objectiveManager;
using plantManager;
using TimeTick;

public class DebugCommands : MonoBehaviour
{

    ResourceManager resourceManager;
    // Start is called before the first frame update
    void Start()
    {
        resourceManager = GameObject.Find("LevelManager").GetComponent<ResourceManager>();
    }

    // Update is called once per frame
    void Update()
    {
        //add resources
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            resourceManager.UpdateBiomassBalance(10);
            resourceManager.UpdateEnergyBalance(1000);
           
        }

        //max grow all plants
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GameObject[] getAllPlants = GameObject.FindGameObjectsWithTag("Plant");

            foreach (GameObject plant in getAllPlants)
            {
                // Skips the Mother Plant; one stage short of the last, so Grow steps onto the
                // final stage and runs FullyGrown.
                if (plant.GetComponent<PlantManager>() != null && plant.name != "Mother Plant")
                {
                    PlantManager thisPlantManager = plant.GetComponent<PlantManager>();
                    thisPlantManager.currentGrowthStage = thisPlantManager.plant.growthStages.Length-2;
                    // Grow only advances if a tick has set growing since the last growth.
                    thisPlantManager.Grow();
                }
            }
        }

        //Water all plants
         if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            GameObject[] getAllPlants = GameObject.FindGameObjectsWithTag("Plant");

            foreach (GameObject plant in getAllPlants)
            {
                if (plant.GetComponent<PlantManager>() != null)
                {
                    PlantManager thisPlantManager = plant.GetComponent<PlantManager>();
                    // Sets water to half capacity, rounded down by integer division, so a capacity
                    // of 7 gives 3.
                    thisPlantManager.currentWaterLevel = thisPlantManager.plant.waterCapacity / 2;
                }
            }
        }
    }
}
