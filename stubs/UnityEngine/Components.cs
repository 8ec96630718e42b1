// Stand-in for the Unity engine (which can't be had here): animator parameters, renderers, audio, resources,
// UnityEvent, and the Android app that hosts the game on phones (a host, not rebuilt: its activity records the
// events it is sent, gives the app id, and never has a reward video loaded).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    // No camera culling: visible while enabled and active.
    public class Renderer : Behaviour
    {
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Engine.Log.Add((loop ? "music " : "sound ") + clip.name);
        }

        public void Pause() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Resources
    {
        // Finds "<path>.*" under the Resources folder copied beside the build output.
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Path.GetFileName(path);
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(folder) || Directory.GetFiles(folder, file + ".*").Length == 0) return null;
            return new AudioClip { name = file } as T;
        }
    }

    public class AndroidJavaObject : System.IDisposable
    {
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(className + "." + fieldName);

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "Event") Engine.Log.Add("event " + args[0]);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = methodName switch
            {
                "getApplicationContext" => new AndroidJavaObject("android.content.Context"),
                "getPackageName" => Application.identifier,
                _ => default(T),
            };
            return (T)result;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var call in listeners.ToArray()) call(); }
    }
}
