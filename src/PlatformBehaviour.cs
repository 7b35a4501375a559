/*
 * Turns this platform's BoxCollider2D off once the player's y drops below the platform's y. This
 * script never turns it back on, so the player passes through from then on.
 */
using UnityEngine;

public class PlatformBehaviour : MonoBehaviour
{
    PlayerController thePlayer;
    // Start is called before the first frame update
    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if(thePlayer.transform.position.y < transform.position.y)
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
