using UnityEngine;

/* This script moves the main camera along with the player
 * 
 * - Keeps the camera on the player's x position
 * - Eases the camera out to a wider view while zoomOut is on (set by SplitTrigger.cs, cleared by
 *   GaugeController.cs once the gauge rejoins), and back in when it is off
 * 
 * Parent class: Monobehavior
 */

public class CameraController : MonoBehaviour
{
    public bool zoomOut;

    private PlayerController thePlayer;
    private Camera theCamera;

    private float offsetX;
    private float normalSize;
    [SerializeField]
    private float zoomOutSize = 8f;
    [SerializeField]
    private float zoomSpeed = 2f;

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
        theCamera = GetComponent<Camera>();

        offsetX = transform.position.x - thePlayer.transform.position.x;
        normalSize = theCamera.orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(thePlayer.transform.position.x + offsetX, transform.position.y, transform.position.z);

        float targetSize = zoomOut ? zoomOutSize : normalSize;
        theCamera.orthographicSize = Mathf.Lerp(theCamera.orthographicSize, targetSize, zoomSpeed * Time.deltaTime);
    }
}
