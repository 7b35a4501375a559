using UnityEngine;

/* This scripts activates the splitting and gauge mechanism, from being invisible to visible.
 * 
 * - Sets the camera zoom by calling the CameraController.cs script and set the zoom to true.
 * - Sets the Gauge mechanism to active by calling the GaugeController.cs script. 
 * 
 * Parent Class: Monobehavior
 */

public class SplitTrigger : MonoBehaviour
{
    private Vector2 clonePos;
    public float cloneYPosition;

    private CameraController theCamera;
    public bool isSpawned;
  
    // Start is called before the first frame update
    void Start()
    {
        theCamera = FindObjectOfType<CameraController>();    
    }

    // Update is called once per frame
    void Update()
    { 

    }

    /// <summary>
    /// Zoom is only switched on; nothing here ever turns it back off.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            theCamera.zoomOut = true;
        }

        if (other.tag == "Gauge")
        {
            // The GaugeController must be on the object tagged Gauge, or GetComponent returns null
            // and this throws.
            other.GetComponent<GaugeController>().enabled = true;
        }
    }
}
