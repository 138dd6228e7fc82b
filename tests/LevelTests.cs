/*
 * Tests of the level scene that the Play base loads before each test. Each test drives the game
 * with typed command lines through Do, then checks UI text, the LevelManager's resource balances
 * and plants found by grid cell. Progress reads an objective row by its name. Several assertions
 * check the text that Do returns, since sounds show up there as printed "sound:" lines.
 */
using objectiveManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// Reads the Text on child index 1 of an objective row. This throws if the row is gone, so
    /// tests check for a removed row with GameObject.Find and Assert.Null instead.
    /// </summary>
    static string Progress(string objective) => GameObject.Find(objective).transform.GetChild(1).GetComponent<Text>().text;

    [Fact]
    public void TheLevelStartsWithItsBalancesStageOneRowsAndNoWheelOrShop()
    {
        Assert.Equal("10", Text("EnergyBalance"));
        Assert.Equal("0", Text("BiomassBalance"));
        Assert.Equal("5", Text("WaterBalance"));
        Assert.Equal("0/1", Progress("Grow a Fern"));
        Assert.Equal("10/20", Progress("Energy for stage 1"));
        Assert.Null(GameObject.Find("InteractionWheel"));
        Assert.Null(GameObject.Find("ShopMenu"));
        Assert.Null(GameObject.Find("CompletionText"));
    }

    [Fact]
    public void MeetingEachStagesGoalsAndUpgradingGrowsTheMotherPlantToTheNextLevel()
    {
        // After 15.5 seconds the fern objective is met and shows a tick.
        Do("wait 15.5");
        Assert.Equal("✓ 1/1", Progress("Grow a Fern"));
        Assert.StartsWith("Objective", Text("CompletionText"));
        Do("click " + Cell(0, 5), "press UpgradeButton", "wait 2");
        // After the upgrade the energy balance is 5, written as 25 less 20.
        Assert.Equal(25 - 20, Energy);
        Assert.Equal("Mother Plant_0", PlantAt(0, 5).plantSprite.sprite.name);
        Assert.Null(GameObject.Find("Grow a Fern"));

        // Recycling the plant at cell (1, 1) comes before the second upgrade. Once that upgrade is
        // done, the stage-2 biomass row is gone and biomass is back to 0.
        Do("click " + Cell(1, 1), "press RecycleButton", "wait 0.5", "click " + Cell(0, 5), "press UpgradeButton", "wait 0.5");
        Assert.Null(GameObject.Find("Biomass for stage 2"));
        Assert.Equal(0, Biomass);
        Assert.Equal("0/1", Progress("Grow another Fern"));

        // The third upgrade opens NextLevelWindow and moves the mother plant's sprite to _2.
        Do("button OpenShop", "press BuyButton", "hold " + Cell(-1, 3), "key Alpha2", "wait 4", "click " + Cell(0, 5), "press UpgradeButton", "wait 0.5");
        Assert.NotNull(GameObject.Find("NextLevelWindow"));
        Assert.Equal("Mother Plant_2", PlantAt(0, 5).plantSprite.sprite.name);
    }

    [Fact]
    public void CollectGoalsFollowTheBalancesAndAStageNotReadyGivesTheErrorAfterTheWalk()
    {
        // Key Alpha1 raises energy from 10 to 1010. The progress text is not capped at the goal,
        // so it shows 1010/20.
        Do("key Alpha1");
        Assert.Equal("1010/20", Progress("Energy for stage 1"));
        Assert.Equal("Objective Collect 20  energy Complete!", Text("CompletionText"));
        Assert.True(Get<Text>("CompletionText").isActiveAndEnabled);

        // When the stage's goals are not all met, the player still walks to the plant and an error
        // sound plays. No energy is spent and the fern row stays.
        Assert.Contains("sound: error", Do("click " + Cell(0, 5), "press UpgradeButton", "wait 2"));
        Assert.True(Vector3.Distance(Player.position, PlantAt(0, 5).transform.position) <= 1.25f);
        Assert.Equal(1010, Energy);
        Assert.NotNull(GameObject.Find("Grow a Fern"));
    }

    [Fact]
    public void TheShopBrowsesItsStockAndSellsAPlantForItsPrice()
    {
        // While the shop is open, a click on the ground does not move the player.
        Do("button OpenShop", "click " + Cell(3, -2), "wait 1");
        Assert.True(IsAt(Player.position, 0, 0));
        // Two Next presses go from the Fern to the Water Plant, which costs 10 energy and 3
        // biomass. Pressing Buy leaves energy at 10 and nothing carried.
        Do("press NextButton", "press NextButton");
        Assert.Equal("Water Plant", Text("ProductName"));
        Assert.Equal("10", Text("ProductPrice"));
        Assert.Equal("3", Text("ProductBiomassPrice"));
        Assert.Equal("WaterPlant_2", Get<Image>("ProductImage").sprite.name);
        Do("press BuyButton");
        Assert.Equal(10, Energy);
        Assert.Null(Carried);

        // Previous goes back to the Fern. Buying it closes the shop, costs 5 energy and puts the
        // Fern in the player's hands.
        Do("press PreviousButton", "press BuyButton");
        Assert.Null(GameObject.Find("ShopMenu"));
        Assert.Equal("Fern", Carried.name);
        Assert.Equal(10 - 5, Energy);
        // OpenShop toggles the menu: a second press closes it.
        Do("button OpenShop");
        Assert.NotNull(GameObject.Find("ShopMenu"));
        Do("button OpenShop");
        Assert.Null(GameObject.Find("ShopMenu"));
    }

    [Fact]
    public void TheStatsButtonOpensThePanelAndAnyKeyClosesIt()
    {
        Do("press StatsButton");
        Assert.Same(GameObject.Find("Canvas").transform, GameObject.Find("PlantStats").transform.parent);
        // The test uses F1, but any key closes the panel.
        Do("key F1");
        Assert.Null(GameObject.Find("PlantStats"));
    }

    [Fact]
    public void TheMainMenuButtonUnloadsTheLevel()
    {
        // The level is marked complete first. Pressing the main menu button then leaves the engine
        // with no root objects.
        Get<LevelManager>("LevelManager").CompletedLevel();
        Do("press MainMenuButton");
        Assert.Null(GameObject.Find("Player"));
        Assert.Empty(Engine.Roots());
    }

    [Fact]
    public void KeyFivePlaysTheSadSoundAndTheShopArrowsTheirs()
    {
        Assert.Contains("sound: sad", Do("key Alpha5"));
        Do("button OpenShop");
        Assert.Contains("sound: forward", Do("press NextButton"));
        Assert.Contains("sound: back", Do("press PreviousButton"));
    }

    [Fact]
    public void ACloudDriftsDownAndAsideAndIsRemovedAfterItsLifetime()
    {
        // The cloud is built directly, without the scene. It must drift right and down within 0.5
        // s and be destroyed by 1.1 s. A destroyed UnityEngine.Object compares as false.
        var cloud = new GameObject("Cloud", typeof(Rigidbody2D), typeof(Cloud));
        cloud.GetComponent<Cloud>().Reinstance(2, 1);
        Do("wait 0.5");
        Assert.True(cloud.transform.position.x > 0.4f);
        Assert.True(cloud.transform.position.y < -0.2f);
        Do("wait 0.6");
        Assert.False(cloud);
    }

    [Fact]
    public void TheRobotHoversOverThePlayerAndTheReadyMotherPlantPulses()
    {
        Do("wait 0.5");
        // After 0.5 s the robot's Screen sits 0.325 above the player, checked to 2 decimal places.
        Assert.Equal(0.325f, GameObject.Find("Screen").transform.position.y - Player.position.y, 2);
        Do("move 1 0 0.5", "wait 1");
        Assert.Equal(Player.position.x, GameObject.Find("Screen").transform.position.x, 3);

        Transform mother = PlantAt(0, 5).transform;
        // Keys Alpha1 and Alpha2 make the mother plant ready to upgrade. Its pulse has widened it
        // to about 1.2 at one decimal place.
        Do("key Alpha1", "wait 1", "key Alpha2", "wait 0.5");
        Assert.Equal(1.2f, mother.localScale.x, 1);
    }
}
