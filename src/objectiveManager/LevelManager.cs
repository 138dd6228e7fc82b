/*
 * Runs a level made of three growth stages, each an array of Objective assets. Start collects the
 * player, audio, an optional save manager and the resource manager, packs the three inspector
 * arrays into levelGoals, and calls Reinstance to build a UI row per objective. Each frame, Update
 * rechecks Collect objectives against resource balances and writes counters into rows found by
 * objective name. ObjectiveCheck then sets readyToGrow and the Mother Plant upgrade animation once
 * every objective in the stage is flagged. Grow objectives advance only through
 * ObjectiveGrowProgress. GrowthGoalComplete spends resources, grows the Mother Plant and moves to
 * the next stage or ends the level.
 */
using UnityEngine;
using UnityEngine.UI;
using plantManager;

using UnityEngine.SceneManagement;
namespace objectiveManager {
    public class LevelManager : MonoBehaviour {

        
        public Objective[] growthGoals1;
        public Objective[] growthGoals2;
        public Objective[] growthGoals3;
        /// <summary>
        /// The three stage arrays, indexed by completedObjectives, which is the current stage.
        /// </summary>
        Objective[][] levelGoals;

        /// <summary>
        /// Per-objective Grow counters for the current stage, in the same order as its objective
        /// array; Reinstance rebuilds them.
        /// </summary>
        int[] objectiveProgress;

        public Text completionText;

        public GameObject objectiveTemplate;
        public Transform currentObjectivesGrid;
        public int balance;
        int completedObjectives;
        SaveManager saveManager;
        public GameObject nextLevelWindow;
        GameObject player;
        /// <summary>
        /// Counts growths alongside completedObjectives; both rise together only in
        /// GrowthGoalComplete.
        /// </summary>
        int growthProgress;
        ResourceManager  resourceManager;
        bool readyToGrow;
        audioManager.AudioManager audioManager;

        PlayerControls.PlayerActions playerActions;
        PlayerControls.PlayerMove playerMove;
        bool levelComplete;
        void OnValidate() {

        }
        void Start() {
            // The upgrade animation stays off until ObjectiveCheck finds the stage complete.
            GameObject.Find("Mother Plant").GetComponent<UppgradeAnimation>().started = false;

            playerActions = GameObject.FindWithTag("Player").GetComponent<PlayerControls.PlayerActions>();
            playerMove = GameObject.FindWithTag("Player").GetComponent<PlayerControls.PlayerMove>();
            audioManager = GameObject.Find("AudioManager").GetComponent<audioManager.AudioManager>();
            
            // SaveManager is optional; without it the field stays null.
            if (GameObject.Find("SaveManager") != null) {
                saveManager = GameObject.Find("SaveManager").GetComponent<SaveManager>();
            }
            resourceManager = this.GetComponent<ResourceManager>();
  
            levelGoals = new Objective[3][];
            levelGoals[0] = growthGoals1;
            levelGoals[1] = growthGoals2;
            levelGoals[2] = growthGoals3;
            // Builds the UI rows for stage 0.
            Reinstance();


        }
        void Update() {
            // CompletedLevel sets levelComplete in the same call that moves past the last stage,
            // so ObjectiveCheck never indexes past levelGoals.
            if (!levelComplete) {
                ObjectiveCheck();
            }
            // Only logs, and does so on every frame that the plant is missing.
            if (!GameObject.Find("Mother Plant")) {
                Debug.Log("GameOver");
            }
            // After the last stage completedObjectives equals levelGoals.Length, so this guard
            // skips the per-frame checks.
            if (completedObjectives < levelGoals.Length) {
                foreach (Objective keyObjective in levelGoals[completedObjectives]) {

                    // Collect objectives are judged against the live balance each frame, so
                    // spending or losing resources can clear objectiveComplete again. The row is
                    // found by objectiveName, and its second child shows balance/target, such as
                    // 7/10.
                    if (keyObjective.objectiveType == "Collect" && keyObjective.resourceToCollect == "Energy") {
                        GameObject.Find(keyObjective.objectiveName).transform.GetChild(1).GetComponent<Text>().text = resourceManager.GetEnergyBalance().ToString() + "/" + keyObjective.amountToComplete;
                        if (resourceManager.GetEnergyBalance() >= keyObjective.amountToComplete) {
                            completionText.gameObject.SetActive(true);
                            completionText.text = "Objective " + keyObjective.objectiveType + " " + keyObjective.amountToComplete + "  " + "energy" + " Complete!";
                            keyObjective.objectiveComplete = true;
                        }
                        else {
                            keyObjective.objectiveComplete = false;
                        }
                    }
                    if (keyObjective.objectiveType == "Collect" && keyObjective.resourceToCollect == "Water") {
                        GameObject.Find(keyObjective.objectiveName).transform.GetChild(1).GetComponent<Text>().text = resourceManager.GetWaterBalance().ToString() + "/" + keyObjective.amountToComplete;
                        if (resourceManager.GetWaterBalance() >= keyObjective.amountToComplete) {
                            completionText.gameObject.SetActive(true);
                            completionText.text = "Objective " + keyObjective.objectiveType + " " + keyObjective.amountToComplete + "  " + "Water" + " Complete!";
                            keyObjective.objectiveComplete = true;
                        }
                        else {
                            keyObjective.objectiveComplete = false;
                        }
                    }
                    if (keyObjective.objectiveType == "Collect" && keyObjective.resourceToCollect == "Biomass") {
                        GameObject.Find(keyObjective.objectiveName).transform.GetChild(1).GetComponent<Text>().text = resourceManager.GetBiomassBalance().ToString() + "/" + keyObjective.amountToComplete;
                        if (resourceManager.GetBiomassBalance() >= keyObjective.amountToComplete) {
                            completionText.gameObject.SetActive(true);
                            completionText.text = "Objective " + keyObjective.objectiveType + " " + keyObjective.amountToComplete + "  " + "Biomass" + " Complete!";
                            keyObjective.objectiveComplete = true;
                        }
                        else {
                            keyObjective.objectiveComplete = false;
                        }
                    }

                }
            }
            

        }
        /// <summary>
        /// Called with a plant that just grew. Each Grow objective in the current stage whose
        /// targetPlant is that same Plant reference gets one count, capped at amountToComplete.
        /// With a target of 3, calls show 1/3, 2/3, 3/3, then the row becomes a ticked 3/3, and
        /// further calls change nothing.
        /// </summary>
        public void ObjectiveGrowProgress(Plant targetPlant) {
            if (completedObjectives < levelGoals.Length) {
                for (int i = 0; i < levelGoals[completedObjectives].Length; i++) {

                    if (levelGoals[completedObjectives][i].objectiveType == "Grow") {
                        if (targetPlant == levelGoals[completedObjectives][i].targetPlant) {
                            if (objectiveProgress[i] < levelGoals[completedObjectives][i].amountToComplete) {
                                objectiveProgress[i]++;
                                GameObject.Find(levelGoals[completedObjectives][i].objectiveName).transform.GetChild(1).GetComponent<Text>().text = objectiveProgress[i] + "/" + levelGoals[completedObjectives][i].amountToComplete;
                                if (objectiveProgress[i] >= levelGoals[completedObjectives][i].amountToComplete) {
                                    completionText.gameObject.SetActive(true);
                                    completionText.text = "Objective " + levelGoals[completedObjectives][i].objectiveType + " " + levelGoals[completedObjectives][i].amountToComplete + " " + levelGoals[completedObjectives][i].targetPlant.plantName + " Complete!";
                                    // Marks the row done and the objective complete for ObjectiveCheck.
                                    levelGoals[completedObjectives][i].objectiveComplete = true;
                                    GameObject.Find(levelGoals[completedObjectives][i].objectiveName).transform.GetChild(1).GetComponent<Text>().text = "✓ " + GameObject.Find(levelGoals[completedObjectives][i].objectiveName).transform.GetChild(1).GetComponent<Text>().text;

                                }



                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Index i refers to the current stage's objective array.
        /// </summary>
        public string GetObjectiveType(int i) {
            return levelGoals[completedObjectives][i].objectiveType;
        }
        void ObjectiveCheck() {
            // An empty stage gives 0 of 0, which counts as complete.
            int completeCount = 0;
            foreach (Objective keyObjective in levelGoals[completedObjectives]) {
                if (keyObjective.objectiveComplete) {
                    completeCount++;
                }
            }

            // Runs every frame, so the animation flag follows the objective flags as they change.
            if (completeCount >= levelGoals[completedObjectives].Length) {
                readyToGrow = true;
                GameObject.Find("Mother Plant").GetComponent<UppgradeAnimation>().started = true;
            }
            else {
                GameObject.Find("Mother Plant").GetComponent<UppgradeAnimation>().started = false;
                
                readyToGrow = false;
            }
        }
        public void GrowthGoalComplete() {
            // Growth needs both a complete stage and the player within pickupRange of the Mother
            // Plant.
            if (readyToGrow && playerActions.WithinRange(GameObject.Find("Mother Plant").transform ,playerActions.pickupRange)) {

                foreach (Objective keyObjective in levelGoals[completedObjectives]) {
                    // Only Collect objectives cost anything: each one's target is taken from the
                    // balance, so a Water target of 5 with 8 held leaves 3. Grow objectives cost
                    // nothing.
                    if (keyObjective.objectiveType == "Collect") {
                        if (keyObjective.resourceToCollect == "Energy") {
                            resourceManager.UpdateEnergyBalance(-keyObjective.amountToComplete);
                            resourceManager.UpdateEnergyUI();
                        }
                        if (keyObjective.resourceToCollect == "Water") {
                            resourceManager.UpdateWaterBalance(-keyObjective.amountToComplete);
                            resourceManager.UpdateWaterUI();
                        }
                        if (keyObjective.resourceToCollect == "Biomass") {
                            resourceManager.UpdateBiomassBalance(-keyObjective.amountToComplete);
                            resourceManager.UpdateBiomassUI();
                        }
                    }
                }
                
                // Advancing the stage before Reinstance makes the new rows and progress array
                // belong to the next stage.
                completedObjectives++;
                GameObject.Find("Mother Plant").GetComponent<PlantManager>().Grow();
                GameObject.Find("Mother Plant").GetComponent<UppgradeAnimation>().started = false;
                
                growthProgress++;
                // With three stages, the third growth makes growthProgress 3 and ends the level.
                if (growthProgress > levelGoals.Length - 1) {
                    CompletedLevel();
                }
                else {
                    Reinstance();
                }
            }
            else {
                
                    // Being within range here means the stage is not ready, so the error sound
                    // plays.
                    if (playerActions.WithinRange(GameObject.Find("Mother Plant").transform ,playerActions.pickupRange)) {
                    this.audioManager.EB_Error();
                } 
                else {
                    // Out of range, the player walks to the plant, and PlayerMove then sends
                    // GrowthGoalComplete back to this object, so the checks run again on arrival;
                    // if the stage is still not ready, that ends in the error sound.
                    playerMove.moveAction(GameObject.Find("Mother Plant").transform.position, "GrowthGoalComplete", gameObject);
                }
            }
        }
        public void ActivateMenu() {
            // player is set in Reinstance, so this works only after Start has run.
            player.GetComponentInChildren<VendingMachines.VendingMachineManager>().ActivateMenu();

        }
        public void MainMenu() {
            // Loads the scene at build index 0.
            SceneManager.LoadScene(0);
        }
        void Reinstance() {
            // Removes every row from the previous stage by tag before building new ones.
            foreach (GameObject objective in GameObject.FindGameObjectsWithTag("Objective")) {
                Destroy(objective);
            }
            readyToGrow = false;

            player = GameObject.FindGameObjectWithTag("Player");
            // Sized to the current stage, or zero past the last stage or for a null stage array.
            objectiveProgress = new int[completedObjectives < levelGoals.Length && levelGoals[completedObjectives] != null ? levelGoals[completedObjectives].Length : 0];
            completionText.gameObject.SetActive(false);
            int objectiveIndex = 0;
            if (completedObjectives < levelGoals.Length) {
                foreach (Objective keyObjective in levelGoals[completedObjectives]) {
                    Debug.Log("Made one objective from " + levelGoals[completedObjectives]);

                    // Each row is a template copy under the grid, named after the objective so
                    // later updates can find it; child 0 holds the label and child 1 the counter.
                    GameObject newObjective = Instantiate(objectiveTemplate, currentObjectivesGrid.position, Quaternion.identity);
                    newObjective.transform.SetParent(currentObjectivesGrid);
                    newObjective.gameObject.name = keyObjective.objectiveName;
                    newObjective.tag = "Objective";
                    if (keyObjective.objectiveType == "Grow") {
                        newObjective.transform.GetChild(0).gameObject.GetComponent<Text>().text = keyObjective.targetPlant.plantName;
                    }
                    if (keyObjective.objectiveType == "Collect") {
                        newObjective.transform.GetChild(0).gameObject.GetComponent<Text>().text = keyObjective.resourceToCollect;
                    }

                    // objectiveIndex keeps step with objectiveProgress, whose entries all start at 0.
                    newObjective.transform.GetChild(1).gameObject.GetComponent<Text>().text = objectiveProgress[objectiveIndex] + "/" + keyObjective.amountToComplete;
                    objectiveIndex++;
                }
            }

        }
        public void CompletedLevel() {
            // levelComplete stops Update from calling ObjectiveCheck.
            levelComplete = true;
            readyToGrow = false;
            nextLevelWindow.SetActive(true);
        }
    }
}
