using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* This script controls the animations and gameplay of the player

 * 
 * - Move and jump controlling the transform of the player
 * - Determining which beat should be scored
 * - Determining the position where the player will score, in a specific time frame
 * - Spawning Beats from the SpawnBeats prefab
 * 
 * Parent Class: MonoBehavior
 */

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Found in Start, so a GameManager must exist in the scene before this object starts, or the
    /// first Update throws.
    /// </summary>
    private GameManager gm;
    // The following are variables for the beats that will activate the score functions
    // Beats in the scene will replace these values
    public Beats tapBeat;
    public HoldBeats holdBeat;
    public SwipeBeats swipeBeat;

    //This is a struct that includes the 3 different types of beats sounds
    //It is used to determine which sound should be played on scoring for a specific beat
    [Serializable]
    public struct AudioClips
    {
        public AudioClip tapBeatSound;
        public AudioClip holdBeatSound;
        public AudioClip swipeBeatSound;
    }


    //For Movement
    private Rigidbody2D rb;

    public float jumpSpeed;
    public float moveSpeed;
    private float stompSpeed;

    public Transform groundCheck;
    public float groundCheckRadius;

    public LayerMask groundLayer;

    public bool isGrounded;

    //Monitors jumpStatus, based on the isJumping bool in slopes, the players gravity will be different.
    [SerializeField] private bool isJumping;

    public bool isHolding;

    // These are for detecting the players movement input
    public Vector3 swipeStartPos;
    public Vector3 swipeEndPos;
    public SwipeDirection swipeDir;
    // The following code are from https://discussions.unity.com/t/swipe-detection/70698/4
    // Added a threshold based on the screen's height to determine how much swipe distance is needed to detect input
    private float swipeDistThreshold;

    // This is the hitMarker slide under the player's feet, which is used to score beats
    public GameObject hitMarker;
    public float scorePosition;

    public int touchCount;
    //For animation
    public Animator anim;

    //A game object that will serve as the player's movement acceleration point.
    public GameObject accelerationPoint;

    //A game object that will hide the Alpha Zero Trigger,
    //appearing in every level for testing and only set to true when the player is playing in Alpha Zero.
    public GameObject alphaZeroPoint;

    //This game object will hide all the beats generated manually on the level
    public GameObject manualBeats;

    //for spawning the beats of the player when the screen is hit().
    private float spawnRate;
    private float nextSpawn;

    // This is the prefab that will be spawned to mark the beat is hit correctly
    public GameObject beatParticle;

    //Sound that will be played when a beat has been scored
    public AudioSource beatSound;
    public AudioSource secondaryBeatSound;

    // A struct that organizes the 3 different types of beats sounds
    public AudioClips beatSfx;

    // This will instantiate beats that are not scored for testing purposes only, can be removed by hiding the SpawnBeats by clicking the toggle button.
    public GameObject SpawnBeats;

    //Player will be visible slightly after the game countdown.
    private float countDown;

    // This will affect whether the player will be able to switch to the fuser mechanism
    public bool noFuseZone;

    GameUserInterface theGUI;

    private float time;

    // The slopeLayer is used to set a raycast from the player to detect incline kind of surfaces, for calculating the player's movement 
    public LayerMask slopeLayer;

    // The ScoreType Effect struct to determine which effect to spawn depending on the player's score on the beat
    public ScoreTypeEffect scoreTypeEffects;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        beatSound = GetComponent<AudioSource>();
        // Child index 1 must hold the second AudioSource, because child 0 is taken as the ground
        // check below.
        secondaryBeatSound = gameObject.transform.GetChild(1).GetComponent<AudioSource>();

        //Nulls for the respective beats that will be scored
        tapBeat = null;
        holdBeat = null;
        swipeBeat = null;

        theGUI = FindObjectOfType<GameUserInterface>();

        jumpSpeed = 25.0f;
        stompSpeed = -40.0f;
        moveSpeed = 10;
        rb.gravityScale = 10.0f;


        //Determines when is the player grounded
        groundCheck = transform.GetChild(0);
        groundCheckRadius = .41f;
        isGrounded = true;
        anim.SetBool("Grounded", isGrounded);



        spawnRate = .1f; //Determines the rate of instantiation when the screen is hit
        swipeDir = SwipeDirection.None;

        // The swipe threshold scales with screen height, so a 1080 pixel tall screen needs about
        // 81 pixels of travel before a swipe counts.
        swipeDistThreshold = Screen.height * 0.075f;

        //Ignore Layer Collision for the player and the hit marker that will trigger when the player is scoring beats.
        Physics2D.IgnoreLayerCollision(9, 9);


        //This is to hide the Alpha Zero trigger by setting it into a gameObject that can be enable and disabled
        if(gm.alphaZero == true)
        {
            alphaZeroPoint.SetActive(true);
            //Ignore Layer Collision for the player and the hit marker while playing alpha zero
            Physics2D.IgnoreLayerCollision(10, 11);
        }
        else
        {
            alphaZeroPoint.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The A key adds 25 combo, runs the milestone effect and plays the swipe sound every time
        // it is pressed, and further down it also spawns a score effect.
        if (Input.GetKeyDown(KeyCode.A))
        {
            gm.combo += 25;
            theGUI.StartMilestoneEffect(gm.combo);
            beatSound.PlayOneShot(beatSfx.swipeBeatSound);
        }





        // Returning here also skips animations and hit marker adjustment until the start UI is
        // hidden.
        if (!gm.allStartUIHidden)     //If the UI in the beginning of the level is not hidden yet, the player will not update.
        {
            return;
        }

        // Before the game starts the runner moves at a constant horizontal speed with no ground or
        // slope handling.
        if (!gm.gameStart)
        {
            AutoRun();
        }

        // set gameStart to true if the player passed the acceleration point and started playing the level
        if (transform.position.x >= accelerationPoint.transform.position.x && !gm.gameStart)
        {
            gm.gameStart = true;
            gm.levelMusic.Play();
        }

        //This is used to keep track of the time the player is playing.
        if (gm.gameStart && !gm.gamePause)
        {
            time += Time.deltaTime;
        }


        // During the tutorial guide the movement steps are skipped, but velocity is not zeroed, so
        // the body keeps whatever velocity it last had.
        if (gm.gameStart && !gm.gamePause && !gm.tutorialGuide)
        {
            //Starts the player movement, ground check and input
            AdjustPlayerPosition();
            PlayerMovement();
            GroundCheck();
            PlayerInput();
            Jump();
            Stomp();
            HoldBeatEnd();
        }


        // Zeroing gravity as well as velocity keeps the body from falling while paused;
        // PlayerMovement sets gravity again once play resumes.
        if (gm.gamePause)
        {
            rb.velocity = new Vector2(0f, 0f);
            rb.gravityScale = 0;
        }


        Animations();
        ReturnNulls();



        if (Input.GetKeyDown(KeyCode.X))
        {
            BeatsToSpawn();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            SpawnBeatEffect();
        }
        AdjustHitMarker();
    }

    private void BeatsToSpawn()
    {
        Instantiate(SpawnBeats, transform.position, Quaternion.identity);
    }

    void AutoRun()
    {
            rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
    }

    //This function allows the player to move on sloped surfaces
    void PlayerMovement()
    {
        //Determines when to use velocity based on whether there is sloped surface
        if (isGrounded == true)
        {
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 5, slopeLayer);

            if (hit.collider != null)
            {
                if (hit.collider.gameObject.GetComponent<AlternatePath>())
                {
                    rb.gravityScale = 10;
                    rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
                }

                else
                {
                    // Gravity is switched off on slopes only when not jumping, so the body follows
                    // the slope tangent instead of sliding or bouncing.
                    if (isJumping == false)
                    {
                        rb.gravityScale = 0.0f;

                        Vector2 vectorDirection = new Vector2(hit.normal.y, -hit.normal.x);
                        // The slope tangent is scaled so its x part equals moveSpeed, so
                        // horizontal pace stays constant on any incline. For example, a normal of
                        // (0.6, 0.8) gives (0.8, -0.6) and then (10, -7.5) at speed 10.
                        vectorDirection = vectorDirection * moveSpeed / vectorDirection.x;

                        rb.velocity = vectorDirection;
                    }
                }
            }

            else
            {
                rb.gravityScale = 10;
                rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
            }

            // The jump flag clears whenever grounded here, which can be the same frame Jump sets
            // it.
            isJumping = false;
        }

        else
        {
            rb.gravityScale = 10;
            rb.velocity = new Vector2(moveSpeed, rb.velocity.y);
        }
    }

    //This determines if player is grounded
    void GroundCheck()
    {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);
    }


    //Adjusts the player's movement by setting it to 11 before reaching the acceleration point while the game has started, otherwise to 10
    void AdjustPlayerPosition()
    {
        // This compares against the same point that sets gameStart, so once the game has started
        // the x is past it and speed normally stays 10.
        if (transform.position.x < accelerationPoint.transform.position.x && gm.gameStart == true)
        {
            moveSpeed = 11;
        }
        else
        {
            moveSpeed = 10;
        }
    }

    #region Input & Input Beat Score Functions
    void PlayerInput()
    {
        if (Input.touchCount > 0)
        {
            // Reference https://docs.unity3d.com/ScriptReference/TouchPhase.Began.html

            foreach (Touch touch in Input.touches)
            {
                // One touch can start a tap, continue as a hold, then end as a swipe, so all three
                // scoring paths can fire for the same finger.
                if (touch.phase == TouchPhase.Began)
                {
                    scorePosition = hitMarker.transform.position.x;
                    ScoreForTap();
                    Debug.Log("Tapped");
                    // The start position is stored for all touches in a single field, so with
                    // several fingers the last began touch wins.
                    swipeStartPos = touch.position;
                }

                else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                {
                    scorePosition = hitMarker.transform.position.x;
                    isHolding = true;
                    ScoreForHold();
                }

                else if (touch.phase == TouchPhase.Ended)
                {
                    isHolding = false;
                    swipeEndPos = touch.position;
                    swipeDir = CheckSwipeDirection(swipeStartPos, swipeEndPos);
                    ScoreForSwipe();
                    // The swipe direction lasts 0.1 seconds so Jump and Stomp, which run before
                    // the next input check, can read it.
                    StartCoroutine(ResetSwipeDir());
                }
            }
        }
    }

    //Function for Jumping
    void Jump()
    {
        if (isGrounded == true && isJumping == false)
        {
            if (swipeDir == SwipeDirection.Up || Input.GetKeyDown(KeyCode.Space))
            {
                // Jump drops horizontal speed to 0 for this frame.
                rb.velocity = new Vector2(0f, jumpSpeed);
                isJumping = true;
            }
        }
    }

    //Function for Stomping while on midair
    void Stomp()
    {
        if (isGrounded == false && swipeDir == SwipeDirection.Down)
        {
            rb.velocity = new Vector2(rb.velocity.x, stompSpeed);
            Debug.Log("StompSuccess");
        }
    }

    // The function for the hitMarker, the hit marker is child of the player, while the position of the player changes when it is on a inclined/declined surface
    // the hit marker will also change its y-position alongside the player
    void AdjustHitMarker()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.down, 5, slopeLayer);

        if (hit.collider != null)
        {
            if (hit.collider.gameObject.GetComponent<AlternatePath>())
            {
                hitMarker.transform.position = new Vector2(hitMarker.transform.position.x, transform.position.y);
            }
            else if (-hit.normal.x > 0)
            {
                // A negative normal x means the ground rises ahead, so the marker is lifted 0.27
                // to meet the beats on the incline; otherwise it is lowered by the same amount.
                hitMarker.transform.position = new Vector2(hitMarker.transform.position.x, transform.position.y + .27f);
            }

            else
            {
                hitMarker.transform.position = new Vector2(hitMarker.transform.position.x, transform.position.y - .27f);
            }
        }
        else
        {
            hitMarker.transform.position = new Vector2(hitMarker.transform.position.x, transform.position.y);
        }
    }

    //Functions that are triggered if each type of beat has been scored, if so, will play a sound after scoring the same type of beat
    //If the player missed the beat, no sound will be played, then proceeds to the next position where the beat is not scored. 
    public void ScoreForTap()
    {
        if (tapBeat)
        {
            if (tapBeat.canScore == true && tapBeat.theCollider.enabled)
            {
                gm.ScoreForShortBeats(tapBeat.theCollider, scorePosition);
                // The collider is disabled even on a Miss, so a beat can be scored only once; the
                // object is hidden only on a non-Miss.
                tapBeat.theCollider.enabled = false;

                if (gm.whichScore != ScoreType.Miss)
                {
                    beatSound.PlayOneShot(beatSfx.tapBeatSound);
                    SpawnBeatEffect();
                    tapBeat.gameObject.SetActive(false);
                }

            }
        }

        if (holdBeat)
        {
            if (holdBeat.canScore && holdBeat.tapRegistered == false)
            {
                holdBeat.tapRegistered = true;
                holdBeat.scored = true;

                // This tap is not scored, so whatever the last score was, the hold's sound starts
                // and the hit particle marks the beat.
                secondaryBeatSound.Play();
                Instantiate(beatParticle, hitMarker.transform.position, Quaternion.identity);
            }
        }
    }

    public void ScoreForHold()
    {
        if (holdBeat)
        {
            if (holdBeat.canScore == true && holdBeat.tapRegistered == true)
            {
                if (holdBeat.scored == false)
                {
                    holdBeat.scored = true;
                }

                // This is called every frame while the touch is held or moving, and the
                // GameManager receives the beat's next scoring position.
                gm.ScoreForHold(holdBeat.nextScoringPosition, hitMarker.transform.position.x, holdBeat);
            }
        }
    }

    void HoldBeatEnd()
    {
        if (holdBeat)
        {
            // The hold ends by position, not by release, once the marker passes the beat's end;
            // clearing holdBeat stops further hold scoring.
            if (hitMarker.transform.position.x > holdBeat.holdBeatEndPosition)
            {
                secondaryBeatSound.Stop();
                gm.ScoreForEndHold(holdBeat);
                SpawnBeatEffect();
                holdBeat.theCollider.enabled = false;
                holdBeat = null;
            }
        }
    }

    SwipeDirection CheckSwipeDirection(Vector3 startPos, Vector3 endPos)
    {
        //The following code was  downloaded from https://discussions.unity.com/t/swipe-detection/70698/4

        SwipeDirection dir = SwipeDirection.None;
        float swipeDeltaY = endPos.y - startPos.y;
        float swipeDeltaX = endPos.x - startPos.x;
        // Either axis passing the threshold counts. When both axes have equal length the direction
        // stays None.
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
        if (swipeBeat)
        {
            if (swipeBeat.canScore == true && swipeBeat.theCollider.enabled == true)
            {
                if (swipeDir == swipeBeat.beatSwipeDir)
                {
                    gm.ScoreForShortBeats(swipeBeat.theCollider, scorePosition);
                    swipeBeat.theCollider.enabled = false;

                    if (gm.whichScore != ScoreType.Miss)
                    {
                        beatSound.PlayOneShot(beatSfx.swipeBeatSound);
                        SpawnBeatEffect();
                        swipeBeat.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    IEnumerator ResetSwipeDir()
    {
        yield return new WaitForSeconds(.1f);
        swipeDir = SwipeDirection.None;
    }
    #endregion

    /// <summary>
    /// This only returns early in each branch and changes no state.
    /// </summary>
    void ReturnNulls()
    {
        if (tapBeat == null)
        {
            return;
        }

        else if (holdBeat == null)
        {
            return;
        }

        else if (swipeBeat == null)
        {
            return;
        }
    }

    public void SpawnBeatEffect()
    {
        // Anything other than Perfect, Good or Bad, including None, spawns the miss effect.
        switch (gm.whichScore)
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

    void Animations()
    {
        if (gm.gamePause)
        {
            anim.speed = 0;
        }

        else
        {
            anim.speed = 1;
            anim.SetFloat("Speed", Mathf.Abs(moveSpeed));
            anim.SetBool("Grounded", isGrounded);
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Obstacle")
        {
            anim.SetTrigger("Stumble");
            Debug.Log("Stumbled");
        }
    }

    /// <summary>
    /// Stay is used, so the flag comes back on every physics step inside the zone and is cleared
    /// only on exit.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "No Fuse Zone")
        {
            noFuseZone = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "No Fuse Zone")
        {
            noFuseZone = false;
        }
    }

}
