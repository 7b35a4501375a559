using UnityEngine;

/* This is just the train controller in the Gameplay Scene
 
 - When it is constant, it just moves like a moving platform with constant position
 - If not, the train will move when the player passed the train trigger
 
 It is also animated by the animator, with the transition of the moving train

 * 
 * Parent Class: Monobehavior
 */

public class TrainController : MonoBehaviour
{
    public GameObject[] trainHeads; //references to the train engine that will change between normal and rush hour

    [SerializeField] private float countDown;
    
    private GameManager gm;
    [SerializeField] private bool canMove;

    public bool constant;

    [SerializeField] private Vector2 initialPos;
    public Transform pointToGo;

    PlayerController player;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        gm = FindObjectOfType<GameManager>();
        initialPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        // The countdown keeps running while paused, so the engine heads alternate even when the
        // train is stopped.
        countDown -= Time.deltaTime;

        changeSprites();

        // Once the player passes the train's x it is latched to true and never cleared.
        if (player.transform.position.x > transform.position.x)
        {
            canMove = true;
        }

        // Trains that move only on trigger respect pause; constant trains keep moving while
        // paused.
        if (!constant && canMove && !gm.gamePause)
        {
            TrainMovement();
        }

        if (constant)
        {
            ConstantMovement();
        }
    }

    /// <summary>
    /// Head 0 stays shown for 1 second and head 1 for 0.5 seconds. Both checks run in one call, but
    /// after the first swap the countdown is positive, so the second one is skipped.
    /// </summary>
    void changeSprites()
    {
        if (trainHeads[0].activeSelf && countDown <= 0)
        {
            trainHeads[0].SetActive(false);
            trainHeads[1].SetActive(true);
            countDown = 0.5f;
            print("HEYYO");
        }


        if (trainHeads[1].activeSelf && countDown <= 0)
        {
            trainHeads[0].SetActive(true);
            trainHeads[1].SetActive(false);
            countDown = 1.0f;
            print("HEY");
        }
    }

    // Moves the train towards the point, using translate
    void TrainMovement()
    {
        if (canMove)
        {
            if (transform.position.x <= pointToGo.transform.position.x)
            {
                transform.Translate(Vector3.right * Time.deltaTime * 15);
            }
        }

    }

    void ConstantMovement()
    {
        if (transform.position.x >= pointToGo.transform.position.x)
        {
            // Looping trains snap back to their start once they pass the target, moving at 15
            // units per second.
            transform.position = initialPos; 
        }
        transform.Translate(Vector3.right * Time.deltaTime * 15);

    }
}
