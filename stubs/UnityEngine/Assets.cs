// Stands in for the Unity engine: assets, Resources, audio, animation, PlayerPrefs, Application, scenes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    // Placeholders: the layout gives them by name, and missing art loads as null.
    public sealed class Sprite : Object { internal Sprite() { } }
    public sealed class AudioClip : Object { internal AudioClip() { } }

    public sealed class AudioSource : Component
    {
        public float volume = 1;
        public AudioClip clip;
        /// <summary>What was played, with the loudness it was played at (volume × volumeScale).</summary>
        [NonSerialized] public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip clip, float volume)>();
        /// <summary>
        /// Each call only adds the clip and its loudness to oneShots, so no sound is played, unlike
        /// Unity, where PlayOneShot plays the clip through this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add((clip, volume * volumeScale));
    }

    public sealed class Animator : Component
    {
        public float speed = 1;
        [SerializeField] internal List<string> events = new List<string>(); // "state:method", from the layout
        internal string pending;
        internal int due;

        // A state with an animation event calls that method on this object (like SendMessage) one frame later.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Host.animators.Remove(this);
            var e = events.Find(x => x.StartsWith(stateName + ":"));
            if (e == null) return;
            pending = e.Substring(stateName.Length + 1);
            due = Host.Frame + 1;
            Host.animators.Add(this);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        // From the program's Resources/ folder: ".prefab" as a GameObject asset, ".xml" as a TextAsset.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!cache.TryGetValue(path, out var o))
            {
                var b = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (File.Exists(b + ".prefab")) o = Layout.Build(File.ReadAllText(b + ".prefab"), b + ".prefab")[0];
                else if (File.Exists(b + ".xml")) o = new TextAsset(File.ReadAllText(b + ".xml")) { name = Path.GetFileName(path) };
                cache[path] = o;
            }
            return !(o is null) && systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    public static class Application
    {
        internal static bool quit;
        // $PERSISTENT_DATA_PATH when set, else ~/.config/unity3d/<program>.
        public static string persistentDataPath
        {
            get
            {
                var e = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return !string.IsNullOrEmpty(e) ? e : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    ".config", "unity3d", AppDomain.CurrentDomain.FriendlyName);
            }
        }
        public static void Quit() => quit = true;
    }

    // Kept in persistentDataPath/PlayerPrefs.txt, one "key<TAB>type+value" a line; reloaded when the path changes.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> d;
        static string dir;
        static string FilePath => Path.Combine(dir, "PlayerPrefs.txt");
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static Dictionary<string, string> D
        {
            get
            {
                var p = Application.persistentDataPath;
                if (d != null && p == dir) return d;
                dir = p;
                d = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                        if (line.IndexOf('\t') is int i && i > 0) d[line.Substring(0, i)] = line.Substring(i + 1);
                return d;
            }
        }

        internal static void Forget() => d = null;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            D.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1), Inv) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            D.TryGetValue(key, out var v) && v[0] == 'f' ? float.Parse(v.Substring(1), Inv) : defaultValue;
        public static void SetInt(string key, int value) => Put(key, "i" + value.ToString(Inv));
        public static void SetFloat(string key, float value) => Put(key, "f" + value.ToString("R", Inv));

        static void Put(string key, string value)
        {
            D[key] = value;
            Directory.CreateDirectory(dir);
            // The whole file is rewritten on every SetInt or SetFloat, unlike Unity, which keeps
            // changes in memory until PlayerPrefs.Save or a normal quit writes them.
            File.WriteAllLines(FilePath, d.Select(p => p.Key + "\t" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Builds Scenes/&lt;name&gt;.scene, replacing the last scene's objects except DontDestroyOnLoad ones.</summary>
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
    }
}
