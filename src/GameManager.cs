using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one level run: picks the track and run length from the scene name, applies the saved skin
/// and bonus, scores notes, and saves results to PlayerPrefs.
/// </summary>
public class GameManager : MonoBehaviour
{
    #region STRUCTS
    /// <summary>
    /// Holds one clip per level. Start picks a clip by matching the scene name, so a new level
    /// needs both a field here and a branch there.
    /// </summary>
    [System.Serializable]
    public struct MusicTracks
    {
        public AudioClip tutorial;
        public AudioClip summerHouse;
        public AudioClip sodaWave;
        public AudioClip raveCity;
        public AudioClip cityOfGold;
    }

    #endregion

    /// <summary>
    /// Indexed by the "Current Skin" preference, so this array and animatorControllers must both
    /// have an entry for every skin index.
    /// </summary>
    public Sprite[] playerSprites;
    public RuntimeAnimatorController[] animatorControllers;
    public PlayerController thePlayer; //Reference to PlayerController
    public GaugeController theGauge; //Reference to GaugeController
    public GameUserInterface theGUI; //Reference GameUserInterface

    //Scene Menus
    [SerializeField]
    private Scene currentLevel; //Level/ScreenName this scene is
    //End Scene Menus

    public bool allStartUIHidden; //Holds TRUE when all countdown UI Elements have been hidden
    public bool gameStart; //Holds TRUE whether game has started
    public bool gamePause; //Holds TRUE whether game is paused
    public bool gameEnd; //Holds TRUE when game ended
    public bool tutorialGuide; //Holds TRUE When Guide Instructions are displayed

    public AudioSource levelMusic; //Reference for Level's music

    [SerializeField]
    MusicTracks musicTracks;

    public float totalRunTime; //Total runtime for Music
    public float runTime; //Current runtime for Music

    public ScoreType whichScore; //Type of score that was last achieved
    public int totalScore; //Total of points for this run
    public float pointsGained; //Amount of points created from note type
    public int highestCombo; //Highest combo achieved for this run
    public int combo; //current combo for this run
    public int gradeNumber; //Number representing the grade achieved for this run
    public int perfectCount; //Number of Perfect notes hit for this run
    public int goodCount; //Number of Good notes hit for this run
    public int badCount; //Number of Bad notes hit for this run
    public int missCount; //Number of Miss notes hit for this run
    private Coroutine displayScoreType; //Reference to coroutine

    public int noteCount; //Check for total notes collected by player

    [SerializeField]
    private bool addedNotes; //Holds True when notes have been added to the total notes count
    public float scoreMultiplier; //Multiplier for scoring
    public bool alphaZero; //Holds True is alpha zero upgrade is on;


    #region UNITY_METHODS
    /******************************************************************************/
    /* Awake is called when the script instance is being loaded                   */
    /* Used for setting values and initializing variables                         */
    /******************************************************************************/
    private void Awake()
    {
        // This must run before SettingSkin, which reads the player's SpriteRenderer and Animator
        // through this reference.
        thePlayer = FindObjectOfType<PlayerController>();
        theGauge = FindObjectOfType<GaugeController>();

        //Setting String for sprites
        SettingSkin();
        // Reset to 1 here, before the bonus, so the multiplier is either 1 or 1.75. For example, a
        // Perfect worth 200 becomes 350 with Alpha Zero on.
        scoreMultiplier = 1;
        //Checking if Alpha Zero is on
        if(PlayerPrefs.GetInt("Alpha Zero") == 1)
        {
            alphaZero = true;
            scoreMultiplier += .75f;
        }
        else
        {
            alphaZero = false;
            scoreMultiplier = scoreMultiplier;
        }
    }

    /******************************************************************************/
    /* Start is called before the first frame update                              */
    /* Used for setting values and initializing variables                         */
    /******************************************************************************/
    void Start()
    {
        //Getting references
        thePlayer = FindObjectOfType<PlayerController>();
        levelMusic = GetComponent<AudioSource>();
        theGUI = FindObjectOfType<GameUserInterface>();

        //Assigning variables
        currentLevel = SceneManager.GetActiveScene();
        gameStart = false;
        gamePause = false;
        gameEnd = false;

        //Score Variables
        totalScore = 0;
        pointsGained = 0;
        highestCombo = 0;
        combo = 0;
        gradeNumber = -1; //meaning None
        perfectCount = 0;
        goodCount = 0;
        badCount = 0;
        missCount = 0;

        //Assign Music Tracks
        if(SceneManager.GetActiveScene().name.Contains("Tutorial"))
        {
            levelMusic.clip = musicTracks.tutorial;
            // Run lengths are in seconds and are compared against runTime, which advances by
            // Time.deltaTime.
            totalRunTime = 32; //Runtime for Tutorial
        }

        else if(SceneManager.GetActiveScene().name.Contains("Summer House"))
        {
            levelMusic.clip = musicTracks.summerHouse;
            totalRunTime = 135f;
        }

        else if(SceneManager.GetActiveScene().name.Contains("Soda Wave"))
        {
            levelMusic.clip = musicTracks.sodaWave;
            totalRunTime = 165f;
        }

        else if (SceneManager.GetActiveScene().name.Contains("Rave City"))
        {
            levelMusic.clip = musicTracks.raveCity;
            totalRunTime = 165f;
        }

        else if (SceneManager.GetActiveScene().name.Contains("City Of Gold"))
        {
            levelMusic.clip = musicTracks.cityOfGold;
            totalRunTime = 177f;
        }

    }

    /******************************************************************************/
    /* Update is called once per frame                                            */
    /* Used for checking var logic and make updates                               */
    /******************************************************************************/
    private void Update()
    {
        // Runtime advances before the combo check, so it reflects time up to this frame.
        UpdateRunTime();

        //If current combo is greater than highestCombo...
        if(combo > highestCombo)
        {
            highestCombo = combo; //...set highest combo to current combo
        }

        // Called every frame; the addedNotes flag makes the reward apply once per run.
        AddNotesEndGame();
    }
    #endregion


    //Adding notes collected during gameplay to notes total
    private void AddNotesEndGame()
    {
        //If game ended and we have not added notes yet...
        if(gameEnd && !addedNotes)
        {
            //Get Notes from Player Pref
            int totalNotes = PlayerPrefs.GetInt("Total Notes");

            //Add Notes based on Difficulty
            if(PlayerPrefs.GetInt("Difficulty") == 1)
            {
                //Hard gives 10 notes
                totalNotes += 10;
            }

            else
            {
                //Easy give 5 notes
                totalNotes += 5;
            }

            //Set notes in Player Pref
            PlayerPrefs.SetInt("Total Notes", totalNotes);

            // Without this flag the end-of-run reward would be added on every frame after gameEnd
            // turns true.
            addedNotes = true;
        }


    }

    /******************************************************************************/
    /* Calculate score based on notes created in relation to player and cursor    */
    /******************************************************************************/
    #region SCORING
    private void UpdateRunTime()
    {
        // if music track is playing and game isn't over, increment runtime by real time second
        if(levelMusic.isPlaying && !gameEnd && !tutorialGuide)
        {
            // Caps runTime at one second past totalRunTime, so it stops growing if the clip plays
            // past the expected length. It also pauses while the guide is shown or the game has
            // ended.
            runTime = Mathf.Min(totalRunTime + 1, runTime += Time.deltaTime);

            // The run ends once the track's run time is reached.
            gameEnd = runTime >= totalRunTime;

        }
    }
    /******************************************************************************/
    /* Score points for newly created notes                                       */
    /******************************************************************************/
    public int ScoreForShortBeats(BoxCollider2D beatHitBox, float scorePosition)
    {
        // The scoring windows are centred on the hit box's world x position.
        float hitBoxX = beatHitBox.gameObject.transform.position.x; //Getting hitBox x transform position
        // One eighth of the box width is the unit for every window. For example, a width of 8
        // gives a unit of 1, so Perfect is within ±1.5, Good ±2.5, Bad ±3.5 and Miss ±4 of the
        // centre.
        float hitBoxXSize = beatHitBox.size.x / 8f; //Getting hitBox x Size and dividing by 8 to Scale to best scoring window
        
        //Initializing perfect limits
        //Complex equation: finalPixelPosition = hitBoxX +/- XSize * numOfMultiples
        float perfectLeftLimit = (hitBoxX) + (1.5f * hitBoxXSize);
        // "Left" limits are the larger x values and "Right" limits are the smaller ones. Each band
        // below excludes the band inside it with strict comparisons, so a boundary value belongs
        // to the better score.
        float perfectRightLimit = (hitBoxX) - (1.5f * hitBoxXSize);

        //Initializing Good Limits
        float goodLeftLimit = (hitBoxX) + (2.5f * hitBoxXSize);
        float goodRightLimit = (hitBoxX) - (2.5f * hitBoxXSize);

        //Initializing Bad Limits
        float badLeftLimit = (hitBoxX) + (3.5f * hitBoxXSize);
        float badRightLimit = (hitBoxX) - (3.5f * hitBoxXSize);

        //Initializing Miss Limits
        float missLeftLimit = (hitBoxX) + (4f * hitBoxXSize);
        float missRightLimit = (hitBoxX) - (4f * hitBoxXSize);

        //If within perfect score threshold...
        if(scorePosition >= perfectRightLimit && scorePosition <= perfectLeftLimit)
        {
            //store score type
            whichScore = ScoreType.Perfect;

            //Points for Perfect Notes (200 points)
            pointsGained = 200f;

            //Add Perfect Count
            perfectCount++;

            //Add Combo
            combo++;
        }

        //If within Good score threshold...
        else if ((scorePosition >= goodRightLimit && scorePosition < perfectRightLimit) ||
                (scorePosition > perfectLeftLimit && scorePosition <= goodLeftLimit))
        {
            //store score type
            whichScore = ScoreType.Good;

            //Points for Good Notes (100 points)
            pointsGained = 100f;

            //Add Good Count
            goodCount++;

            //Add Combo
            combo++;

        }

        //If within Bad score threshold...
        else if ((scorePosition >= badRightLimit && scorePosition < goodRightLimit) ||
                (scorePosition > goodLeftLimit && scorePosition <= badLeftLimit))
        {
            //store score type
            whichScore = ScoreType.Bad;

            //Points for Bad Notes (50 points)
            pointsGained = 50f;

            //Add Bad Count
            badCount++;

            //Add Combo
            combo++;
        }

        //If within Miss score threshold...
        else if ((scorePosition >= missRightLimit && scorePosition < badRightLimit) ||
                (scorePosition > badLeftLimit && scorePosition <= missLeftLimit))
        {
            //store score type
            whichScore = ScoreType.Miss;

            //Points for Miss Notes (0 points)
            pointsGained = 0;

            //Add Miss Count
            missCount++;

            //Reset combo
            combo = 0;
        }

        //Otherwise...
        else
        {
            // Positions farther out than the Miss window score nothing and count as no hit: no
            // points, and Miss so the beat is not hidden. No counter or combo is changed.
            whichScore = ScoreType.Miss;
            pointsGained = 0;
            Debug.Log("Weird Score @" + scorePosition);
        }
        // The multiplier is applied before the combo, so the total gain is base × multiplier ×
        // combo. For example, a Perfect at combo 4 with Alpha Zero gives 200 × 1.75 × 4 = 1400.
        pointsGained *= scoreMultiplier;
        //If combo multiplier is greater than 0...
        if (combo > 0)
        {
            //Calculcate total score with multiplier
            totalScore += Mathf.RoundToInt(pointsGained * combo);
        }

        //Otherwise...
        else
        {
            //Calculate total score without multiplier
            totalScore += Mathf.RoundToInt(pointsGained);
        }

        //If combo is greater than highestcombo...
        if(combo > highestCombo)
        {
            //Store combo in highestCombo
            highestCombo = combo;
        }

        //Call scoring effects
        theGUI.StartScoreEffects();
        // Resets the score display's lerp so the counter animates toward the new total.
        theGUI.scoreLerpTime.currentLerpTime = MathFunctions.ResetLerpTime(theGUI.scoreLerpTime.currentLerpTime);

        //if combo is multiple of 25 and greater than 0...
        if (combo % 25 == 0 && combo != 0)
        {
            //Display milestone combo
            theGUI.StartMilestoneEffect(combo);
        }

        Debug.Log("Score is " + totalScore);
        return totalScore;
    }//End of ScoreForShortBeats

    /******************************************************************************/
    /* Score points for missed notes                                              */
    /******************************************************************************/
    public void MissForShortBeats(bool isPlayer = true)
    {
            // A miss adds no points and only resets the combo; totalScore is left unchanged.
            whichScore = ScoreType.Miss;

            //increment miss count
            missCount++;

            //Reset combo
            combo = 0;

            //Call to scoring effects
            theGUI.StartScoreEffects();

            //Call missing mechanic
            if (isPlayer == true)
            {
                // isPlayer chooses whether the miss effect appears on the player or on the gauge.
                thePlayer.SpawnBeatEffect();
            }

            else
            {
                // Used when the missed note belongs to the gauge side rather than the player.
                theGauge.SpawnBeatEffect();
            }

        
    }//End of MissForShortBeats


    /******************************************************************************/
    /* Score for hold beats                                                       */
    /******************************************************************************/
    public int ScoreForHold(float nextScoringPosition, float scorePosition, HoldBeats theHoldBeat)
    {
        //If scoring position is in trigger zone
        if (scorePosition >= nextScoringPosition)
        {
            //increase space to next scoring position
            theHoldBeat.IncreaseScoringPosition();

            //Add Combo
            combo++;

            //If combo multiplier is greater than 0...
            if (combo > 0)
            {
                //Calculcate total score with multiplier
                totalScore += Mathf.RoundToInt(50f * scoreMultiplier * combo);
            }

            //Otherwise...
            else
            {
                //Calculate total score without multiplier
                totalScore += Mathf.RoundToInt(50f * scoreMultiplier);
            }

            //If combo is greater than highestcombo...
            if (combo > highestCombo)
            {
                //Store combo in highestCombo
                highestCombo = combo;
            }

            //add to total count
            theHoldBeat.totalBeatCount++;

            //increase total scored
            theHoldBeat.totalBeatsScored++;

            Debug.Log("Score Position is" + scorePosition);
            Debug.Log("Next Scoring Position is " + nextScoringPosition);
            Debug.Log("Score is " + totalScore);

            //Call scoring effects
            theGUI.scoreLerpTime.currentLerpTime = MathFunctions.ResetLerpTime(theGUI.scoreLerpTime.currentLerpTime);

            //if combo is multiple of 25 and greater than 0...
            if (combo % 25 == 0 && combo != 0)
            {
                //Display milestone combo
                theGUI.StartMilestoneEffect(combo);
            }
        }

        return totalScore;
    }//End of ScoreForHold



    /******************************************************************************/
    /* Score for End of Hold notes                                                */
    /******************************************************************************/
    public int ScoreForEndHold(HoldBeats theHoldBeat)
    {
        //store score ratio
        float scoredRatio = (float)theHoldBeat.totalBeatsScored / theHoldBeat.totalBeatCount;
        Debug.Log("scoredRatio is" + scoredRatio);

        //If scored ratio equals 1...
        if (scoredRatio == 1)
        {
            // Only a full ratio of exactly 1 counts as Perfect.
            whichScore = ScoreType.Perfect;

            //Points for Perfect Notes (200 points)
            pointsGained = 200f;

            //Add Perfect Count
            perfectCount++;
        }

        //If scored ratio is less than 1...
        else if (scoredRatio < 1)
        {
            //Check if less than .5
            if (scoredRatio < .5f)
            {
                //Check if less than .25
                if (scoredRatio < .25f)
                {
                    // Unlike a tap miss, this branch leaves the combo as it is.
                    whichScore = ScoreType.Miss;

                    //Points for Miss Notes (0 points)
                    pointsGained = 0;

                    //Add Miss Count
                    missCount++;
                }

                //Else Bad
                else
                {
                    whichScore = ScoreType.Bad;

                    //Points for Bad Notes (50 points)
                    pointsGained = 50f;

                    //Add Bad Count
                    badCount++;
                }

            }

            //Else Good
            else
            {
                whichScore = ScoreType.Good;

                //Points for Good Notes (100 points)
                pointsGained = 100f;

                //Add Good Count
                goodCount++;
            }


        }

        // Scales the grade points by the multiplier and then by the current combo, the same way
        // tap notes are scored.
        pointsGained *= scoreMultiplier;
        //If combo multiplier is greater than 0...
        if (combo > 0)
        {
            //Calculcate total score with multiplier
            totalScore += Mathf.RoundToInt(pointsGained * combo);
        }

        //Otherwise...
        else
        {
            //Calculate total score without multiplier
            totalScore += Mathf.RoundToInt(pointsGained);
        }

        //If combo is greater than highestcombo...
        if (combo > highestCombo)
        {
            //Store combo in highestCombo
            highestCombo = combo;
        }

        //Call scoring effects
        theGUI.StartScoreEffects();
        theGUI.scoreLerpTime.currentLerpTime = MathFunctions.ResetLerpTime(theGUI.scoreLerpTime.currentLerpTime);

        //if combo is multiple of 25 and greater than 0...
        if (combo % 25 == 0 && combo != 0)
        {
            //Display milestone combo
            theGUI.StartMilestoneEffect(combo);
        }

        Debug.Log("Score is " + totalScore);
        return totalScore;


    }//End of ScoreForEndHold


    /******************************************************************************/
    /* Add notes to total while scoring                                           */
    /******************************************************************************/
    public int AddNotePoints()
    {
        //Add points for getting a note
        int noteCount = PlayerPrefs.GetInt("Total Notes");
        
        //If combo multiplier is greater than 0...
        if (combo > 0)
        {
            //Calculcate total score with multiplier
            totalScore += Mathf.RoundToInt(50f * scoreMultiplier * combo);
        }

        //Otherwise...
        else
        {
            //Calculate total score without multiplier
            totalScore += Mathf.RoundToInt(50f * scoreMultiplier);
        }

        //Increment noteCount
        noteCount += 1;

        //Store total back in PlayerPrefs
        PlayerPrefs.SetInt("Total Notes", noteCount);

        //Call scoring effects
        theGUI.scoreLerpTime.currentLerpTime = MathFunctions.ResetLerpTime(theGUI.scoreLerpTime.currentLerpTime);

        Debug.Log("Total Points " + totalScore);
        return totalScore;
    }
    #endregion


    /******************************************************************************/
    /* Functions for keeping track of highscore in current level                  */
    /******************************************************************************/
    #region SCORE_TRACKING
    public void SaveHighScore(int selectedLevel)
    {
        string levelUnlockName = string.Empty;

        // Builds the PlayerPrefs key prefix, such as "Soda Wave - Hard". The Tutorial gets no
        // difficulty suffix.
        if (SceneManager.GetActiveScene().name.Contains("Tutorial"))
        {
            levelUnlockName = "Tutorial";
        }

        else if (SceneManager.GetActiveScene().name.Contains("Summer House"))
        {
            levelUnlockName = "Summer House";
        }

        else if (SceneManager.GetActiveScene().name.Contains("Soda Wave"))
        {
            levelUnlockName = "Soda Wave";
        }

        else if (SceneManager.GetActiveScene().name.Contains("Rave City"))
        {
            levelUnlockName = "Rave City";
        }

        else if (SceneManager.GetActiveScene().name.Contains("City Of Gold"))
        {
            levelUnlockName = "City Of Gold";
        }

        //Checking Difficulty
        if (!(SceneManager.GetActiveScene().name.Contains("Tutorial")))
        {
            // A Difficulty value of 1 means Hard; any other value is saved as Easy.
            if (PlayerPrefs.GetInt("Difficulty") == 1) //Hard Mode
            {
                levelUnlockName += " - Hard";
            }

            else //Easy Mode
            {
                levelUnlockName += " - Easy";
            }
        }
        

        //If total Score is higher than stored high score...
        if (totalScore > PlayerPrefs.GetInt(levelUnlockName + " Highscore"))
        {
            //Store new high score in Score
            PlayerPrefs.SetInt(levelUnlockName + " Highscore", totalScore);

            //Store highest combo in combo
            PlayerPrefs.SetInt(levelUnlockName + " Combo", highestCombo);

            //Store perfectCount in Count
            PlayerPrefs.SetInt(levelUnlockName + " Perf Count", perfectCount);

            //Store goodCount in Count
            PlayerPrefs.SetInt(levelUnlockName + " Good Count", goodCount);

            //Store badCount in Count
            PlayerPrefs.SetInt(levelUnlockName + " Bad Count", badCount);

            //Store missCount in Count
            PlayerPrefs.SetInt(levelUnlockName + " Miss Count", missCount);

            //Store gradeNumber in Grade
            PlayerPrefs.SetInt(levelUnlockName + " Grade", gradeNumber);

        }

        //Otherwise, if total Score is equal to stored high score...
        else if (totalScore == PlayerPrefs.GetInt(levelUnlockName + " Highscore", totalScore))
        {
            //Check if current grade has higher rank than stored grade
            if (gradeNumber < PlayerPrefs.GetInt(levelUnlockName + " Grade", gradeNumber))
            {
                //Store new high score in Score
                PlayerPrefs.SetInt(levelUnlockName + " Highscore", totalScore);

                //Store highest combo in combo
                PlayerPrefs.SetInt(levelUnlockName + " Combo", highestCombo);

                //Store perfectCount in Count
                PlayerPrefs.SetInt(levelUnlockName + " Perf Count", perfectCount);

                //Store goodCount in Count
                PlayerPrefs.SetInt(levelUnlockName + " Good Count", goodCount);

                //Store badCount in Count
                PlayerPrefs.SetInt(levelUnlockName + " Bad Count", badCount);

                //Store missCount in Count
                PlayerPrefs.SetInt(levelUnlockName + " Miss Count", missCount);

                //Store gradeNumber in Grade
                PlayerPrefs.SetInt(levelUnlockName + " Grade", gradeNumber);
            }
        }
    }
    #endregion

    #region SKINS
    /***************************************************************/
    /* Choose skins based on preferences                           */
    /***************************************************************/
    private void SettingSkin()
    {
        //Getting Skin
        int currSkin = PlayerPrefs.GetInt("Current Skin");

        //Setting Sprite for player
        thePlayer.GetComponent<SpriteRenderer>().sprite = playerSprites[currSkin];
        // Uses the same index as the sprite, so the skin's sprite and animator always come from
        // matching array slots.
        thePlayer.GetComponent<Animator>().runtimeAnimatorController = animatorControllers[currSkin];
    }
    #endregion
}
