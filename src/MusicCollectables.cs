/*
 * Adds note points through GameManager when the player or a Clone-tagged object touches it, then
 * destroys itself so it counts only once.
 */
using UnityEngine;

public class MusicCollectables : MonoBehaviour
{
    GameManager gm;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player" || other.tag == "Clone")
        {
            gm.AddNotePoints();
            Destroy(gameObject);
        }
    }
}
