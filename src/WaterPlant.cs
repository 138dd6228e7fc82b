using TimeTick;
using plantManager;
using UnityEngine;
using objectiveManager;
using audioManager;

/// <summary>
/// Sits on a child of a plant and refills the four neighbouring cells when that plant is fully
/// grown, or banks water when a neighbour cell is empty.
/// </summary>
public class WaterPlant : MonoBehaviour
{
    public WaterPlantParameters parameters;
    int refilled;

    private plantManager.Plant plant;
    private bool spurting;
    private bool started;
    private PlantManager plantManager;
    private AudioManager audioManager;

    private ParticleManager particleManager;
    private ResourceManager resourceManager;

    private int currentTick;
    private Grid grid;

    private float refillRange = 1f;        //distance to nearest plant to start refilling
    private float waterSpurtRate = 30f;      //how many ticks pass between water spurts
    private int interactableLayer = 1 << 10;   //int for which plants can be hit by rayscasting

    private bool AddedWaterResource = false;

    void Start()
    {
        resourceManager = GameObject.Find("LevelManager").GetComponent<ResourceManager>();

        grid = GameObject.FindGameObjectWithTag("Grid").GetComponent<Grid>();

        particleManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<ParticleManager>();

        audioManager = (GameObject.Find("AudioManager")).GetComponent<AudioManager>();

        // Expects its parent to carry a PlantManager; the parent's plant asset is read once here.
        plant = transform.parent.gameObject.GetComponent<PlantManager>().plant;

        plantManager = transform.parent.gameObject.GetComponent<PlantManager>();

        UpdateParameters();

        // Overrides the field default, so waterSpurtRate counts Tick calls, not seconds: with
        // waterDispensingRate 3 and a 2 second Tick, a spurt comes about every 8 seconds, since
        // the counter goes 0 to 3 and then resets.
        waterSpurtRate = parameters.waterDispensingRate;
        started = false;

       
        // Runs on its own 2 second timer, separate from TimeTickSystem.
        InvokeRepeating("Tick", 0f, 2f); //repeat Tick() every 2 seconds

    }

    void Tick()
    {

        if (currentTick >= waterSpurtRate)
        {
           SpurtWater();
            currentTick = 0;
        }

        // Cleared after the spurt, so the once-per-spurt guard in AddWaterResource lasts for
        // exactly one SpurtWater call.
        AddedWaterResource = false;

        currentTick++;
        
    }

    public void UpdateParameters()
    {
        parameters = Resources.Load<WaterPlantParameters>("Plant_Parameters/WaterPlantParameters");
    }

  void SpurtWater()
    {
        //if this plant if fully grown
        if (plantManager.fullyGrown)
        {
            //send water both ways along the Y axis
            WaterSpurtY(new Vector3(0.5f, 0.25f));
            // The offsets are half-cell steps on the isometric grid, one for each of the four
            // neighbours.
            WaterSpurtY(new Vector3(-0.5f, -0.25f));

            //send water both ways along the X axis
            WaterSpurtX(new Vector3(0.5f, -0.25f));
            WaterSpurtX(new Vector3(-0.5f, 0.25f));
        }
    }

    //does the hit contain a gameobject with the tag "Plant"
    GameObject IsOccupied(Vector2 pos)
    {
        // Radius 0.1 only picks up colliders right at the cell centre; the mask keeps only layer
        // 10.
        foreach (Collider2D overlap in Physics2D.OverlapCircleAll(pos, 0.1f, interactableLayer))
        {
            if ((overlap.tag == "Plant"))
            {
                return overlap.gameObject;
            }
        }

        //if the circle cast does not hit a plant, return null
        return (null);

    }

    Vector3 GetCellCenter(Vector3 target)
    {
        Vector3Int targetCell = grid.LocalToCell(target);
        // Adds a quarter of the cell size to land on the visual centre used by plant colliders;
        // for a 1x0.5 cell that is (0.25, 0.125).
        return grid.GetCellCenterLocal(targetCell) + (grid.cellSize / 4);
    }

    /// <summary>
    /// At most one unit of water is banked per spurt, however many of the four sides are empty.
    /// </summary>
    void AddWaterResource(int amount)
    {
        if (!AddedWaterResource)
        {
            resourceManager.UpdateWaterBalance(amount);
            particleManager.SpawnWaterUIObject(transform.parent.position);
        }
    }

    void WaterSpurtY(Vector3 targetPos)
    {

        // The overlap is run twice, once to test and once to use; both use the same position.
        if (IsOccupied(GetCellCenter(transform.position + targetPos)) != null) //water in the direction require
        {
            //update this plants water level
            IsOccupied(GetCellCenter(transform.position + targetPos)).GetComponent<PlantManager>().RestoreWaterLevel();

            //play sound effect
            audioManager.Watering_Splash();

            //particle effects
            particleManager.SpawnWaterParticles(transform.position);
            particleManager.SpawnWaterParticles(transform.position + targetPos);
        }
        else
        {
            //load water resource onto EB
            AddWaterResource(1);
            // Set after the call so the first empty side banks water and the rest do nothing.
            AddedWaterResource = true;
        }

    }

    void WaterSpurtX(Vector3 targetPos)
    {

        if (IsOccupied(GetCellCenter(transform.position + targetPos)) != null) //water in the direction require
        {
            //update this plants water level
            IsOccupied(GetCellCenter(transform.position + targetPos)).GetComponent<PlantManager>().RestoreWaterLevel();

            //play sound effect
            audioManager.Watering_Splash();

            //particle effects
            particleManager.SpawnWaterParticles(transform.position);
            particleManager.SpawnWaterParticles(transform.position + targetPos);
        }
        else
        {
            //load water resource onto EB
            AddWaterResource(1);
            // Same guard as in WaterSpurtY; both directions share the one flag.
            AddedWaterResource = true;
        }

    }

}
