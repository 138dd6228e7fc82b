/*
 * Drives the garden scene with scripted waits, keys, clicks and button presses, and checks plant
 * upkeep: water drying out and being refilled, growth stages, energy income once grown, death by
 * thirst, pests from the P key, the numbered debug keys and the biomass token after a harvest.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GardenTests : Play
{
    [Fact]
    public void PlantsDryEachTickGrowEveryGrowthRateTicksAndPayEnergyOnceGrown()
    {
        var fern = PlantAt(1, 1);
        Do("wait 3.1");
        // Ticks here come one a second, so 3.1 seconds take three water off the fern, leaving 7.
        Assert.Equal(7, fern.currentWaterLevel);
        Do("wait 2");
        Assert.Equal("Fern_0", fern.plantSprite.sprite.name);
        Do("wait 5");
        Assert.Equal("Fern_1", fern.plantSprite.sprite.name);
        Assert.False(fern.fullyGrown);
        // Before the third sprite the fern pays nothing; 10 is the energy already banked. After
        // that, each 5 seconds adds 15, from 10 to 25 and then to 40.
        Assert.Equal(10, Energy);
        Do("wait 5");
        Assert.Equal("Fern_2", fern.plantSprite.sprite.name);
        Assert.True(fern.fullyGrown);
        Assert.Equal(25, Energy);
        Do("wait 5");
        Assert.Equal(40, Energy);
    }

    [Fact]
    public void AThirstyPlantLosesHealthAndDiesWithTheSadSound()
    {
        var thirsty = PlantAt(6, -3);
        var watered = PlantAt(-3, -1);
        Do("wait 10.1");
        // A range is asserted because the health lost in 10.1 seconds depends on where the ticks
        // fall.
        Assert.InRange(Slider(thirsty, "HealthSlider").value, 16, 19);
        Assert.Contains("sound: sad", Do("wait 20"));
        Assert.Null(PlantAt(6, -3));
        Assert.False(thirsty);
        // The private static OnTick event is read by reflection to prove that the dead plant took
        // its handler off, so no tick reaches the destroyed object.
        var onTick = (System.Delegate)typeof(TimeTick.TimeTickSystem).GetField("OnTick", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.DoesNotContain(onTick.GetInvocationList(), handler => ReferenceEquals(handler.Target, thirsty));
        Assert.Equal(20, Slider(watered, "HealthSlider").value);
    }

    [Fact]
    public void TheGrownWaterPlantRefillsItsNeighbourAndBanksOneWaterASpurt()
    {
        var neighbour = PlantAt(-3, -1);
        Do("wait 5.9");
        Assert.Equal(5, neighbour.currentWaterLevel);
        Assert.Equal(5, Water);
        Assert.Contains("sound: splash", Do("wait 0.3"));
        Assert.Equal(10, neighbour.currentWaterLevel);
        Assert.Equal(6, Water);
        Do("wait 6");
        Assert.Equal(7, Water);
    }

    [Fact]
    public void PPutsAPestOnEachPlantNearARandomOneAndThosePlantsLoseHealth()
    {
        // Seed 9 fixes which plant the pests choose, under this stub's System.Random.
        Random.InitState(9);
        Do("key P", "wait 3.5");
        var pests = Engine.Roots().Where(o => o.name == "Pest(Clone)").Select(o => o.transform.position).ToList();
        Assert.Equal(2, pests.Count);
        Assert.Contains(pests, p => IsAt(p, 6, -3));
        Assert.Contains(pests, p => IsAt(p, 1, 1));
        // Each plant loses 2 health to pests twice in 3.5 seconds: 20 - 3 * 2 = 14.
        Assert.Equal(20 - 3 * 2, Slider(PlantAt(6, -3), "HealthSlider").value);
        Assert.Equal(20 - 3 * 2, Slider(PlantAt(1, 1), "HealthSlider").value);
        Assert.Equal(20, Slider(PlantAt(-3, -1), "HealthSlider").value);
        // The plant at (0, 5) keeps its higher 50 health, so no pest landed there.
        Assert.Equal(50, Slider(PlantAt(0, 5), "HealthSlider").value);
    }

    [Fact]
    public void DebugKeysAddResourcesGrowEveryPlantButTheMotherAndHalveWater()
    {
        Do("key Alpha1");
        Assert.Equal(10, Biomass);
        Assert.Equal(1010, Energy);

        // The wait lets a tick pass before Alpha2 grows the plants.
        Do("wait 1.1", "key Alpha2");
        Assert.True(PlantAt(1, 1).fullyGrown);
        Assert.True(PlantAt(6, -3).fullyGrown);
        Assert.Equal("Fern_2", PlantAt(6, -3).plantSprite.sprite.name);
        Assert.False(PlantAt(0, 5).fullyGrown);

        Do("key Alpha3");
        Assert.All(GameObject.FindGameObjectsWithTag("Plant"), plant => Assert.Equal(5, plant.GetComponent<plantManager.PlantManager>().currentWaterLevel));
    }

    [Fact]
    public void AHarvestSendsATokenThatRefreshesTheBiomassCounterOnArrival()
    {
        Do("wait 1.1", "key Alpha2", "click " + Cell(1, 1), "press RecycleButton");
        Assert.NotNull(GameObject.Find("BiomassUI(Clone)"));
        // The counter still shows 0 while the token travels, and it changes to the 3 biomass only
        // once the token arrives and is gone.
        Assert.Equal("0", Text("BiomassBalance"));
        Do("wait 3");
        Assert.Null(GameObject.Find("BiomassUI(Clone)"));
        Assert.Equal("3", Text("BiomassBalance"));
    }
}
