/*
 * Holds one objective's settings as an asset made from the Create menu entry Objective and read by
 * LevelManager, which acts only on the types Grow and Collect and writes the objectiveComplete
 * flag at runtime.
 */
using plantManager;
using UnityEngine;

namespace objectiveManager {
    [CreateAssetMenu (menuName = "Objective")]
    public class Objective : ScriptableObject {
        public string objectiveName = "ObjectiveTemplate";

        [Tooltip("The type of objective (Grow, Collect, Maintain)")]
        public string objectiveType = "Grow";
        /// <summary>
        /// Matched exactly against Energy, Water and Biomass, and read only for Collect objectives.
        /// </summary>
        public string resourceToCollect = "Energy";
        [Tooltip("the amount of whatever the chosen objective needs you to do, grow x this, collect x energy, maintain x this... ")]
        public int amountToComplete;


        public Plant targetPlant; //so you can easily change whats needed to grow
        public Objective secondaryObjective;
        public bool objectiveComplete;
        public string objectiveDescription = "This is where you write a more detailed explanation of the objective";
    }
}
