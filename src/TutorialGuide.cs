using UnityEngine;
using UnityEngine.UI;

/* This Script pauses the game when the player reaches certain trigger is reached, in the tutorial level
 * 
 * - This will set the tutorial guide to active, then set all method invoking and animations to false
 * - Basically pausing the game until the player closes the tutorial guide. 
 * 
 * Parent class: Monobehavior
 * 
 */

public class TutorialGuide : MonoBehaviour
{
    //reference to the guide gameObject to show
    public GameObject guideToShow;

    CameraController theCamera;
    BackgroundController theBackGround;

    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Any click or tap closes the guide and hides the object even if no guide is open; this
        // runs every frame on every TutorialGuide.
        if (Input.GetMouseButtonDown(0))
        {
            CloseTutorial();
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // The tutorialGuide flag stops the player's movement steps; the pause button is
            // disabled until the player leaves the trigger.
            gm.tutorialGuide = true;
            guideToShow.SetActive(true);
            gm.theGUI.pauseButton.interactable = false;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            gm.theGUI.pauseButton.interactable = true;
        }
    }

    void CloseTutorial()
    {
        guideToShow.SetActive(false);
        gm.tutorialGuide = false;
    }
}
