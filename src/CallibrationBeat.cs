using UnityEngine;
using UnityEngine.UI;

/* This is the callibration beat, during the callibration scene it moves towards the callibration needle and plays the beat sound once it reaches the needle plus the saved offset.
 * 
 * Parent class: MonoBehavior
 * 
 * */

public class CallibrationBeat : MonoBehaviour
{
    // reference to the callibration manager that holds the needle and the beat sound
    private CallibrationManager callibrationManager;

    //reference to transform of the callibration needle for accurate position to allow the paimon sound to play
    private Transform callibrationAlyse;

    public GameObject beatParticle;

    private float beatOffset;
    private float hitPos;

    //It will display the offset saved in the player's preferences
    private Text offSetDisplay;

    // Start is called before the first frame update
    void Start()
    {
        callibrationManager = FindObjectOfType<CallibrationManager>();

        offSetDisplay = GetComponentInChildren<Text>();

        callibrationAlyse = callibrationManager.callibrationAlyse;

        // The key read is the same one the manager sets. A missing key reads as 0.
        beatOffset = PlayerPrefs.GetFloat("Offset");

        // A positive offset moves the sound point right of the needle, so the sound plays earlier
        // because the beat travels left.
        hitPos = callibrationAlyse.position.x + beatOffset;

        offSetDisplay.text = beatOffset.ToString("0.00");
    }

    // Update is called once per frame
    void Update()
    {
        // The beat moves 0.1 units per frame, not per second, so its speed depends on frame rate.
        transform.Translate(-.1f, 0, 0);
        HitBeat();
    }

    void HitBeat()
    {
        if (transform.position.x <= hitPos)
        {
            callibrationManager.beatSound.Play();
            Instantiate(beatParticle, transform.position, Quaternion.identity);
            // Destroying itself makes the manager's reference compare as false, which spawns the
            // next beat.
            Destroy(gameObject);
        }
    }
}
