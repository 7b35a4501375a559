// The menu scenes, built as their scene files hold them: just the objects their scripts look up,
// hold in fields or meet, with the buttons, toggles and pointer events wired to the handlers.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MenuScenes
{
    static readonly string[] grades = { "S", "A", "B", "C", "D" };

    static (AudioSource source, AudioClip clip) ButtonSound(Transform parent)
    {
        return (Build.Object("Button Sound", parent).AddComponent<AudioSource>(), Build.Clip("Positive Button"));
    }

    static void SetButtonSound<T>(T script, Transform parent)
    {
        var (source, clip) = ButtonSound(parent);
        Build.Set(script, "buttonSound", source);
        Build.Set(script, "positiveButtonSound", clip);
    }

    // A horizontal carousel whose drag events go to the ScrollSnap; its options lie spacing apart.
    static ScrollSnap Carousel(Transform canvas, string name, string[] options, float spacing)
    {
        RectTransform view = Build.Rect(name, canvas, 0, 0, 1920, 600);
        ScrollSnap snap = view.gameObject.AddComponent<ScrollSnap>();
        RectTransform content = Build.Rect("Content", view);
        var rects = new RectTransform[options.Length];
        for (int i = 0; i < options.Length; i++) rects[i] = Build.Rect(options[i], content, i * spacing);
        Build.Set(snap, "theScrollRect", view);
        Build.Set(snap, "scrollSensitivity", 1f);
        snap.scrollContent = content;
        snap.snapPosition = Build.Rect("Snap Position", view);
        snap.options = rects;
        Build.On(view.gameObject, EventTriggerType.BeginDrag, snap.BeginDrag);
        Build.On(view.gameObject, EventTriggerType.Drag, snap.Drag);
        Build.On(view.gameObject, EventTriggerType.EndDrag, data => snap.EndDrag());
        return snap;
    }

    public static void MainMenu()
    {
        Scenes.LoadingScreen();
        Transform canvas = Scenes.Canvas();
        MainMenu menu = Build.Object("Main Menu").AddComponent<MainMenu>();
        Build.Set(menu, "pressToStart", Build.Image("Press To Start", canvas, Build.Sprite("Press To Start"), 0, -200));
        SetButtonSound(menu, menu.transform);
        Build.Button("Play", canvas, menu.LoadLevelSelect, 0, -300);
        Build.Button("Credits", canvas, menu.LoadCredits, 0, -400);
    }

    public static void Credits()
    {
        Scenes.LoadingScreen();
        Transform canvas = Scenes.Canvas();
        CreditScreen credits = Build.Object("Credit Screen").AddComponent<CreditScreen>();
        Build.Text("Credits", canvas, "Credits", 0, 300);
        Build.Button("Back", canvas, credits.BackToMainMenu, -800, 450);
    }

    public static void LevelSelect()
    {
        Scenes.LoadingScreen();
        Transform canvas = Scenes.Canvas();
        GameObject go = Build.Object("Level Select");
        go.AddComponent<AudioSource>();
        LevelSelect select = go.AddComponent<LevelSelect>();
        SetButtonSound(select, go.transform);
        Build.Set(select, "levelMusicClips", new[] { Build.Clip("Tutorial"), Build.Clip("Summer House"), Build.Clip("Soda Wave"), Build.Clip("Rave City"), Build.Clip("City Of Gold") });
        Carousel(canvas, "Level Scroll", new[] { "Tutorial", "Summer House", "Soda Wave", "Rave City", "City Of Gold" }, 1920);

        Build.Set(select, "musicInfo", new[] { Build.Text("Music Title", canvas, "", 0, 250), Build.Text("Music Credit", canvas, "", 0, 200) });
        Build.Set(select, "nextButton", Build.Button("Next", canvas, select.Next, 850, 0));
        Build.Set(select, "previousButton", Build.Button("Previous", canvas, select.Previous, -850, 0));

        Transform record = Build.Ui("Record", canvas, 0, -150).transform;
        Build.Set(select, "highScore", new ScoreComponents
        {
            grade = Build.Image("Record Grade", record, null, -300),
            score = Build.Text("Record Score", record, "", 0, 50),
            combo = Build.Text("Record Combo", record, "", 0, 0),
            perfect = Build.Text("Record Perfect", record, "", -150, -50),
            good = Build.Text("Record Good", record, "", -50, -50),
            bad = Build.Text("Record Bad", record, "", 50, -50),
            miss = Build.Text("Record Miss", record, "", 150, -50)
        });
        Build.Set(select, "scoreTypeImgs", new[] { Build.Image("Perfect", record, Build.Sprite("Perfect"), -150, -100),
            Build.Image("Good", record, Build.Sprite("Good"), -50, -100), Build.Image("Bad", record, Build.Sprite("Bad"), 50, -100),
            Build.Image("Miss", record, Build.Sprite("Miss"), 150, -100) });
        Build.Set(select, "grades", Build.Sprites(grades));

        Toggle difficulty = Build.Toggle("Difficulty", canvas, select.SetDifficulty, 600, -300);
        Build.Set(select, "difficulty", difficulty);
        Build.Set(select, "toggleGraphics", new[] { Build.Image("Easy", difficulty.transform, Build.Sprite("Easy"), -50),
            Build.Image("Hard", difficulty.transform, Build.Sprite("Hard"), 50), Build.Image("Locked", difficulty.transform, Build.Sprite("Locked")) });
        Build.Set(select, "alphaZero", Build.Toggle("Alpha Zero", canvas, select.SetAlphaZero, 600, -400));

        RectTransform topPanel = Build.Rect("Top Panel", canvas, 0, 0, 1920, 100);
        Build.Set(select, "topPanel", topPanel);
        Build.Button("Settings", topPanel, select.ShowSettings, 850);
        Build.Button("Shop", topPanel, select.LoadShop, 700);

        Button play = Build.Button("Play", canvas, select.ShowPlay, 0, 0);
        Build.Set(select, "playButton", play);
        Build.Set(select, "playButtonRect", play.transform);
        Build.Set(select, "playButtonText", Build.Text("Play Text", play.transform, "PLAY!"));

        RectTransform playOverlay = Build.Rect("Play Overlay", canvas, 0, 0, 1920, 0);
        playOverlay.gameObject.SetActive(false);
        Build.Set(select, "playScreenOverlay", playOverlay);
        Build.Button("Close Play", playOverlay, select.ClosePlay, 850, 450);

        RectTransform settingsOverlay = Build.Rect("Settings Overlay", canvas, 0, 0, 1920, 0);
        settingsOverlay.gameObject.SetActive(false);
        Build.Set(select, "settingsScreenOverlay", settingsOverlay);
        Build.Button("Close Settings", settingsOverlay, select.CloseSettings, 850, 450);
    }

    public static void Shop()
    {
        Scenes.LoadingScreen();
        Transform canvas = Scenes.Canvas();
        ShopController shop = Build.Object("Shop").AddComponent<ShopController>();
        SetButtonSound(shop, shop.transform);
        Carousel(canvas, "Skin Scroll", new[] { "Alyse (Default)", "Alyse 2018", "Rave Alyse", "Idol Alyse" }, 350);
        Build.Set(shop, "cost", new[] { 0, 50, 100, 150 });
        Build.Set(shop, "nextButton", Build.Button("Next", canvas, shop.Next, 850));
        Build.Set(shop, "previousButton", Build.Button("Previous", canvas, shop.Previous, -850));
        Build.Set(shop, "skinNameDisplay", Build.Text("Skin Name", canvas, "", 0, 300));

        RectTransform topPanel = Build.Rect("Top Panel", canvas, 0, 0, 1920, 100);
        Build.Set(shop, "topPanel", topPanel);
        Build.Set(shop, "homeButton", Build.Button("Home", topPanel, shop.LoadLevelSelect, -850));
        Build.Set(shop, "beatCoins", Build.Text("Coins", topPanel, "", 600));

        Button buy = Build.Button("Buy", canvas, shop.BuyOrEquipSkin, 0, -400);
        Build.Set(shop, "buyButton", buy);
        Build.Set(shop, "buyButtonRect", buy.transform);
        Build.Set(shop, "selectButtonText", Build.Text("Select Text", buy.transform));
        Build.Set(shop, "buyButtonText", Build.Text("Price", buy.transform, "", 20));
        Build.Set(shop, "buyButtonIcon", Build.Image("Coin Icon", buy.transform, Build.Sprite("Coin"), -40));

        RectTransform confirm = Build.Rect("Confirm Window", canvas, 0, 0, 1920, 0);
        Build.Set(shop, "confirmPurchaseWindow", confirm);
        Build.Button("Confirm", confirm, shop.ConfirmPurchase, -150, -100);
        Build.Button("Cancel", confirm, shop.CancelPurchase, 150, -100);

        RectTransform settings = Build.Rect("Settings Overlay", canvas, 0, 0, 1920, 0);
        Settings overlay = settings.gameObject.AddComponent<Settings>();
        settings.gameObject.SetActive(false);
        Build.Set(shop, "settingsScreenOverlay", settings);
        Button close = Build.Button("Close Settings", settings, shop.CloseSettings, 850, 450);
        close.onClick.AddListener(overlay.DeactivateSettingsScreen);
        Button open = Build.Button("Settings", topPanel, shop.ShowSettings, 850);
        open.onClick.AddListener(() => settings.gameObject.SetActive(true));
        Build.Set(shop, "settingsButton", open);
    }

    public static void Callibration()
    {
        Scenes.LoadingScreen();
        Transform canvas = Scenes.Canvas();
        Build.Object("Main Camera", null, 0, 0).AddComponent<Camera>();
        CallibrationManager manager = Build.Object("Callibration Manager").AddComponent<CallibrationManager>();
        GameObject needle = Build.Object("Needle");
        Build.Renderer(needle, "Needle");
        needle.AddComponent<AudioSource>().clip = Build.Clip("Beat Sound");
        manager.callibrationAlyse = needle.transform;

        GameObject beat = Engine.MakePrefab(Build.Object("Callibration Beat"));
        Build.Renderer(beat, "Beat");
        Build.Text("Beat Offset", beat.transform);
        GameObject particle = Engine.MakePrefab(Build.Object("Beat Particle"));
        Build.Renderer(particle, "Beat Particle");
        beat.AddComponent<CallibrationBeat>().beatParticle = particle;
        manager.callibrationBeat = beat;

        manager.offsetDisplay = Build.Text("Offset", canvas, "", 0, 300);
        Button plus = Build.Button("+", canvas, manager.IncreaseOffset, 200, -300);
        plus.onClick.AddListener(manager.DestoryBeats);
        Button minus = Build.Button("-", canvas, manager.DecreaseOffset, -200, -300);
        minus.onClick.AddListener(manager.DestoryBeats);
    }

    public static void OldShop()
    {
        Scenes.LoadingScreen();
        Transform canvas = Scenes.Canvas();
        OldShopController shop = Build.Object("Old Shop").AddComponent<OldShopController>();
        RectTransform panel = Build.Rect("Skin Panel", canvas, 0, 0, 1920, 600);
        ScrollRectSnap snap = panel.gameObject.AddComponent<ScrollRectSnap>();
        string[] skins = { "Alyse", "Alyse Alt Skin" };
        var buttons = new Button[skins.Length];
        var entries = new GameObject[skins.Length];
        for (int i = 0; i < skins.Length; i++)
        {
            buttons[i] = Build.Button(skins[i], panel, null, i * 400);
            Build.Text(skins[i] + " Text", buttons[i].transform, "Buy");
            entries[i] = buttons[i].gameObject;
        }
        shop.buttons = buttons;
        shop.cost = new[] { 0, 100 };
        shop.beatCoins = Build.Text("BeatCoins", canvas, "", 0, 450);
        Build.Button("Back", canvas, shop.BackToMainMenu, -850, 450);
        snap.panel = panel;
        snap.snapPosition = Build.Rect("Snap Position", canvas);
        snap.entries = entries;

        // The panel follows the finger while dragged, as the ScrollRect it sits in moves it.
        Vector2 from = Vector2.zero, panelFrom = Vector2.zero;
        Build.On(panel.gameObject, EventTriggerType.BeginDrag, data =>
        {
            from = ((PointerEventData)data).position;
            panelFrom = panel.anchoredPosition;
            snap.StartDrag();
        });
        Build.On(panel.gameObject, EventTriggerType.Drag, data =>
            panel.anchoredPosition = new Vector2(panelFrom.x + ((PointerEventData)data).position.x - from.x, panelFrom.y));
        Build.On(panel.gameObject, EventTriggerType.EndDrag, data => snap.EndDrag());
    }
}
