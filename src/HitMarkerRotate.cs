/*
 * Spins the object clockwise about its z axis at 100 degrees per second.
 */
using UnityEngine;

public class HitMarkerRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, -(Time.deltaTime * 100)));
    }
}
