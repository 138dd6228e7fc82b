/*
 * Runs the player's shop. A VendingMachine asset lists the plant species on sale, and the manager
 * shows one at a time with its final growth sprite, name, energy price and biomass price. The
 * OpenShop button toggles the menu, and while it is open the menu disables player input and stops
 * the parent's rigidbody. ReInstance loads the inventory and the LevelManager components; Start
 * calls it, and it must run before browsing or buying. PurchasePlant spends both balances, spawns
 * a plant from the template at the player, hands it to the player and closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using plantManager;
using objectiveManager;
using PlayerControls;

namespace VendingMachines
{
    /*
     * Responsible for maintaining the Vending Machine at 
     * the player's mother plant
     */
    [CreateAssetMenu(menuName = "Vending Machine")]
    public class VendingMachine : ScriptableObject
    {
        public string vendingMachineName;

        [Tooltip("Type of items in stock")]
        public plantManager.Plant[] plantInventory;

    }

    public class VendingMachineManager : MonoBehaviour
    {
        public Button buttonNext;
        public Button buttonPrevious;

        //for placeholder purposes
        public Image targetProductSprite;
        public VendingMachine vendingMachine;
        /// <summary>
        /// Refers to the same array as the asset's inventory and is set in ReInstance.
        /// </summary>
        Plant[] plantInventory;
        public GameObject plantTemplate;

        GameObject player;
        public GameObject shopMenu;

        LevelManager levelManager;

        public Text priceTag;
        public Text nameTag;
        /// <summary>
        /// Index of the shown product. It starts at 0, and among the shown code only
        /// BrowseInventory changes it.
        /// </summary>
        private int currentProductIndex;

        ResourceManager resourceManager;

        public Text biomassPriceTag;

        /// <summary>
        /// Editor callback: renames this object from the asset's name, or only logs when no asset
        /// is set.
        /// </summary>
        void OnValidate()
        {
            if (vendingMachine == null)
            {
                Debug.Log(gameObject.name + " is lacking a vending machine object.");
                return;
            }

            gameObject.name = "Player Shop named <" + vendingMachine.vendingMachineName + ">";
        }

        void Start()
        {
            ReInstance();
        }

        // Update is called once per frame
        void Update()
        {
            // The same button opens the menu while it is inactive and closes it otherwise.
            if (Input.GetButtonDown("OpenShop") && shopMenu.activeSelf == false)
            {
                ActivateMenu();
            }
            else if(Input.GetButtonDown("OpenShop"))
            {
                CloseMenu();
            }
        }

        /*
         * Scrolls through the available plants in stock in the vending machine
         */
        public void BrowseInventory(int amount)
        {
            // Out-of-range moves are ignored rather than wrapped. With 3 plants at index 2, an
            // amount of +1 gives 3, which exceeds 2, so nothing changes.
            if (currentProductIndex + amount <= (plantInventory.Length - 1) && currentProductIndex + amount >= 0)
            {
                currentProductIndex += amount;
                // The shown sprite is the species' last growth stage, so each growthStages array
                // must be non-empty.
                targetProductSprite.sprite = plantInventory[currentProductIndex].growthStages[plantInventory[currentProductIndex].growthStages.Length - 1];

                nameTag.text = plantInventory[currentProductIndex].plantName;
                priceTag.text = plantInventory[currentProductIndex].Cost.ToString();
                biomassPriceTag.text = plantInventory[currentProductIndex].bioCost.ToString();
            }
        }

        /*
         * Checks the player's resources is sufficient to purchase, if yes, instantiate 
         * the object on the player's current position
         */
        public void PurchasePlant(GameObject player)
        {
            //check if there are available resource
            if (resourceManager.GetEnergyBalance() >= plantInventory[currentProductIndex].Cost && resourceManager.GetBiomassBalance() >= plantInventory[currentProductIndex].bioCost)
            {
                //instantiate the prefab
                GameObject biomassObject = Instantiate(plantTemplate, player.transform.position, Quaternion.identity);
                // Unity defers the new object's Start, so setting the species here means its
                // PlantManager's Start reads the purchased plant.
                biomassObject.GetComponent<PlantManager>().plant = plantInventory[currentProductIndex];
                //Add biomass object to Player
                player.SendMessage("SetCurrentPickup", biomassObject);
                // Reaches PlantManager.ReInstance by method name, so renaming that method silently
                // breaks this reset.
                biomassObject.SendMessage("ReInstance");

                //decrease the balances
                resourceManager.UpdateEnergyBalance(-plantInventory[currentProductIndex].Cost);
                // Costs are passed negated to subtract them, and the UI refresh calls follow the
                // balance changes.
                resourceManager.UpdateBiomassBalance(-plantInventory[currentProductIndex].bioCost);

                resourceManager.UpdateEnergyUI();
                resourceManager.UpdateBiomassUI();
                CloseMenu();
            }
        }

        /*
         * Turns off the Shop Menu
         */
        public void CloseMenu()
        {
            if (shopMenu.activeSelf == true)
            {
                shopMenu.SetActive(false);
                // Needs a PlayerActions component on the parent. When the menu is already
                // inactive, the call does nothing.
                transform.parent.gameObject.GetComponent<PlayerActions>().InputTrue();
            }
        }

        /*
         * If player reselects a machine or creates a machine, refresh the machine with specificed vending machine
         * scriptable object parameters
         */
        public void ReInstance()
        {
            plantInventory = vendingMachine.plantInventory;
            // Requires at least one item, since index 0 is read unchecked.
            targetProductSprite.sprite = plantInventory[0].growthStages[plantInventory[0].growthStages.Length - 1];
            player = GameObject.FindWithTag("Player");
            levelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
            resourceManager = GameObject.Find("LevelManager").GetComponent<ResourceManager>();

            nameTag.text = plantInventory[0].plantName;
            priceTag.text = plantInventory[0].Cost.ToString();
            biomassPriceTag.text = plantInventory[0].bioCost.ToString();


            // With zero or one product there is nothing to browse, so both buttons are hidden.
            if (plantInventory.Length <= 1)
            {
                buttonNext.gameObject.SetActive(false);
                buttonPrevious.gameObject.SetActive(false);
            }
            else
            {
                buttonNext.gameObject.SetActive(true);
                buttonPrevious.gameObject.SetActive(true);
            }

        }

        /*
         * Activate the Shop Menu
         */
        public void ActivateMenu()
        {
            shopMenu.SetActive(true);

            transform.parent.gameObject.GetComponent<PlayerActions>().InputFalse();

            // Zeroing the parent's velocity stops the player from drifting while its input is off.
            transform.parent.gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }
}
