// Stands in for Unity's sprites, sound and animation: SpriteRenderer, Sprite and AudioClip (blank
// placeholders with a name), Animator (keeps its parameters), AudioSource (state only; each play
// is written to the log as the sound device's stand-in) and Camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { bools[name] = true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float time;
        public float volume = 1f;
        /// <summary>
        /// Only Stop and Pause clear this, so it stays true after the clip would have ended. In
        /// Unity it turns false once the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        void Sound(AudioClip played) { Debug.Log("audio " + gameObject.name + ": " + (played != null ? played.name : "none")); }

        public void Play()
        {
            isPlaying = true;
            Sound(clip);
        }

        /// <summary>
        /// The delay is ignored and the clip sounds at once. Unity starts it after the given number
        /// of seconds.
        /// </summary>
        public void PlayDelayed(float delay)
        {
            isPlaying = true;
            Sound(clip);
        }

        public void PlayOneShot(AudioClip oneShot) { Sound(oneShot); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
    }
}
