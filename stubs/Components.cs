// Plain stand-in for the Unity engine's camera, input, animator, effects, sound, assets and device
// calls, written from this project's calls. It renders, plays and opens nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    public class PropertyAttribute : Attribute { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Renderer : Behaviour { }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1280 by 720 here and can be set; Unity's Screen.width and height are
        /// read-only and give the real screen size.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get { return Engine.components.OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera" && c.gameObject.activeInHierarchy); }
        }

        // Half the view's width and height at one unit ahead.
        Vector2 extent
        {
            get { float h = (float)Math.Tan(fieldOfView * Math.PI / 360); return new Vector2(h * Screen.width / Screen.height, h); }
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector2 e = extent;
            return new Ray(transform.position, transform.rotation * new Vector3((position.x * 2 - 1) * e.x, (position.y * 2 - 1) * e.y, 1));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 e = extent;
            return new Vector3((p.x / p.z / e.x + 1) / 2 * Screen.width, (p.y / p.z / e.y + 1) / 2 * Screen.height, p.z);
        }
    }

    public enum KeyCode { A, Alpha1, Alpha2 }

    public static class Input
    {
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseButton;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }

        // Set by the host for the coming frame.
        public static void PressKey(KeyCode key) { keys.Add(key); }

        public static void Tap(Vector3 position)
        {
            mouseButton = true;
            mousePosition = position;
        }

        internal static void Clear()
        {
            keys.Clear();
            mouseButton = false;
        }
    }

    /// <summary>
    /// Records its parameters. The clips' events are the host's data: when a parameter is set,
    /// each event listed for it sends its message after its time, in scaled time.
    /// </summary>
    public class Animator : Behaviour
    {
        class Pending
        {
            public Animator animator;
            public string parameter, message;
            public float time;
        }

        static List<Pending> pending = new List<Pending>();
        List<Pending> events = new List<Pending>();
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void AddEvent(string parameter, float time, string message)
        {
            events.Add(new Pending { parameter = parameter, time = time, message = message });
        }

        public bool GetBool(string name) { bool value; return parameters.TryGetValue(name, out value) && value; }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value)
                foreach (Pending e in events.Where(e => e.parameter == name))
                    pending.Add(new Pending { animator = this, time = e.time, message = e.message });
        }

        public void SetTrigger(string name) { SetBool(name, true); }

        internal override void OnCloned() { parameters = new Dictionary<string, bool>(); }

        internal static void Tick(float deltaTime)
        {
            foreach (Pending p in pending.ToArray())
            {
                if (p.animator.destroyed)
                    pending.Remove(p);
                else if ((p.time -= deltaTime) <= 0)
                {
                    pending.Remove(p);
                    p.animator.gameObject.SendMessage(p.message);
                }
            }
        }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string lastOpenedURL;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
            lastOpenedURL = url;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// This only prints a line here; Unity's Vibrate makes the device vibrate.
        /// </summary>
        public static void Vibrate() { Console.WriteLine("Vibrate"); }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// This draws nothing here; Unity draws the line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    /// <summary>
    /// Kept as key=value lines in a file, so that they outlast a run.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            if (File.Exists(path))
                foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('=')))
                    values[line[0]] = int.Parse(line[1]);
            return values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Read().TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each SetInt rewrites the whole file at once; Unity keeps the value in memory until
        /// PlayerPrefs.Save or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            File.WriteAllLines(path, values.Select(v => v.Key + "=" + v.Value));
        }
    }

    public static class Resources
    {
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // A file of that name, whatever its extension, gives an asset named after its path; none gives null.
        public static T Load<T>(string path) where T : Object, new()
        {
            string dir = Path.Combine(folder, Path.GetDirectoryName(path));
            if (!Directory.Exists(dir) || !Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Any())
                return null;
            return new T { name = path };
        }

        /// <summary>
        /// Only components are searched here, inactive ones included, so a GameObject or asset type
        /// finds nothing. Unity's version also returns game objects and loaded assets.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() { return Engine.components.OfType<T>().ToArray(); }
    }
}
