// The build's scenes, registered by name in build order, and the parts every scene holds.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static readonly string[] Levels =
    {
        "Tutorial", "Summer House - Easy", "Summer House - Hard", "Soda Wave - Easy", "Soda Wave - Hard",
        "Rave City - Easy", "Rave City - Hard", "City Of Gold - Easy", "City Of Gold - Hard"
    };

    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        SceneManager.RegisterScene("Main Menu", MenuScenes.MainMenu);
        SceneManager.RegisterScene("Level Select", MenuScenes.LevelSelect);
        SceneManager.RegisterScene("Credits", MenuScenes.Credits);
        SceneManager.RegisterScene("Shop", MenuScenes.Shop);
        foreach (string level in Levels) SceneManager.RegisterScene(level, LevelScene.Build);
        SceneManager.RegisterScene("Callibration", MenuScenes.Callibration);
        SceneManager.RegisterScene("Old Shop", MenuScenes.OldShop);
    }

    // The persistent loading overlay: the first one lives on, later copies remove themselves.
    public static LoadingScreen LoadingScreen()
    {
        GameObject root = Build.Ui("Loading Screen", null, 960, 540, 1920, 1080);
        Image background = Build.Image("Loading Background", root.transform, Build.Sprite("Black"));
        background.gameObject.SetActive(false);
        Text text = Build.Text("Loading Text", background.transform, "Loading", 700, -450);
        Image icon = Build.Image("Loading Icon", background.transform, Build.Sprite("Loading Icon"), 850, -450);
        LoadingScreen loading = root.AddComponent<LoadingScreen>();
        loading.loadingScreenBg = background;
        Build.Set(loading, "loadingText", text);
        Build.Set(loading, "loadingIconImg", icon);
        Build.Set(loading, "loadingIcon", icon.rectTransform);
        return loading;
    }

    // A screen-space canvas the scene's UI hangs from, with its bottom-left corner at the screen's.
    public static Transform Canvas(string name = "Canvas")
    {
        return Build.Ui(name, null, 960, 540, 1920, 1080).transform;
    }
}
