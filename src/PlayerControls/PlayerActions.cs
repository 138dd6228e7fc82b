/*
 * Turns the player's mouse and key input into actions on the level. A short click opens the
 * interaction wheel on a plant or starts a walk, and a long press picks an object up or puts it
 * down. A carried object follows the player every frame and is drawn above the player's sprite.
 * Watering, recycling, picking up and putting down happen at once within pickupRange. Otherwise
 * they call PlayerMove.moveAction with a target and the name of the parameterless overload that
 * finishes the action, and selectedPlant or putDownPos hold the target across the walk. Water use
 * goes through the child Bucket, and biomass goes through ResourceManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using plantManager;
using PlayerControls;
using objectiveManager;
using audioManager;


//
// class for player functions: i.e., pickup, putdown, water
//
namespace PlayerControls
{
    public class PlayerActions : MonoBehaviour
    {
        [SerializeField]
        public GameObject currentPickup;

        /// <summary>
        /// Set at the top of Update while a non-bucket object is carried. A long press that picks
        /// something up cannot put it down again on the same release; the next long press does.
        /// </summary>
        bool readyToPutDown = false;

        /// <summary>
        /// A world-unit distance from the player, tested with &lt;= by WithinRange and by the
        /// put-down cell check.
        /// </summary>
        public float pickupRange = 1.25f;

        Transform grid;
        AudioManager audioManager;

        public SpriteRenderer playerBase;

        private bool bucketEquiped = false;

        private Bucket bucket;
        private ResourceManager resourceManager;

        /// <summary>
        /// Reset on Fire1 down and grown by deltaTime while held. On release, e.g. with a max of
        /// 0.3: 0.25 s counts as a click and 0.35 s as a hold.
        /// </summary>
        private float mouseHeldTime;
        public float mouseHoldTimeMax;

        ParticleManager particleManager;
        /// <summary>
        /// Bit masks for physics layers 10 and 9; the raycasts and the overlap test see only
        /// colliders on those layers.
        /// </summary>
        int interactableLayer = 1 << 10;
        int Ground = 1 << 9;

        private PlayerMove playerMove;

        /// <summary>
        /// Gates only the Fire1 handling; the Jump toggle and the R recycle key work even while the
        /// wheel has input off.
        /// </summary>
        private bool inputEnabled;

        private InteractionWheel interactionWheel;

        /// <summary>
        /// The target carried across a walk; the parameterless FillWater, SetCurrentPickup and
        /// Recycle read it on arrival, and clear it once they finish.
        /// </summary>
        private GameObject selectedPlant;

        /// <summary>
        /// Marker at the put-down cell when the player was too far. Its existence switches PutDown
        /// to the delayed path.
        /// </summary>
        private GameObject putDownPos;
        private Grid plantGrid;


        // Start is called before the first frame update
        void Start()
        {
            inputEnabled = true;
            playerMove = GetComponent<PlayerMove>();
            particleManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<ParticleManager>();
            audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
            resourceManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<ResourceManager>();
            bucket = transform.GetComponentInChildren<Bucket>();
            bucketEquiped = false;
            grid = GameObject.FindWithTag("Grid").transform;
            interactionWheel = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<InteractionWheel>();
            // Closing the wheel here also starts the 0.2 second InputTrue coroutine, which sets
            // input on again.
            interactionWheel.WheelDisable();

            plantGrid = GameObject.FindGameObjectWithTag("Grid").GetComponent<Grid>();
        }

        // Update is called once per frame
        void Update()
        {
            // The bucket flag only blocks picking things up; watering does not check it.
            if (Input.GetButtonDown("Jump"))
            {
                ToggleWatering();
            }

            if ((currentPickup != null) && (currentPickup.name != "Bucket"))
            {
                    readyToPutDown = true;
            }

            if (Input.GetKeyDown(KeyCode.R) == true && currentPickup != null)
            {
                // The carried object must have a PlantManager marked recycleable. Recycle itself
                // also needs the Plant tag and a fully grown plant, or it plays the error sound.
                if (currentPickup.GetComponent<PlantManager>().plant.recycleable)
                {
                    Recycle();
                }
            }

            if (Input.GetButtonDown("Fire1") == true && inputEnabled == true)
            {
                mouseHeldTime = 0.0f;
            }

            if (Input.GetButton("Fire1") == true && inputEnabled == true)
            {
                mouseHeldTime += Time.deltaTime;
            }

            if (Input.GetButtonUp("Fire1") == true && inputEnabled == true)
            {
                if (mouseHeldTime <= mouseHoldTimeMax)
                {
                    // click
                    if (isOccupied(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && GetIfPickup() != null)
                    {
                        interactionWheel.WheelEnable(GetIfPickup());
                    }
                    else if (isOccupied(Camera.main.ScreenToWorldPoint(Input.mousePosition)) == false)
                    {
                        playerMove.SetPath();
                    }
                }
                if (mouseHeldTime > (mouseHoldTimeMax))
                {
                    // hold
                    // pickup
                    if (GetIfPickup() != null && currentPickup == null && WithinRange(GetIfPickup().transform, pickupRange) && (bucketEquiped == false) && (GetIfPickup().GetComponent<PlantManager>().plant.movable))
                    {
                        audioManager.Pick_Up();
                        currentPickup = GetIfPickup();
                        // Lifted 0.4 units above the player at once, so it does not wait for the
                        // follow step below.
                        currentPickup.transform.position = transform.position + new Vector3(0.0f, 0.4f);
                    }

                    // putdown
                    if (readyToPutDown == true)
                    {
                        PutDown();
                    }
                }
            }


            // Keeps the carried object above the player each frame. Sprites named PotSprite sort
            // one above the player base and all other sprites two above, so the plant draws over
            // its pot.
            if (currentPickup != null)
            {
                currentPickup.transform.position = transform.position + new Vector3(0.0f, 0.4f);
                SpriteRenderer[] pickupSprites = currentPickup.GetComponentsInChildren<SpriteRenderer>();

                foreach (SpriteRenderer sprite in pickupSprites)
                {
                    if (sprite.gameObject.name == "PotSprite")
                    {
                        sprite.sortingOrder = playerBase.sortingOrder + 1;
                    }
                    else
                    {
                        sprite.sortingOrder = playerBase.sortingOrder + 2;
                    }
                }
            }
        }






        /// <summary>
        /// A zero-length raycast at the cursor on the interactable layer; it returns the hit only
        /// when its tag is Pickup or Plant, and null otherwise.
        /// </summary>
        GameObject GetIfPickup()
        {
            RaycastHit2D mouseRaycast = Physics2D.Raycast(new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y), Vector2.zero, 0f, interactableLayer);

            // null caused error in debug
            if (mouseRaycast.transform != null)
            {
                if ((mouseRaycast.transform.tag == "Pickup") || (mouseRaycast.transform.tag == "Plant"))
                {
                    return mouseRaycast.transform.gameObject;
                }
                else return null;
            }
            else return null;
        }

        /// <summary>
        /// The same cursor raycast as GetIfPickup, but it accepts only Water-tagged objects.
        /// </summary>
        GameObject GetIfWater()
        {
            RaycastHit2D mouseRaycast = Physics2D.Raycast(new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y), Vector2.zero, 0f, interactableLayer);

            if (mouseRaycast.transform != null)
            {
                if ((mouseRaycast.transform.tag == "Water"))
                {
                    return mouseRaycast.transform.gameObject;
                }
                else return null;
            }
            else return null;
        }

        /// <summary>
        /// Has two paths. The delayed path runs when a marker exists and the player is now within
        /// range of it. Otherwise the initial path places the object at the clicked Movable ground
        /// cell if it is free and near, or leaves a marker and walks there.
        /// </summary>
        void PutDown()
        {


            if (currentPickup != null)
            {
                // PutDown (Delayed)
                if ((putDownPos != null) && (WithinRange(putDownPos.transform, pickupRange)))
                {
                    currentPickup.transform.parent = grid;
                    currentPickup.transform.position = putDownPos.transform.position;

                    SpriteRenderer[] pickupSprites = currentPickup.GetComponentsInChildren<SpriteRenderer>();
                    foreach (SpriteRenderer sprite in pickupSprites)
                    {
                        if (sprite.gameObject.tag == "Base")
                        {
                            // Once placed, Base-tagged sprites sort two below the player base and
                            // all other sprites level with it, so the player can draw over a
                            // placed plant.
                            sprite.sortingOrder = playerBase.sortingOrder - 2;
                        }
                        else
                        {
                            sprite.sortingOrder = playerBase.sortingOrder;
                        }
                    }

                    // Overwrites the position set above, snapping the object to the quarter-offset
                    // cell centre that GetCellCenter returns.
                    currentPickup.transform.position = GetCellCenter(putDownPos.transform.position);

                    particleManager.SpawnPlaceDownParticles(currentPickup.transform.position);
                    audioManager.Put_Down();
                    currentPickup = null;
                    readyToPutDown = false;
                    // Destroying and clearing the marker sends the next put-down back to the
                    // initial path.
                    Destroy(putDownPos);
                    putDownPos = null;
                    Debug.Log("Delayed");
                }
                else
                {
                    // PutDown (Initial)
                    RaycastHit2D mouseRaycast = Physics2D.Raycast(new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y), Vector2.zero, 0f, Ground);
                    if (mouseRaycast.transform != null)
                    {
                        if (mouseRaycast.transform.tag == "Movable")
                        {
                            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            Grid localGrid = grid.gameObject.GetComponent<Grid>();
                            Vector3Int gridPosition = localGrid.LocalToCell(point);

                            // Probes the same quarter-cell offset used for placement, so the check
                            // looks where the object would rest; the carried object is ignored by
                            // isOccupied.
                            if (!isOccupied(localGrid.GetCellCenterLocal(gridPosition) + localGrid.cellSize / 4))
                            {
                                // The range is measured in 2D from the plain cell centre, without
                                // the offset, to the player.
                                if (Vector2.Distance(localGrid.GetCellCenterLocal(gridPosition), new Vector2(transform.position.x, transform.position.y)) <= pickupRange)
                                {
                                    currentPickup.transform.parent = grid;
                                    currentPickup.transform.position = new Vector3(point.x, point.y, transform.position.z);

                                    SpriteRenderer[] pickupSprites = currentPickup.GetComponentsInChildren<SpriteRenderer>();
                                    foreach (SpriteRenderer sprite in pickupSprites)
                                    {
                                        if (sprite.gameObject.tag == "Base")
                                        {
                                            sprite.sortingOrder = playerBase.sortingOrder - 2;
                                        }
                                        else
                                        {
                                            sprite.sortingOrder = playerBase.sortingOrder;
                                        }
                                    }
                                    // set postion for object to gridcenter
                                    currentPickup.transform.localPosition = localGrid.GetCellCenterLocal(gridPosition);
                                    // With a cellSize of (1, 1, 0), the object ends 0.25 right of
                                    // and 0.25 above the cell centre.
                                    currentPickup.transform.localPosition += localGrid.cellSize / 4;

                                    particleManager.SpawnPlaceDownParticles(currentPickup.transform.position);
                                    audioManager.Put_Down();
                                    currentPickup = null;
                                    readyToPutDown = false;
                                }
                                else
                                {
                                    // One marker object is kept for far clicks and destroyed by
                                    // the delayed put-down; PutDown is expected to run again after
                                    // the walk.
                                    if (putDownPos == null) putDownPos = new GameObject("putDownMarker");
                                    putDownPos.transform.position = localGrid.GetCellCenterLocal(gridPosition);
                                    playerMove.moveAction(localGrid.GetCellCenterLocal(gridPosition), "PutDown");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A Water target refills the bucket. For a Plant, it waters when the bucket has water and
        /// the plant is in range, and otherwise walks there and stores the plant. Without water the
        /// walk still starts, and the arrival overload then plays the error sound.
        /// </summary>
        public void FillWater(GameObject target)
        {
            if (target != null)
            {
                if (target.tag == "Water")
                {
                    bucket.Refill();
                }

                if (target.transform.tag == "Plant")
                {
                    if (bucket.HasWater() && WithinRange(target.transform, pickupRange))
                    {
                        target.SendMessage("RestoreWaterLevel");
                        audioManager.Watering_Splash();
                        particleManager.SpawnWaterParticles(target.transform.position);
                        // Passes -1 to Bucket.removeWater, which hands it to the ResourceManager
                        // water balance, one unit per watering.
                        bucket.removeWater(-1);
                    }
                    else
                    {
                        playerMove.moveAction(target.transform.position, "FillWater");
                        selectedPlant = target;
                    }
                }
            }
        }

        /// <summary>
        /// Arrival callback for a walk; with no water it plays an error instead of walking again,
        /// then clears the selection. A new walk keeps the selection for its own callback.
        /// </summary>
        public void FillWater()
        {
            if (selectedPlant != null)
            {
                if (selectedPlant.tag == "Water")
                {
                    bucket.Refill();
                }

                if (selectedPlant.transform.tag == "Plant")
                {
                    if (bucket.HasWater() && WithinRange(selectedPlant.transform, pickupRange))
                    {
                        selectedPlant.SendMessage("RestoreWaterLevel");
                        audioManager.Watering_Splash();
                        particleManager.SpawnWaterParticles(selectedPlant.transform.position);
                        bucket.removeWater(-1);
                    }
                    else
                    {
                        if (bucket.HasWater() == true)
                        {
                            // Out of range but holding water, it walks again and returns early, so
                            // selectedPlant is kept for that walk's callback.
                            playerMove.moveAction(selectedPlant.transform.position, "FillWater");
                            return;
                        }
                        else
                        {
                            audioManager.EB_Error();
                        }
                    }
                }
                selectedPlant = null;
            }
        }

        /// <summary>
        /// Uses a 3D distance, so a difference in z also counts against the range.
        /// </summary>
        public bool WithinRange(Transform other, float range)
        {
            if (Vector3.Distance(other.position, transform.position) <= range)
            {
                return (true);
            }
            else
            {
                return (false);
            }

        }

        public bool IsCarrying()
        {
            if (currentPickup != null)
            {
                return (true);
            }
            else return false;
        }

        public bool ReadyToPutDown()
        {
            return (readyToPutDown);
        }

        public void SetCurrentPickup(GameObject pickup)
        {
            // Within range the object is carried at once. Otherwise selectedPlant keeps it until
            // the arrival overload below runs.
            if (WithinRange(pickup.transform, pickupRange))
            {
                currentPickup = pickup;
                audioManager.Pick_Up();
            }
            else
            {
                playerMove.moveAction(pickup.transform.position, "SetCurrentPickup");
                selectedPlant = pickup;
            }
        }

        /// <summary>
        /// Takes selectedPlant without checking range or null, and relies on the walk having
        /// reached it.
        /// </summary>
        public void SetCurrentPickup()
        {
            currentPickup = selectedPlant;
            audioManager.Pick_Up();
            selectedPlant = null;
        }

        /// <summary>
        /// Checks a circle of radius 0.1 on the interactable layer and counts Plant or Pickup
        /// colliders other than the carried object. One such collider is enough to call the spot
        /// occupied.
        /// </summary>
        bool isOccupied(Vector2 pos)
        {
            int gridCheckCounter = 0;
            Collider2D[] objectsInRadius = Physics2D.OverlapCircleAll(pos, 0.1f, interactableLayer);

            if (objectsInRadius != null)
            {
                foreach (Collider2D col in objectsInRadius)
                {
                    if ((col.tag == "Plant") || (col.tag == "Pickup"))
                    {
                        if (col.gameObject != currentPickup)
                        {
                            gridCheckCounter++;
                        }
                    }
                }

                if (gridCheckCounter > 0)
                {
                    return (true);
                }
                else
                {
                    return (false);
                }

            }
            else
            {
                return (false);
            }

        }

        public void ToggleWatering()
        {
            if (bucketEquiped == true)
            {
                bucketEquiped = false;
            }
            else
            {
                bucketEquiped = true;
            }
        }

        /// <summary>
        /// Tries the carried object first, then selectedPlant from a finished walk, and plays the
        /// error sound if neither is a fully grown Plant. Each success adds the plant's
        /// biomassYield to the balance and destroys the object.
        /// </summary>
        public void Recycle()
        {
            if (currentPickup != null && currentPickup.tag == "Plant" && currentPickup.GetComponent<PlantManager>().fullyGrown == true)
            {
                audioManager.EB_Confirm();
                resourceManager.UpdateBiomassBalance(currentPickup.GetComponent<PlantManager>().plant.biomassYield);
                Debug.Log("Recycled " + currentPickup.name + " for " + currentPickup.GetComponent<PlantManager>().plant.biomassYield + " biomass.");
                particleManager.SpawnHarvestParticles(currentPickup.transform.position);
                particleManager.SpawnBioUIObject(currentPickup.transform.position);
                Destroy(currentPickup);
                currentPickup = null;
                readyToPutDown = false;
            }
            else if (selectedPlant != null && selectedPlant.tag == "Plant" && selectedPlant.GetComponent<PlantManager>().fullyGrown == true)
            {
                audioManager.EB_Confirm();
                resourceManager.UpdateBiomassBalance(selectedPlant.GetComponent<PlantManager>().plant.biomassYield);
                Debug.Log("Recycled " + selectedPlant.name + " for " + selectedPlant.GetComponent<PlantManager>().plant.biomassYield + " biomass.");
                particleManager.SpawnHarvestParticles(selectedPlant.transform.position);
                particleManager.SpawnBioUIObject(selectedPlant.transform.position);
                Destroy(selectedPlant);
                selectedPlant = null;
            }
            else
            {
                audioManager.EB_Error();
            }
        }

        public void Recycle(GameObject targetPlant)
        {
            // A plant in range that is not yet fully grown also takes the walk branch. Its arrival
            // call finds it still not grown and plays the error sound.
            if (targetPlant != null && targetPlant.tag == "Plant" && WithinRange(targetPlant.transform, pickupRange) && targetPlant.GetComponent<PlantManager>().fullyGrown == true)
            {
                    {
                        audioManager.EB_Confirm();
                        resourceManager.UpdateBiomassBalance(targetPlant.GetComponent<PlantManager>().plant.biomassYield);
                        Debug.Log("Recycled " + targetPlant.name + " for " + targetPlant.GetComponent<PlantManager>().plant.biomassYield + " biomass.");
                        particleManager.SpawnHarvestParticles(targetPlant.transform.position);
                        particleManager.SpawnBioUIObject(targetPlant.transform.position);
                        Destroy(targetPlant);
                        selectedPlant = null;
                    }
            }
            else
            {
                playerMove.moveAction(targetPlant.transform.position, "Recycle");
                selectedPlant = targetPlant;
            }
        }

        public void ToggleInput()
        {
            if (inputEnabled == true)
            {
                inputEnabled = false;
            }
            else
            {
                inputEnabled = true;
            }
        }

        public void InputTrue()
        {
            // Input returns only after 0.2 seconds, while InputFalse takes effect at once; each
            // call starts its own coroutine.
            StartCoroutine(enableInputDelay(0.2f));
        }

        public void InputFalse()
        {
            inputEnabled = false;
        }

        private IEnumerator enableInputDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            inputEnabled = true;
        }

        /// <summary>
        /// Returns the cell's local centre plus a quarter of cellSize, e.g. a centre of (2.5, 1.5)
        /// with cellSize (1, 1, 0) gives (2.75, 1.75).
        /// </summary>
        public Vector3 GetCellCenter(Vector3 target)
        {
            Vector3Int cellPosition = plantGrid.LocalToCell(target);
            return plantGrid.GetCellCenterLocal(cellPosition) + plantGrid.cellSize / 4;
        }
    }
}
