// Stands in for Unity's Debug and Screen: the log goes to standard error, the player's log; the
// screen is 1920 by 1080.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { System.Console.Error.WriteLine(message); }
    }

    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }
}
