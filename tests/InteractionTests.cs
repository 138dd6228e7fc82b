/*
 * Checks how the player acts on plants with clicks, holds, button presses and keys: which buttons
 * the interaction wheel offers, watering and what it costs, the bucket's refill, recycling for
 * biomass, and picking plants up, carrying them and putting them down. A target out of reach makes
 * the player walk there before the action happens.
 */
using objectiveManager;
using UnityEngine;
using Xunit;

public class InteractionTests : Play
{
    [Fact]
    public void AClickOnAPlantOpensTheWheelAndF2ClosesIt()
    {
        Assert.Contains("sound: wheel", Do("click " + Cell(1, 1)));
        Assert.NotNull(GameObject.Find("RecycleButton"));
        Assert.NotNull(GameObject.Find("PickupButton"));
        // An ordinary plant's wheel offers recycle and pickup but not upgrade, and the plant at
        // (0, 5) offers upgrade alone.
        Assert.Null(GameObject.Find("UpgradeButton"));

        // A click on the empty cell (3, -2) while the wheel is open leaves the player at the
        // origin, even after 2 seconds.
        Do("click " + Cell(3, -2), "wait 2");
        Assert.True(IsAt(Player.position, 0, 0));

        Do("key F2", "wait 0.3");
        Assert.Null(GameObject.Find("InteractionWheel"));
        Do("click " + Cell(0, 5));
        Assert.NotNull(GameObject.Find("UpgradeButton"));
        Assert.Null(GameObject.Find("RecycleButton"));
        Assert.Null(GameObject.Find("PickupButton"));
    }

    [Fact]
    public void WateringAPlantInRangeFillsItAndSpendsOneWater()
    {
        var fern = PlantAt(1, 1);
        Do("wait 3.1");
        Assert.Equal(7, fern.currentWaterLevel);
        Assert.Contains("sound: splash", Do("click " + Cell(1, 1), "press WaterButton"));
        Assert.Equal(10, fern.currentWaterLevel);
        Assert.Equal(10f, Slider(fern, "WaterSlider").value);
        // Water drops from 5 to 4, and the bucket slider shows the same number.
        Assert.Equal(4, Water);
        Assert.Equal(4f, Get<UnityEngine.UI.Slider>("BucketWater").value);
    }

    [Fact]
    public void WateringAFarPlantWalksThereFirstAndWithoutWaterEndsInAnError()
    {
        var resources = Get<ResourceManager>("LevelManager");
        resources.SetWaterBalance(0);
        string output = Do("click " + Cell(1, 1), "press WaterButton", "wait 0.2");
        Assert.Contains("sound: error", output);
        // With no water the press ends in the error sound and the plant gets none.
        Assert.DoesNotContain("splash", output);

        var far = PlantAt(6, -3);
        resources.SetWaterBalance(5);
        Do("click " + Cell(0, 5), "press UpgradeButton", "wait 0.3");
        Assert.Contains("sound: splash", Do("click " + Cell(6, -3), "press WaterButton", "wait 2.5"));
        // Reaching the far plant takes walking until it is within 1.25 units, and only then does
        // the splash come.
        Assert.True(Vector3.Distance(Player.position, far.transform.position) <= 1.25f);
    }

    [Fact]
    public void TheBucketRefillsTheWaterOneATickUpToItsCapacity()
    {
        // With the plant at (-4, -2) recycled, the loop expects exactly one more water for each
        // second, from 0 to 5.
        Do("click " + Cell(-4, -2), "press RecycleButton", "wait 2.5");
        Assert.Null(PlantAt(-4, -2));
        Get<ResourceManager>("LevelManager").SetWaterBalance(0);
        for (int water = 1; water <= 5; water++)
        {
            Do("wait 1");
            Assert.Equal(water, Water);
        }
        // Three more seconds leave the water at 5, the bucket's limit.
        Do("wait 3");
        Assert.Equal(5, Water);
    }

    [Fact]
    public void RecyclingAGrownPlantRemovesItForItsBiomass()
    {
        Do("wait 1.1", "key Alpha2");
        string output = Do("click " + Cell(1, 1), "press RecycleButton", "wait 0.1");
        Assert.Contains("sound: confirm", output);
        Assert.Null(PlantAt(1, 1));
        Assert.Equal(3, Biomass);
    }

    [Fact]
    public void RecyclingNeedsAFullyGrownPlantAndRRecyclesTheCarriedOne()
    {
        // The plant is not fully grown yet, so recycling fails, and the plant and the biomass stay
        // as they were.
        Assert.Contains("sound: error", Do("click " + Cell(1, 1), "press RecycleButton", "wait 0.5"));
        Assert.NotNull(PlantAt(1, 1));
        Assert.Equal(0, Biomass);

        Do("wait 1", "key Alpha2", "hold " + Cell(1, 1));
        GameObject carried = Carried;
        Assert.NotNull(carried);
        Assert.Contains("sound: confirm", Do("key R"));
        // The implicit bool conversion turns false once the carried object is destroyed.
        Assert.False(carried);
        Assert.Null(Carried);
        Assert.Equal(3, Biomass);

        var next = PlantAt(-3, -1);
        // After a walk next to (-3, -1), a new pickup succeeds, which shows that R also emptied
        // the carried slot.
        Do("click " + Cell(-2, -1), "wait 2", "hold " + Cell(-3, -1));
        Assert.Same(next.gameObject, Carried);
    }

    [Fact]
    public void AHoldPicksUpAPlantThatFollowsThePlayerAndAHoldOnAFreeCellPutsItDown()
    {
        var fern = PlantAt(1, 1);
        Assert.Contains("sound: pick_up", Do("hold " + Cell(1, 1), "wait 0.1"));
        Assert.Same(fern.gameObject, Carried);
        // The carried plant sits 0.4 units above the player's position.
        Assert.Equal(Player.position + new Vector3(0, 0.4f), fern.transform.position);

        Assert.Contains("sound: put_down", Do("hold " + Cell(-1, 0)));
        Assert.True(IsAt(fern.transform.position, -1, 0));
        Assert.Null(Carried);
    }

    [Fact]
    public void NoPickupOfTheMotherPlantOrWhileWateringAndNoPutDownOnAnOccupiedCell()
    {
        // The first Jump starts watering, during which a hold picks nothing up. The second Jump
        // ends it, as the pickup at (1, 1) later shows, yet the plant at (0, 5) still cannot be
        // taken.
        Do("button Jump", "hold " + Cell(1, 1));
        Assert.Null(Carried);
        Do("button Jump", "click " + Cell(0, 4), "wait 2", "hold " + Cell(0, 5));
        Assert.Null(Carried);

        Do("hold " + Cell(1, 1));
        Assert.NotNull(Carried);
        // A hold on the occupied cell (0, 5) leaves the plant in the player's hands.
        Do("hold " + Cell(0, 5), "wait 0.5");
        Assert.NotNull(Carried);
    }

    [Fact]
    public void AFarCellOrAFarPickupIsWalkedToFirst()
    {
        var fern = PlantAt(1, 1);
        // Holding on the far cell (5, 0) makes the player walk there and then set the fern down.
        Do("hold " + Cell(1, 1), "hold " + Cell(5, 0), "wait 3");
        Assert.True(IsAt(fern.transform.position, 5, 0));
        Assert.Null(Carried);

        var far = PlantAt(6, -3);
        // The wheel's pickup button also walks to a far plant before taking it.
        Do("click " + Cell(6, -3), "press PickupButton", "wait 3");
        Assert.Same(far.gameObject, Carried);
    }
}
