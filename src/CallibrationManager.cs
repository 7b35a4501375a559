using UnityEngine;
using UnityEngine.UI;

/* This script is for the callibration scene, where the player can touch and save their offset on the clock system.
 *
 * Parent class: monobehavior
 * 
 * 
 */


public class CallibrationManager : MonoBehaviour
{
    //reference to the callibration needle that the callibration beats move towards
    public Transform callibrationAlyse;

    public AudioSource beatSound;

    public GameObject callibrationBeat;
    public GameObject callibrationBeatInScene; // instantiated callibration beats in scene
    public Vector2 beatSpawnPos;

    //Displays the offset of the clock system, ctually where should the player touch the screen to make the needle stop
    public float currentOffset;
    public Text offsetDisplay;

    // Start is called before the first frame update
    void Start()
    {
        // The needle transform must carry the AudioSource; CallibrationBeat plays this source.
        beatSound = callibrationAlyse.GetComponent<AudioSource>();
        beatSpawnPos = new Vector2(10.25f, 0);

        //If it does not have preferences yet, set the player prefs to 0, else, get the player prefs from playerprefs.
        if (!PlayerPrefs.HasKey("Offset"))
        {
            currentOffset = 0f;
            PlayerPrefs.SetFloat("Offset", currentOffset);
        }
        else
        {
            currentOffset = PlayerPrefs.GetFloat("Offset");
            PlayerPrefs.SetFloat("Offset", currentOffset);
        }
    }

    // Update is called once per frame
    void Update()
    {
        DisplayOffset();

        // The check uses Unity's overloaded null test, so a destroyed beat counts as absent and a
        // new one spawns the next frame.
        if (callibrationBeatInScene == false)
        {
            SpawnBeats();
        }

    }

    void DisplayOffset()
    {
        offsetDisplay.text = "Offset:\n" + currentOffset.ToString("0.00");
    }

    //Spawns the callibration beats in this position until destoyed, used for the buttons when the player wants to increase or decrease the offset.
    void SpawnBeats()
    {
         callibrationBeatInScene = Instantiate(callibrationBeat, beatSpawnPos, Quaternion.identity);
         callibrationBeatInScene.transform.parent = this.gameObject.transform;
    }

    /// <summary>
    /// Destroying the current beat makes Update spawn a fresh one, so a changed offset takes effect
    /// at once.
    /// </summary>
    public void DestoryBeats()
    {
        if(callibrationBeatInScene)
        {
            Destroy(callibrationBeatInScene);
        }
    }
    public void IncreaseOffset()
    {
        // Steps of 0.1 add up float error, which the display hides by rounding to two places. The
        // offset has no limit in either direction.
        currentOffset += .1f;
        PlayerPrefs.SetFloat("Offset", currentOffset);
    }

    public void DecreaseOffset()
    {
        currentOffset -= .1f;
        PlayerPrefs.SetFloat("Offset", currentOffset);
    }
}
