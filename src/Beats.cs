using UnityEngine;

/* This script triggers the scoring of the tap-type beats
 * It will also disable its collider once the player goes past this beat without scoring it.
 * 
 * - Determines whether the beat could score
 * - Disables itself once the player miss the beat (passes).
 * 
 * Parent class: Monobehavior
 */

public class Beats : MonoBehaviour
{
    private GameManager gm;

    public BoxCollider2D theCollider;

    // If the player is greater than this position, the player will miss this beat
    public float missPoint;

    // This is for the the beats to check whether it can be scored by the player.
    public bool canScore = false;
    public bool playerIsScoring = false;

    //For the alpha zero function, if the player passed the trigger, the beats will fade
    public SpriteRenderer[] srs;
    public bool fade;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();

        theCollider = GetComponent<BoxCollider2D>();

        srs = gm.alphaZero ? GetComponentsInChildren<SpriteRenderer>() : null;

        fade = false;
    }

    // Update is called once per frame
    void Update()
    {
        PlayerMiss();

        if (fade == true)
        {
            AlphaZero();
        }
    }

    //Once the player gets past the miss point without scoring, the beat is missed once
    void PlayerMiss()
    {
        missPoint = transform.position.x + (theCollider.size.x / 8 * 3.5f);

        if (gm.thePlayer.transform.position.x > missPoint && theCollider.enabled)
        {
            theCollider.enabled = false;
            gm.MissForShortBeats(playerIsScoring);
        }
    }

    //triggered when the player hits the alpha zero trigger, it will lerp its colors from visible to invisible
    void AlphaZero()
    {
        foreach (SpriteRenderer sr in srs)
        {
            sr.color = Color.Lerp(sr.color, Color.clear, Time.deltaTime * 2);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "HitMarker")
        {
            gm.thePlayer.tapBeat = this;
            canScore = true;
            playerIsScoring = true;
        }

        if (other.tag == "Clone")
        {
            gm.theGauge.tapBeat = this;
            canScore = true;
        }

        if (other.tag == "Alpha Zero")
        {
            fade = gm.alphaZero;
        }
    }
}
