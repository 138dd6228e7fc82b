/*
 * Per-species data asset read by PlantManager for growth, water, health and income, and by the
 * vending machine for price and display.
 */
using UnityEngine;
using UnityEngine.UI;
using TimeTick;

namespace plantManager
{
    //needed to make scriptable objects
    [CreateAssetMenu(menuName = "Plant")]
    public class Plant : ScriptableObject
    {
        public Sprite specialBase;
        public int biomassYield;
        public int Cost;
        public int bioCost;
        /// <summary>
        /// Water level a plant starts at and refills to.
        /// </summary>
        public int waterCapacity;

        [Tooltip("Every tick removes dryRate water")]
        public int dryRate;
        public int maxHealth;

        [Tooltip("Percentage of waterCapacity the plant starts to take health damage")]
        public float thirstThreshold;
        /// <summary>
        /// The last entry is the fully grown sprite and is also the one the shop displays.
        /// </summary>
        public Sprite[] growthStages;
        /// <summary>
        /// Namespace-qualified type name that PlantManager resolves with Type.GetType and attaches
        /// as a child component.
        /// </summary>
        public string specialBehaviour;

        public string plantName = "plantTemplate";

        [Tooltip("Adds this amount every time it should've grown after fully grown")]
        public int currencyGenerated = 5;
        [Tooltip("Every X tick")]
        public int growthRate = 10;
        public bool recycleable = true;
        public bool movable = true;

    }

}
