// The level scenes: one builder serves all nine, as their scene files hold them. The camera, the
// game manager, the runner with its gauge, the HUD with its pause and end overlays, and a short
// course met soon after the acceleration point: tap, hold and swipe beats, a note, an obstacle, a
// slope, two split paths, trains, a platform and, in the Tutorial only, a guide.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
// The start's Build helpers go by Make here, as this class's own Build() hides that name.
using Make = Build;

public static class LevelScene
{
    const int GroundLayer = 8, PlayerLayer = 9, SlopeLayer = 12;
    static readonly LayerMask groundMask = (1 << GroundLayer) | (1 << SlopeLayer), slopeMask = 1 << SlopeLayer;
    static readonly string[] skins = { "Alyse (Default)", "Alyse 2018", "Rave Alyse", "Idol Alyse" };

    static GameObject Sprite(string name, Transform parent, float x, float y)
    {
        GameObject go = Make.Object(name, parent, x, y);
        Make.Renderer(go, name);
        return go;
    }

    static GameObject Prefab(string name) { return Engine.MakePrefab(Sprite(name, null, 0, 0)); }

    static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height, bool active = true)
    {
        RectTransform rect = Make.Rect(name, parent, x, y, width, height);
        rect.gameObject.SetActive(active);
        return rect;
    }

    // Solid ground with no body: the runner and the split gauge are pushed out of it.
    static GameObject Solid(string name, float x, float y, float width, float height, int layer, float degrees = 0)
    {
        GameObject go = Sprite(name, null, x, y);
        go.layer = layer;
        go.transform.localRotation = Quaternion.Euler(0, 0, degrees);
        Make.Box(go, width, height);
        return go;
    }

    // A tilted box on the slope layer whose top runs from (x, y) dx units to the right.
    static void Ramp(string name, float x, float y, float dx, float degrees)
    {
        float a = degrees * Mathf.PI / 180, length = dx / Mathf.Cos(a);
        Vector2 centre = new Vector2(x, y) + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * (length / 2) - new Vector2(-Mathf.Sin(a), Mathf.Cos(a)) * 0.5f;
        Solid(name, centre.x, centre.y, length, 1, SlopeLayer, degrees);
    }

    static GameObject Trigger(string name, Transform parent, float x, float y, float width, float height, string tag = "Untagged", bool seen = false)
    {
        GameObject go = seen ? Sprite(name, parent, x, y) : Make.Object(name, parent, x, y);
        go.tag = tag;
        Make.Box(go, width, height, true);
        return go;
    }

    static T Beat<T>(string name, Transform parent, float x, float y) where T : Component
    {
        return Trigger(name, parent, x, y, 4, 2, "Untagged", true).AddComponent<T>();
    }

    static void Swipe(Transform parent, SwipeDirection direction, float x)
    {
        Beat<SwipeBeats>("Swipe " + direction, parent, x, 1).beatSwipeDir = direction;
    }

    // A hold beat from x, width long, rising by rise per unit: its start slides along the pieces.
    static void Hold(Transform parent, float x, float y, float width, float rise = 0)
    {
        GameObject go = Make.Object("Hold Beat", parent, x, y);
        Make.Box(go, width, 2 + width * rise, true).offset = new Vector2(width / 2, width * rise / 2);
        HoldBeats hold = go.AddComponent<HoldBeats>();
        hold.holdBeatMain = Sprite("Hold Start", go.transform, 0, 0);
        GameObject glow = Sprite("Hold Glow", hold.holdBeatMain.transform, 0, 0);
        glow.SetActive(false);
        Make.Set(hold, "glow", glow);
        Make.Set(hold, "slopeLayer", slopeMask);
        for (int i = 1; i <= 4; i++) Sprite(i < 4 ? "Hold Trail" : "Hold End", go.transform, width * i / 4, width * i / 4 * rise);
    }

    static GameObject Marker(string name, Transform parent, float x, string tag)
    {
        GameObject go = Sprite(name, parent, x, 0);
        go.tag = tag;
        go.layer = PlayerLayer;
        Make.Circle(go, 0.25f, true);
        return go;
    }

    static void Train(string name, float x, float y, float to, bool constant)
    {
        TrainController train = Sprite(name, null, x, y).AddComponent<TrainController>();
        train.constant = constant;
        train.pointToGo = Make.Object(name + " Point", null, to, y).transform;
        GameObject rushHour = Sprite(name + " Rush Hour Head", train.transform, 3, 0);
        rushHour.SetActive(false);
        train.trainHeads = new[] { Sprite(name + " Head", train.transform, 3, 0), rushHour };
    }

    public static void Build()
    {
        Scenes.LoadingScreen();
        Make.Object("Main Camera", null, 4, 2).AddComponent<Camera>().gameObject.AddComponent<CameraController>();

        GameObject manager = Make.Object("Game Manager");
        manager.AddComponent<AudioSource>();
        GameManager gm = manager.AddComponent<GameManager>();
        gm.playerSprites = Make.Sprites(skins);
        gm.animatorControllers = new RuntimeAnimatorController[skins.Length];
        for (int i = 0; i < skins.Length; i++) gm.animatorControllers[i] = new RuntimeAnimatorController(skins[i]);
        Make.Set(gm, "musicTracks", new GameManager.MusicTracks { tutorial = Make.Clip("Tutorial"), summerHouse = Make.Clip("Summer House"),
            sodaWave = Make.Clip("Soda Wave"), raveCity = Make.Clip("Rave City"), cityOfGold = Make.Clip("City Of Gold") });

        var effects = new ScoreTypeEffect { perfect = Prefab("Perfect Effect"), good = Prefab("Good Effect"), bad = Prefab("Bad Effect"), miss = Prefab("Miss Effect") };
        GameObject particle = Prefab("Beat Particle");

        // The runner: child 0 its ground check, child 1 its second beat sound.
        GameObject player = Sprite("Player", null, 0, 1);
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>();
        Make.Box(player, 1, 2);
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        Make.Object("Ground Check", player.transform, 0, -1);
        Make.Object("Second Beat Sound", player.transform).AddComponent<AudioSource>().clip = Make.Clip("Hold Beat Sound");
        GameObject hitMarker = Marker("Hit Marker", player.transform, 1, "HitMarker");
        hitMarker.AddComponent<HitMarkerRotate>();
        GameObject alphaZero = Sprite("Alpha Zero Point", player.transform, 6, 0);
        Trigger("Alpha Zero Trigger", alphaZero.transform, 0, 0, 1, 10, "Alpha Zero");
        PlayerController runner = player.AddComponent<PlayerController>();
        runner.hitMarker = hitMarker;
        runner.alphaZeroPoint = alphaZero;
        runner.accelerationPoint = Sprite("Acceleration Point", null, 5, 1);
        runner.beatParticle = particle;
        runner.scoreTypeEffects = effects;
        runner.SpawnBeats = Prefab("Spawned Beat");
        runner.beatSfx = new PlayerController.AudioClips { tapBeatSound = Make.Clip("Tap Beat Sound"),
            holdBeatSound = Make.Clip("Hold Beat Sound"), swipeBeatSound = Make.Clip("Swipe Beat Sound") };
        runner.groundLayer = groundMask;
        runner.slopeLayer = slopeMask;

        // The gauge rides above the runner until a no-fuse zone splits it off.
        GameObject gauge = Sprite("Gauge", player.transform, -1, 3);
        gauge.tag = "Gauge";
        gauge.layer = PlayerLayer;
        gauge.AddComponent<Rigidbody2D>().isKinematic = true;
        Make.Box(gauge, 1, 1.2f);
        GameObject gaugeMarker = Marker("Gauge Hit Marker", gauge.transform, 2, "Clone");
        gaugeMarker.GetComponent<SpriteRenderer>().color = Color.clear;
        GaugeController gaugeController = gauge.AddComponent<GaugeController>();
        gaugeController.hitMarker = gaugeMarker;
        gaugeController.groundLayer = groundMask;
        Make.Set(gaugeController, "slopeLayer", slopeMask);
        Make.Set(gaugeController, "scoreTypeEffects", effects);
        Make.Set(gaugeController, "newBeatEffect", particle);
        gauge.AddComponent<GaugeHitmarker>().hitMarker = gaugeMarker;
        gauge.AddComponent<Animator>();
        gauge.AddComponent<GaugeAnimation>();

        BuildCourse(runner, BuildHud());
    }

    static Transform BuildHud()
    {
        Transform hud = Scenes.Canvas("HUD");
        GameUserInterface gui = hud.gameObject.AddComponent<GameUserInterface>();
        Make.Set(gui, "buttonSound", Make.Object("Button Sound", hud).AddComponent<AudioSource>());
        Make.Set(gui, "positiveButtonSound", Make.Clip("Positive Button"));
        gui.blackScreenOverlay = Make.Image("Black Overlay", hud, Make.Sprite("Black"));
        gui.blackScreenOverlay.color = Color.black;
        RectTransform mask = Rect("Text Mask", hud, 0, 0, 0, 150);
        Make.Set(gui, "textMask", mask);
        Make.Set(gui, "musicTitleStart", Make.Text("Title", mask));

        RectTransform top = Rect("Top Panel", hud, 0, 0, 1920, 200);
        Make.Set(gui, "topPanel", top);
        Make.Set(gui, "scoreDisplay", Make.Text("Score", top, "", -600));
        Make.Set(gui, "comboDisplay", Make.Text("Combo", top, "", -200));
        Text milestone = Make.Text("Milestone", top, "", 0, -150);
        milestone.gameObject.SetActive(false);
        Make.Set(gui, "comboMilestone", milestone);
        Make.Set(gui, "runTimeBar", Make.Ui("Run Time", top, 300).AddComponent<Slider>());
        gui.pauseButton = Make.Button("Pause", top, gui.Pause, 850);
        Make.Button("Start", hud, gui.GameStart, 0, -400);
        GameObject coins = Make.Ui("Coin Display", hud, 700, 450);
        Make.Image("Coin", coins.transform, Make.Sprite("Coin"));
        Make.Set(gui, "beatCoins", Make.Text("Coins", coins.transform, "", 60));
        Make.Set(gui, "beatCoinDisplay", coins);
        Text countDown = Make.Text("Countdown", hud);
        countDown.gameObject.SetActive(false);
        Make.Set(gui, "countDown", countDown);
        Make.Set(gui, "grades", Make.Sprites("S", "A", "B", "C", "D"));
        gui.scoreTypes = Make.Sprites("Perfect", "Good", "Bad", "Miss");

        RectTransform pause = Rect("Pause Overlay", hud, 0, 0, 1920, 0, false);
        Make.Set(gui, "pauseScreenOverlay", pause);
        Make.Button("Continue", pause, gui.Continue, 0, 100);
        Make.Button("Retry", pause, gui.Retry, 0, 0);
        Make.Button("Level Select", pause, gui.LoadLevelSelect, 0, -100);
        Toggle info = Make.Toggle("Info", pause, null, 800, -400);
        HoldForMoreInfo more = info.gameObject.AddComponent<HoldForMoreInfo>();
        GameObject infoText = Make.Text("Info Text", pause, "Tap, hold and swipe as the beats reach the hit marker", 400, -400).gameObject;
        infoText.SetActive(false);
        Make.Set(more, "toggle", info);
        Make.Set(more, "info", infoText);
        Make.On(info.gameObject, EventTriggerType.PointerDown, more.OnPointerDown);
        Make.On(info.gameObject, EventTriggerType.PointerUp, more.OnPointerUp);

        RectTransform end = Rect("End Overlay", hud, 0, 0, 1920, 0, false);
        Make.Set(gui, "endScreenOverlay", end);
        Make.Set(gui, "endScoreComponents", new ScoreComponents
        {
            grade = Make.Image("Grade", end, null, -500),
            score = Make.Text("Final Score", end, "", 0, 200),
            combo = Make.Text("Best Combo", end, "", 0, 100),
            perfect = Make.Text("Perfect Count", end, "", -300),
            good = Make.Text("Good Count", end, "", -100),
            bad = Make.Text("Bad Count", end, "", 100),
            miss = Make.Text("Miss Count", end, "", 300)
        });
        Make.Button("Retry", end, gui.Retry, -200, -300);
        Make.Button("Level Select", end, gui.LoadLevelSelect, 200, -300);
        return hud;
    }

    // The course: the runner starts at x 0 on upper ground (top 0), then drops to the lower ground
    // (top -1.5) that runs past the end of the longest track. A platform stands a little past the
    // upper ground's end: a jump there lands on it, a fall passes through it once it is off.
    static void BuildCourse(PlayerController runner, Transform hud)
    {
        Solid("Ground", 121, -0.75f, 282, 1.5f, GroundLayer);
        Solid("Lower Ground", 1490, -2.25f, 3020, 1.5f, GroundLayer);

        Transform beats = Make.Object("Beats").transform;
        runner.manualBeats = beats.gameObject;
        for (int i = 0; i < 3; i++) Beat<Beats>("Tap Beat", beats, 15 + 8 * i, 1);
        Hold(beats, 39, 1, 8.75f);
        Swipe(beats, SwipeDirection.Right, 55);
        Swipe(beats, SwipeDirection.Left, 63);
        Swipe(beats, SwipeDirection.Down, 71);
        Swipe(beats, SwipeDirection.Up, 79);
        Make.Circle(Sprite("Note", beats, 87, 1), 0.5f, true).gameObject.AddComponent<MusicCollectables>();
        Trigger("Obstacle", null, 95, 0.75f, 1, 1.5f, "Obstacle", true).AddComponent<Obstacle>();

        // A hill of two slopes with a hold beat up the first.
        float rise = (float)System.Math.Tan(15 * System.Math.PI / 180);
        Ramp("Slope Up", 105, 0, 10, 15);
        Ramp("Slope Down", 115, 10 * rise, 10, -15);
        Hold(beats, 107, 1.7f, 6, rise);

        // The split: the gauge drops onto its own path above the runner, meets its own hold and beat,
        // and rejoins a second after the no-fuse zone while its path still holds it.
        Trigger("Split Trigger", null, 135, 3, 1, 10).AddComponent<SplitTrigger>();
        Solid("Alternate Path", 164, -0.5f, 62, 1, SlopeLayer).AddComponent<AlternatePath>();
        Solid("Gauge Path", 166, 2.2f, 58, 0.2f, GroundLayer);
        Trigger("No Fuse Zone", null, 151.5f, 4.5f, 23, 3, "NoFuseZone");
        Hold(beats, 144, 3.5f, 4);
        Beat<Beats>("Gauge Beat", beats, 152, 3.5f);

        // A second split under the trains, as a level holds more than one.
        Trigger("Split Trigger", null, 205, 3, 1, 10).AddComponent<SplitTrigger>();
        Solid("Gauge Path", 229, 2.2f, 42, 0.2f, GroundLayer);
        Trigger("No Fuse Zone", null, 217.5f, 4.5f, 15, 3, "NoFuseZone");

        Train("Train", 200, 4.5f, 250, false);
        Train("Looping Train", 205, 6, 245, true);

        GameObject platform = Solid("Platform", 272.5f, 0, 15, 1, GroundLayer);
        platform.AddComponent<PlatformBehaviour>();

        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            GameObject guide = Make.Ui("Guide", hud, 0, 0, 1200, 600);
            Make.Text("Guide Text", guide.transform, "Tap the beats as they reach your hit marker. Tap to go on.");
            guide.SetActive(false);
            Trigger("Guide Trigger", null, 285, 0, 1, 6).AddComponent<TutorialGuide>().guideToShow = guide;
        }
    }
}
