using UnityEngine;

public class PositionMarkerBoundry : MonoBehaviour
{
    
    // Update is called once per frame
    void Update()
    {
        // Clamps the marker so it never goes below y 1.75.
        if (transform.position.y < 1.75f)
        {
            transform.position = new Vector3(transform.position.x, 1.75f, transform.position.z);
        }
    }
}
