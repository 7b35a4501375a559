/*
 * Runs one long beat that the player must press and hold. Its trigger hands a reference to the
 * player (HitMarker tag) or to the gauge (Clone tag) and allows scoring. Checkpoints lie scoreRate
 * units apart from 0.85 past the start up to the collider's far end; a checkpoint left 0.5 units
 * behind advances and can count a miss. A main sprite slides along with the marker, follows slopes
 * and shows pressed or idle colours, hides the pieces it passes, and fades pieces past the
 * player's alphaZeroPoint.
 */
using UnityEngine;

public class HoldBeats : MonoBehaviour
{
    //Components
    [SerializeField]
    GameManager gm;
    public BoxCollider2D theCollider;

    //Conditions
    public bool canScore;
    public bool scored;

    //To check if player used later to get max combos
    public bool tapRegistered;


    //HoldBeat parts
    public float scoreRate;
    public float holdBeatWidth;
    public float nextScoringPosition;
    public float holdBeatEndPosition;

    public int totalBeatCount;
    public int totalBeatsScored;

    public GameObject holdBeatMain;

    [SerializeField]
    LayerMask slopeLayer;

    [SerializeField]
    float pressTime;
    [SerializeField]
    float localScaleY;

    [SerializeField]
    GameObject glow;
    public SpriteRenderer[] srs;

    [SerializeField]
    bool fade;
    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        theCollider = GetComponent<BoxCollider2D>();
        canScore = false;
        scored = false;
        scoreRate = 1f;
        holdBeatWidth = theCollider.size.x ;
        // For example, a beat at x = 10 with a collider 4 wide has checkpoints at 10.85, 11.85 and
        // so on, and ends at 14.
        nextScoringPosition = transform.position.x + 0.85f;
        holdBeatEndPosition = transform.position.x + holdBeatWidth;

        totalBeatCount = 0;
        localScaleY = 1;

        srs = GetComponentsInChildren<SpriteRenderer>();

    }

    // Update is called once per frame
    void Update()
    {
        AutoIncreaseScoringPosition();
        HoldBeatFeedback();
        if(fade)
        {
            AlphaZero();
        }
    }


    //Auto move the position for judging when player didnt mind
    void AutoIncreaseScoringPosition()
    {
        // When the marker gets 0.5 past the checkpoint, the checkpoint is missed: if it lies before
        // the end, a miss is added, combo resets and the beat count grows. The checkpoint then
        // moves on by scoreRate. For example, a checkpoint at 10.85 advances to 11.85 once the
        // marker reaches 11.35.
        if (gm.thePlayer.hitMarker.transform.position.x >= nextScoringPosition + 0.5f && theCollider.enabled == true) 
        {
            if (nextScoringPosition < holdBeatEndPosition)
            {
                gm.missCount += 1;
                gm.combo = 0;
                totalBeatCount++;
            }
            nextScoringPosition += scoreRate;
        }
    }

    public void IncreaseScoringPosition()
    {
        nextScoringPosition += scoreRate;
    }

    void HoldBeatFeedback()
    {
        //Only happens when the gameobj is activation
        if(gm.thePlayer.hitMarker.transform.position.x >= holdBeatMain.transform.position.x && theCollider.enabled == true)
        {
            if (holdBeatMain.transform.position.x >= holdBeatEndPosition)
            {
                return;
            }
            RaycastHit2D slopeCheck = Physics2D.Raycast(holdBeatMain.transform.position, Vector2.down, 5, slopeLayer);
            
            if (slopeCheck.collider != null)
            {
                // Resetting rotation makes the local Translate below act in world axes.
                holdBeatMain.transform.rotation = Quaternion.Euler(0, 0, 0);
                // The normal rotated by -90 degrees gives the surface direction, scaled so its x
                // part is 10. Slopes then keep the same 10 units per second forward speed as the
                // flat case. For example, a normal of (0, 1) gives (10, 0).
                Vector2 moveDir = new Vector2(slopeCheck.normal.y, -slopeCheck.normal.x);
                moveDir *= 10 / moveDir.x;
                holdBeatMain.transform.Translate(moveDir * Time.deltaTime);
                Debug.Log(moveDir);
                
            }
            else
            {
                holdBeatMain.transform.Translate(10 * Time.deltaTime, 0, 0);
            }
            //Visual feedback for buttons
            if (gm.thePlayer.isHolding == true && tapRegistered == true)
            {
                pressTime += Time.deltaTime;
                localScaleY = MathFunctions.SmoothPingPong(1.5f * pressTime, 0.5f) + 0.5f;

                // Indices 0 to 3 are written directly, so the beat needs at least four child
                // SpriteRenderers.
                srs[0].color = Color.white;
                srs[1].color = Color.white;
                srs[2].color = Color.white;
                srs[3].color = Color.white;
                glow.SetActive(true);
                for (int i = 3; i < srs.Length; i++)
                {
                    srs[i].gameObject.transform.localScale = new Vector3(1, localScaleY, 1);
                }
            }
            else
            {
                glow.SetActive(false);
                srs[0].color = Color.grey;
                srs[1].color = Color.grey;
                srs[2].color = Color.grey;
                srs[3].color = Color.grey;
            }

            //bottom ones are removed right away
            for (int i = 1; i < srs.Length; i++)
            {
                if(srs[0].transform.position.x > srs[i].gameObject.transform.position.x)
                {
                    srs[i].gameObject.SetActive(false);
                }
            }
        }
        else if(gm.thePlayer.hitMarker.transform.position.x >= holdBeatMain.transform.position.x && theCollider.enabled == false)
        {
            gameObject.SetActive(false);
        }
    }


    //Adjust the color alpha to 0 for better performance
    void AlphaZero()
    {
        for(int i = 0; i < srs.Length; i++)
        {
            if(srs[i].gameObject.transform.position.x <= gm.thePlayer.alphaZeroPoint.transform.position.x)
            {
                srs[i].color = Color.Lerp(srs[i].color, Color.clear , 3 * Time.deltaTime);
            }
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        //give reference to the hoildbeat and set the beat active

        if(other.tag == "HitMarker")
        {
            // The same beat can be handed to the player or to the gauge, depending on which marker
            // tag touched it.
            gm.thePlayer.holdBeat = GetComponent<HoldBeats>();
            canScore = true;
        }else if(other.tag == "Clone")
        {
            gm.theGauge.holdBeat = GetComponent<HoldBeats>();
            canScore = true;
        }
        else if(other.tag == "Alpha Zero")
        {
            fade = true;
        }

       
    }


    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving stops scoring, but the reference held by the player or the gauge is kept.
        if(other.tag == "HitMarker")
        {
            canScore = false;
        }
        else if(other.tag == "Clone")
        {
            canScore = false;
        }
    }
}
