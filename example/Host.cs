// The host's side of a run: starts the game at a scene as a fresh process would, and turns typed
// commands into frames, touches, keys and clicks (the touch screen's stand-in) or into what a
// person would see (the display's stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    static readonly Vector2 screenCentre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
    readonly TextWriter output;

    public Host(TextWriter output) { this.output = output; }

    // A fresh start of the game at a scene: nothing kept from an earlier run but the preferences.
    public void Start(string scene)
    {
        Scenes.Register();
        Engine.Reset();
        LoadingScreen.spawned = false;
        LoadingScreen.loadingScreen = null;
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    public void Frames(int count, Touch[] touches = null, KeyCode[] keys = null, bool click = false)
    {
        for (int i = 0; i < count; i++)
        {
            Input.SetFrame(touches, keys, click);
            Engine.Step();
        }
    }

    public void Wait(float seconds) { Frames((int)Math.Round(seconds / Time.frameStep)); }

    static Touch Finger(TouchPhase phase, Vector2 position) { return new Touch { phase = phase, position = position }; }

    public void Tap()
    {
        Frames(1, new[] { Finger(TouchPhase.Began, screenCentre) });
        Frames(1, new[] { Finger(TouchPhase.Ended, screenCentre) });
    }

    public void Hold(float seconds)
    {
        Frames(1, new[] { Finger(TouchPhase.Began, screenCentre) });
        Frames(Math.Max(0, (int)Math.Round(seconds / Time.frameStep) - 2), new[] { Finger(TouchPhase.Stationary, screenCentre) });
        Frames(1, new[] { Finger(TouchPhase.Ended, screenCentre) });
    }

    public void Swipe(Vector2 direction)
    {
        Vector2 end = screenCentre + direction * (UnityEngine.Screen.height / 5f);
        Frames(1, new[] { Finger(TouchPhase.Began, screenCentre) });
        Frames(1, new[] { Finger(TouchPhase.Moved, (screenCentre + end) / 2) });
        Frames(1, new[] { Finger(TouchPhase.Ended, end) });
    }

    // The active object of that name that carries a T and is not clipped, or null.
    public static T Find<T>(string name) where T : Component
    {
        foreach (GameObject go in Engine.SceneObjects())
            if (go.name == name && go.GetComponent<T>() != null && !Clipped(go)) return go.GetComponent<T>();
        return null;
    }

    // An element inside a rect of zero width or height is clipped by it, as a shut window clips
    // what it holds: it can't be seen or reached.
    static bool Clipped(GameObject go)
    {
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            if (t is RectTransform rect && (rect.sizeDelta.x == 0 || rect.sizeDelta.y == 0)) return true;
        return false;
    }

    // Whether a tap on the element can reach it, else says why not: none of that name is there,
    // or the loading screen's background, while it is up, lies over it and takes the tap.
    bool Reaches(Component element, string name, string missing)
    {
        if (element == null) { output.WriteLine(missing + name + " here"); return false; }
        Image cover = LoadingScreen.loadingScreen == null ? null : LoadingScreen.loadingScreen.loadingScreenBg;
        if (cover == null || !cover.gameObject.activeInHierarchy) return true;
        for (Transform t = element.transform; t != null; t = t.parent)
            if (t == cover.transform) return true;
        output.WriteLine("the loading screen covers " + name);
        return false;
    }

    // Hands a pointer event to the element's handlers as the event system does: a script's
    // exception is logged like the engine's others, and the run goes on.
    static void Send(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Engine.Report(e); }
    }

    // A tap on a button or toggle; that frame also counts as a mouse press.
    public bool Click(string name)
    {
        Selectable target = Find<Button>(name) ?? (Selectable)Find<Toggle>(name);
        if (!Reaches(target, name, "no button or toggle ")) return false;
        var data = new PointerEventData { position = target.transform.position };
        Send(() => { if (target is Button button) button.OnPointerClick(data); else ((Toggle)target).OnPointerClick(data); });
        Frames(1, click: true);
        return true;
    }

    public bool Pointer(string name, bool down)
    {
        EventTrigger trigger = Find<EventTrigger>(name);
        if (!Reaches(trigger, name, "no pointer events on ")) return false;
        var data = new PointerEventData { position = trigger.transform.position };
        Send(() => { if (down) trigger.OnPointerDown(data); else trigger.OnPointerUp(data); });
        Frames(1);
        return true;
    }

    public bool Drag(string name, float dx, float dy)
    {
        EventTrigger trigger = Find<EventTrigger>(name);
        if (!Reaches(trigger, name, "no drag events on ")) return false;
        Vector2 start = trigger.transform.position;
        Send(() => trigger.OnBeginDrag(new PointerEventData { position = start }));
        const int moves = 5;
        for (int i = 1; i <= moves; i++)
        {
            Vector2 at = start + new Vector2(dx, dy) * i / moves;
            Send(() => trigger.OnDrag(new PointerEventData { position = at }));
            Frames(1);
        }
        Send(() => trigger.OnEndDrag(new PointerEventData { position = start + new Vector2(dx, dy) }));
        Frames(1);
        return true;
    }

    // What a person would see: the scene, the UI elements in hierarchy order, the world's sprites in view.
    public List<string> Screen()
    {
        var lines = new List<string> { "scene " + SceneManager.GetActiveScene().name };
        Camera camera = UnityEngine.Object.FindObjectOfType<Camera>();
        var sprites = new List<string>();
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (Clipped(go)) continue;
            string name = go.name;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Text text && text.enabled && Seen(text.color))
                    lines.Add("text " + name + ": " + text.text.Replace("\n", "\\n"));
                else if (c is Image image && image.enabled && image.sprite != null && Seen(image.color))
                    lines.Add("image " + name + ": " + image.sprite.name);
                else if (c is Button button)
                    lines.Add("button " + name + ": " + OnOff(button.interactable));
                else if (c is Toggle toggle)
                    lines.Add("toggle " + name + ": " + OnOff(toggle.isOn) + " " + OnOff(toggle.interactable));
                else if (c is Slider slider)
                    lines.Add("slider " + name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is SpriteRenderer sr && camera != null && sr.sprite != null && Seen(sr.color) && InView(camera, sr.transform.position))
                    sprites.Add("sprite " + name + " " + sr.transform.position.x.ToString("0.00", CultureInfo.InvariantCulture)
                        + " " + sr.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture) + Turned(sr.transform)
                        + (sr.sprite.name != name.Replace("(Clone)", "") ? " showing " + sr.sprite.name : ""));
            }
        }
        lines.AddRange(sprites);
        return lines;
    }

    // " turned A" for an object turned about z, A in whole degrees from -179 to 180; else nothing.
    static string Turned(Transform t)
    {
        Vector3 r = t.rotation * Vector3.right;
        int a = (int)Math.Round(Math.Atan2(r.y, r.x) * 180 / Math.PI);
        if (a == -180) a = 180;
        return a == 0 ? "" : " turned " + a;
    }

    // A colour more than 99% transparent is as good as clear to the eye.
    static bool Seen(Color color) { return color.a >= 0.01f; }

    static string OnOff(bool value) { return value ? "on" : "off"; }

    static bool InView(Camera camera, Vector3 p)
    {
        Vector3 c = camera.transform.position;
        float h = camera.orthographicSize, w = h * camera.aspect;
        return p.x >= c.x - w && p.x <= c.x + w && p.y >= c.y - h && p.y <= c.y + h;
    }

    // Runs one typed command and writes what it shows; a bad line says so and the run goes on.
    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = string.Join(" ", words, 1, words.Length - 1);
        switch (words[0])
        {
            case "wait":
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
                else output.WriteLine("wait takes seconds: " + line);
                return;
            case "click":
                Click(rest);
                return;
            case "press":
            case "release":
                Pointer(rest, words[0] == "press");
                return;
            case "drag":
                if (words.Length >= 4
                    && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                    && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                {
                    Drag(string.Join(" ", words, 1, words.Length - 3), dx, dy);
                }
                else output.WriteLine("drag takes NAME DX DY: " + line);
                return;
            case "tap":
                Tap();
                return;
            case "hold":
                if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float held)) Hold(held);
                else output.WriteLine("hold takes seconds: " + line);
                return;
            case "swipe":
                Vector2? direction = rest == "up" ? Vector2.up : rest == "down" ? Vector2.down
                    : rest == "left" ? -Vector2.right : rest == "right" ? Vector2.right : (Vector2?)null;
                if (direction.HasValue) Swipe(direction.Value);
                else output.WriteLine("swipe takes up, down, left or right: " + line);
                return;
            case "key":
                if (Enum.TryParse(rest, out KeyCode key)) Frames(1, keys: new[] { key });
                else output.WriteLine("no key " + rest);
                return;
            case "screen":
                foreach (string shown in Screen()) output.WriteLine(shown);
                return;
            case "prefs":
                foreach (string pref in PlayerPrefs.Lines()) output.WriteLine(pref);
                return;
            default:
                output.WriteLine("not a command: " + line);
                return;
        }
    }
}
