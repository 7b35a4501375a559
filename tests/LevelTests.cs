// Jobs 14 to 28: the level scenes, run from the start's own scene code with the player's input
// (taps, holds, swipes, keys and clicks as the course's parts arrive), and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTests
{
    static GameManager Gm { get { return UnityEngine.Object.FindObjectOfType<GameManager>(); } }
    static PlayerController Runner { get { return UnityEngine.Object.FindObjectOfType<PlayerController>(); } }
    static float Marker { get { return Runner.hitMarker.transform.position.x; } }

    // The hit marker's turn about z, in degrees.
    static float Turn { get { Vector3 r = Runner.hitMarker.transform.rotation * Vector3.right; return (float)(Math.Atan2(r.y, r.x) * 180 / Math.PI); } }

    // The i-th object of that name in the scene, active or not.
    static GameObject Part(string name, int i = 0)
    {
        var found = new List<GameObject>();
        foreach (Transform root in Engine.Roots) Collect(root, name, found);
        return found[i];
    }

    static void Collect(Transform t, string name, List<GameObject> found)
    {
        if (t.gameObject.name == name) found.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), name, found);
    }

    static float X(string name, int i = 0) { return Part(name, i).transform.position.x; }

    // Runs frames until the next frame brings the hit marker to x.
    static void To(Game game, float x)
    {
        for (int i = 0; i < 20000 && Marker < x - 1 / 6f - 0.01f; i++) game.Host.Frames(1);
    }

    static void TapAt(Game game, float x)
    {
        To(game, x);
        game.Host.Tap();
    }

    static void Key(Game game, KeyCode key) { game.Host.Frames(1, keys: new[] { key }); }

    static string Shown(Game game, string prefix) { return game.Screen().FirstOrDefault(l => l.StartsWith(prefix)); }

    static void Until(Game game, Func<bool> done, float seconds = 10)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) game.Host.Frames(1);
        Assert.True(done());
    }

    [Fact]
    public void RunStartShowsTheTitleAppliesTheSkinAndStartsTheMusicAtTheAccelerationPoint()
    {
        var game = new Game("Soda Wave - Hard", ("Difficulty", 1), ("Current Skin", 2));
        Assert.True(game.Shows("text Title: |Soda Wave - Hard|") && game.Shows("image Black Overlay: Black"));
        Assert.Equal("Rave Alyse", Runner.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Rave Alyse", Runner.anim.runtimeAnimatorController.name);
        float start = Runner.transform.position.x;
        Until(game, () => Gm.allStartUIHidden);
        game.Host.Wait(0.2f);
        Assert.True(Runner.transform.position.x > start + 1 && !Gm.gameStart && !Gm.levelMusic.isPlaying);
        To(game, X("Acceleration Point") + 2);
        Assert.True(Gm.gameStart && Gm.levelMusic.isPlaying && game.Log.ToString().Contains("audio Game Manager: Soda Wave"));
        game.Host.Wait(1.5f);
        Assert.False(game.Shows("image Black Overlay: Black") || game.Shows("text Title: |Soda Wave - Hard|"));
        Assert.Equal(-104.5f, Game.Field<RectTransform>(Gm.theGUI, "topPanel").anchoredPosition.y);
        Assert.Equal("slider Run Time: 0.01", Shown(game, "slider Run Time"));

        new Game("Tutorial").Host.Click("Start");
        Assert.True(Gm.gameStart && Gm.levelMusic.isPlaying);
    }

    [Fact]
    public void TapBeatsScorePerfectGoodAndMissWithComboEffectsAndACountingScore()
    {
        var game = new Game("Tutorial");
        TapAt(game, X("Tap Beat"));
        Assert.Equal((ScoreType.Perfect, 1, 200), (Gm.whichScore, Gm.combo, Gm.totalScore));
        Assert.NotNull(Shown(game, "sprite Perfect Effect(Clone)"));
        Assert.False(Part("Tap Beat").activeSelf);
        game.Host.Frames(10);
        Assert.InRange(int.Parse(Shown(game, "text Score: ").Substring(12)), 1, 199);

        TapAt(game, X("Tap Beat", 1) - 1);
        Assert.Equal((ScoreType.Good, 2, 400), (Gm.whichScore, Gm.combo, Gm.totalScore));
        To(game, X("Tap Beat", 2) + 3);
        Assert.Equal((1, 0, 400), (Gm.missCount, Gm.combo, Gm.totalScore));
        Assert.NotNull(Shown(game, "sprite Miss Effect(Clone)"));
        Until(game, () => game.Shows("text Score: 0000000400"));
    }

    [Fact]
    public void HoldBeatRegistersOnTapScoresHeldCheckpointsCountsThoseLeftAndGradesTheShare()
    {
        var game = new Game("Tutorial");
        HoldBeats hold = Part("Hold Beat").GetComponent<HoldBeats>();
        float start = hold.transform.position.x;
        Assert.Equal(start + 0.85f, hold.nextScoringPosition);
        To(game, start + 0.1f);
        int misses = Gm.missCount;
        game.Host.Hold(0.45f);
        Assert.True(hold.tapRegistered);
        Assert.Equal((4, 4, 1 + 2 + 3 + 4), (hold.totalBeatsScored, Gm.combo, Gm.totalScore / 50));
        To(game, hold.holdBeatEndPosition + 1);
        // Each checkpoint passed 0.5 behind counts a miss, the last one before the end too.
        Assert.Equal((8, 4), (hold.totalBeatCount, Gm.missCount - misses));
        Assert.Equal((ScoreType.Good, 1), (Gm.whichScore, Gm.goodCount));
        Assert.Null(Runner.holdBeat);
    }

    [Fact]
    public void SwipeBeatsScoreInTheirDirectionOnlyAndAPassedOneIsAMiss()
    {
        var game = new Game("Tutorial");
        To(game, X("Swipe Right") - 1 / 6f);
        int misses = Gm.missCount;
        game.Host.Swipe(Vector2.right);
        Assert.Equal((ScoreType.Perfect, 1), (Gm.whichScore, Gm.perfectCount));
        Assert.False(Part("Swipe Right").activeSelf);

        To(game, X("Swipe Left") - 1 / 6f);
        game.Host.Swipe(Vector2.down);
        Assert.Equal((1, misses), (Gm.perfectCount, Gm.missCount));
        To(game, X("Swipe Left") + 3);
        Assert.Equal((misses + 1, 0), (Gm.missCount, Gm.combo));
    }

    [Fact]
    public void ComboPopsAndBouncesAndMilestonesShowEvery25And50WithKeyA()
    {
        var game = new Game("Tutorial");
        Key(game, KeyCode.A);
        Assert.True(game.Shows("text Combo: x25") && game.Shows("text Milestone: Yay!"));
        Key(game, KeyCode.A);
        Assert.True(game.Shows("text Combo: x50") && game.Shows("text Milestone: Nice!"));

        TapAt(game, X("Tap Beat"));
        Assert.Equal("text Combo: x51", Shown(game, "text Combo"));
        Text combo = Host.Find<Text>("Combo");
        var scales = new List<float>();
        for (int i = 0; i < 120; i++) { game.Host.Frames(1); scales.Add(combo.rectTransform.localScale.y); }
        int low = scales.IndexOf(scales.Min());
        Assert.True(scales[0] > 1.5f && scales[low] < 1.05f && scales.Skip(low).Max() > 1.19f);
    }

    [Fact]
    public void NoteAddsPointsAndOneCoinAndIsGone()
    {
        var game = new Game("Tutorial", ("Total Notes", 3));
        To(game, X("Note") - 3);
        int score = Gm.totalScore;
        To(game, X("Note") + 1);
        Assert.Equal((4, score + 50), (PlayerPrefs.GetInt("Total Notes"), Gm.totalScore));
        Assert.Null(Host.Find<MusicCollectables>("Note"));
    }

    [Theory]
    [InlineData(250, 150)]
    [InlineData(60, 0)]
    public void ObstacleTakes100PointsNeverBelowZeroResetsTheComboAndTheRunnerStumbles(int score, int left)
    {
        var game = new Game("Tutorial");
        To(game, X("Obstacle") - 3);
        Gm.totalScore = score;
        Gm.combo = 3;
        To(game, X("Obstacle") + 1);
        Assert.Equal((left, 0), (Gm.totalScore, Gm.combo));
        Assert.Contains("Stumbled", game.Log.ToString());
    }

    [Fact]
    public void RunnerJumpsStompsAndFollowsSlopesAtItsPaceWithTheHitMarkerRaisedOrLowered()
    {
        var game = new Game("Tutorial");
        Rigidbody2D body = Runner.GetComponent<Rigidbody2D>();
        To(game, 10);
        float ground = Runner.transform.position.y;
        game.Host.Swipe(Vector2.up);
        game.Host.Frames(10);
        Assert.True(Runner.transform.position.y > ground + 1.5f);
        game.Host.Swipe(Vector2.down);
        Assert.Equal(-40f, body.velocity.y);
        game.Host.Wait(0.5f);
        Key(game, KeyCode.Space);
        Assert.Equal(25f, body.velocity.y);

        foreach (var (slope, side) in new[] { ("Slope Up", 1), ("Slope Down", -1) })
        {
            To(game, X(slope));
            Vector3 from = Runner.transform.position;
            game.Host.Frames(6);
            Vector3 to = Runner.transform.position;
            Assert.InRange(to.x - from.x, 0.99f, 1.01f);
            Assert.InRange((to.y - from.y) * side, 0.25f, 0.3f);
            Assert.Equal(to.y + 0.27f * side, Runner.hitMarker.transform.position.y, 3);
        }
        GameObject slopeHold = Part("Hold Start", 1);
        Assert.True(slopeHold.transform.position.y > Part("Hold End", 1).transform.position.y - 0.1f);
    }

    [Fact]
    public void SplitTriggerZoomsOutAndWakesTheGaugeWhoseMarkerScoresItsBeatThenTheCameraZoomsBack()
    {
        var game = new Game("Tutorial");
        GaugeController gauge = game.Find<GaugeController>();
        Camera camera = game.Find<Camera>();
        Assert.False(gauge.enabled);
        To(game, X("Split Trigger") + 1.5f);
        Assert.True(game.Find<CameraController>().zoomOut && gauge.enabled);

        // A tap on its hold starts the hold's sound and marks the hit, though the last beat missed.
        TapAt(game, X("Hold Beat", 2) + 0.1f);
        Assert.True(game.Log.ToString().Contains("audio Second Beat Sound: Hold Beat Sound") && Shown(game, "sprite Beat Particle(Clone)") != null);

        TapAt(game, X("Gauge Beat"));
        Assert.Equal((ScoreType.Perfect, 1), (Gm.whichScore, Gm.perfectCount));
        Assert.False(Part("Gauge Beat").activeSelf);
        Assert.True(camera.orthographicSize > 7);
        Assert.Equal(Runner.transform.position.x, gauge.transform.position.x);
        Assert.True(gauge.hitMarker.GetComponent<CircleCollider2D>().enabled && gauge.hitMarker.GetComponent<SpriteRenderer>().color.a > 0.3f);

        // The gauge stays split and the camera out until a second after the zone.
        To(game, X("No Fuse Zone") + Part("No Fuse Zone").GetComponent<BoxCollider2D>().size.x / 2 + 1 + 9);
        Assert.True(gauge.splitPath && gauge.transform.parent == null && game.Find<CameraController>().zoomOut);
        To(game, X("No Fuse Zone") + 30);
        Assert.False(game.Find<CameraController>().zoomOut);
        game.Host.Wait(2);
        Assert.True(camera.orthographicSize < 5.2f);
    }

    [Fact]
    public void PauseHaltsTheRunAndMusicHoldingInfoShowsItContinueCountsDownRetryAndLevelSelectLeave()
    {
        var game = new Game("Tutorial");
        To(game, 12);
        game.Host.Click("Pause");
        Assert.True(Gm.gamePause && !Gm.levelMusic.isPlaying && game.Shows("button Continue: on"));
        float x = Runner.transform.position.x, runTime = Gm.runTime;
        game.Host.Wait(1);
        Assert.Equal((x, runTime), (Runner.transform.position.x, Gm.runTime));
        game.Host.Pointer("Info", true);
        game.Host.Wait(0.5f);
        Assert.NotNull(Shown(game, "text Info Text"));
        game.Host.Pointer("Info", false);
        Assert.Null(Shown(game, "text Info Text"));

        game.Host.Click("Continue");
        Text countDown = Game.Field<Text>(Gm.theGUI, "countDown");
        var counted = new List<string>();
        for (int i = 0; i < 180; i++)
        {
            game.Host.Frames(1);
            if (countDown.gameObject.activeSelf && counted.LastOrDefault() != countDown.text) counted.Add(countDown.text);
        }
        Assert.Equal(new[] { "3!", "2!", "1!", "GO!" }, counted);
        Assert.True(!Gm.gamePause && Gm.levelMusic.isPlaying && Runner.transform.position.x > x + 2);

        GameManager before = Gm;
        game.Host.Click("Pause");
        game.Host.Click("Retry");
        game.Host.Wait(3);
        Assert.True(Gm != before && Gm.runTime == 0 && SceneManager.GetActiveScene().name == "Tutorial");
        To(game, 12);
        game.Host.Click("Pause");
        game.Host.Click("Level Select");
        game.Host.Wait(3);
        Assert.Equal("Level Select", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseCannotBePressedDuringTheCountdownAndTheRunResumesAfterIt()
    {
        var game = new Game("Tutorial");
        To(game, 12);
        game.Host.Click("Pause");
        game.Host.Click("Continue");
        game.Host.Wait(0.6f);
        Assert.True(game.Shows("text Countdown: 3!"));
        game.Host.Click("Pause");
        Assert.False(game.Shows("button Continue: on"));
        game.Host.Wait(2);
        float x = Runner.transform.position.x;
        game.Host.Wait(1);
        Assert.True(!Gm.gamePause && Gm.levelMusic.isPlaying && Runner.transform.position.x > x + 5);
    }

    [Fact]
    public void EndOfRunGradesSavesTheRecordAddsCoinsOnceAndShowsTrackCompleteThenTheEndScreen()
    {
        var game = new Game("Tutorial", ("Total Notes", 2));
        TapAt(game, X("Tap Beat"));
        Gm.runTime = Gm.totalRunTime - 0.2f;
        game.Host.Wait(0.3f);
        Assert.True(Gm.gameEnd);
        Assert.Equal((0, 200, 0, 7), (Gm.gradeNumber, PlayerPrefs.GetInt("Tutorial Highscore"), PlayerPrefs.GetInt("Tutorial Grade"), PlayerPrefs.GetInt("Total Notes")));
        Until(game, () => game.Shows("text Title: - Track Complete -"));
        Until(game, () => game.Shows("image Grade: S") && game.Shows("button Retry: on") && game.Shows("button Level Select: on"));
        Assert.True(game.Shows("text Final Score: 0000000200") && game.Shows("text Best Combo: x1") && game.Shows("text Perfect Count: 1") && game.Shows("text Miss Count: 0"));
        Assert.True(game.Shows("text Coins: 7") && !game.Shows("button Pause: on"));
        game.Host.Wait(1);
        Assert.Equal(7, PlayerPrefs.GetInt("Total Notes"));
        game.Host.Click("Level Select");
        game.Host.Wait(3);
        Assert.Equal("Level Select", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialGuideShowsHaltsTheRunTimeAndATapClosesIt()
    {
        var game = new Game("Tutorial");
        GameObject guide = Part("Guide");
        Assert.False(guide.activeSelf);
        To(game, X("Guide Trigger") + 1);
        Assert.True(guide.activeSelf && Gm.tutorialGuide);
        game.Host.Wait(0.5f);
        float runTime = Gm.runTime, x = Runner.transform.position.x;
        game.Host.Wait(0.5f);
        Assert.Equal((runTime, x), (Gm.runTime, Runner.transform.position.x));
        game.Host.Tap();
        game.Host.Wait(0.5f);
        Assert.True(!guide.activeSelf && !Gm.tutorialGuide && Gm.runTime > runTime);
    }

    [Fact]
    public void AlphaZeroMultipliesScoresShowsItsPointAndFadesBeatsPastItsTrigger()
    {
        var game = new Game("Tutorial", ("Alpha Zero", 1));
        Assert.NotNull(Shown(game, "sprite Alpha Zero Point"));
        Beats beat = Part("Tap Beat").GetComponent<Beats>();
        To(game, beat.transform.position.x - 2.5f);
        Assert.True(beat.fade && beat.GetComponent<SpriteRenderer>().color.a < 0.6f);
        TapAt(game, beat.transform.position.x);
        Assert.Equal(350, Gm.totalScore);

        game = new Game("Tutorial");
        To(game, X("Tap Beat") - 2.5f);
        Assert.True(Shown(game, "sprite Alpha Zero Point") == null && !Part("Tap Beat").GetComponent<Beats>().fade);
    }

    [Fact]
    public void TrainsLoopOrRunOnceTheRunnerPassesWithAlternatingHeadsAndThePlatformTurnsOffBelowIt()
    {
        var game = new Game("Tutorial");
        Transform train = Part("Train").transform, looping = Part("Looping Train").transform;
        GameObject head = Part("Looping Train Head"), rushHour = Part("Looping Train Rush Hour Head");
        float trainX = train.position.x, loopStart = looping.position.x, loopEnd = X("Looping Train Point");
        var seen = new List<float>();
        var heads = new HashSet<(bool, bool)>();
        for (int i = 0; i < 200; i++)
        {
            game.Host.Frames(1);
            seen.Add(looping.position.x);
            heads.Add((head.activeSelf, rushHour.activeSelf));
        }
        Assert.True(seen.Min() >= loopStart && seen.Max() <= loopEnd + 0.3f && seen.Zip(seen.Skip(1), (a, b) => b < a).Any(d => d));
        Assert.Equal(new HashSet<(bool, bool)> { (true, false), (false, true) }, heads);

        To(game, trainX - 1);
        Assert.Equal(trainX, train.position.x);
        To(game, trainX + 3);
        Assert.True(train.position.x > trainX + 2);
        To(game, X("Train Point") + 10);
        Assert.InRange(train.position.x, X("Train Point"), X("Train Point") + 0.3f);

        // A jump at the upper ground's end lands on the platform; without one the runner falls
        // below it and runs on through it.
        BoxCollider2D platform = Part("Platform").GetComponent<BoxCollider2D>();
        float y = platform.transform.position.y, end = X("Platform") + platform.size.x / 2;
        To(game, X("Ground") + Part("Ground").GetComponent<BoxCollider2D>().size.x / 2);
        Key(game, KeyCode.Space);
        To(game, X("Platform"));
        Assert.True(platform.enabled && Runner.transform.position.y > y + 1);
        game = new Game("Tutorial");
        platform = Part("Platform").GetComponent<BoxCollider2D>();
        To(game, end + 1);
        Assert.True(!platform.enabled && Runner.transform.position.y < y && Runner.transform.position.x > end - 1);
    }

    [Fact]
    public void KeyXSpawnsATestBeatAtTheRunnerAndTheHitMarkerSpins()
    {
        var game = new Game("Tutorial");
        To(game, 10);
        float turn = Turn;
        Key(game, KeyCode.X);
        Vector3 at = Runner.transform.position;
        Assert.Contains(Engine.SceneObjects(), go => go.name == "Spawned Beat(Clone)" && go.transform.position.x == at.x);
        game.Host.Wait(0.5f);
        Assert.Equal(-51.67f, (Turn - turn + 540) % 360 - 180, 1);
    }

    [Theory]
    [InlineData(0.75f, 0)]
    [InlineData(-0.75f, 0)]
    [InlineData(0.76f, 1)]
    [InlineData(-1.25f, 1)]
    [InlineData(1.26f, 2)]
    [InlineData(-1.75f, 2)]
    [InlineData(1.76f, 3)]
    [InlineData(-2f, 3)]
    public void ShortBeatWindowsAreEighthsOfTheBeatWidthAndTheBoundaryGoesToTheBetterScore(float offset, int expected)
    {
        var game = new Game("Tutorial");
        BoxCollider2D box = Part("Tap Beat").GetComponent<BoxCollider2D>();
        Gm.combo = 2;
        Gm.ScoreForShortBeats(box, box.transform.position.x + offset);
        int[] counts = { Gm.perfectCount, Gm.goodCount, Gm.badCount, Gm.missCount };
        for (int i = 0; i < 4; i++) Assert.Equal(i == expected ? 1 : 0, counts[i]);
        int[] points = { 200, 100, 50, 0 };
        Assert.Equal(expected < 3 ? points[expected] * 3 : 0, Gm.totalScore);
    }

    [Fact]
    public void ATapOutsideEveryWindowScoresNothingAndLeavesTheBeatUnhidden()
    {
        var game = new Game("Tutorial");
        TapAt(game, X("Tap Beat"));
        TapAt(game, X("Tap Beat", 1) - 2.17f);
        Assert.Contains("Weird Score", game.Log.ToString());
        Assert.Equal((200, 1, 1, 0), (Gm.totalScore, Gm.combo, Gm.perfectCount, Gm.missCount));
        Assert.True(Part("Tap Beat", 1).activeSelf);
        Assert.Single(Engine.SceneObjects(), go => go.name == "Perfect Effect(Clone)");
    }

    [Theory]
    [InlineData(8, 0)]
    [InlineData(4, 1)]
    [InlineData(2, 2)]
    [InlineData(1, 3)]
    public void HoldEndIsGradedByTheShareOfCheckpointsScored(int scored, int expected)
    {
        new Game("Tutorial");
        HoldBeats hold = Part("Hold Beat").GetComponent<HoldBeats>();
        hold.totalBeatsScored = scored;
        hold.totalBeatCount = 8;
        Gm.ScoreForEndHold(hold);
        Assert.Equal((ScoreType)expected, Gm.whichScore);
        Assert.Equal(1, new[] { Gm.perfectCount, Gm.goodCount, Gm.badCount, Gm.missCount }[expected]);
    }

    [Theory]
    [InlineData(10, 0, 0, 0, 0)]
    [InlineData(4, 6, 0, 0, 1)]
    [InlineData(50, 0, 0, 1, 1)]
    [InlineData(9, 0, 0, 1, 2)]
    [InlineData(17, 0, 0, 3, 2)]
    [InlineData(3, 0, 0, 2, 3)]
    [InlineData(2, 0, 0, 3, 4)]
    [InlineData(0, 0, 0, 0, 4)]
    public void EndGradeComesFromTheSharesHitAndNoNotesGiveD(int perfect, int good, int bad, int miss, int grade)
    {
        new Game("Tutorial");
        (Gm.perfectCount, Gm.goodCount, Gm.badCount, Gm.missCount) = (perfect, good, bad, miss);
        Gm.theGUI.CalculateEndScore();
        Assert.Equal(grade, Gm.gradeNumber);
        Assert.Equal("SABCD".Substring(grade, 1), Part("Grade").GetComponent<Image>().sprite.name);
    }

    [Theory]
    [InlineData("Tutorial", 1, "Tutorial")]
    [InlineData("Summer House - Easy", 0, "Summer House - Easy")]
    [InlineData("City Of Gold - Hard", 1, "City Of Gold - Hard")]
    public void HighScoreIsSavedUnderTheLevelsNameWhenHigherOrTiedWithABetterGrade(string scene, int difficulty, string name)
    {
        new Game(scene, ("Difficulty", difficulty));
        foreach (var (score, grade, combo, kept) in new[] { (500, 2, 5, 2), (400, 0, 9, 2), (500, 3, 9, 2), (500, 1, 7, 1), (600, 4, 8, 4) })
        {
            (Gm.totalScore, Gm.gradeNumber, Gm.highestCombo) = (score, grade, combo);
            Gm.SaveHighScore(0);
            Assert.Equal(kept, PlayerPrefs.GetInt(name + " Grade"));
        }
        Assert.Equal((600, 8), (PlayerPrefs.GetInt(name + " Highscore"), PlayerPrefs.GetInt(name + " Combo")));
    }

    [Fact]
    public void EndOfRunCoinsAreAddedOnceFiveOnEasyTenOnHard()
    {
        var game = new Game("Summer House - Hard", ("Difficulty", 1), ("Total Notes", 1));
        To(game, 8);
        Gm.runTime = Gm.totalRunTime - 0.1f;
        game.Host.Wait(2);
        Assert.Equal(11, PlayerPrefs.GetInt("Total Notes"));
    }

    [Theory]
    [InlineData(50, 0, SwipeDirection.None)]
    [InlineData(200, 200, SwipeDirection.None)]
    public void SwipeNeedsTheThresholdOnOneAxisAndALongerAxis(float dx, float dy, SwipeDirection direction)
    {
        var game = new Game("Tutorial");
        To(game, 8);
        var start = new Vector2(960, 540);
        game.Host.Frames(1, new[] { new Touch { phase = TouchPhase.Began, position = start } });
        game.Host.Frames(1, new[] { new Touch { phase = TouchPhase.Ended, position = start + new Vector2(dx, dy) } });
        Assert.Equal(direction, Runner.swipeDir);
    }

    [Fact]
    public void GaugeSplitsInTheZoneOntoItsOwnPathAndRejoinsASecondAfterIt()
    {
        var game = new Game("Tutorial");
        GaugeController gauge = game.Find<GaugeController>();
        Transform zone = Part("No Fuse Zone").transform;
        float zoneEnd = zone.position.x + zone.GetComponent<BoxCollider2D>().size.x / 2;
        To(game, zone.position.x);
        Assert.True(gauge.splitPath && gauge.transform.parent == null && !gauge.GetComponent<Rigidbody2D>().isKinematic);
        Assert.InRange(gauge.transform.position.y - Runner.transform.position.y, 2.5f, 3.2f);
        To(game, zoneEnd + 1 + 25);
        Assert.True(!gauge.splitPath && !gauge.enabled && gauge.transform.parent == Runner.transform && gauge.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(-1, gauge.transform.localPosition.x, 2);
        BoxCollider2D box = gauge.GetComponent<BoxCollider2D>();
        Assert.Equal((1.2f, 0f), (box.size.y, box.offset.y));

        // A second zone eases it back the same way: it is still split as its return begins.
        To(game, X("No Fuse Zone", 1));
        Until(game, () => !game.Find<CameraController>().zoomOut);
        Assert.True(gauge.splitPath);
    }

    [Fact]
    public void TriggeredTrainStandsStillWhilePaused()
    {
        var game = new Game("Tutorial");
        Transform train = Part("Train").transform;
        To(game, train.position.x + 3);
        game.Host.Click("Pause");
        float x = train.position.x;
        game.Host.Wait(1);
        Assert.Equal(x, train.position.x);
        game.Host.Click("Continue");
        game.Host.Wait(3.5f);
        Assert.True(train.position.x > x + 5);
    }

    [Fact]
    public void GuideHaltsTheRunnersMovesUntilClosed()
    {
        var game = new Game("Tutorial");
        Rigidbody2D body = Runner.GetComponent<Rigidbody2D>();
        To(game, X("Guide Trigger") + 1);
        Key(game, KeyCode.Space);
        Assert.True(body.velocity.y <= 0);
        game.Host.Tap();
        Key(game, KeyCode.Space);
        Assert.Equal(25f, body.velocity.y);
    }
}
