using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// Drives every HUD animation through one multicast delegate that Update invokes each frame. Each
/// step removes itself when done and often adds the next, so a step added twice runs twice per
/// frame until removed twice.
/// </summary>
public class GameUserInterface : MonoBehaviour {
    //Reference GameManager ---------------------------------------------------------
    GameManager gm;

    //Variables ---------------------------------------------------------------------

    //Name Of Level
    public string musicName;
    public string levelName;

    //Rect Transforms ---------------------------------------------------------------
    [SerializeField] RectTransform pauseScreenOverlay; //1. Pause Button Overlay / 2. Pause Screen RectTransform
    [SerializeField] bool pauseScreenActive;
    [SerializeField] RectTransform endScreenOverlay; //1. End Screen Overlay
    [SerializeField] bool endScreenActive;
    [SerializeField] RectTransform topPanel;   //Top Panel 
    [SerializeField] bool displayedTrackComplete;
    [SerializeField] bool gameHasEnded;

    //Start Animation Objects --------------------------------------------------------
    public Image blackScreenOverlay;
    [SerializeField] RectTransform textMask;
    [SerializeField] Text musicTitleStart;

    //End Animation Screen Objects --------------------------------------------------
    [SerializeField] Sprite[] grades; //Grade Pictures
    [SerializeField] ScoreComponents endScoreComponents;

    //UI Score and Combo Objects ----------------------------------------------------
    //Score
    [SerializeField] int currentScore;
    [SerializeField] Text scoreDisplay;
    //Combo
    [SerializeField] Text comboDisplay;
    [SerializeField] bool pulsing;
    [SerializeField] bool pulseOut;
    [SerializeField] bool rotateLeft;
    [SerializeField] float desiredRotation;
    public SmoothLerpVars scoreLerpTime;
    [SerializeField] SmoothLerpVars comboLerpTime;
    [SerializeField] Text comboMilestone;
    [SerializeField] SmoothLerpVars milestoneLerpTime;
    public Sprite[] scoreTypes;

    //Pause Screen Objects ---------------------------------------------------------
    //-----General Pause Screen Buttons -------------
    [SerializeField] Text countDown;
    public Button pauseButton;
    [SerializeField] Slider runTimeBar;
    [SerializeField] GameObject beatCoinDisplay;
    [SerializeField] Text beatCoins;

    //Delegates
    GUIAnimations guiAnimations;
    public delegate void GUIAnimations();


    //Sound Objects
    [SerializeField] AudioSource buttonSound;
    [SerializeField] AudioClip positiveButtonSound;

    // Use this for initialization
    void Start() {

        //Set GameManager
        gm = FindObjectOfType<GameManager>();


        //show the start animations
        blackScreenOverlay.gameObject.SetActive(true);
        textMask.gameObject.SetActive(true);
        //Collapse the text mask width
        textMask.sizeDelta = new Vector2(0f, textMask.sizeDelta.y);

        //Set Beat Coin Display inactive
        beatCoinDisplay.SetActive(false);

        //Display Proper Level Title
        if (SceneManager.GetActiveScene().name.Contains("Tutorial"))
        {
            musicName = "Tutorial";
        }
        else if (SceneManager.GetActiveScene().name.Contains("Summer House"))
        {
            musicName = "Summer House";
        }
        else if (SceneManager.GetActiveScene().name.Contains("Soda Wave"))
        {
            musicName = "Soda Wave";
        }
        else if (SceneManager.GetActiveScene().name.Contains("Rave City"))
        {
            musicName = "Rave City";
        }
        else if (SceneManager.GetActiveScene().name.Contains("City Of Gold"))
        {
            musicName = "City Of Gold";
        }

        // Tutorial scenes get no difficulty suffix. A scene matching none of the names above
        // leaves musicName as set in the Inspector.
        if (!SceneManager.GetActiveScene().name.Contains("Tutorial"))
        {
            // Any Difficulty value other than 1 is shown as Easy, including the default of 0 when
            // the key was never saved.
            levelName = (PlayerPrefs.GetInt("Difficulty") == 1) ? musicName + " - Hard" : musicName + " - Easy";
        }
        else
        {
            levelName = musicName;
        }
        

        Debug.Log(musicName);
        Debug.Log(levelName);
        
        musicTitleStart.text = "|" + levelName + "|";


        //Set TopPanel offscreen
        topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, 115f);


        //Start Animations
        guiAnimations += LerpStartScreen;
    }

    // Update is called once per frame
    void Update() {

        //Update Values etc
        UpdateGUI();

        // The pause button stays locked until gm.gameStart is set, which GameStart does. While the
        // game is paused it is left as it is, so CountDown's lock holds until CountDown lifts it.
        if (!gm.gameStart)
        {
            //Pause Button Can't Be clicked during count down
            pauseButton.interactable = false;
        }
        else if (!gm.gamePause)
        {
            //Pause Button Can be clicked after count down
            pauseButton.interactable = true;
        }

        //If game ended calculate final score
        if (gm.gameEnd && !gameHasEnded)
        {
            // The gameHasEnded latch makes grading, saving the high score and hiding the panel
            // happen once. Without it, HideTopPanel would be added again every frame after the
            // game ends.
            CalculateEndScore();
            gm.SaveHighScore(PlayerPrefs.GetInt("Selected Level"));
            //At the end
            guiAnimations += HideTopPanel;
            gameHasEnded = true;
        }

        //if delegate for GUI animations is not zero, call it
        if (guiAnimations != null)
        {
            guiAnimations();
        }
    }


    /// <summary>
    /// Linear remap of currentValue from [minValue, maxValue] onto [minFill, maxFill]. For example,
    /// runTime 30 of 120 gives 0.25. When maxValue equals minValue this divides by zero.
    /// </summary>
    private float FillAmount(float currentValue, float maxValue, float minValue, float maxFill, float minFill) {

        //This function will determine what value a bar fill will have based on the current value param
        return ((currentValue - minValue) * (maxFill - minFill) / (maxValue - minValue) + minFill);
    }

    private void UpdateGUI() {
        
        //Score Update
        if (currentScore != gm.totalScore)
        {
            // Eases the shown score toward gm.totalScore over several frames instead of jumping to
            // it.
            UpdateScoreNumbers();
        }
        // Once the track is complete the score display keeps the track's name.
        if (!displayedTrackComplete)
        {
            scoreDisplay.text = currentScore.ToString("0000000000");
        }

        //Combo
        if (gm.combo != 0)
        {
            comboDisplay.text = "x" + gm.combo.ToString("0");
        }
        else
        {
            comboDisplay.text = string.Empty;
        }

        //UI - Run Time Bar
        runTimeBar.value = FillAmount(gm.runTime, gm.totalRunTime, 0f, 1f, 0f);


        beatCoins.text = PlayerPrefs.GetInt("Total Notes").ToString();
    }

    public void GameStart() {

        //Silly function to call while button is disabled
        gm.gameStart = true;
        gm.levelMusic.Play();
    }

    /// <summary>
    /// Grades in order S, A, B, C, D, which are indices 0 to 4 in grades, so that array needs at
    /// least five sprites. With zero notes in total every percentage is NaN, every comparison is
    /// false, and the result is D.
    /// </summary>
    public void CalculateEndScore () {

        //This function grades the performance from the share of notes hit, missed and badly hit
        //This is so someone cannot have 60 perfect, 1 good, and a arrive at end song with a A- grade

        //Total perfect, good and bad hits as maximum hits
        int maxHits = gm.perfectCount + gm.goodCount + gm.badCount;

        //Get total amount of notes
        int totalNotes = maxHits + gm.missCount;

        //Percent conversions
        float hitPercent = (float)maxHits / totalNotes;
        float perfectPercent = (float)gm.perfectCount / totalNotes;
        float goodPercent = (float)gm.goodCount / totalNotes;
        float badPercent = (float)gm.badCount / totalNotes;
        float missPercent = (float)gm.missCount / totalNotes;

        Debug.Log(hitPercent);

        //Determine performance percentage
        if (hitPercent > 0.4f)
        {
            if (hitPercent > 0.8f)
            {
                if (hitPercent >= 0.9f)
                {
                    // S needs no misses, no bad hits and at least half perfect. For example, 60
                    // perfect and 40 good out of 100 passes.
                    if (gm.missCount == 0 && gm.badCount == 0 && perfectPercent >= 0.5f)
                    {
                        //PERFECT PERFORMANCE - S Grade
                        gm.gradeNumber = 0;
                        endScoreComponents.grade.sprite = grades[0];
                    }
                    else if (missPercent <= 0.02f && badPercent < 0.4f)
                    {
                        //Great Performance - A Grade
                        gm.gradeNumber = 1;
                        endScoreComponents.grade.sprite = grades[1];
                    }
                    else
                    {
                        //Good Performance - B Grade
                        gm.gradeNumber = 2;
                        endScoreComponents.grade.sprite = grades[2];
                    }
                }
                else
                {
                    //80%-90% of hits hit - Good Performance - B Grade
                    gm.gradeNumber = 2;
                    endScoreComponents.grade.sprite = grades[2];
                }

            }
            else
            {
                //40%-80% Hit - Average Performance - C Grade
                gm.gradeNumber = 3;
                endScoreComponents.grade.sprite = grades[3];
            }

        }
        else
        {
            //40% or less of hits hit - Bad Performance - D Grade
            gm.gradeNumber = 4;
            endScoreComponents.grade.sprite = grades[4];
        }

        //display stats at end screen
        endScoreComponents.score.text = gm.totalScore.ToString("0000000000");  //Final Score
        endScoreComponents.combo.text = "x" + gm.highestCombo.ToString();             //Highest Combo
        endScoreComponents.perfect.text = gm.perfectCount.ToString();     //Perfect Count
        endScoreComponents.good.text = gm.goodCount.ToString();            //Good Count
        endScoreComponents.bad.text = gm.badCount.ToString();              //Bad Count
        endScoreComponents.miss.text = gm.missCount.ToString();            //Missed Count


    }

    /// <summary>
    /// A new hit first stops any running bounce so it does not fight ComboEffect over the scale.
    /// Then the combo text starts clear and at double size.
    /// </summary>
    public void StartScoreEffects() {

        //Set Pulse inactive and back to zero
        if (pulsing)
        {
            guiAnimations -= ComboBounce;
            pulsing = false;
            pulseOut = false;
        }

        //reset the bounce lerptime
        comboLerpTime.currentLerpTime = 0f;

        //Upon one type of hit
        scoreDisplay.rectTransform.localScale = new Vector3(1f, 1f, 1f);
        // This 5x scale is overwritten by 2x a few lines below before any frame is drawn.
        comboDisplay.rectTransform.localScale = new Vector3(5f, 5f, 5f);

        //Begin 
        pulseOut = true;

        //Change the combo display rotation direction
        rotateLeft = !rotateLeft;

        //Hide text and make small
        comboDisplay.color = Color.clear;
        comboDisplay.rectTransform.localScale = new Vector3(2f, 2f, 2f);
        //Make direction
        comboDisplay.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);

        //Set a left or right rotation
        if (rotateLeft)
        {
            // The int overload of Random.Range excludes the upper bound. So 10 to 15 gives 10 to
            // 14 degrees, and -10 to -15 gives -10 to -14 degrees.
            desiredRotation = UnityEngine.Random.Range(10, 15);
        }
        else
        {
            desiredRotation = UnityEngine.Random.Range(-10, -15);
        }

        //Begin Animations, removing a running ComboEffect first so only one runs
        guiAnimations -= ComboEffect;
        guiAnimations += ComboEffect;
    }

    public void StartPulse() {

        // The guard keeps ComboBounce from being added twice, which would make the bounce run at
        // double speed.
        if (!pulsing)
        {
            //Set Toggles On
            pulsing = true;

            //Reset Lerp Time for good measure
            comboLerpTime.currentLerpTime = 0f;

            //Add Animation
            guiAnimations += ComboBounce;
        }


    }

    public void StartMilestoneEffect(int comboNumber) {

        //Set Text
        if (comboNumber % 50 == 0)
        {
            comboMilestone.text = "Nice!";
        }
        else
        {
            comboMilestone.text = "Yay!";
        }

        //Set Color And Activate
        comboMilestone.color = new Color(0.05f, 1f, 1f, 0.9f);
        comboMilestone.gameObject.SetActive(true);

        // Restarts the fade, but ComboMileStoneEffect is added again even if it is already
        // running.
        milestoneLerpTime.currentLerpTime = 0f;

        //Add Animation
        guiAnimations += ComboMileStoneEffect;
    }

    //Pause Menu Buttons---------------------------------------------------------------
    public void Pause() {

        //Only pause if the game isnt over yet
        if (!gm.gameEnd)
        {
            //Play Button Sound
            buttonSound.PlayOneShot(positiveButtonSound);

            gm.gamePause = true;
            pauseScreenOverlay.gameObject.SetActive(true);

            //Turn on active
            pauseScreenActive = true;

            //Pause Music
            gm.levelMusic.Pause();

            guiAnimations += LerpPauseScreen;
        }
    }

    public void Continue() {

        //Play Button Sound
        buttonSound.PlayOneShot(positiveButtonSound);

        //Un pause Game
        pauseScreenActive = false;

        // The same lerp is reused with pauseScreenActive false, so it collapses the overlay and
        // then starts the countdown. A lerp still running is removed first, so one countdown starts.
        guiAnimations -= LerpPauseScreen;
        guiAnimations += LerpPauseScreen;
    }

    /// <summary>
    /// Time.timeScale is restored before loading because it persists across scene loads.
    /// </summary>
    public void Retry() {

        //Play Button Sound
        buttonSound.PlayOneShot(positiveButtonSound);

        //Reset Timescale
        Time.timeScale = 1f;

        guiAnimations += HideTopPanel;
        LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex), LoadSceneMode.Single);
    }

    public void LoadLevelSelect() {

        //Play Button Sound
        buttonSound.PlayOneShot(positiveButtonSound);

        //reset timescale
        Time.timeScale = 1f;

        guiAnimations += HideTopPanel;
        LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync("Level Select"), LoadSceneMode.Single);
    }

    //Courutines------------------------------------------------------------
    public IEnumerator CountDown() {

        //Disable Pause Button
        pauseButton.interactable = false;

        //countdown
        countDown.gameObject.SetActive(true);

        countDown.text = "3!";
        // These waits use real time so the countdown runs the same whatever Time.timeScale is.
        yield return new WaitForSecondsRealtime(0.5f);
        countDown.text = "2!";
        yield return new WaitForSecondsRealtime(0.5f);
        countDown.text = "1!";
        yield return new WaitForSecondsRealtime(0.5f);
        countDown.text = "GO!";
        yield return new WaitForSecondsRealtime(0.5f);

        countDown.gameObject.SetActive(false);

        //Allow notes to come down again
        gm.gamePause = false;

        //Enable Button
        pauseButton.interactable = true;

        //Un Pause Music
        gm.levelMusic.UnPause();
    }

    private void LerpStartScreen() {

        float textMaskSize;

        //if the loading screen black screen has faded, begin lerp
        if (LoadingScreen.loadingScreen.loadingScreenBg.color.a < 0.03f)
        {
            // The text mask waits for the loading screen's background to become almost
            // transparent. LerpUnclamped toward 1400 is stopped at 1390 because it would only
            // approach 1400 and never reach it. The mask then drops to 1000 so the next step
            // starts shrinking from a smaller width.
            textMaskSize = Mathf.LerpUnclamped(textMask.sizeDelta.x, 1400f, 2.5f * Time.deltaTime);

            //Stop the lerp once it nears 1400
            if (textMaskSize > 1390f)
            {
                //Set lower and end the animations
                textMaskSize = 1000f;
                guiAnimations -= LerpStartScreen;
                guiAnimations += LerpStartScreenTwo;
            }

            //Set text mask size
            textMask.sizeDelta = new Vector2(textMaskSize, textMask.sizeDelta.y);
        }
    }

    private void LerpStartScreenTwo() {
        float textMaskSize = Mathf.LerpUnclamped(textMask.sizeDelta.x, 0f, 5f * Time.deltaTime);

        //Set Black Screen to be clear
        //IN LERP START
        blackScreenOverlay.color = Color.Lerp(blackScreenOverlay.color, Color.clear, 5f * Time.deltaTime);
        
        //Make top panel visible
        if (blackScreenOverlay.color.a < 0.1f)
        {
            // ShowTopPanel is removed before it is added, so one copy runs however many frames
            // alpha stays below 0.1.
            guiAnimations -= ShowTopPanel;
            guiAnimations += ShowTopPanel;
            /*This fixes a bug where score/combo bounce effect doesnt work on the first bounce*/
            gm.allStartUIHidden = true;
        }

        // The start sequence ends only when the mask is nearly closed and the black overlay is
        // almost transparent. Until both are true, this step keeps running.
        if (textMaskSize < 10f)
        {
            //Clear black screen
            //IN LERP START
            if (blackScreenOverlay.color.a < 0.02f)
            {
                //Set lower and end the animations
                textMaskSize = 0f;
                textMask.sizeDelta = new Vector2(textMaskSize, textMask.sizeDelta.y);
                blackScreenOverlay.gameObject.SetActive(false);
                textMask.gameObject.SetActive(false);

                guiAnimations -= LerpStartScreenTwo;
            }
        }

        //Set text mask size
        textMask.sizeDelta = new Vector2(textMaskSize, textMask.sizeDelta.y);
    }

    private void ShowTopPanel() {

        //Bring top panel down into view
        topPanel.anchoredPosition = Vector2.Lerp(topPanel.anchoredPosition, new Vector2(topPanel.anchoredPosition.x, -104.5f), 5f * Time.deltaTime);

        // Snaps to -104.5 once within 1.5 units, because the lerp would otherwise approach that
        // value without ever reaching it.
        if (topPanel.anchoredPosition.y < -103f)
        {
            topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, -104.5f);
            guiAnimations -= ShowTopPanel;
        }
    }

    private void HideTopPanel() {

        //Move top panel up out of view
        topPanel.anchoredPosition = Vector2.Lerp(topPanel.anchoredPosition, new Vector2(topPanel.anchoredPosition.x, 115f), 5f * Time.deltaTime);


        //Determine where we are so far
        if (topPanel.anchoredPosition.y > 112f)
        {
            //we've reached the target location, stop lerping
            topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, 115f);

            //We have reached the end song iteration, begin the full ui fade
            if (gm.gameEnd && !displayedTrackComplete)
            {
                scoreDisplay.text = musicName;
                musicTitleStart.text = "- Track Complete -";
                textMask.gameObject.SetActive(true);
                pauseButton.gameObject.SetActive(false);
                beatCoinDisplay.SetActive(true);

                guiAnimations += DisplayTrackComplete;
                displayedTrackComplete = true;
            }

            guiAnimations -= HideTopPanel;
        }
    }

    private void DisplayTrackComplete() {

        //Zoom Text MAsk To show Track Complete
        float textMaskSize = Mathf.LerpUnclamped(textMask.sizeDelta.x, 1400f, 2.5f * Time.deltaTime);

        //Stop the lerp once it nears 1400
        if (textMaskSize > 1390f)
        {
            //Set lower and end the animations
            textMaskSize = 1000f;
            guiAnimations += HideTrackComplete;
            guiAnimations -= DisplayTrackComplete;
        }

        //Set text mask size
        textMask.sizeDelta = new Vector2(textMaskSize, textMask.sizeDelta.y);
    }

    private void HideTrackComplete() {

        //Shrink Text Mask To hide Track Complete
        float textMaskSize = Mathf.LerpUnclamped(textMask.sizeDelta.x, 0f, 5f * Time.deltaTime);

        //Stop the lerp once it nears 0
        if (textMaskSize < 10f)
        {
            //Set lower and end the animations
            textMaskSize = 0f;
            textMask.sizeDelta = new Vector2(textMaskSize, textMask.sizeDelta.y);
            textMask.gameObject.SetActive(false);
            // The end overlay grows from its current height to 1080 through LerpEndScreen.
            endScreenOverlay.gameObject.SetActive(true); 

            guiAnimations += ShowTopPanel;
            guiAnimations += LerpEndScreen;

            Debug.Log("END SCREEN LERPED!");

            guiAnimations -= HideTrackComplete;
        }

        //Set text mask size
        textMask.sizeDelta = new Vector2(textMaskSize, textMask.sizeDelta.y);
    }

    private void LerpPauseScreen() {

        float pauseScreenSize;

        if (pauseScreenActive)
        {
            pauseScreenSize = Mathf.Lerp(pauseScreenOverlay.sizeDelta.y, 1080f, 10f * Time.deltaTime);

            //Average the lerp to 1080
            if (pauseScreenSize > 1077.5f)
            {
                //Set and end the animations
                pauseScreenSize = 1080f;
                guiAnimations -= LerpPauseScreen;
            }
        }
        else
        {
            pauseScreenSize = Mathf.Lerp(pauseScreenOverlay.sizeDelta.y, 0f, 10f * Time.deltaTime);

            //Average the lerp to 0
            if (pauseScreenSize < 2.5f)
            {
                //Set and end the animations
                pauseScreenSize = 0f;
                pauseScreenOverlay.gameObject.SetActive(false);
                guiAnimations -= LerpPauseScreen;
                //Countdown will be called here
                StartCoroutine(CountDown());
            }
        }

        //Set pause screen ui size
        pauseScreenOverlay.sizeDelta = new Vector2(pauseScreenOverlay.sizeDelta.x, pauseScreenSize);
    }

    private void LerpEndScreen() {

        float endScreenSize = Mathf.Lerp(endScreenOverlay.sizeDelta.y, 1080f, 10f * Time.deltaTime);

        Debug.Log("Overlay Height is " + endScreenSize);
        //Average the lerp to 1080
        if (endScreenSize > 1077.5f)
        {
            //Set and end the animations
            endScreenSize = 1080f;
            guiAnimations -= LerpEndScreen;
        }

        //Set end screen ui size
        endScreenOverlay.sizeDelta = new Vector2(endScreenOverlay.sizeDelta.x, endScreenSize);
    }

    private void ComboEffect() {

        comboLerpTime.totalLerpTime = 1f;
        // The += inside Min already writes currentLerpTime, and Min then caps it at totalLerpTime.
        // With a rate of deltaTime/2 the curve finishes in about 2 seconds.
        comboLerpTime.currentLerpTime = Mathf.Min(comboLerpTime.currentLerpTime += Time.deltaTime / 2f, comboLerpTime.totalLerpTime);
        float lerpValue = MathFunctions.SinerpValue(comboLerpTime.currentLerpTime, comboLerpTime.totalLerpTime);

        comboDisplay.color = Color.Lerp(comboDisplay.color, Color.white, lerpValue);
        comboDisplay.rectTransform.localScale = Vector3.Lerp(comboDisplay.rectTransform.localScale, new Vector3(1, 1, 1), lerpValue);
        comboDisplay.rectTransform.localRotation = Quaternion.Lerp(comboDisplay.rectTransform.localRotation, Quaternion.Euler(0, 0, desiredRotation), lerpValue);

        //Finish lerping
        if (comboDisplay.color.a > 0.95f)
        {
            guiAnimations -= ComboEffect;
            StartPulse();
        }
    }

    private void ComboBounce() {

        comboLerpTime.totalLerpTime = 1f;
        comboLerpTime.currentLerpTime = Mathf.Min(comboLerpTime.currentLerpTime += Time.deltaTime, comboLerpTime.totalLerpTime);
        float lerpValue = MathFunctions.SinerpValue(comboLerpTime.currentLerpTime, comboLerpTime.totalLerpTime);

        if (pulseOut)
        {
            comboDisplay.rectTransform.localScale = Vector3.Lerp(comboDisplay.rectTransform.localScale, new Vector3(1.1f, 1.2f, 1f), lerpValue);

            // The bounce swings between 1 and 1.1/1.2 scale, and ResetLerpTime restarts the curve
            // on each turn.
            if (comboDisplay.rectTransform.localScale.y > 1.19f)
            {

                comboLerpTime.currentLerpTime = MathFunctions.ResetLerpTime(comboLerpTime.currentLerpTime);
                pulseOut = false;
            }
        }
        else
        {
            comboDisplay.rectTransform.localScale = Vector3.Lerp(comboDisplay.rectTransform.localScale, new Vector3(1f, 1f, 1f), lerpValue);

            if (comboDisplay.rectTransform.localScale.y <= 1.01f)
            {
                comboLerpTime.currentLerpTime = MathFunctions.ResetLerpTime(comboLerpTime.currentLerpTime);
                pulseOut = true;

            }
        }
    }

    private void ComboMileStoneEffect() {

        milestoneLerpTime.totalLerpTime = 1f;
        // Dividing by 9 gives a fade of about 9 seconds, though lerping from the current color
        // each frame hides the text sooner.
        milestoneLerpTime.currentLerpTime = Mathf.Min(milestoneLerpTime.currentLerpTime += Time.deltaTime / 9f, milestoneLerpTime.totalLerpTime);
        float lerpValue = MathFunctions.SinerpValue(milestoneLerpTime.currentLerpTime, milestoneLerpTime.totalLerpTime);

        comboMilestone.color = Color.Lerp(comboMilestone.color, new Color(1f, 1f, 1f, 0f), lerpValue);

        if (comboMilestone.color.a < 0.05f)
        {
            comboMilestone.gameObject.SetActive(false);
            guiAnimations -= ComboMileStoneEffect;
        }

    }

    private void UpdateScoreNumbers() {

        scoreLerpTime.totalLerpTime = 1f;
        // The step is 0.25 per second and is never reset in the code here. Once it reaches 1,
        // later changes to the score are shown at once.
        scoreLerpTime.currentLerpTime = Mathf.Min(scoreLerpTime.currentLerpTime + (Time.deltaTime * 0.25f), scoreLerpTime.totalLerpTime);
        float lerpValue = scoreLerpTime.currentLerpTime / scoreLerpTime.totalLerpTime;  //The lerp value will be between 0 and 1

        // The cast to int truncates, so a gap of less than one point would never close. Once
        // lerpValue reaches 1, the score lands exactly on the total.
        currentScore = (int)Mathf.Lerp(currentScore, gm.totalScore, lerpValue);

    }
}
