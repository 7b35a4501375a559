using UnityEngine;

/* This script triggers the scoring of the swipe-type beats
 * It will also disable its collider once the player goes past this beat without scoring it.
 * 
 * - Determines whether the beat could score
 * - Disables itself once the player miss the beat (passes).
 * 
 * It is also animated by the animator, with the transition of the swiping mechanism of its GUI
 * 
 * Parent class: Monobehavior
 */

public class SwipeBeats : MonoBehaviour
{
    private GameManager gm;

    public BoxCollider2D theCollider;

    public SwipeDirection beatSwipeDir;
    public bool isRightBeat = false;
    public float beatWidth;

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

        if (gm.alphaZero == true)
        {
            srs = GetComponentsInChildren<SpriteRenderer>();
            Debug.Log(srs.Length);
        }
        else
        {
            srs = null;
        }

        fade = false;
    }

    // Update is called once per frame
    void Update()
    {
        PlayerMiss();

        if(fade == true)
        {
            AlphaZero();
        }
    }

    //If the player did not score this beat, check for whichever beat gets missed first by determining the position of the player, if the position of the player gets past the miss point,
    //the player will miss beat, 
    void PlayerMiss()
    {
        // The miss point sits 3.5/8 of the collider width past the centre. For example, a width of
        // 2 puts it 0.875 ahead of the beat.
        missPoint = transform.position.x + (theCollider.size.x / 8 * 3.5f);

        // It is compared with the player position, not the hit marker, and runs every frame;
        // disabling the collider makes the miss fire only once.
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
            // Lerping toward clear by deltaTime*2 each frame is exponential, so alpha nears zero
            // but never reaches it exactly.
            sr.color = Color.Lerp(sr.color, Color.clear, Time.deltaTime * 2);
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "HitMarker")
        {
            gm.thePlayer.swipeBeat = GetComponent<SwipeBeats>();
            canScore = true;
            playerIsScoring = true;
        }

        if (other.tag == "Clone")
        {
            // A clone touching the beat sends it to the gauge instead of the player, but
            // playerIsScoring stays false, so a later miss reports that.
            gm.theGauge.swipeBeat = GetComponent<SwipeBeats>();
            canScore = true;
        }

        if (other.tag == "Alpha Zero")
        {
            // srs is only filled when alphaZero is set, and fade only goes true then, so AlphaZero
            // never walks a null array.
            fade = gm.alphaZero ? true: false;
        }
    }
}
