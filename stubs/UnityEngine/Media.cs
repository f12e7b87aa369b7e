// A stand-in for the Unity engine: sound, animation, text, UI, input and scene loading. Nothing is
// heard or drawn; Host.Screen() shows the state as text.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// The source plays for ever here; in Unity isPlaying turns false once a clip that does not
        /// loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AnimationClip : Object
    {
        // Posing an object is the renderer's part: it changes nothing here.
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class Animation : Component
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public bool isPlaying { get; private set; }
        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
        public AnimationClip GetClip(string name) => clips.GetValueOrDefault(name);
        /// <summary>
        /// This plays nothing and always returns true; Unity plays the default clip and returns
        /// false when there is none.
        /// </summary>
        public bool Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class Input
    {
        internal static HashSet<string> down = new HashSet<string>(), pressed = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static bool GetKeyDown(string name) => down.Contains(name);
        /// <summary>
        /// An axis that was never set reads 0 here; Unity reports an error for an axis missing from
        /// its input settings.
        /// </summary>
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Host.sceneToLoad = Host.scenes[index].name;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.sceneToLoad = sceneName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(0.2f, 0.2f, 0.2f, 1);
    }

    public class Image : Component
    {
        public float fillAmount = 1;
    }

    public class Slider : Component
    {
        float v;
        public float minValue = 0, maxValue = 1;
        public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
