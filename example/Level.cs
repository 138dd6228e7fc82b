/*
 * Creates every object, asset and link of scene 1 in code and hands the builder to SceneManager.
 * Build makes the ScriptableObject assets first, then the camera, grid and canvas, an inactive
 * holder for prefabs, one object carrying the level scripts, audio, the player and five plants,
 * and finally the buttons whose listeners call those scripts. Because the scene is awakened only
 * after Build returns, fields can be assigned to components in any order inside it. Load then
 * steps one frame so every active script has started before the first command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using audioManager;
using objectiveManager;
using plantManager;
using PlayerControls;
using TimeTick;
using VendingMachines;

namespace Example
{
    /// <summary>
    /// Builds the level scene in code and loads it as scene 1: the engine's part, since engine scenes are
    /// not written here. Art and sound are blank placeholders with a name.
    /// </summary>
    public static class Level
    {
        /// <summary>World position of cell (i, j): its centre plus a quarter cell, where the scripts place things.</summary>
        public static Vector3 Cell(int i, int j) => new Vector3((i + 0.75f) * 0.6f, (j + 0.75f) * 0.3f);

        /// <summary>Loads the level and runs its first frame.</summary>
        public static void Load()
        {
            // Registration must come first: LoadScene builds only an index it has a builder for,
            // and otherwise would just destroy the current scene.
            SceneManager.AddScene(1, Build);
            // Loading destroys every existing root first, so a second Load rebuilds the level from
            // scratch.
            SceneManager.LoadScene(1);
            Engine.Step(Commands.Frame);
        }

        static GameObject Make(string name, Transform parent, Vector3 position, string tag = null, params Type[] components)
        {
            var made = new GameObject(name, components);
            if (tag != null) made.tag = tag;
            // worldPositionStays is false, so the next line's position is relative to the parent,
            // or is in world space when the parent is null.
            made.transform.SetParent(parent, false);
            made.transform.localPosition = position;
            return made;
        }

        /// <summary>
        /// A RectTransform is made with the object, so x and y are units local to the parent, such
        /// as the 1920 by 1080 canvas.
        /// </summary>
        static GameObject UI(string name, Transform parent, float x, float y) => Make(name, parent, new Vector3(x, y), null, typeof(RectTransform));

        static Text Label(string name, Transform parent, float x, float y, string text = "")
        {
            Text label = UI(name, parent, x, y).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static GameObject Button(string name, Transform parent, float x, float y, params Action[] onClick)
        {
            GameObject button = UI(name, parent, x, y);
            Button clicked = button.AddComponent<Button>();
            // Listeners run in the order given; the shop's Next button browses first, then plays
            // its sound.
            foreach (Action call in onClick) clicked.onClick.AddListener(call);
            return button;
        }

        /// <summary>
        /// A sprite is only a name, which Show prints after sprite=.
        /// </summary>
        static Sprite Art(string name) => new Sprite { name = name };
        static Sprite[] Art(params string[] names) => names.Select(Art).ToArray();
        static AudioClip Clip(string name) => new AudioClip { name = name };

        static T Asset<T>(string name) where T : ScriptableObject
        {
            T asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        static Plant PlantAsset(string name, string plantName, int stages, int cost, int bioCost)
        {
            Plant plant = Asset<Plant>(name);
            plant.plantName = plantName;
            // One sprite is made per growth stage and named after the asset: the Fern's three
            // stages are Fern_0, Fern_1 and Fern_2.
            plant.growthStages = Art(Enumerable.Range(0, stages).Select(stage => name + "_" + stage).ToArray());
            plant.Cost = cost;
            plant.bioCost = bioCost;
            // Every plant asset starts with these two values; Build raises the Mother Plant's
            // health to 50.
            plant.waterCapacity = 10;
            plant.maxHealth = 20;
            return plant;
        }

        static Objective Goal(string name, string type, int amount, string resource = null, Plant plant = null)
        {
            Objective goal = Asset<Objective>(name);
            goal.objectiveName = name;
            goal.objectiveType = type;
            goal.amountToComplete = amount;
            // Collect goals pass a resource name and Grow goals pass a plant; the unused one stays
            // null.
            goal.resourceToCollect = resource;
            goal.targetPlant = plant;
            return goal;
        }

        /// <summary>A plant as the scene's plants are made: collider, PlantManager and its parts, named after its asset.</summary>
        static PlantManager PlantObject(Plant plant, Transform parent, Vector3 position, bool startsFullyGrown = false)
        {
            // The object is named by plantName rather than the asset name, so the water plant
            // appears as Water Plant with a space.
            GameObject root = Make(plant.plantName, parent, position, "Plant");
            root.layer = 10;
            root.AddComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.2f);
            PlantManager manager = root.AddComponent<PlantManager>();
            manager.plant = plant;
            manager.startsFullyGrown = startsFullyGrown;
            manager.potSprite = Make("PotSprite", root.transform, Vector3.zero, "Base").AddComponent<SpriteRenderer>();
            // A specialBase sprite, when the asset has one, replaces the pot sprite; otherwise
            // each plant gets its own new pot sprite.
            manager.potSprite.sprite = plant.specialBase ?? Art("pot");
            // Children sit at fixed heights above the root: plant sprite 0.15, health slider 0.45,
            // water slider 0.5 and name 0.6.
            manager.plantSprite = Make("PlantSprite", root.transform, new Vector3(0, 0.15f)).AddComponent<SpriteRenderer>();
            manager.plantName = Make("Name", root.transform, new Vector3(0, 0.6f)).AddComponent<Text>();
            manager.plantName.text = plant.plantName;
            manager.currentWaterLevelDisplay = Make("WaterSlider", root.transform, new Vector3(0, 0.5f)).AddComponent<Slider>();
            manager.currentHealthDisplay = Make("HealthSlider", root.transform, new Vector3(0, 0.45f)).AddComponent<Slider>();
            manager.thirstColor = new Color(1, 0.6f, 0);
            manager.damageColor = new Color(1, 0, 0);
            return manager;
        }

        static void Build()
        {
            // Assets
            Plant fern = PlantAsset("Fern", "Fern", 3, 5, 0);
            fern.dryRate = 1;
            fern.thirstThreshold = 30;
            fern.growthRate = 5;
            fern.biomassYield = 3;
            fern.currencyGenerated = 5;
            // The arguments after the names are stage count, Cost and bioCost, so the Water Plant
            // has three stages, Cost 10 and bioCost 3.
            Plant waterPlant = PlantAsset("WaterPlant", "Water Plant", 3, 10, 3);
            waterPlant.growthRate = 5;
            waterPlant.biomassYield = 2;
            waterPlant.specialBehaviour = "WaterPlant";
            Plant motherPlant = PlantAsset("Mother Plant", "Mother Plant", 4, 0, 0);
            motherPlant.growthRate = 1000000;
            motherPlant.maxHealth = 50;
            motherPlant.movable = false;
            motherPlant.recycleable = false;
            var vendingMachine = Asset<VendingMachine>("Vending Machine");
            vendingMachine.vendingMachineName = "Seedlings";
            vendingMachine.plantInventory = new[] { fern, waterPlant };
            var pest = Asset<PestManager.Pest>("Aphids");
            pest.radius = 4;

            // Camera and grid
            Camera camera = Make("Main Camera", null, new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();
            camera.orthographicSize = 3.5f;
            GameObject grid = Make("Grid", null, Vector3.zero, "Grid");
            // The cell size matches the multipliers in Cell, so Cell(-4, -2) is (-3.25 × 0.6,
            // -1.25 × 0.3) = (-1.95, -0.375).
            grid.AddComponent<Grid>().cellSize = new Vector3(0.6f, 0.3f, 1);
            GameObject ground = Make("Ground", grid.transform, Vector3.zero, "Movable");
            ground.layer = 9;
            var groundArea = ground.AddComponent<BoxCollider2D>();
            // The ground's trigger area of 12 by 6 units spans twenty cells of 0.6 across and
            // twenty of 0.3 up.
            groundArea.size = new Vector2(12, 6);
            groundArea.isTrigger = true;

            // Canvas
            GameObject canvasObject = Make("Canvas", null, Vector3.zero, null, typeof(RectTransform), typeof(Canvas));
            ((RectTransform)canvasObject.transform).sizeDelta = new Vector2(1920, 1080);
            Transform canvas = canvasObject.transform;
            // The three balance labels line the top of the canvas and are handed to
            // ResourceManager below.
            Text energyText = Label("EnergyBalance", canvas, 100, 1040), biomassText = Label("BiomassBalance", canvas, 250, 1040), waterText = Label("WaterBalance", canvas, 400, 1040);
            Transform objectives = UI("Objectives", canvas, 1700, 1000).transform;
            Text completionText = Label("CompletionText", canvas, 960, 980);
            // These three windows stay active until the end of Build, after their buttons exist.
            GameObject nextLevelWindow = UI("NextLevelWindow", canvas, 960, 540);
            GameObject wheel = UI("InteractionWheel", canvas, 960, 540);
            GameObject shopMenu = UI("ShopMenu", canvas, 960, 540);

            // Prefabs: under an inactive object, so they never run and are never found
            Transform prefabs = Make("Prefabs", null, Vector3.zero).transform;
            prefabs.gameObject.SetActive(false);
            // The template is a complete Fern plant object, including its PlantManager, and
            // becomes the shop's plantTemplate.
            GameObject plantTemplate = PlantObject(fern, prefabs, Vector3.zero).gameObject;
            GameObject objectiveRow = UI("ObjectiveRow", prefabs, 0, 0);
            Label("Goal", objectiveRow.transform, -150, 0);
            Label("Progress", objectiveRow.transform, 100, 0);
            var effects = new List<GameObject> { Make("WaterEffect", prefabs, Vector3.zero), Make("HarvestEffect", prefabs, Vector3.zero), Make("PlaceDownEffect", prefabs, Vector3.zero), Make("FullyGrownEffect", prefabs, Vector3.zero) };
            var uiEffects = new[] { "BiomassUI", "EnergyUI", "WaterUI" }.Select(name => UI(name, prefabs, 0, 0)).ToList();
            // Each UI token gets a ParticlesToUI script and an Image whose sprite is named after
            // the token.
            uiEffects.ForEach(token => { token.AddComponent<ParticlesToUI>(); token.AddComponent<Image>().sprite = Art(token.name); });
            // The floating texts start with + and sit 30 units above their origin.
            var uiTexts = new[] { "BiomassText", "EnergyText", "WaterText" }.Select(name => Label(name, prefabs, 0, 30, "+").gameObject).ToList();
            GameObject pestPrefab = Make("Pest", prefabs, Vector3.zero);
            pestPrefab.AddComponent<SpriteRenderer>().sprite = Art("pest");
            // setTargetPlant passes this damage, 2, to the target's PestDamage.
            pestPrefab.AddComponent<PestManager.PestBehaviour>().damage = 2;
            // The asset, not the scene, refers to the prefab, and the PestManager below receives
            // the asset.
            pest.pestPrefab = pestPrefab;
            GameObject plantStats = UI("PlantStatsPanel", prefabs, 960, 540);
            Label("Title", plantStats.transform, 0, 100, "Plant stats");

            // Level manager
            GameObject levelObject = Make("LevelManager", null, Vector3.zero, "LevelManager");
            levelObject.AddComponent<TimeTickSystem>().tickTimerMax = 1;
            var resources = levelObject.AddComponent<ResourceManager>();
            resources.startingEnergy = 10;
            resources.startingWater = 5;
            resources.startingBiomass = 0;
            resources.energyBalanceText = energyText;
            resources.biomassBalanceText = biomassText;
            resources.waterBalanceText = waterText;
            var particles = levelObject.AddComponent<ParticleManager>();
            particles.effects = effects;
            particles.uiEffects = uiEffects;
            particles.uiTexts = uiTexts;
            particles.levelCanvas = canvas;
            var interactionWheel = levelObject.AddComponent<InteractionWheel>();
            interactionWheel.interactionWheel = wheel;
            // The canvas component is shared: PlantStatsManager receives the same one below.
            interactionWheel.canvas = canvasObject.GetComponent<Canvas>();
            interactionWheel.sfx = Clip("wheel");
            var levelManager = levelObject.AddComponent<LevelManager>();
            // There are three stages of two goals each: Grow goals name the Fern asset, and
            // Collect goals name a resource string with an amount, such as 20 Energy for stage 1.
            levelManager.growthGoals1 = new[] { Goal("Grow a Fern", "Grow", 1, plant: fern), Goal("Energy for stage 1", "Collect", 20, "Energy") };
            levelManager.growthGoals2 = new[] { Goal("Water for stage 2", "Collect", 4, "Water"), Goal("Biomass for stage 2", "Collect", 3, "Biomass") };
            levelManager.growthGoals3 = new[] { Goal("Grow another Fern", "Grow", 1, plant: fern), Goal("Energy for stage 3", "Collect", 15, "Energy") };
            levelManager.completionText = completionText;
            // The row template is inactive under Prefabs; Objectives is the container it is given
            // alongside.
            levelManager.objectiveTemplate = objectiveRow;
            levelManager.currentObjectivesGrid = objectives;
            levelManager.nextLevelWindow = nextLevelWindow;
            levelObject.AddComponent<DebugCommands>();
            levelObject.AddComponent<PestManager.PestManager>().pest = pest;
            var statsManager = levelObject.AddComponent<PlantStatsManager>();
            statsManager.plantStatsPrefab = plantStats;
            statsManager.canvas = interactionWheel.canvas;

            // Audio
            GameObject audioObject = Make("AudioManager", null, Vector3.zero);
            // AudioManager is added before its AudioSource; since the scene is awakened only after
            // Build returns, both exist by the time either script's Awake runs.
            var audio = audioObject.AddComponent<AudioManager>();
            audio.forwardSound = Clip("forward");
            audio.backSound = Clip("back");
            audio.eb_Confirm = Clip("confirm");
            audio.eb_Sad = Clip("sad");
            audio.eb_Happy = Clip("happy");
            audio.eb_Victory = Clip("victory");
            audio.eb_Error = Clip("error");
            audio.pick_Up = Clip("pick_up");
            audio.put_Down = Clip("put_down");
            audio.watering_Splash = Clip("splash");
            // This source plays nothing audible; its play methods print sound: and the clip name.
            audioObject.AddComponent<AudioSource>();

            // Player
            GameObject player = Make("Player", null, Cell(0, 0), "Player");
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            player.AddComponent<Animator>();
            var playerBase = player.AddComponent<SpriteRenderer>();
            playerBase.sprite = Art("eb_Base");
            // Sorting order 4, under the Screen child's 5, draws the base below that child's
            // sprite.
            playerBase.sortingOrder = 4;
            var move = player.AddComponent<PlayerMove>();
            move.speed = 2;
            move.angle = -90; // faces down, as the robot's first sprite
            var actions = player.AddComponent<PlayerActions>();
            // With mouseHoldTimeMax at 0.3 s, the hold command's 0.5 s of Fire1 exceeds it, while
            // click's single 0.02 s frame does not.
            actions.pickupRange = 1.25f;
            actions.mouseHoldTimeMax = 0.3f;
            actions.playerBase = playerBase;
            // The screen floats 0.3 above the player, the same height the hover curve starts and
            // ends at.
            GameObject screen = Make("Screen", player.transform, new Vector3(0, 0.3f));
            var robot = screen.AddComponent<SpriteRenderer>();
            robot.sprite = Art("eb_Down");
            robot.sortingOrder = 5;
            var hover = screen.AddComponent<EbHoverAnim>();
            hover.eb_Parent = player;
            // Keys at times 0, 1 and 2 take the offset from 0.3 up to 0.35 and back.
            hover.yCurve = new AnimationCurve(new Keyframe(0, 0.3f), new Keyframe(1, 0.35f), new Keyframe(2, 0.3f));
            // PlayerMovement receives the screen renderer, not the base.
            player.AddComponent<PlayerMovement>().sprite = robot;
            var look = player.AddComponent<CharacterAnimationSystem>();
            look.theSprite = screen;
            look.eb_Up = Art("eb_Up");
            // Down reuses the screen's first sprite, so no separate eb_Down sprite exists.
            look.eb_Down = robot.sprite;
            look.eb_Up_Right = Art("eb_Up_Right");
            look.eb_Up_Left = Art("eb_Up_Left");
            look.eb_Down_Right = Art("eb_Down_Right");
            look.eb_Down_Left = Art("eb_Down_Left");
            look.eb_Right = Art("eb_Right");
            look.eb_Left = Art("eb_Left");
            GameObject bucketObject = Make("Bucket", player.transform, new Vector3(0.2f, 0.1f));
            // The bucket's water slider sits 0.3 above the bucket, which itself is 0.2 right of
            // and 0.1 above the player.
            bucketObject.AddComponent<Bucket>().currentWaterLevelDisplay = Make("BucketWater", bucketObject.transform, new Vector3(0, 0.3f)).AddComponent<Slider>();
            var shop = Make("Shop", player.transform, Vector3.zero).AddComponent<VendingMachineManager>();
            shop.vendingMachine = vendingMachine;
            shop.shopMenu = shopMenu;
            shop.plantTemplate = plantTemplate;
            // The product image, name and two prices stack down the middle of the shop menu at y
            // 100, 0, -50 and -100.
            shop.targetProductSprite = UI("ProductImage", shopMenu.transform, 0, 100).AddComponent<Image>();
            shop.nameTag = Label("ProductName", shopMenu.transform, 0, 0);
            shop.priceTag = Label("ProductPrice", shopMenu.transform, 0, -50);
            shop.biomassPriceTag = Label("ProductBiomassPrice", shopMenu.transform, 0, -100);

            // Plants
            PlantObject(motherPlant, null, Cell(0, 5)).gameObject.AddComponent<UppgradeAnimation>().yCurve =
                new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.2f), new Keyframe(1, 0));
            // Ferns at cells (1, 1), (6, -3) and (-3, -1) keep the default startsFullyGrown of
            // false; Cell(1, 1) lies at (1.05, 0.525).
            PlantObject(fern, null, Cell(1, 1));
            PlantObject(fern, null, Cell(6, -3));
            // Only this plant is passed startsFullyGrown as true.
            PlantObject(waterPlant, null, Cell(-4, -2), true);
            PlantObject(fern, null, Cell(-3, -1));

            // Buttons
            Button("MainMenuButton", nextLevelWindow.transform, 0, -100, levelManager.MainMenu);
            // The Shop and Stats buttons sit directly on the canvas, so they stay visible when the
            // windows below are hidden.
            Button("ShopButton", canvas, 1800, 80, levelManager.ActivateMenu);
            Button("StatsButton", canvas, 1650, 80, statsManager.CreateStats);
            Button("WaterButton", wheel.transform, 0, 80, interactionWheel.WaterPlant);
            // The wheel keeps references to the Recycle, Pickup and Upgrade buttons but not to
            // Water or Move.
            interactionWheel.recycleButton = Button("RecycleButton", wheel.transform, 80, 0, interactionWheel.HarvestPlant);
            interactionWheel.pickupPlantButton = Button("PickupButton", wheel.transform, -80, 0, interactionWheel.PickupPlant);
            interactionWheel.upgradeMotherButton = Button("UpgradeButton", wheel.transform, 0, -80, interactionWheel.UpgradeMotherPlant);
            Button("MoveButton", wheel.transform, 0, 0, interactionWheel.MoveToTile);
            // GetComponent returns the Button component made in Button, so the shop holds the
            // clickable part rather than the object.
            shop.buttonNext = Button("NextButton", shopMenu.transform, 150, 100, () => shop.BrowseInventory(1), audio.PlayForwardSound).GetComponent<Button>();
            shop.buttonPrevious = Button("PreviousButton", shopMenu.transform, -150, 100, () => shop.BrowseInventory(-1), audio.PlayBackSound).GetComponent<Button>();
            // Buy hands the player object itself to PurchasePlant.
            Button("BuyButton", shopMenu.transform, 0, -150, () => shop.PurchasePlant(player));
            Button("CloseShopButton", shopMenu.transform, 200, 200, shop.CloseMenu);
            // The windows are hidden only after every child and listener exists; while they are
            // inactive, Show lists neither the windows nor their buttons.
            nextLevelWindow.SetActive(false);
            wheel.SetActive(false);
            shopMenu.SetActive(false);
        }
    }
}
