/*
 * Drives a companion gauge that splits off from the player inside NoFuseZone triggers and later
 * rejoins it, and turns touch input into tap, hold and swipe scoring against whichever beats have
 * put themselves in tapBeat, holdBeat and swipeBeat. Entering a NoFuseZone unparents the gauge and
 * makes its body dynamic. Leaving one starts a one-second countdown, after which GaugeReturn eases
 * the gauge back under the player and disables the component. GameManager computes the scores and
 * sets whichScore, which picks the sound and the effect here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GaugeController : MonoBehaviour
{
    //components
    PlayerController player;
    GameManager gm;
    CameraController theCamera;
    Rigidbody2D rb;
    BoxCollider2D boxCollider;

    //gauge colider preset
    float gaugeColliderOffsetY;
    float gaugeColliderSizeY;
    [SerializeField]
    //keeping track of combo count
    int combo;
    //beat components
    public Beats tapBeat;
    public HoldBeats holdBeat;
    public SwipeBeats swipeBeat;
    public bool isHolding;
    //save swipe start position and end position
    public Vector3 swipeStartPos,swipeEndPos;

    //settings for splitting ways
    public bool splitPath;
    [SerializeField]
    float initialXPos, initialYPos;
    [SerializeField]
    float accelRateToPoint;
    [SerializeField]
    float rateBackToOriginalPos;
    [SerializeField]
    float countTimer;
    

    //swipe values converted from touch input
    public SwipeDirection swipeDir;
    float swipeDistThreshold;
    //to make it score fairly, need to check the touch position
    // so assigned hitmarker.transform.posiition.x to this
    public float scorePosition;

    
    //Effects
    [SerializeField]
    GameObject newBeatEffect;
    [SerializeField]
    ScoreTypeEffect scoreTypeEffects;

    //For GroundCheck
    public Transform groundCheck;
    public float groundCheckRadius;
    public LayerMask groundLayer;
    public bool isGrounded;

    //Gauge move speed
    [SerializeField]
    float moveSpeed;

    //gaugeposition
    [SerializeField]
    LayerMask slopeLayer;
    bool canFuse;

    public GameObject hitMarker;
    [SerializeField]
    Obstacle theObstacle;


    // Start is called before the first frame update
    void Start()
    {
        theCamera = FindObjectOfType<CameraController>();
        player = GetComponentInParent<PlayerController>();
        boxCollider = GetComponent<BoxCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        gm = FindObjectOfType<GameManager>();
        // Turns off collisions between layer 9 and itself for the whole physics world, not just
        // for this object.
        Physics2D.IgnoreLayerCollision(9,9);

        // The starting local offset from the parent player is the point the gauge eases back to
        // when it fuses.
        initialXPos = transform.localPosition.x;
        initialYPos = transform.localPosition.y;
        tapBeat = null;
        holdBeat = null;
        swipeBeat = null;
        moveSpeed = 10;

        swipeDir = SwipeDirection.None;
        // A swipe must move 7.5% of the screen height on one axis, e.g. 144 px on a 1920 px tall
        // screen.
        swipeDistThreshold = Screen.height * 0.075f;

        // Update stops running from here until the component is enabled again; GaugeReturn
        // disables it again once the gauge has fused.
        gameObject.GetComponent<GaugeController>().enabled = false;
        gaugeColliderOffsetY = boxCollider.offset.y;
        gaugeColliderSizeY = boxCollider.size.y;

        theObstacle = FindObjectOfType<Obstacle>();
        // Only the one Obstacle that FindObjectOfType returns is ignored by the hit marker's
        // circle collider; any other obstacles still collide.
        Physics2D.IgnoreCollision(hitMarker.GetComponent<CircleCollider2D>(), theObstacle.GetComponent<BoxCollider2D>());

        
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing, not even gauge movement, runs until GameManager reports that the start UI is
        // hidden.
        if(!gm.allStartUIHidden)
        {
            return;
        }

        combo = gm.combo;

        //Gauge Path Behaviour
        if (splitPath)
        {
            AdjustGaugePosition();
            if(canFuse)
            {
                GaugeReturn();
            }
        }
        else if(!splitPath)
        {
            // The horizontal pull toward the player's offset applies only while the gauge is no
            // higher than 0.2 above its fused height. Lerping by deltaTime*3 each frame closes a
            // fixed share of the remaining gap, so the gauge approaches the point without a hard
            // snap.
            if(transform.position.y <= player.transform.position.y + initialYPos + 0.2f)
            {
                Vector3 fusePoint = new Vector3(player.transform.position.x + initialXPos, transform.position.y, 0);
                transform.position = Vector2.Lerp(transform.position , fusePoint, Time.deltaTime * 3f);
            }
        }
                    

        if (gm.gameStart && !gm.gamePause && !gm.tutorialGuide)
        {
            PlayerInput();
            HoldBeatEnd();
        }

       AdjustHitMarker();
    }

    void GroundCheck()
    {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position,groundCheckRadius,groundLayer);
    }

    //For when split path
    void AdjustGaugePosition()
    {
        Vector3 tempPos = new Vector3(player.transform.position.x, transform.position.y, 0);
        // The lerp factor grows by 4 per second. Lerp clamps it to 1, so the gauge reaches the
        // player's x after about 0.25 s, and from 0.5 s on it is set there directly.
        if(accelRateToPoint < 2)
        {
            accelRateToPoint += Time.deltaTime *4f;
            transform.position = Vector3.Lerp(transform.position ,tempPos, accelRateToPoint);
        }
        else
        {
            transform.position = tempPos;
            if(rateBackToOriginalPos <= 0)
            {
                rateBackToOriginalPos = 0;
            }
        }

    }

    //for when returned
    void GaugeReturn(bool returned = false)
    {
        // countTimer is set to 1 on NoFuseZone entry and only counts down here, once canFuse is
        // set on exit, so fusing waits one second after leaving the zone.
        countTimer -= Time.deltaTime;
        if(countTimer <= 0)
        {
            if (transform.position.y <= player.transform.position.y + initialYPos + 0.2f)
            {
                theCamera.zoomOut = false;
                returned = true;
                // The return progress grows by deltaTime, so the gauge reaches the offset and
                // reparents after about one second spent at or below fuse height.
                rateBackToOriginalPos +=  Time.deltaTime;
                Vector3 tempPos = new Vector3(player.transform.position.x + initialXPos, transform.position.y, 0);
                transform.position = Vector3.Lerp(transform.position, tempPos, rateBackToOriginalPos);
                if(rateBackToOriginalPos >= 1)
                {
                    splitPath = false;
                    transform.parent = player.transform;
                    // Going back to kinematic and reparenting makes the gauge follow the player
                    // again instead of its own physics, with its collider back to its saved size.
                    rb.isKinematic = true;
                    boxCollider.size = new Vector2(boxCollider.size.x, gaugeColliderSizeY);
                    boxCollider.offset = new Vector2(boxCollider.offset.x, gaugeColliderOffsetY);
                }
            }
            if (returned && rateBackToOriginalPos >= 1)
            {
                GetComponent<GaugeController>().enabled = false;
            }
        }
        
    }

    void PlayerInput()
    {
        //Link the tap for short beats
        if (Input.touchCount > 0)
        {
            // Each touch is handled on its own. Only the Began, Moved, Stationary and Ended phases
            // do anything.
            foreach (Touch touch in Input.touches)
            {
                if(touch.phase == TouchPhase.Began)
                {
                    // Scoring is judged at the hit marker's x at the moment of input, not at the
                    // touch point.
                    scorePosition = hitMarker.transform.position.x;
                    ScoreForTap();
                    Debug.Log("Tapped");

                    //Check the start position of swipe
                    swipeStartPos = touch.position;
                }
                //use combine the hold beat
                else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    scorePosition = hitMarker.transform.position.x;
                    isHolding = true;
                    // This runs on every frame the finger stays down, so hold scoring is
                    // re-evaluated continuously.
                    ScoreForHold();
                }
                //check the end position of swipe
                else if(touch.phase == TouchPhase.Ended)
                {
                    isHolding = false;
                    swipeEndPos = touch.position;

                    //if swipe length is over threshold set direction
                    swipeDir = CheckSwipeDirection(swipeStartPos, swipeEndPos);
                    ScoreForSwipe();

                    //reset the swipe dir to None
                    StartCoroutine(ResetSwipeDir());
                }
            }
        }
    }

    void AdjustHitMarker()
    {
        // The hit marker is shifted only when a slope lies within 5 units below the gauge. Its x
        // is always kept.
        RaycastHit2D slopeCheck = Physics2D.Raycast(transform.position, Vector2.down, 5, slopeLayer);
        if(slopeCheck.collider != null)
        {
            // A negative normal x means the surface rises to the right, so the marker is raised by
            // 0.27. A normal with x of zero or more lowers it by 0.8 instead.
            if (-slopeCheck.normal.x > 0)
            {
                hitMarker.transform.position = new Vector2(hitMarker.transform.position.x, transform.position.y + 0.27f);
            }
            else
            {
                hitMarker.transform.position = new Vector2(hitMarker.transform.position.x, transform.position.y - 0.8f);
            }
            print("finally hit");
        }
        else
        {
            hitMarker.transform.position = new Vector2(hitMarker.transform.position.x, transform.position.y);
        }
    }

    //Score for the input if tapBeat is near
    public void ScoreForTap()
    {
        if (tapBeat && tapBeat.canScore && tapBeat.theCollider.enabled)
        {
            // GameManager sets whichScore from the beat collider and the marker x. Disabling the
            // collider right after lets each tap beat score only once.
            gm.ScoreForShortBeats(tapBeat.theCollider, scorePosition);
            tapBeat.theCollider.enabled = false;
            if(gm.whichScore != ScoreType.Miss)
            {
                player.beatSound.PlayOneShot(player.beatSfx.tapBeatSound);
                SpawnBeatEffect();
                tapBeat.gameObject.SetActive(false);
            }
        }

        //Scoring for HoldBeat
        if(holdBeat && holdBeat.canScore && holdBeat.tapRegistered == false)
        {
            holdBeat.tapRegistered = true;
            holdBeat.scored = true;
            // This tap is not scored, so whatever the last score was, the hold's sound starts and
            // the hit particle marks the beat.
            player.secondaryBeatSound.Play();
            Instantiate(newBeatEffect, hitMarker.transform.position, Quaternion.identity);
        }
    }

    //Score for hold if holdBeat is near
    public void ScoreForHold()
    {
        // Hold scoring needs the registering tap first. GameManager gets the beat's next
        // checkpoint, the marker x and the beat itself.
        if (holdBeat && holdBeat.canScore && holdBeat.tapRegistered == true)
        {
            if (holdBeat.scored == false)
            {
                holdBeat.scored = true;
            }
            gm.ScoreForHold(holdBeat.nextScoringPosition,hitMarker.transform.position.x, holdBeat);
        }
    }


    //End hold scoring
    public void EndScoreForHold()
    {
        if (holdBeat && holdBeat.canScore && holdBeat.scored == true)
        {
            holdBeat.theCollider.enabled = false;
        }
    }

    //Score for hold end and reset refs
    void HoldBeatEnd()
    {
        if(holdBeat)
        {
            // Once the gauge passes the beat's end x, the end is scored once: clearing holdBeat
            // stops this from repeating on later frames.
            if (transform.position.x > holdBeat.holdBeatEndPosition)
            {
                player.secondaryBeatSound.Stop();
                gm.ScoreForEndHold(holdBeat);
                SpawnBeatEffect();
                holdBeat.theCollider.enabled = false;
                holdBeat = null;
            }
        }
        
    }

    SwipeDirection CheckSwipeDirection(Vector3 startPos, Vector3 endPos)
    {
        SwipeDirection dir = SwipeDirection.None;
        float swipeDeltaX = endPos.x - startPos.x;
        float swipeDeltaY = endPos.y - startPos.y;
        // Either axis passing the threshold counts, and the larger axis wins. For example, with a
        // 144 px threshold, a delta of (200, -50) gives Right and (100, 100) gives None. A delta
        // of (200, 200) also gives None, because neither axis is strictly larger.
        if (Mathf.Abs(swipeDeltaX) > swipeDistThreshold || Mathf.Abs(swipeDeltaY) > swipeDistThreshold)
        {
            if (Mathf.Abs(swipeDeltaX) > Mathf.Abs(swipeDeltaY))
            {
                if (swipeDeltaX > 0)
                {
                    dir = SwipeDirection.Right;
                    Debug.Log("Right Swipe");
                }
                else
                {
                    dir = SwipeDirection.Left;
                    Debug.Log("Left Swipe");
                }
            }
            else if (Mathf.Abs(swipeDeltaY) > Mathf.Abs(swipeDeltaX))
            {
                if (swipeDeltaY > 0)
                {
                    dir = SwipeDirection.Up;
                    Debug.Log("Up Swipe");
                }
                else
                {
                    dir = SwipeDirection.Down;
                    Debug.Log("Down Swipe");
                }
            }
        }
        else
        {
            dir = SwipeDirection.None;
        }

        return dir;
    }


    void ScoreForSwipe()
    {
        // The swipe counts only if the direction just computed matches the beat's required
        // direction. Like a tap, the collider is disabled after one scoring attempt.
        if(swipeBeat && swipeBeat.canScore && swipeBeat.theCollider.enabled && swipeDir == swipeBeat.beatSwipeDir)
        {
            gm.ScoreForShortBeats(swipeBeat.theCollider, scorePosition);
            swipeBeat.theCollider.enabled = false;
            if (gm.whichScore != ScoreType.Miss)
            {
                player.beatSound.PlayOneShot(player.beatSfx.swipeBeatSound);
                SpawnBeatEffect();
                swipeBeat.gameObject.SetActive(false);
            }
        }
    }

    IEnumerator ResetSwipeDir()
    {
        yield return new WaitForSeconds(0.1f);

        swipeDir = SwipeDirection.None;
    }

    void ReturnNulls()
    {
        if (!tapBeat)
        {
            return;
        }
        if (!holdBeat)
        {
            return;
        }

        if (!swipeBeat)
        {
            return;
        }
    }

    public void SpawnBeatEffect()
    {
        // Any score type other than Perfect, Good or Bad, including Miss, spawns the miss effect.
        switch(gm.whichScore)
        {
            case ScoreType.Perfect:
                Instantiate(scoreTypeEffects.perfect, hitMarker.transform.position, Quaternion.identity);
                break;
            case ScoreType.Good:
                Instantiate(scoreTypeEffects.good, hitMarker.transform.position, Quaternion.identity);
                break;
            case ScoreType.Bad:
                Instantiate(scoreTypeEffects.bad, hitMarker.transform.position, Quaternion.identity);
                break;
            default:
                Instantiate(scoreTypeEffects.miss, hitMarker.transform.position, Quaternion.identity);
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "NoFuseZone")
        {
            countTimer = 1f;
            // Unparenting and making the body dynamic lets the gauge move under its own physics
            // while split. The taller, lowered collider goes with that.
            gameObject.transform.parent = null;
            splitPath = true;
            rb.isKinematic = false;
            boxCollider.size = new Vector2(boxCollider.size.x, 2.279313f);
            boxCollider.offset = new Vector2(boxCollider.offset.x, -0.457649f);
            // Resetting the ramps restarts the horizontal ease-in of AdjustGaugePosition and the
            // one-second ease back of GaugeReturn. canFuse stays false until the zone is exited.
            accelRateToPoint = 0;
            rateBackToOriginalPos = 0;
            canFuse = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "NoFuseZone")
        {
            canFuse = true;
        }
    }
}
