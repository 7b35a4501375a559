/*
 * Keeps one persistent loading overlay across scene changes and shows it while an async scene load
 * runs. StartLoading holds the scene back from activating and subscribes the spin and fade-in.
 * Update then drives ProcessLoading, which lets the scene activate once at least 2.5 s have passed
 * and subscribes FadeOut when the load is done. FadeOut hides the overlay, resets the timer and
 * clears isLoading, and only then does the next StartLoading begin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; other scripts reach the overlay through it.
    /// </summary>
    public static LoadingScreen loadingScreen = null;
    public static bool spawned = false;

    public delegate void LoadingScreenAnim();

    private AsyncOperation asyncOperation;
    private const float minLoadingTime = 2.5f;
    [SerializeField] private float loadingTime;

    [SerializeField] private bool isLoading;

    public Image loadingScreenBg;
    [SerializeField] private Text loadingText;
    [SerializeField] private Image loadingIconImg;
    [SerializeField] private RectTransform loadingIcon;
    LoadingScreenAnim loadingScreenAnimations;

    private void Awake()
    {
        // The first instance survives scene loads, and any later copy is destroyed at once, so one
        // overlay remains.
        if(!spawned)
        {
            loadingScreen = this;
            DontDestroyOnLoad(this.gameObject);
            spawned = true;
            loadingScreenBg.color = Color.clear;
            loadingText.color = Color.clear;
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(loadingScreenAnimations != null)
        {
            loadingScreenAnimations();
        }

        if(isLoading)
        {
            ProcessLoading();
        }
    }

    public void StartLoading(AsyncOperation loadingOperation, LoadSceneMode mode = LoadSceneMode.Single)
    {
        // A request made while a load is running is ignored.
        if(isLoading)
        {
            return;
        }

        isLoading = true;
        loadingScreenBg.gameObject.SetActive(true);
        asyncOperation = loadingOperation;
        // Unity keeps a load with allowSceneActivation false from finishing, so isDone stays false
        // until ProcessLoading allows activation.
        asyncOperation.allowSceneActivation = false;

        loadingScreenAnimations += LoadingAnimation;
        loadingScreenAnimations += FadeIn;
        Debug.Log("Hi");
    }

    private void ProcessLoading()
    {
        if(asyncOperation.isDone)
        {
            // Removed first, so FadeOut is subscribed once however many frames the load stays done.
            loadingScreenAnimations -= FadeOut;
            loadingScreenAnimations += FadeOut;
        }
        else
        {
            // Example: at 60 fps loadingTime reaches 2.5 after 150 frames, and a scene that loads
            // faster still waits that long.
            loadingTime += Time.deltaTime;
            loadingTime = Mathf.Min(minLoadingTime, loadingTime);

            if(loadingTime >= minLoadingTime)
            {
                asyncOperation.allowSceneActivation = true;
            }
        }
    }
    
    //Might as well make the loading screen itself more animated. Let's make ..., .. and . rotate while text is there
    private void LoadingAnimation()
    {
        // Schedules ChangeLoadingText every 0.2 s while no call is pending, cycling the dots, and
        // turns the icon 180 degrees a second.
        if(!IsInvoking("ChangeLoadingText"))
        {
            Invoke("ChangeLoadingText", 0.2f);
        }

        loadingIcon.Rotate(0, 0, 180 * Time.deltaTime);
    }

    private void ChangeLoadingText()
    {
        // Any text outside the cycle falls back to Loading.
        switch(loadingText.text)
        {
            case "Loading":
                loadingText.text = "Loading.";
                break;
            
            case "Loading.":
                loadingText.text = "Loading..";
                break;

            case "Loading..":
                loadingText.text = "Loading...";
                break;
            
            case "Loading...":
                loadingText.text = "Loading";
                break;

            default:
                loadingText.text = "Loading";
                break;
        }
    }

    private void ResetLoadingText()
    {
        loadingText.text = "Loading";
        loadingIcon.rotation = Quaternion.Euler(0, 0, 0);
        // Runs for a single frame after FadeOut, so the text and icon start the next load from
        // their initial state.
        loadingScreenAnimations -= ResetLoadingText;
    }

    //Fade In, Colour and Fade Out
    private void FadeIn()
    {
        // At 60 fps the background passes alpha 0.98 in about 45 frames, and then all three
        // colours are snapped to full.
        loadingScreenBg.color = Color.Lerp(loadingScreenBg.color, Color.black, 5 * Time.deltaTime);
        loadingText.color = Color.Lerp(loadingText.color, Color.white, 5 * Time.deltaTime);
        loadingIconImg.color = Color.Lerp(loadingIconImg.color, Color.white, 5 * Time.deltaTime);

        if(loadingScreenBg.color.a > 0.98f)
        {
            loadingScreenAnimations -= FadeIn;
            loadingScreenBg.color = Color.black;
            loadingText.color = Color.white;
            loadingIconImg.color = Color.white;
        }
    }

    private void FadeOut()
    {
        // Background and text fade at 3 * deltaTime, slower than the icon; at 60 fps the
        // background needs about 76 frames to drop below 0.02.
        loadingScreenBg.color = Color.Lerp(loadingScreenBg.color, Color.clear, 3 * Time.deltaTime);
        loadingText.color = Color.Lerp(loadingText.color, Color.clear, 3 * Time.deltaTime);
        loadingIconImg.color = Color.Lerp(loadingIconImg.color, Color.clear, 5 * Time.deltaTime);
        
        Debug.Log(loadingScreenBg.color.a);

        if (loadingScreenBg.color.a < 0.02f)
        {
            loadingScreenAnimations -= FadeOut;
            // The icon stops spinning with the overlay hidden; the next load subscribes it again.
            loadingScreenAnimations -= LoadingAnimation;
            loadingScreenBg.color = Color.clear;
            loadingText.color = Color.clear;
            loadingIconImg.color = Color.clear;

            // isLoading is cleared last, and until then StartLoading refuses new loads.
            asyncOperation = null;
            loadingScreenBg.gameObject.SetActive(false);
            loadingScreenAnimations += ResetLoadingText;
            loadingTime = 0;
            isLoading = false;
        }
    }
}
