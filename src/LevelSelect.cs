/*
 * Drives a level select screen: each frame it reads the snapped option from a ScrollSnap, and when
 * that index changes it refreshes the song title, the high-score panel read from PlayerPrefs, the
 * difficulty toggle graphics and the preview music. Animations run through the
 * levelSelectAnimations multicast delegate, which Update invokes each frame; each animation method
 * subscribes when started and removes itself once its value is close enough to the target,
 * snapping it there. The music fade runs on its own audioLerp delegate. Button handlers store
 * choices in PlayerPrefs and pass scene loads to the LoadingScreen singleton, using the built
 * level name as both scene name and score key prefix.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour
{
    public delegate void LevelSelectDelegates();

    [SerializeField] private bool playScreenActive;
    [SerializeField] private RectTransform playScreenOverlay;
    [SerializeField] private bool settingsScreenActive;
    [SerializeField] private RectTransform settingsScreenOverlay;
    [SerializeField] private RectTransform topPanel;
    [SerializeField] private RectTransform playButtonRect;

    [SerializeField] private ScrollSnap theScrollRect;

    [SerializeField] private Button nextButton;
    [SerializeField] private Button previousButton;

    [SerializeField] private AudioSource levelMusic;
    [SerializeField] private AudioClip[] levelMusicClips;
    [SerializeField] private SmoothLerpVars musicLerpTime;
    [SerializeField] private float musicDelayTime;

    [SerializeField] private AudioSource buttonSound;
    [SerializeField] private AudioClip positiveButtonSound;

    [SerializeField] private RectTransform[] musicTracks;

    [SerializeField] private Text[] musicInfo;

    [SerializeField] private float chorusTime;
    /// <summary>
    /// Index into the scroll options, levelMusicClips and the title switch; previousSelectedLevel
    /// holds the index last shown, so LevelSelection can spot a change.
    /// </summary>
    [SerializeField] private int whichLevel;
    [SerializeField] private int previousSelectedLevel;
    
    [SerializeField] private string musicTitle;
    [SerializeField] private string levelName;

    [SerializeField] private bool hardSelected;
    [SerializeField] private Toggle difficulty;
    [SerializeField] private Image[] toggleGraphics;

    [SerializeField] private bool alphaOn;
    [SerializeField] private Toggle alphaZero;

    [SerializeField] private bool hasHighscore;
    [SerializeField] private ScoreComponents highScore;
    /// <summary>
    /// Indexed by the stored Grade value in UpdateHighScores, so a saved grade must be 0 to 4.
    /// </summary>
    [SerializeField] private Sprite[] grades = new Sprite[5];
    [SerializeField] private Image[] scoreTypeImgs = new Image[4];

    [SerializeField] private Button playButton;
    [SerializeField] private Text playButtonText;

    /// <summary>
    /// Multicast delegate run once per frame by Update; animation methods add themselves to start
    /// and remove themselves on finishing.
    /// </summary>
    private LevelSelectDelegates levelSelectAnimations;
    private LevelSelectDelegates audioLerp;

    // Start is called before the first frame update
    private void Start()
    {
        theScrollRect = FindObjectOfType<ScrollSnap>();
        levelMusic = GetComponent<AudioSource>();
        musicTracks = theScrollRect.options;
        whichLevel = 0;
        previousSelectedLevel = whichLevel;
        
        // The first clip starts at full volume with no fade; later changes go through ChangeMusic
        // instead.
        levelMusic.clip = levelMusicClips[whichLevel];
        levelMusic.Play();

        // With whichLevel 0 the level name carries no difficulty suffix, so reading the difficulty
        // below does not change it; UpdateMusicName must still run before UpdateHighScores, which
        // reads levelName.
        UpdateMusicName();
        UpdateHighScores();
        // Passing false leaves the title texts as they are and clears only the score panel, which
        // LerpMusicInfoColour then fades in.
        ClearMusicInfo(false);
        ClearToggleImage();
        levelSelectAnimations += LerpMusicInfoColour; //This is the transition from black to a clear background

        #region Difficulty Setting Up
        //Read to find out what the difficulty that the user last set
        if (PlayerPrefs.GetInt("Difficulty") == 1)
        {
            difficulty.isOn = true;
            hardSelected = true;
        }
        else
        {
            difficulty.isOn = false;
            hardSelected = false;
        }

        //Set Difficulty for following scenes
        if (hardSelected)
        {
            // Writing the value back stores 0 when the key was missing, since GetInt returns 0 for
            // an absent key.
            PlayerPrefs.SetInt("Difficulty", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Difficulty", 0);
        }
        #endregion

        #region Alpha Zero Setting Up
        // Same read-and-store pattern as the difficulty, for the Alpha Zero flag.
        if(PlayerPrefs.GetInt("Alpha Zero") == 1)
        {
            alphaZero.isOn = true;
            alphaOn = true;
        }
        else
        {
            alphaZero.isOn = false;
            alphaOn = false;
        }

        if (alphaOn)
        {
            PlayerPrefs.SetInt("Alpha Zero", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Alpha Zero", 0);
        }
        #endregion

        //Getting the Top Panel and the Play Button to Rise to the Top
        topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, 115);
        // Both elements start at the positions HideTopPanelAndButton ends on (top panel at y 115,
        // button at y -100), and ShowTopPanelAndButton then slides them in.
        playButtonRect.anchoredPosition = new Vector2(playButtonRect.anchoredPosition.x, -100);
        levelSelectAnimations += ShowTopPanelAndButton;
    }

    // Update is called once per frame
    void Update()
    {
        // LevelSelection runs first, so the interactable states and animations this frame use the
        // newly chosen index.
        LevelSelection();
        DisableButtonsAndToggles();

        // Invoking a delegate with no subscribers would throw, so each chain is checked before it
        // runs.
        if (levelSelectAnimations != null)
        {
            levelSelectAnimations();
        }

        if(audioLerp != null)
        {
            audioLerp();
        }
    }

    #region Music Population
    private void LevelSelection()
    {
        // While the content is still scrolling, the index keeps its last value, so the selection
        // only changes once the scroll settles.
        if (!theScrollRect.scrolling)
        {
            whichLevel = theScrollRect.closestOpt;
        }

        if (whichLevel != previousSelectedLevel)
        {
            // Order matters: UpdateMusicName builds the levelName that UpdateHighScores reads, and
            // ClearToggleImage compares against previousSelectedLevel, which must hold the old
            // index until the end of this block.
            UpdateMusicName();
            UpdateHighScores();
            ClearMusicInfo();
            ClearToggleImage();

            levelSelectAnimations += LerpMusicInfoColour;
            ChangeMusic();

            previousSelectedLevel = whichLevel;
        }
    }

    private void UpdateMusicName()
    {
        // Sets the display title, the credit line and chorusTime, the point in seconds where
        // ChangeMusic starts the clip. For an index outside 0 to 4 only the title changes, and the
        // credit line and chorusTime keep their previous values.
        switch (whichLevel)
        {
            case 0:
                musicTitle = "Tutorial";
                musicInfo[1].text = "Music - Rowan Hale";
                chorusTime = 0;
                break;

            case 1:
                musicTitle = "Summer House";
                musicInfo[1].text = "Music - Ellis Marsh";
                chorusTime = 74;
                break;

            case 2:
                musicTitle = "Soda Wave";
                musicInfo[1].text = "Music - Ellis Marsh";
                chorusTime = 74;
                break;

            case 3:
                musicTitle = "Rave City";
                musicInfo[1].text = "Music - Jordan Vale";
                chorusTime = 43.7f;
                break;

            case 4:
                musicTitle = "City Of Gold";
                musicInfo[1].text = "Music - Ellis Marsh";
                chorusTime = 48f;
                break;

            //Just in case someone fucks up
            default:
                musicTitle = "Retro Soda Pop";
                break;
        }

        musicInfo[0].text = musicTitle;

        //Setting the level name that the user is selecting. 
        if(whichLevel != 0)
        {
            if (hardSelected)
            {
                levelName = musicTitle + " - Hard";
            }
            else
            {
                levelName = musicTitle + " - Easy";
            }
        }
        else
        {
            levelName = musicTitle;
        }

        Debug.Log("The Song is " + musicTitle + " and the Level is " + levelName);
    }

    private void UpdateHighScores()
    {
        // Every key is levelName plus a suffix, so each difficulty keeps its own record; the
        // Highscore key alone decides whether the rest are read, and any missing one reads as 0.
        if(PlayerPrefs.HasKey(levelName + " Highscore"))
        {
            hasHighscore = true;
            // The format pads to ten digits, so 1234 shows as 0000001234.
            highScore.score.text = PlayerPrefs.GetInt(levelName + " Highscore").ToString("0000000000");
            highScore.combo.text = ("x" + PlayerPrefs.GetInt(levelName + " Combo").ToString());
            highScore.grade.sprite = grades[PlayerPrefs.GetInt(levelName + " Grade")];

            highScore.perfect.text = PlayerPrefs.GetInt(levelName + " Perf Count").ToString();
            highScore.good.text = PlayerPrefs.GetInt(levelName + " Good Count").ToString();
            highScore.bad.text = PlayerPrefs.GetInt(levelName + " Bad Count").ToString();
            highScore.miss.text = PlayerPrefs.GetInt(levelName + " Miss Count").ToString();
        }
        else
        {
            // The grade sprite is left unchanged; because hasHighscore is false,
            // LerpMusicInfoColour does not fade it back in, so it stays clear.
            hasHighscore = false;
            highScore.score.text = "No Highscore";
            highScore.combo.text = string.Empty;
            highScore.perfect.text = string.Empty;
            highScore.good.text = string.Empty;
            highScore.bad.text = string.Empty;
            highScore.miss.text = string.Empty;
        }
    }

    private void ClearMusicInfo(bool clearSongTitle = true)
    {
        if (clearSongTitle)
        {
            foreach (Text songInfoText in musicInfo)
            {
                songInfoText.color = Color.clear;
            }
        }

        highScore.score.color = Color.clear;

        highScore.combo.color = Color.clear;
        highScore.grade.color = Color.clear;
        highScore.perfect.color = Color.clear;
        highScore.good.color = Color.clear;
        highScore.bad.color = Color.clear;
        highScore.miss.color = Color.clear;
        // With a score, the type images keep their current colour and LerpMusicInfoColour fades
        // them to white; without one they are cleared here and not faded in.
        if(!hasHighscore)
        {
            foreach (Image img in scoreTypeImgs)
            {
                img.color = Color.clear;
            }
        }
    }

    private void ChangeMusic()
    {
        // Stopping first lets the new clip and start time take effect. The clip starts silent at
        // chorusTime after a 0.5 s delay, which LerpMusicAudio waits out through musicDelayTime
        // before raising the volume.
        levelMusic.Stop();

        levelMusic.clip = levelMusicClips[whichLevel];
        levelMusic.time = chorusTime;
        levelMusic.volume = 0f;
        
        musicDelayTime = 0f;
        levelMusic.PlayDelayed(0.5f);

        musicLerpTime.currentLerpTime = 0;
        // Removed first, so a change made while the last fade runs leaves one fade running.
        audioLerp -= LerpMusicAudio;
        audioLerp += LerpMusicAudio;
    }

    private void ClearToggleImage()
    {
        // Only a move onto or off index 0 swaps graphics: index 0 shows graphic 2 alone, and any
        // other index shows graphics 0 and 1. A move between two non-zero indexes leaves the
        // toggle untouched.
        if(whichLevel == 0 || previousSelectedLevel == 0)
        {
            foreach (Image img in toggleGraphics)
            {
                img.color = Color.clear;
            }

            if (whichLevel == 0)
            {
                toggleGraphics[2].gameObject.SetActive(true);
                toggleGraphics[0].gameObject.SetActive(false);
                toggleGraphics[1].gameObject.SetActive(false);
            }
            else
            {
                toggleGraphics[0].gameObject.SetActive(true);
                toggleGraphics[1].gameObject.SetActive(true);
                toggleGraphics[2].gameObject.SetActive(false);
            }

            levelSelectAnimations += LerpToggleColour;
        }
    }

    private void DisableButtonsAndToggles()
    {
        // Runs each frame. With five tracks lastIndex is 4, so Next is off on index 4 and Previous
        // on index 0. The difficulty toggle is off on index 0, whose level name has no difficulty,
        // and Play is off while settings are open.
        int lastIndex = (musicTracks.Length - 1);
        previousButton.interactable = whichLevel == 0 ? false : true;
        nextButton.interactable = whichLevel == lastIndex ? false : true;

        difficulty.interactable = whichLevel == 0 ? false : true;

        playButton.interactable = settingsScreenActive ? false : true;
    }
    #endregion
    
    #region Buttons
    //Here's the fun part. Buttons. Lets try and make this look good.
    public void ShowPlay()
    {
        // Two presses are needed. The first opens the play overlay and relabels the button; the
        // second, with the overlay open, saves the index and loads the scene named by levelName.
        if (playScreenActive)
        {
            levelSelectAnimations += HideTopPanelAndButton;
            //Set the Playerprefs to where we are in the dang level list
            PlayerPrefs.SetInt("Selected Level", whichLevel);
            
            Debug.Log(levelName);
            // LoadSceneAsync starts the load at once; LoadingScreen holds activation until its
            // minimum time has passed.
            LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync(levelName));
            buttonSound.PlayOneShot(positiveButtonSound);
        }
        else
        {
            playScreenActive = true;
            playScreenOverlay.gameObject.SetActive(true);
            playButtonText.color = Color.clear;
            playButtonText.text = "LET'S ROCK!";
            levelSelectAnimations += LerpPlayScreenOverlay;
            buttonSound.PlayOneShot(positiveButtonSound);
        }
    }

    public void ClosePlay()
    {
        // LerpPlayScreenOverlay reads playScreenActive each frame, so clearing it here makes the
        // overlay shrink and then deactivate.
        playScreenActive = false;
        playButtonText.color = Color.clear;
        playButtonText.text = "PLAY!";
        levelSelectAnimations += LerpPlayScreenOverlay;
        buttonSound.PlayOneShot(positiveButtonSound);
    }

    #region Toggle Functions
    public void SetDifficulty()
    {
        // Flips the stored state rather than reading the toggle, so it depends on one call per
        // change. The level name, and with it the high-score keys, depends on the difficulty, so
        // both are rebuilt and the panel fades in again.
        hardSelected = !hardSelected;
        if (hardSelected)
        {
            PlayerPrefs.SetInt("Difficulty", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Difficulty", 0);
        }

        UpdateMusicName();
        UpdateHighScores();
        ClearMusicInfo(false);
        levelSelectAnimations += LerpMusicInfoColour;

        buttonSound.PlayOneShot(positiveButtonSound);
    }

    public void SetAlphaZero()
    {
        // Only the flag and its PlayerPrefs value change here; nothing else in this class reads
        // alphaOn.
        alphaOn = !alphaOn;
        if (alphaOn)
        {
            PlayerPrefs.SetInt("Alpha Zero", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Alpha Zero", 0);
        }

        buttonSound.PlayOneShot(positiveButtonSound);
    }
    #endregion

    #region Settings Button
    public void LoadShop()
    {
        levelSelectAnimations += HideTopPanelAndButton;
        LoadingScreen.loadingScreen.StartLoading(SceneManager.LoadSceneAsync("Shop"));
        buttonSound.PlayOneShot(positiveButtonSound);
    }

    public void ShowSettings()
    {
        // While settingsScreenActive is set, DisableButtonsAndToggles keeps the Play button off.
        settingsScreenActive = true;
        settingsScreenOverlay.gameObject.SetActive(true);
        levelSelectAnimations += LerpSettingsScreenOverlay;
        buttonSound.PlayOneShot(positiveButtonSound);
    }

    public void CloseSettings()
    {
        // The overlay stays active until LerpSettingsScreenOverlay has shrunk it below 2.5 and
        // switches it off.
        settingsScreenActive = false;
        levelSelectAnimations += LerpSettingsScreenOverlay;
        buttonSound.PlayOneShot(positiveButtonSound);
    }
    #endregion

    public void Next()
    {
        // MoveTowards caps the step at 1000, so in this call the content moves 1000 of the 1920
        // units toward the target. Clearing scrolling lets LevelSelection read closestOpt on the
        // next frame.
        Vector2 nextTarget = new Vector2(theScrollRect.scrollContent.anchoredPosition.x - 1920f, theScrollRect.scrollContent.anchoredPosition.y);
        theScrollRect.scrollContent.anchoredPosition = Vector2.MoveTowards(theScrollRect.scrollContent.anchoredPosition, nextTarget, 1000f);
        theScrollRect.scrolling = false;
        buttonSound.PlayOneShot(positiveButtonSound);
    }

    public void Previous()
    {
        // Mirror of Next, shifting toward +1920 instead.
        Vector2 previousTarget = new Vector2(theScrollRect.scrollContent.anchoredPosition.x + 1920f, theScrollRect.scrollContent.anchoredPosition.y);
        theScrollRect.scrollContent.anchoredPosition = Vector2.MoveTowards(theScrollRect.scrollContent.anchoredPosition, previousTarget, 1000f);
        theScrollRect.scrolling = false;
        buttonSound.PlayOneShot(positiveButtonSound);
    }
    #endregion

    #region Visibility Loops
    //Show Top Panel and Play Button in Animation
    private void ShowTopPanelAndButton()
    {
        // Lerp with 5 * deltaTime closes a fixed share of the gap each frame, about 8% at 60 fps.
        // The loop snaps both elements to their targets and stops once the top panel is within 1.5
        // of -104.5 and the button within 3 of 81.
        topPanel.anchoredPosition = Vector2.Lerp(topPanel.anchoredPosition, new Vector2(topPanel.anchoredPosition.x, -104.5f), 5 * Time.deltaTime);
        playButtonRect.anchoredPosition = Vector2.Lerp(playButtonRect.anchoredPosition, new Vector2(playButtonRect.anchoredPosition.x, 81), 5 * Time.deltaTime);
        if (topPanel.anchoredPosition.y < -103)
        {
            if (playButtonRect.anchoredPosition.y > 78)
            {
                topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, -104.5f);
                playButtonRect.anchoredPosition = new Vector2(playButtonRect.anchoredPosition.x, 81);
                levelSelectAnimations -= ShowTopPanelAndButton;
            }
        }
    }

    private void HideTopPanelAndButton()
    {
        topPanel.anchoredPosition = Vector2.Lerp(topPanel.anchoredPosition, new Vector2(topPanel.anchoredPosition.x, 115), 5 * Time.deltaTime);
        playButtonRect.anchoredPosition = Vector2.Lerp(playButtonRect.anchoredPosition, new Vector2(playButtonRect.anchoredPosition.x, -100), 5 * Time.deltaTime);
        // The top panel starts from -104.5, already above -112, so in practice the button passing
        // below -95 ends the loop.
        if (topPanel.anchoredPosition.y > -112)
        {
            if (playButtonRect.anchoredPosition.y < -95)
            {
                topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, 115);
                playButtonRect.anchoredPosition = new Vector2(playButtonRect.anchoredPosition.x, -100);
                levelSelectAnimations -= HideTopPanelAndButton;
            }
        }
    }

    //Showing the Highscores and Music Names
    private void LerpMusicInfoColour()
    {
        // At 60 fps each frame closes about 8% of the gap, so alpha goes from 0 past 0.98 in about
        // 45 frames, roughly 0.75 s. Only the score text's alpha ends the loop, and without a high
        // score the other score fields stay clear.
        foreach (Text songInfoText in musicInfo)
        {
            songInfoText.color = Color.Lerp(songInfoText.color, Color.white, 5 * Time.deltaTime);
        }
        highScore.score.color = Color.Lerp(highScore.score.color, Color.white, 5 * Time.deltaTime);
        if (hasHighscore)
        {
            highScore.combo.color = Color.Lerp(highScore.combo.color, Color.white, 5 * Time.deltaTime);
            highScore.grade.color = Color.Lerp(highScore.grade.color, Color.white, 5 * Time.deltaTime);
            highScore.perfect.color = Color.Lerp(highScore.perfect.color, Color.white, 5 * Time.deltaTime);
            highScore.good.color = Color.Lerp(highScore.good.color, Color.white, 5 * Time.deltaTime);
            highScore.bad.color = Color.Lerp(highScore.bad.color, Color.white, 5 * Time.deltaTime);
            highScore.miss.color = Color.Lerp(highScore.miss.color, Color.white, 5 * Time.deltaTime);

            foreach (Image img in scoreTypeImgs)
            {
                img.color = Color.Lerp(img.color, Color.white, 5 * Time.deltaTime);
            }
        }

        if (highScore.score.color.a > 0.98f)
        {
            levelSelectAnimations -= LerpMusicInfoColour;
        }
    }

    //Showing the Difficulty Toggle also in an animation
    private void LerpToggleColour()
    {
        // Index 0 fades graphic 2 alone; any other index fades graphics 0 and 1 together and
        // finishes on graphic 0's alpha.
        if(whichLevel == 0)
        {
            toggleGraphics[2].color = Color.Lerp(toggleGraphics[2].color, Color.white, 5 * Time.deltaTime);
            if(toggleGraphics[2].color.a > 0.98f)
            {
                levelSelectAnimations -= LerpToggleColour;
            }
        }
        else
        {
            toggleGraphics[0].color = Color.Lerp(toggleGraphics[0].color, Color.white, 5 * Time.deltaTime);
            toggleGraphics[1].color = Color.Lerp(toggleGraphics[1].color, Color.white, 5 * Time.deltaTime);
            if (toggleGraphics[0].color.a > 0.98f)
            {
                levelSelectAnimations -= LerpToggleColour;
            }
        }
    }

    private void LerpPlayScreenOverlay()
    {
        float yValue;
        // The same method opens and closes the overlay, choosing its target from playScreenActive
        // each frame, so a close started mid-open reverses from the current height. At 60 fps t is
        // about 0.167, and from 0 the height passes 1077.5 in about 33 frames before it is snapped
        // to 1080.
        if(playScreenActive)
        {
            yValue = Mathf.LerpUnclamped(playScreenOverlay.sizeDelta.y, 1080, 10 * Time.deltaTime);
            if (yValue > 1077.5f)
            {
                yValue = 1080;
                levelSelectAnimations -= LerpPlayScreenOverlay;
            }
        }
        else
        {
            yValue = Mathf.LerpUnclamped(playScreenOverlay.sizeDelta.y, 0, 10 * Time.deltaTime);
            if(yValue < 2.5f)
            {
                //Change Play screen back and set the active state to false as well as set the dang altitude back to 0
                yValue = 0;
                playScreenOverlay.gameObject.SetActive(false);
                levelSelectAnimations -= LerpPlayScreenOverlay;
            }
        }

        // The button label, set clear by ShowPlay or ClosePlay, fades to white while the overlay
        // moves.
        playButtonText.color = Color.Lerp(playButtonText.color, Color.white, 5 * Time.deltaTime);
        playScreenOverlay.sizeDelta = new Vector2(playScreenOverlay.sizeDelta.x, yValue);
    }

    //Showing the Settings Screen
    private void LerpSettingsScreenOverlay()
    {
        float yValue;
        // Same open-and-close scheme as LerpPlayScreenOverlay, driven by settingsScreenActive.
        if (settingsScreenActive)
        {
            yValue = Mathf.LerpUnclamped(settingsScreenOverlay.sizeDelta.y, 1080, 10 * Time.deltaTime);
            if (yValue > 1077.5f)
            {
                yValue = 1080;
                levelSelectAnimations -= LerpSettingsScreenOverlay;
            }
        }
        else
        {
            yValue = Mathf.LerpUnclamped(settingsScreenOverlay.sizeDelta.y, 0, 10 * Time.deltaTime);
            if (yValue < 2.5f)
            {
                //Change Settings screen back and set the active state to false as well as set the dang altitude back to 0
                yValue = 0;
                settingsScreenOverlay.gameObject.SetActive(false);
                levelSelectAnimations -= LerpSettingsScreenOverlay;
            }
        }

        settingsScreenOverlay.sizeDelta = new Vector2(settingsScreenOverlay.sizeDelta.x, yValue);
    }
    #endregion

    #region Audio Stuff
    private void LerpMusicAudio()
    {
        // musicDelayTime is capped at 0.5 to match the PlayDelayed delay in ChangeMusic, so the
        // volume stays 0 until playback has begun.
        musicDelayTime += Time.deltaTime;
        musicDelayTime = Mathf.Min(musicDelayTime, 0.5f);

        if(musicDelayTime > 0.49f)
        {
            musicLerpTime.totalLerpTime = 1f;
            // The assignment inside Min adds deltaTime / 30 before clamping, so currentLerpTime
            // takes about 30 s to reach totalLerpTime of 1. The SinerpValue result is the Lerp
            // factor, and the loop snaps the volume to 1 and stops once it passes 0.98.
            musicLerpTime.currentLerpTime = Mathf.Min(musicLerpTime.currentLerpTime += Time.deltaTime / 30, musicLerpTime.totalLerpTime);
            float sinerp = MathFunctions.SinerpValue(musicLerpTime.currentLerpTime, musicLerpTime.totalLerpTime);
            levelMusic.volume = Mathf.Lerp(levelMusic.volume, 1f, sinerp);

            if(levelMusic.volume > 0.98f)
            {
                levelMusic.volume = 1f;
                audioLerp -= LerpMusicAudio;
            }
        }
    }
    #endregion
}
