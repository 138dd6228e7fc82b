/*
 * Keeps the player's water level in step with the water balance held by the level's
 * ResourceManager, tops it up on every TimeTickSystem tick and shows it on a UI slider. Start
 * subscribes a stored handler to TimeTickSystem.OnTick, and OnDestroy removes that same delegate
 * instance. Update recomputes hasWater from the shared balance every frame. HasWater therefore
 * reports the balance as of the last frame, and the flags that Refill and removeWater set last
 * only until the next Update. Both regeneration and removal write through ResourceManager and then
 * read the balance back into waterLevel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using TimeTick;
using objectiveManager;
using UnityEngine.UI;


// class representing the player water bucket
// manages the player's default water capacity & update water level
// replenishes water level back to default max capacity


namespace PlayerControls
{
    public class Bucket : MonoBehaviour
    {
        int waterLevel;
        bool hasWater;
        bool waterRegenActive;
        public int waterRegenRate = 1;
        public int waterCapacity = 5;

        public Slider currentWaterLevelDisplay;
        ResourceManager resourceManager;
        /// <summary>
        /// Kept as a field so OnDestroy can unsubscribe the exact delegate Start added; a new
        /// lambda would not match, and the subscription would stay.
        /// </summary>
        System.EventHandler<TimeTickSystem.OnTickEventArgs> onTick;

        void Start()
        {
            // get the resource manager from the level manager tagged game object
            resourceManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<ResourceManager>();

            // set start state
            waterRegenActive = true;
            hasWater = true;
            waterLevel = waterCapacity;

            // The slider's maximum is fixed to the capacity at Start, so changing waterCapacity
            // later does not rescale it.
            currentWaterLevelDisplay.maxValue = waterCapacity;

            onTick = (object sender, TimeTickSystem.OnTickEventArgs e) => 
            {
                UpdateWaterLevel(waterRegenRate);
            };
            TimeTickSystem.OnTick += onTick;


        }

        private void Update()
        {
            // continuously check if the player has any water in inventory
            hasWater = resourceManager.GetWaterBalance() > 0;
        }

        private void OnDestroy()
        {
            TimeTickSystem.OnTick -= onTick;
        }

        public void fillWater(GameObject plant)
        {
            plant.SendMessage("RestoreWaterLevel");
        }

        public void Refill()
        {
            waterLevel = waterCapacity;
            hasWater = true;
        }

        public void removeWater(int amount)
        {
            // The amount goes straight to UpdateWaterBalance, and PlayerActions passes -1 per
            // watering; the balance is then read back, so waterLevel and the slider show the
            // stored value.
            resourceManager.UpdateWaterBalance(amount);
            waterLevel = resourceManager.GetWaterBalance();
            currentWaterLevelDisplay.value = waterLevel;
            if (resourceManager.GetWaterBalance() <= 0) resourceManager.SetWaterBalance(0);
            hasWater = false;
            Debug.Log(waterLevel);
        }

        public bool HasWater()
        {
            return hasWater;
        }

        public void UpdateWaterLevel(int amount)
        {
            if (waterRegenActive)
            {
                // The capacity test runs before the add, e.g. capacity 5, rate 1: a balance of 4
                // becomes 5 on this tick, and at 5 nothing more is added.
                if (resourceManager.GetWaterBalance() < waterCapacity)
                {
                    resourceManager.UpdateWaterBalance(amount);
                }

                waterLevel = resourceManager.GetWaterBalance();
                currentWaterLevelDisplay.value = waterLevel;
            }
        }




    }

}
