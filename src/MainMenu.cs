/*
 * Drives the main menu: every frame it pulses the alpha of the press-to-start image with a smooth
 * ping-pong over time. Its public button handlers play a click sound and then hand an async scene
 * load to the loading screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private Image pressToStart;
    [SerializeField]
    private float alpha;
    [SerializeField]
    private bool fadeIn;
    [SerializeField]
    private AudioSource buttonSound;
    [SerializeField]
    private AudioClip positiveButtonSound;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        FadeInFadeOut();

        ChangeColour();
    }

    private void FadeInFadeOut()
    {
        // Sets the fade direction from the image's current alpha; between 0.1 and 0.95 the flag
        // keeps its previous value.
        if (pressToStart.color.a < 0.1f)
        {
            fadeIn = true;
        }

        else if (pressToStart.color.a > 0.95f)
        {
            fadeIn = false;
        }
    }

    private void ChangeColour()
    {
        // Time.time is scaled by 0.75 to slow the pulse, and the result becomes the alpha while
        // the colour stays white.
        alpha = MathFunctions.SmoothPingPong(Time.time * 0.75f, 1.0f);
        pressToStart.color = new Color(1f, 1f, 1f, alpha);
    }

    public void LoadLevelSelect()
    {
        buttonSound.PlayOneShot(positiveButtonSound);
        LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync("Level Select"), LoadSceneMode.Single);
    }

    public void LoadCredits()
    {
        buttonSound.PlayOneShot(positiveButtonSound);
        LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync("Credits"), LoadSceneMode.Single);
    }
}
