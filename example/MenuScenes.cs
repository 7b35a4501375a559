// The menu scenes.
public static class MenuScenes
{
    public static void MainMenu() { }
    public static void LevelSelect() { }
    public static void Credits() { }
    public static void Shop() { }
    public static void Callibration() { }
    public static void OldShop() { }
}
