/*
 * Spawns a plant statistics panel under a canvas and removes it on the next input. CreateStats
 * parents the instance to the canvas, names it "PlantStats" and stores it. Update looks that name
 * up every frame, so holding any key or mouse button while such a panel exists destroys the stored
 * one.
 */
using UnityEngine;



public class PlantStatsManager : MonoBehaviour
{

    public GameObject plantStatsPrefab;

    public Canvas canvas;

    public GameObject StatisticsMenu = null;

    [Header("Leave this empty")]
    public GameObject targetPlant;

    public float WaterStat;

    public float HealthStat;

    public float GrowthStat;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.anyKey)
        {
            if (GameObject.Find("PlantStats"))
            {
                Debug.Log("StatisticsMenu Exists!");
                DestroyStats();
            }
        }
    }

    //create stats panel
    public void CreateStats()
    {
        GameObject statsPanel = Instantiate(plantStatsPrefab, transform.position, transform.rotation);
        statsPanel.transform.SetParent(canvas.transform, false);
        StatisticsMenu = statsPanel;
        statsPanel.name = "PlantStats";

    }
    public void DestroyStats()
    {
        Destroy(StatisticsMenu.gameObject);
        StatisticsMenu = null;

    }



}
