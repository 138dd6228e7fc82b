/*
 * Drives one placed plant. Each tick of the static TimeTickSystem event advances its lifetime,
 * drains water by the species' dryRate and, while thirst or pest damage is active, removes health.
 * Every frame, Update derives the thirst flag from the water percentage, tints the sprite,
 * destroys the plant at zero health and calls Grow when the lifetime is a multiple of growthRate.
 * Grow advances one sprite stage, reports full growth to the level manager and afterwards pays
 * energy. Pests, water plants, the shop and debug keys act through its public members and
 * ReInstance.
 */
using UnityEngine;
using UnityEngine.UI;
using TimeTick;

using objectiveManager;
using audioManager;
using System;

namespace plantManager
{
    /*
     * Responsible for maintaining the growth logic of this plant,
     * basically acts as a controller for indiviudal plant plots
     */
    public class PlantManager : MonoBehaviour
    {
        Color lerpedColor = Color.white;

        public Plant plant;
        public Text plantName;
        public SpriteRenderer plantSprite;
        public Slider currentWaterLevelDisplay;
        public Slider currentHealthDisplay;

        public Color thirstColor;
        public Color damageColor;

        public SpriteRenderer potSprite;

        public int currentWaterLevel;
        /// <summary>
        /// Ticks received since Start. Because it is a float, lifeTime % growthRate yields a float
        /// remainder.
        /// </summary>
        float lifeTime;
        int currentHealth;

        bool thirstDamage;
        bool thirstActive;

        /// <summary>
        /// Starts at -1 so the first Grow shows stage 0. Grow keeps incrementing it after full
        /// growth, past the last index.
        /// </summary>
        public int currentGrowthStage;
        /// <summary>
        /// Set by each tick and cleared by Grow, so Grow advances once per tick even though Update
        /// calls it on every frame while lifeTime sits on a multiple.
        /// </summary>
        bool growing;
        public bool fullyGrown;

        LevelManager levelManager;
        ResourceManager resourceManager;

        public bool pestDamage;
        /// <summary>
        /// Health lost per tick while damage is active. It is 1 unless a pest sets it.
        /// </summary>
        int healthDamage;

        private AudioManager audioManager;
        private ParticleManager particleManager;

        public bool startsFullyGrown;
        /// <summary>
        /// The delegate is stored so that OnDestroy can remove the same instance from the static
        /// event.
        /// </summary>
        EventHandler<TimeTickSystem.OnTickEventArgs> onTick;
        //when the script attached, matched with the scriptable object
        void OnValidate()
        {
            // Editor callback that syncs the object name, label and pot sprite from the assigned
            // asset.
            if (plant != null)
            {
                if (plant.plantName != null)
                {
                    gameObject.name = plant.plantName;
                    plantName.text = plant.plantName;
                    if (plant.specialBase != null)
                    {
                        potSprite.sprite = plant.specialBase;
                    }
                }
            }
            else
            {
                Debug.Log("No plant assigned to " + gameObject.name);
            }

            if (plant != null && plant.thirstThreshold > 100)
            {
                Debug.Log("Thirst Threshold is out of range, please choose a number between 0 and 100.");
            }
        }
        
        // Start is called before the first frame update
        void Start()
        {
            audioManager = (GameObject.Find("AudioManager")).GetComponent<AudioManager>();

            healthDamage = 1;

            particleManager = GameObject.FindWithTag("LevelManager").GetComponent<ParticleManager>();

            levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
            resourceManager = GameObject.FindWithTag("LevelManager").GetComponent<ResourceManager>();

            currentHealthDisplay.maxValue = plant.maxHealth;
            currentHealthDisplay.value = plant.maxHealth;
            currentHealth = plant.maxHealth;
            currentWaterLevelDisplay.maxValue = plant.waterCapacity;
            currentWaterLevelDisplay.value = plant.waterCapacity;
            currentWaterLevel = plant.waterCapacity;
            plantSprite.sprite = null;
            currentGrowthStage = -1;

            if (startsFullyGrown == true)
            {
                fullyGrown = true;
                // A plant that starts fully grown skips the growth stages. Its next Grow moves the
                // stage past the last index, so the sprite stays the same but energy is paid.
                currentGrowthStage = plant.growthStages.Length - 1;
                plantSprite.sprite = plant.growthStages[currentGrowthStage];
            }

            /*
             * Event subscription, runs on every tick of the TimeTickSystem
             */
            onTick = delegate (object sender, TimeTickSystem.OnTickEventArgs e)
            {
                UpdateLifetime();
                UpdateHealth(-healthDamage);
                UpdateWaterLevel(-plant.dryRate);
            };
            TimeTickSystem.OnTick += onTick;

            // With dryRate 0, thirstActive stays false and the tick's water change is ignored.
            if (plant.dryRate != 0)
            {
                thirstActive = true;
            }

            thirstDamage = false;

            // Names that Type.GetType cannot resolve are skipped without a message.
            if (String.IsNullOrEmpty(plant.specialBehaviour) == false && Type.GetType(plant.specialBehaviour) != null)
            {
                AddSpecialBehaviour(plant.specialBehaviour);
            }
        }

        // Update is called once per frame
        void Update()
        {
            //damage plants
            if (plant.thirstThreshold != 0 && (Mathf.Round(currentWaterLevel) / plant.waterCapacity) * 100 <= plant.thirstThreshold)
            {
                // The percentage uses float division after Mathf.Round. With capacity 20 and water
                // 5 it is 25, so a thirstThreshold of 30 turns thirst damage on.
                if (thirstDamage == false)
                {
                    thirstDamage = true;
                }
            }
            else if (plant.thirstThreshold != 0 && (Mathf.Round(currentWaterLevel) / plant.waterCapacity) * 100 >= plant.thirstThreshold)
            {
                // At exactly the threshold the first branch matches first, so damage stays on.
                thirstDamage = false;
            }

            //Damage function
            if (thirstDamage == true || pestDamage == true)
            {
                DamageEffect();
            }

            //reset healthDamage
            if (pestDamage == false)
            {
                // The pest damage amount survives only while pestDamage holds; otherwise it
                // returns to 1 every frame.
                healthDamage = 1;
            }

            //create a gradient that allows the plant to lerp from white to red (could be orange, or what have you) until it hits the plants thirstThreshold
            //this provides a visual alert that tells the player the plant needs watering
            if (plant.thirstThreshold != 0 && (Mathf.Round(currentWaterLevel) / plant.waterCapacity) * 100 <= 50 && ((Mathf.Round(currentWaterLevel) / plant.waterCapacity) * 100 >= plant.thirstThreshold) && pestDamage != true)
            {

                // Pulses toward thirstColor while the water is between the threshold and 50
                // percent. PingPong with length 1 completes a cycle every 2 seconds.
                lerpedColor = Color.Lerp(Color.white, thirstColor, Mathf.PingPong(Time.time, 1));
                plantSprite.color = lerpedColor;
            }else if ((Mathf.Round(currentWaterLevel) / plant.waterCapacity) * 100 > 50 && pestDamage != true)
            {
                plantSprite.color = Color.white;
            }

            //Automatic death
            if (currentHealth <= 0)
            {
                audioManager.EB_Sad();
                // Destroy takes effect at the end of the frame, so the growth check below still
                // runs this frame. OnDestroy then unsubscribes from the tick event.
                Destroy(gameObject);
            }

            // With growthRate 10, Grow runs at lifetimes 10, 20 and so on. At lifetime 0, growing
            // is still false, so nothing happens. A growthRate of 0 makes the remainder NaN, so
            // Grow is never called from here.
            if ((lifeTime % plant.growthRate) == 0)
            {
                Grow();
            }
           
        }

        // The tick event is static, so a destroyed plant must leave it.
        void OnDestroy()
        {
            TimeTickSystem.OnTick -= onTick;
        }

        /// <summary>
        /// Water plants call this method to refill both the level and its slider to capacity.
        /// </summary>
        public void RestoreWaterLevel()
        {
            currentWaterLevel = plant.waterCapacity;
            currentWaterLevelDisplay.value = plant.waterCapacity;

        }
        void UpdateLifetime()
        {
            lifeTime++;
            growing = true;
        }

        /// <summary>
        /// Ticks pass a negative amount, and this method sets no lower bound.
        /// </summary>
        void UpdateWaterLevel(int amount)
        {
            if (thirstActive)
            {
                currentWaterLevel += amount;
                currentWaterLevelDisplay.value = currentWaterLevel;
            }

        }

        /// <summary>
        /// Health changes only while a damage flag is set, so ticks without damage leave it
        /// untouched.
        /// </summary>
        void UpdateHealth(int amount)
        {
            if (thirstDamage == true || pestDamage == true)
            {
                currentHealth += amount;
                currentHealthDisplay.value = currentHealth;
            }
        }

        /*
         * This function runs per tick on all plant-based objects (including
         * the Motherplant)
         */
        public void Grow()
        {
            //can only grow every X tick
            if (growing)
            {
                // With 4 stages, the fourth Grow reaches index 3 and calls FullyGrown, and that
                // same call already pays energy.
                currentGrowthStage++;

                if (plant.growthStages.Length > currentGrowthStage)
                {
                    plantSprite.sprite = plant.growthStages[currentGrowthStage];
                }

                if (currentGrowthStage == (plant.growthStages.Length - 1) && fullyGrown == false)
                {
                    FullyGrown();
                }

                // Compares against the asset's object name, not plantName.
                if (fullyGrown == true && plant.name != "WaterPlant")
                {
                    particleManager.SpawnEnergyUIObject(transform.position);
                    resourceManager.UpdateEnergyBalance(plant.currencyGenerated);
                }

                growing = false;
            }
        }

        /*
         * Resets the plants stats when selected or duplicated/instantiated
         * by instantiation or pickup
         */
        void ReInstance()
        {
            // Reached by name through SendMessage after a shop purchase. It resets health and
            // water and forces thirstActive on even when dryRate is 0, but leaves
            // currentGrowthStage and fullyGrown unchanged.
            currentHealthDisplay.maxValue = plant.maxHealth;
            currentHealthDisplay.value = plant.maxHealth;
            currentHealth = plant.maxHealth;
            currentWaterLevelDisplay.maxValue = plant.waterCapacity;
            currentWaterLevelDisplay.value = plant.waterCapacity;
            currentWaterLevel = plant.waterCapacity;
            thirstActive = true;

            thirstDamage = false;

            gameObject.name = plant.plantName;
            plantName.text = plant.plantName;

            if (plant.growthStages[0] != null)
            {
                plantSprite.sprite = plant.growthStages[0];
            }
        }

        /*
         * Runs when the plant reaches the fully grown sprite, and sends
         * a message to the levelManager to inform it that a plant has reached 
         * this growth stage
         */
        void FullyGrown()
        {
            // Without a tagged LevelManager, fullyGrown stays false. Because the stage then rises
            // past the last index, this method is not reached again.
            if (GameObject.FindWithTag("LevelManager") != null)
            {
                particleManager.SpawnFullyGrownParticles(transform.position);
                audioManager.EB_Happy();
                levelManager.ObjectiveGrowProgress(plant);
                fullyGrown = true;
            }
            else
            {
                Debug.Log("Could not find LevelManager, does it have the 'LevelManager' tag?");
            }
        }

        void DamageEffect()
        {
            lerpedColor = Color.Lerp(Color.white, damageColor, Mathf.PingPong(Time.time, 1));
            plantSprite.color = lerpedColor;
        }

        /*
         * Attaches the named behaviour script to a child object of this plant
         */
        void AddSpecialBehaviour(string scriptName)
        {
            // The child is named after the asset and sits at the plant's position.
            GameObject specialBehaviourObject = new GameObject(plant.name + " Special Behaviour");
            specialBehaviourObject.AddComponent(Type.GetType(scriptName));
            specialBehaviourObject.transform.parent = gameObject.transform;
            specialBehaviourObject.transform.position = specialBehaviourObject.transform.parent.position;
        }

        public void PestDamage(int damage)
        {
            // Only the first call sets the damage amount. Later calls while damage is active are
            // ignored until EndPestDamage.
            if (pestDamage != true)
            {
                pestDamage = true;
                healthDamage = damage;
            }
        }

        public void EndPestDamage()
        {
            if (pestDamage != false)
            {
                pestDamage = false;
            }
        }

        /// <summary>
        /// Changes only the flag, not the stage or sprite. Setting it true makes each later Grow
        /// pay energy.
        /// </summary>
        public void SetGrowthState(bool state)
        {
            fullyGrown = state;
        }
    }
}
