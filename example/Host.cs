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

    // The active object of that name that carries a T, or null.
    public static T Find<T>(string name) where T : Component
    {
        foreach (GameObject go in Engine.SceneObjects())
            if (go.name == name && go.GetComponent<T>() != null) return go.GetComponent<T>();
        return null;
    }

    // A tap on a button or toggle; that frame also counts as a mouse press.
    public bool Click(string name)
    {
        var data = new PointerEventData();
        Button button = Find<Button>(name);
        Toggle toggle = Find<Toggle>(name);
        if (button != null) { data.position = button.transform.position; button.OnPointerClick(data); }
        else if (toggle != null) { data.position = toggle.transform.position; toggle.OnPointerClick(data); }
        else return false;
        Frames(1, click: true);
        return true;
    }

    public bool Pointer(string name, bool down)
    {
        EventTrigger trigger = Find<EventTrigger>(name);
        if (trigger == null) return false;
        var data = new PointerEventData { position = trigger.transform.position };
        if (down) trigger.OnPointerDown(data); else trigger.OnPointerUp(data);
        Frames(1);
        return true;
    }

    public bool Drag(string name, float dx, float dy)
    {
        EventTrigger trigger = Find<EventTrigger>(name);
        if (trigger == null) return false;
        Vector2 start = trigger.transform.position;
        trigger.OnBeginDrag(new PointerEventData { position = start });
        const int moves = 5;
        for (int i = 1; i <= moves; i++)
        {
            trigger.OnDrag(new PointerEventData { position = start + new Vector2(dx, dy) * i / moves });
            Frames(1);
        }
        trigger.OnEndDrag(new PointerEventData { position = start + new Vector2(dx, dy) });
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
                        + " " + sr.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture));
            }
        }
        lines.AddRange(sprites);
        return lines;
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
                if (!Click(rest)) output.WriteLine("no button or toggle " + rest + " here");
                return;
            case "press":
            case "release":
                if (!Pointer(rest, words[0] == "press")) output.WriteLine("no pointer events on " + rest + " here");
                return;
            case "drag":
                if (words.Length >= 4
                    && float.TryParse(words[words.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                    && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                {
                    string name = string.Join(" ", words, 1, words.Length - 3);
                    if (!Drag(name, dx, dy)) output.WriteLine("no drag events on " + name + " here");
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
