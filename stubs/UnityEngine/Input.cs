// Stands in for Unity's Input: this frame's touches, keys and mouse press, which the host gives
// before each frame (the touch screen's stand-in).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97,
        X = 120
    }

    public static class Input
    {
        static Touch[] frameTouches = new Touch[0];
        static KeyCode[] frameKeys = new KeyCode[0];
        static bool frameClick;

        // The host's side: what the player does during the next frame.
        public static void SetFrame(Touch[] touches, KeyCode[] keys, bool click)
        {
            frameTouches = touches ?? new Touch[0];
            frameKeys = keys ?? new KeyCode[0];
            frameClick = click;
        }

        public static int touchCount { get { return frameTouches.Length; } }

        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }

        public static bool GetKeyDown(KeyCode key) { return System.Array.IndexOf(frameKeys, key) >= 0; }

        // Unity simulates the mouse from touches, so a beginning touch is a press of button 0.
        public static bool GetMouseButtonDown(int button)
        {
            if (frameClick) return true;
            foreach (Touch t in frameTouches)
                if (t.phase == TouchPhase.Began) return true;
            return false;
        }
    }
}
