/*
 * Shows a menu of actions beside a clicked plant and passes the chosen action to the player's
 * components. PlayerActions calls WheelEnable with the clicked object. WheelEnable turns player
 * input off, remembers the object, chooses buttons by whether it is the mother plant and places
 * the wheel over it. Each button handler plays the sound, acts on the remembered object through
 * PlayerActions, PlayerMove or LevelManager, then closes through WheelDisable, which turns input
 * back on after PlayerActions' 0.2 second delay. Awake needs LevelManager and ParticleManager on
 * this same object, a GameObject named AudioManager, and a Player-tagged object with
 * PlayerActions, PlayerMove and a child Bucket.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using objectiveManager;

namespace PlayerControls
{
    public class InteractionWheel : MonoBehaviour
    {
        public GameObject interactionWheel;
        public AudioClip sfx;
        private GameObject player;
        private PlayerActions playerActions;
        private bool wheelIsOpen;
        public Canvas canvas;
        /// <summary>
        /// Set by WheelEnable and read by every button handler; closing the wheel does not clear
        /// it, so it keeps the last target.
        /// </summary>
        private GameObject selectedPlant;
        private PlayerMove playerMove;
        private Bucket bucket;
        private audioManager.AudioManager audioManager;
        private ParticleManager particleManager;

        private Vector3 wheelPos;

        public GameObject recycleButton, upgradeMotherButton, pickupPlantButton;

        private LevelManager levelManager;



        void Awake()
        {
            levelManager = GetComponent<LevelManager>();
            particleManager = GetComponent<ParticleManager>();
            audioManager = GameObject.Find("AudioManager").GetComponent<audioManager.AudioManager>();
            player = GameObject.FindWithTag("Player");
            playerActions = player.GetComponent<PlayerActions>();
            playerMove = player.GetComponent<PlayerMove>();
            bucket = player.GetComponentInChildren<Bucket>();
        }

        // Update is called once per frame
        void Update()
        {
            // F2 closes the wheel from the keyboard, but only on a frame where F1 was not also
            // pressed down.
            if (Input.GetKeyDown(KeyCode.F1) == false)
            {
                if (Input.GetKeyDown(KeyCode.F2))
                {
                    // InputTrue enables PlayerActions input only after a 0.2 second coroutine, and
                    // WheelDisable calls it once more, so two such coroutines run.
                    playerActions.InputTrue();
                    WheelDisable();
                }
            }

        }



        public void WheelEnable(GameObject targetPlant)
        {
            wheelIsOpen = true;
            if (wheelIsOpen == true)
            {
                // PlayerActions.Update handles Fire1 only while its input is enabled, so clicks on
                // the open wheel are not also taken as clicks in the world.
                playerActions.InputFalse();
                selectedPlant = targetPlant;
                interactionWheel.SetActive(true);



                // Chosen by exact object name: the mother plant gets only the upgrade button, and
                // any other object gets recycle and pickup but no upgrade.
                if (selectedPlant.name == "Mother Plant")
                {
                    recycleButton.SetActive(false);
                    upgradeMotherButton.SetActive(true);
                    pickupPlantButton.SetActive(false);
                }
                else
                {
                    recycleButton.SetActive(true);
                    pickupPlantButton.SetActive(true);
                    upgradeMotherButton.SetActive(false);
                }

                // The anchor is 0.2 world units above the plant, mapped through the main camera
                // and the canvas size.
                interactionWheel.transform.position = WorldToCanvasPosition(canvas.GetComponent<RectTransform>(), Camera.main, targetPlant.transform.position + new Vector3(0.0f, 0.2f));

                AudioSource.PlayClipAtPoint(sfx, transform.position);
            }
        }

        public void WheelDisable()
        {
            wheelIsOpen = false;
            if (wheelIsOpen == false)
            {
                interactionWheel.SetActive(false);
                playerActions.InputTrue();
            }
        }

        public void WaterPlant()
        {
            // FillWater either waters at once within range or starts a walk, and the plant is
            // remembered in PlayerActions for the arrival call.
            playerActions.FillWater(selectedPlant);
            AudioSource.PlayClipAtPoint(sfx, transform.position);
            WheelDisable();
        }

        public void HarvestPlant()
        {
            // Recycle harvests a fully grown plant in range; otherwise it walks to the plant and
            // checks again on arrival.
            playerActions.Recycle(selectedPlant);
            AudioSource.PlayClipAtPoint(sfx, transform.position);
            WheelDisable();
        }

        public void PickupPlant()
        {
            // Within range the object becomes the carried pickup at once; otherwise the player
            // walks there first.
            playerActions.SetCurrentPickup(selectedPlant);
            AudioSource.PlayClipAtPoint(sfx, transform.position);
            WheelDisable();
        }

        public void UpgradeMotherPlant()
        {
            // no object specific so no playerAction required
            AudioSource.PlayClipAtPoint(sfx, transform.position);
            // Goes straight to LevelManager with no range check and without using selectedPlant.
            levelManager.GrowthGoalComplete();
            WheelDisable();
        }

        public void MoveToTile()
        {
            // Sends the player toward the plant's position rather than a tile picked separately.
            playerMove.SetPath(selectedPlant.transform.position);
            AudioSource.PlayClipAtPoint(sfx, transform.position);
            WheelDisable();
        }




        public GameObject GetWheel() { return interactionWheel; }

        public bool IsOpen() { return wheelIsOpen; }

        /// <summary>
        /// Only x and y of the viewport point are kept, since the Vector2 conversion drops the
        /// depth.
        /// </summary>
        private Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
        {
            //Vector position (percentage from 0 to 1) considering camera size.
            //For example (0,0) is lower left, middle is (0.5,0.5)
            Vector2 temp = camera.WorldToViewportPoint(position);

            //Calculate position considering our percentage, using our canvas size
            //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
            temp.x *= canvas.sizeDelta.x;
            temp.y *= canvas.sizeDelta.y;

            return temp;
        }

    }
}
