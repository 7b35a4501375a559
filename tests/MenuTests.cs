// Jobs 1 to 13: the menus, run from the start's own scenes with the player's input, and the rules
// they rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTests
{
    /// <summary>
    /// Reads the active scene's name. The tests call it after a wait to check that a load has
    /// finished.
    /// </summary>
    static string Scene() { return SceneManager.GetActiveScene().name; }

    [Fact]
    public void TitlePromptPulsesAndItsButtonsLoadThroughTheLoadingScreen()
    {
        var game = new Game("Main Menu");
        Image prompt = Host.Find<Image>("Press To Start");
        var alphas = new List<float>();
        // Samples the prompt's alpha once per frame for 90 frames. The alpha must drop below 0.1
        // and rise above 0.9 in that span, so the prompt fades both ways rather than staying lit.
        for (int i = 0; i < 90; i++) { game.Host.Frames(1); alphas.Add(prompt.color.a); }
        Assert.True(alphas.Min() < 0.1f && alphas.Max() > 0.9f);

        game.Host.Click("Play");
        // The background is checked right after the click, before any wait, so the scene change
        // must start by showing the loading screen.
        Assert.True(LoadingScreen.loadingScreen.loadingScreenBg.gameObject.activeSelf);
        game.Host.Wait(3);
        Assert.Equal("Level Select", Scene());

        // A fresh Game restarts the main menu, so the Credits button is tested from a clean state.
        game = new Game("Main Menu");
        game.Host.Click("Credits");
        game.Host.Wait(3);
        Assert.Equal("Credits", Scene());
    }

    [Fact]
    public void LoadingScreenFadesCyclesHoldsTheOldSceneThenFadesOutAndIgnoresASecondLoad()
    {
        var game = new Game("Main Menu");
        LoadingScreen loading = LoadingScreen.loadingScreen;
        Text text = Game.Field<Text>(loading, "loadingText");
        game.Host.Click("Play");
        var shown = new HashSet<string>();
        // Assert.Superset checks that the four-string set contains every text shown in these 60
        // frames. No other text may appear, but not every dot count has to appear.
        for (int i = 0; i < 60; i++) { game.Host.Frames(1); shown.Add(text.text); }
        Assert.Equal(Color.black, loading.loadingScreenBg.color);
        Assert.Superset(new HashSet<string> { "Loading", "Loading.", "Loading..", "Loading..." }, shown);

        // Credits is clicked while the Play load is still running. The scene checks that follow
        // show that this second load is ignored.
        game.Host.Click("Credits");
        game.Host.Wait(1.3f);
        // At 1.3 s the old scene is still active. By 1.6 s it has switched to Level Select, not
        // Credits.
        Assert.Equal("Main Menu", Scene());
        game.Host.Wait(0.3f);
        Assert.Equal("Level Select", Scene());
        // The same instance survives the scene change, and only one LoadingScreen object exists
        // afterwards.
        Assert.Same(loading, LoadingScreen.loadingScreen);
        Assert.Single(Engine.SceneObjects(), go => go.GetComponent<LoadingScreen>() != null);
        game.Host.Wait(0.3f);
        // At about 1.9 s the background is still more than 30% opaque. By 3.6 s it must be hidden
        // with zero alpha.
        Assert.True(loading.loadingScreenBg.color.a > 0.3f);
        game.Host.Wait(1.7f);
        Assert.False(loading.loadingScreenBg.gameObject.activeSelf);
        Assert.Equal(0, loading.loadingScreenBg.color.a);
        // Its icon stands still once it is hidden.
        Assert.Equal(Quaternion.identity, Game.Field<RectTransform>(loading, "loadingIcon").rotation);
        // Still on Level Select at the end, so the ignored Credits load never happens later
        // either.
        Assert.Equal("Level Select", Scene());
    }

    [Fact]
    public void CreditsBackReturnsToTheMainMenu()
    {
        var game = new Game("Credits");
        game.Host.Click("Back");
        game.Host.Wait(3);
        Assert.Equal("Main Menu", Scene());
    }

    [Fact]
    public void LevelSelectBrowsesAndSnapsAcrossTheFiveLevels()
    {
        var game = new Game("Level Select");
        // Starts on the first of the five levels, so Previous must be off.
        game.Host.Wait(0.5f);
        Assert.True(game.Shows("button Previous: off"));
        AudioSource music = game.Find<LevelSelect>().GetComponent<AudioSource>();

        game.Host.Click("Next");
        game.Host.Wait(1);
        Assert.True(game.Shows("text Music Title: Summer House") && game.Shows("text Music Credit: Music - Ellis Marsh"));
        Assert.Equal("Summer House", music.clip.name);
        // After the switch, the clip is at exactly 74 s. The volume is strictly between silent and
        // full, so a fade is under way.
        Assert.Equal(74, music.time);
        Assert.InRange(music.volume, 0.01f, 0.98f);

        // A 1200 px drag to the left moves one level on, from Summer House to Soda Wave.
        game.Host.Drag("Level Scroll", -1200, 0);
        game.Host.Wait(1);
        Assert.True(game.Shows("text Music Title: Soda Wave"));
        // A 700 px drag back does not switch, so the carousel settles on Soda Wave again.
        game.Host.Drag("Level Scroll", 700, 0);
        game.Host.Wait(1);
        Assert.True(game.Shows("text Music Title: Soda Wave"));
        game.Host.Click("Previous");
        game.Host.Wait(1);
        Assert.True(game.Shows("text Music Title: Summer House"));
        // Three Next clicks from Summer House, the second level, reach the fifth and last level.
        // There Next is off and the clip starts at 48 s.
        for (int i = 0; i < 3; i++) { game.Host.Click("Next"); game.Host.Wait(1); }
        Assert.True(game.Shows("text Music Title: City Of Gold") && game.Shows("button Next: off"));
        Assert.Equal(48f, music.time);
    }

    [Fact]
    public void LevelSelectShowsTheSavedRecordOfTheShownLevelOrNoHighscore()
    {
        // With Difficulty 1, records are read from keys ending " - Hard". Only Soda Wave has any
        // saved here.
        var game = new Game("Level Select", ("Difficulty", 1), ("Soda Wave - Hard Highscore", 4520), ("Soda Wave - Hard Combo", 12),
            ("Soda Wave - Hard Grade", 1), ("Soda Wave - Hard Perf Count", 9), ("Soda Wave - Hard Miss Count", 2));
        game.Host.Click("Next");
        game.Host.Wait(1);
        // Summer House has no Hard record, so the score reads "No Highscore" and the combo must
        // not show "x0".
        Assert.True(game.Shows("text Record Score: No Highscore"));
        Assert.False(game.Shows("text Record Combo: x0"));
        game.Host.Click("Next");
        game.Host.Wait(1);
        // The score is zero-padded to ten digits: 4520 becomes 0000004520. Grade 1 shows A, and
        // the missing Good count reads 0.
        foreach (string line in new[] { "text Record Score: 0000004520", "text Record Combo: x12", "image Record Grade: A",
            "text Record Perfect: 9", "text Record Good: 0", "text Record Miss: 2", "image Perfect: Perfect" })
            Assert.True(game.Shows(line), line);
    }

    [Fact]
    public void DifficultyAndAlphaZeroTogglesAreSavedAndDifficultyReloadsTheRecords()
    {
        // Only a Hard record for Summer House is saved, with no Difficulty key. Its score is 300
        // and its grade is 2.
        var game = new Game("Level Select", ("Summer House - Hard Highscore", 300), ("Summer House - Hard Grade", 2));
        game.Host.Wait(0.5f);
        Assert.True(game.Shows("toggle Difficulty: off off"));
        game.Host.Click("Difficulty");
        // After the first click on the toggle, the saved difficulty reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Difficulty"));

        game.Host.Click("Next");
        game.Host.Wait(1);
        // On Summer House with difficulty 0, the Hard record is not used, so no highscore shows.
        Assert.True(game.Shows("toggle Difficulty: off on") && game.Shows("text Record Score: No Highscore"));
        // Switching to Hard saves 1 and reloads the record: 300 shows as 0000000300, and grade 2
        // shows as B.
        game.Host.Click("Difficulty");
        game.Host.Wait(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Difficulty"));
        Assert.True(game.Shows("text Record Score: 0000000300") && game.Shows("image Record Grade: B"));

        game.Host.Click("Alpha Zero");
        Assert.Equal(1, PlayerPrefs.GetInt("Alpha Zero"));
        // Restarting with Alpha Zero saved as 1 must show that toggle as on.
        game = new Game("Level Select", ("Alpha Zero", 1), ("Difficulty", 1));
        game.Host.Wait(0.1f);
        Assert.True(game.Shows("toggle Alpha Zero: on on"));
    }

    [Fact]
    public void PlayOpensTheOverlayThenLoadsTheShownLevelAndCloseShutsIt()
    {
        var game = new Game("Level Select");
        game.Host.Click("Play");
        game.Host.Wait(1);
        // The first Play click only opens the overlay and changes the button text. Closing the
        // overlay restores "PLAY!".
        Assert.True(game.Shows("text Play Text: LET'S ROCK!") && game.Shows("button Close Play: on"));
        game.Host.Click("Close Play");
        game.Host.Wait(1);
        Assert.False(game.Shows("button Close Play: on"));
        Assert.True(game.Shows("text Play Text: PLAY!"));

        game.Host.Click("Next");
        // The first Play click opens the overlay and the second starts the load. Summer House is
        // index 1, and with no Difficulty saved the scene name ends " - Easy".
        game.Host.Click("Play");
        game.Host.Click("Play");
        Assert.Equal(1, PlayerPrefs.GetInt("Selected Level"));
        game.Host.Wait(3);
        Assert.Equal("Summer House - Easy", Scene());
    }

    [Fact]
    public void SettingsOverlayTurnsPlayOffUntilClosedAndShopLoadsTheShop()
    {
        var game = new Game("Level Select");
        game.Host.Click("Settings");
        game.Host.Wait(1);
        // While the settings overlay is open, Play is off. Play turns back on only after the
        // overlay is closed.
        Assert.True(game.Shows("button Close Settings: on") && game.Shows("button Play: off"));
        game.Host.Click("Close Settings");
        game.Host.Wait(1);
        Assert.False(game.Shows("button Close Settings: on"));
        Assert.True(game.Shows("button Play: on"));
        game.Host.Click("Shop");
        game.Host.Wait(3);
        Assert.Equal("Shop", Scene());
    }

    [Fact]
    public void ShopBrowsesTheFourSkinsWithPriceOrSelection()
    {
        // 120 notes are enough for the 50-note skin but not for the last skin.
        var game = new Game("Shop", ("Total Notes", 120));
        game.Host.Wait(1);
        // The default skin is owned and selected, so Buy is off. On the first skin, Previous is
        // off too.
        Assert.True(game.Shows("text Skin Name: Alyse (Default)") && game.Shows("text Select Text: SELECTED"));
        Assert.True(game.Shows("button Buy: off") && game.Shows("button Previous: off"));
        game.Host.Click("Next");
        game.Host.Wait(1);
        Assert.True(game.Shows("text Skin Name: Alyse 2018") && game.Shows("text Price: 50") && game.Shows("button Buy: on"));
        // A 700 px drag from the second skin lands on the fourth, last skin. Previous from there
        // gives the third skin at 100 notes.
        game.Host.Drag("Skin Scroll", -700, 0);
        game.Host.Wait(1);
        Assert.True(game.Shows("text Skin Name: Idol Alyse") && game.Shows("button Next: off") && game.Shows("button Buy: off"));
        game.Host.Click("Previous");
        game.Host.Wait(1);
        Assert.True(game.Shows("text Skin Name: Rave Alyse") && game.Shows("text Price: 100"));
    }

    [Fact]
    public void ShopPurchaseConfirmsCountsTheCoinsDownOwnsAndEquips()
    {
        // Rave Alyse is already owned, so it can later be equipped without paying.
        var game = new Game("Shop", ("Total Notes", 120), ("Rave Alyse", 1));
        ShopController shop = game.Find<ShopController>();
        RectTransform window = Game.Field<RectTransform>(shop, "confirmPurchaseWindow");
        game.Host.Click("Next");
        game.Host.Wait(1);
        // Clicking Confirm before Buy changes neither ownership nor the note total.
        game.Host.Click("Confirm");
        Assert.Equal((0, 120), (PlayerPrefs.GetInt("Alyse 2018"), PlayerPrefs.GetInt("Total Notes")));
        game.Host.Click("Buy");
        game.Host.Wait(1);
        // The confirm window is open at a height of 1080 and closed at 0.
        Assert.Equal(1080, window.sizeDelta.y);
        game.Host.Click("Cancel");
        game.Host.Wait(1);
        Assert.Equal(0, window.sizeDelta.y);

        game.Host.Click("Buy");
        game.Host.Wait(1);
        game.Host.Click("Confirm");
        // The coin text is not updated right after Confirm. It counts down and reads 70 (120 − 50)
        // only after a second.
        Assert.False(game.Shows("text Coins: 70"));
        game.Host.Wait(1);
        Assert.True(game.Shows("text Coins: 70") && game.Shows("text Select Text: SELECTED"));
        Assert.Equal(0, window.sizeDelta.y);
        // After the purchase, Alyse 2018 is owned, it is equipped as skin 1, and 70 notes remain.
        Assert.Equal(new[] { 1, 1, 70 }, new[] { PlayerPrefs.GetInt("Alyse 2018"), PlayerPrefs.GetInt("Current Skin"), PlayerPrefs.GetInt("Total Notes") });

        game.Host.Click("Next");
        game.Host.Wait(1);
        // Rave Alyse is owned, so Buy equips it straight away as skin 2. No window opens and the
        // total stays 70.
        game.Host.Click("Buy");
        Assert.Equal(2, PlayerPrefs.GetInt("Current Skin"));
        Assert.Equal(70, PlayerPrefs.GetInt("Total Notes"));
        game.Host.Click("Home");
        game.Host.Wait(3);
        Assert.Equal("Level Select", Scene());
    }

    [Fact]
    public void ShopSettingsOverlayOpensAndItsCloseHidesIt()
    {
        var game = new Game("Shop");
        game.Host.Click("Settings");
        game.Host.Wait(1);
        // The settings overlay is open at a height of 1080.
        Assert.Equal(1080, Game.Field<RectTransform>(game.Find<ShopController>(), "settingsScreenOverlay").sizeDelta.y);
        game.Host.Click("Close Settings");
        // Close hides the overlay at once, with no wait.
        Assert.False(game.Shows("button Close Settings: on"));
    }

    [Fact]
    public void OldShopBuysOrEquipsAndItsCarouselSnapsAfterADrag()
    {
        var game = new Game("Old Shop", ("Total Notes", 50));
        // With 50 notes the alternate skin cannot be bought, so its button is off.
        Assert.True(game.Shows("button Alyse Alt Skin: off") && game.Shows("text BeatCoins: BeatCoins: 50"));
        game = new Game("Old Shop", ("Total Notes", 120));
        game.Host.Click("Alyse Alt Skin");
        // With 120 notes, buying costs 100 and leaves 20, and the purchase also equips skin 1.
        Assert.True(game.Shows("text BeatCoins: BeatCoins: 20") && game.Shows("text Alyse Alt Skin Text: Selected"));
        Assert.Equal(1, PlayerPrefs.GetInt("Current Skin"));
        game.Host.Click("Alyse");
        Assert.True(game.Shows("text Alyse Text: Selected") && game.Shows("text Alyse Alt Skin Text: Select"));
        // Going back to the default skin is free, so the total stays at 20.
        Assert.Equal(20, PlayerPrefs.GetInt("Total Notes"));

        RectTransform panel = game.Find<ScrollRectSnap>().panel;
        game.Host.Drag("Skin Panel", -300, 0);
        game.Host.Wait(1);
        // After a 300 px drag left, the panel snaps to x = −400, within 1 px.
        Assert.InRange(panel.anchoredPosition.x, -401, -399);
        game.Host.Click("Back");
        game.Host.Wait(0.1f);
        Assert.Equal("Level Select", Scene());
    }

    [Fact]
    public void CallibrationPlaysTheBeatAtTheNeedlePlusTheOffsetWhichPlusAndMinusChange()
    {
        var game = new Game("Callibration");
        game.Host.Click("+");
        game.Host.Click("+");
        // Two "+" clicks take the offset from 0 to 0.20, so each step is 0.1. The value is also
        // saved, accurate to three decimals.
        Assert.True(game.Shows("text Offset: Offset:\\n0.20"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("Offset"), 3);
        Transform beat = Host.Find<CallibrationBeat>("Callibration Beat(Clone)").transform;
        // The beat spawns to the right, at x > 10, and moves left toward the needle.
        Assert.True(beat.position.x > 10);
        while (!game.Log.ToString().Contains("audio Needle: Beat Sound")) game.Host.Frames(1);
        // When the beat sound plays, the particle spawns between x = 0.1 and 0.2, near the 0.2
        // offset.
        Assert.InRange(Host.Find<SpriteRenderer>("Beat Particle(Clone)").transform.position.x, 0.1f, 0.2f);
        game.Host.Click("-");
        Assert.True(game.Shows("text Offset: Offset:\\n0.10"));
    }

    [Fact]
    public void CallibrationStartsAtZeroOnTheFirstRunAndKeepsASavedOffset()
    {
        // On a first run with no saved offset, one frame is enough for an offset of 0 to be
        // written.
        new Game("Callibration").Host.Frames(1);
        Assert.True(PlayerPrefs.HasKey("Offset"));
        Assert.Equal(0f, PlayerPrefs.GetFloat("Offset"));
        PlayerPrefs.SetFloat("Offset", 0.5f);
        // A Host with a null writer starts the scene with no log, and it must load the saved 0.5.
        new Host(System.IO.TextWriter.Null).Start("Callibration");
        Assert.Equal(0.5f, Object.FindObjectOfType<CallibrationManager>().currentOffset);
    }

    [Fact]
    public void ShopBuyButtonIsOffForAnUnaffordableSkinWhichCannotBeBought()
    {
        var game = new Game("Shop", ("Total Notes", 20));
        game.Host.Click("Next");
        game.Host.Wait(1);
        Assert.True(game.Shows("button Buy: off"));
        // Calling BuyOrEquipSkin directly gets past the disabled button. With 20 notes, no window
        // opens and the skin stays 0.
        game.Find<ShopController>().BuyOrEquipSkin();
        Assert.False(Game.Field<bool>(game.Find<ShopController>(), "confirmPurchaseWindowActive"));
        Assert.Equal(0, PlayerPrefs.GetInt("Current Skin"));
    }

    [Fact]
    public void LevelSelectNamesTheTutorialWithoutADifficulty()
    {
        // The Tutorial's key has no difficulty suffix, so even on Hard the first level shows 10
        // and not 20.
        var game = new Game("Level Select", ("Difficulty", 1), ("Tutorial Highscore", 10), ("Tutorial - Hard Highscore", 20));
        game.Host.Wait(1);
        Assert.True(game.Shows("text Record Score: 0000000010"));
    }
}
