using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using plantManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the level scene as the start does and plays it with the start's typed commands; no
/// script may print an exception.
/// </summary>
public abstract class Play : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly Commands commands;

    protected Play()
    {
        Console.SetOut(output);
        Level.Load();
        commands = new Commands();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    /// <summary>Runs command lines and returns what they printed.</summary>
    protected string Do(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines) commands.Run(line);
        return output.ToString().Substring(start);
    }

    /// <summary>The world point of cell (i, j) as a command's "X Y".</summary>
    protected static string Cell(int i, int j) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", Level.Cell(i, j).x, Level.Cell(i, j).y);

    protected static bool IsAt(Vector3 position, int i, int j) => Vector2.Distance(position, Level.Cell(i, j)) < 0.01f;

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static Transform Player => GameObject.Find("Player").transform;

    protected static GameObject Carried => Get<PlayerControls.PlayerActions>("Player").currentPickup;

    protected static int Energy => Get<objectiveManager.ResourceManager>("LevelManager").GetEnergyBalance();
    protected static int Biomass => Get<objectiveManager.ResourceManager>("LevelManager").GetBiomassBalance();
    protected static int Water => Get<objectiveManager.ResourceManager>("LevelManager").GetWaterBalance();

    protected static PlantManager PlantAt(int i, int j) =>
        GameObject.FindGameObjectsWithTag("Plant").Select(p => p.GetComponent<PlantManager>()).FirstOrDefault(p => IsAt(p.transform.position, i, j));

    protected static Slider Slider(PlantManager plant, string name) => plant.GetComponentsInChildren<Slider>().First(s => s.name == name);

    protected static string Text(string name) => Get<Text>(name).text;
}
