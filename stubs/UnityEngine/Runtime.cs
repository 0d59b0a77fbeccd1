// Stand-in for the Unity engine's services (Time, Debug, Application, PlayerPrefs, Resources, Input, Screen,
// SystemInfo, yield instructions) and its asset and device components, which hold their state plainly: there is
// no renderer, audio device, camera or phone here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        /// <summary>
        /// This never resets, since no level is loaded here: it equals time.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }
        internal static void Reset() { time = 0; deltaTime = 0; unscaledDeltaTime = 0; realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Debug
    {
        /// <summary>Every line logged, kept for the tests.</summary>
        public static readonly List<string> Logs = new List<string>();
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogException(Exception e) { Engine.Report(e); }
        static void Write(string s) { lock (Logs) Logs.Add(s); Console.WriteLine(s); }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// These are fixed values: the platform is always LinuxPlayer, and the code never sees the
        /// editor.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;

        /// <summary>GAME_LANGUAGE names the language (English, Korean, ...); otherwise the machine's culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                SystemLanguage l;
                if (!string.IsNullOrEmpty(s) && Enum.TryParse(s, true, out l)) return l;
                string c = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                // Only Korean, Chinese and Japanese cultures are told apart; any other culture
                // reports English.
                return c == "ko" ? SystemLanguage.Korean : c == "zh" ? SystemLanguage.Chinese : c == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;
            }
        }

        /// <summary>GAME_DATA, else a folder in the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameClient");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        public static void Quit() { Debug.Log("Application.Quit"); Engine.Quit(); }
        /// <summary>
        /// Nothing is opened; the link is only logged.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
        public static string version { get { return "1.0.2"; } }
    }

    public static class SystemInfo
    {
        /// <summary>GAME_DEVICE_ID, so that two clients on one machine can be told apart.</summary>
        public static string deviceUniqueIdentifier
        {
            get { string s = Environment.GetEnvironmentVariable("GAME_DEVICE_ID"); return string.IsNullOrEmpty(s) ? Environment.MachineName : s; }
        }
        public static string deviceModel { get { return "Stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
        public static bool fullScreen;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Handheld
    {
        public static int Vibrations;
        public static void Vibrate() { Vibrations++; Debug.Log("Handheld.Vibrate"); }
    }

    /// <summary>PlayerPrefs kept in a file in persistentDataPath, so settings survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
            // The file is read again whenever persistentDataPath changes, so a test that points
            // GAME_DATA elsewhere gets that folder's settings.
            if (s_Values != null && s_File == file) return s_Values;
            s_File = file;
            s_Values = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                {
                    int i = line.IndexOf('\t');
                    if (i > 0) s_Values[line.Substring(0, i)] = Uri.UnescapeDataString(line.Substring(i + 1));
                }
            return s_Values;
        }
        /// <summary>
        /// Each change writes the whole file at once, where Unity writes on Save or on quit.
        /// </summary>
        static void Set(string key, string v) { Values()[key] = v; Save(); }
        static string Get(string key) { string v; return Values().TryGetValue(key, out v) ? v : null; }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { int v; return int.TryParse(Get(key), NumberStyles.Any, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { float v; return float.TryParse(Get(key), NumberStyles.Any, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
        public static bool HasKey(string key) { return Get(key) != null; }
        public static void DeleteKey(string key) { Values().Remove(key); Save(); }
        public static void DeleteAll() { Values().Clear(); Save(); }
        public static void Save()
        {
            Values();
            File.WriteAllLines(s_File, s_Values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
        }
        /// <summary>Drops what is held in memory, as a restart does; the file stays.</summary>
        public static void Reload() { s_Values = null; }
    }

    /// <summary>TextAssets are read from the Resources folder copied beside the game's assembly; art, sound and prefabs
    /// load as blank placeholders named by their path.</summary>
    public static class Resources
    {
        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                // A missing asset gives null only when a TextAsset is asked for; Load of a plain
                // Object falls through to a blank, inactive GameObject, where Unity gives null.
                if (type == typeof(TextAsset)) return null;
                type = typeof(GameObject);
            }
            if (type == typeof(GameObject))
            {
                GameObject g = new GameObject(Path.GetFileName(path));
                g.SetActive(false);
                return g;
            }
            // Any other type is created blank and named by its path, whatever the path, so a
            // missing sprite or clip is never null.
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = path;
            return o;
        }
        /// <summary>A sprite sheet: the sheet's texture's place, then its sprite, both blank and named by the path.</summary>
        public static T[] LoadAll<T>(string path) where T : Object { return new T[] { Load<T>(path), Load<T>(path) }; }
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return new System.IO.StreamReader(new MemoryStream(m_Bytes), true).ReadToEnd(); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public enum KeyCode { None, Escape, Return, Space, Backspace, Menu }

    /// <summary>Keys pressed by the host or a test are down for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Next = new HashSet<KeyCode>();
        public static void Press(KeyCode key) { s_Next.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>
        /// This is true only in the frame after Press, the same as GetKeyDown; no key stays held
        /// over frames.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        /// <summary>
        /// This is never true, and the mouse, axis and touch readings below stay at zero.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static float GetAxis(string axis) { return 0f; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        internal static void EndFrame() { s_Down.Clear(); s_Down.UnionWith(s_Next); s_Next.Clear(); }
        internal static void Reset() { s_Down.Clear(); s_Next.Clear(); }
    }

    // ---- coroutines ----
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Method;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal bool m_Done, m_Stopped;
    }

    /// <summary>Waits in game time (scaled by Time.timeScale).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        internal float m_Until;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; set; }
        /// <summary>
        /// Progress is only ever 0 or 1, with nothing in between.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public bool allowSceneActivation = true;
    }

    // ---- assets ----
    public class Texture : Object
    {
        public int width = 100, height = 100;
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Nothing is decoded: any non-empty data counts as loaded, and the size stays as it was.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
    }
    public class AudioClip : Object { public float length = 1f; }
    public class Font : Object { }
    /// <summary>
    /// Any name gives a shader, where Unity gives null for a shader it cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }

    /// <summary>Layers by name, numbered in the order they are first asked for (the project's layer table is in its scene settings).</summary>
    public static class LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default" };
        /// <summary>
        /// This never returns -1: an unknown name gets the next number.
        /// </summary>
        public static int NameToLayer(string name) { if (!s_Names.Contains(name)) s_Names.Add(name); return s_Names.IndexOf(name); }
        public static string LayerToName(int layer) { return layer < s_Names.Count ? s_Names[layer] : ""; }
    }
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        /// <summary>
        /// The property name is ignored here and in SetTextureScale and SetColor; each of them sets
        /// the main texture's offset or scale, or the main color.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 offset) { mainTextureOffset = offset; }
        public void SetTextureScale(string name, Vector2 scale) { mainTextureScale = scale; }
        public void SetColor(string name, Color c) { color = c; }
        public Shader shader;
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture t) { m_Textures[name] = t; if (name == "_MainTex") mainTexture = t; }
        /// <summary>
        /// Any property id replaces the main texture.
        /// </summary>
        public void SetTexture(int nameID, Texture t) { m_Textures["#" + nameID] = t; mainTexture = t; }
        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }
    }

    // ---- device and renderer components ----
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] m_Materials;
        /// <summary>A blank renderer has three material slots (the table model's count).</summary>
        public Material[] materials
        {
            get { return m_Materials ?? (m_Materials = new[] { new Material { name = gameObject.name }, new Material { name = gameObject.name }, new Material { name = gameObject.name } }); }
            set { m_Materials = value; }
        }
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        /// <summary>
        /// This is the same material as material, with no shared asset behind it; the materials
        /// array is also handed out as is, not copied on each call as in Unity.
        /// </summary>
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This returns any camera found, not only one tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public float orthographicSize = 5f, fieldOfView = 60f, aspect = 16f / 9f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor;
        public int cullingMask = -1;
        public float depth;
    }

    /// <summary>Holds what plays: the clip, whether it plays, and each one-shot in order.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake;
        public bool isPlaying { get; private set; }
        public readonly List<string> Played = new List<string>();
        /// <summary>
        /// A null clip plays nothing; once playing, isPlaying stays true until Stop or Pause, since
        /// no clip ever ends here.
        /// </summary>
        public void Play() { isPlaying = clip != null; if (clip != null) Played.Add(clip.name); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c) { if (c != null) Played.Add(c.name); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startLifetime = 1f, startSpeed = 1f, duration = 1f;
        public Color startColor = Color.white;
        public bool loop;
        public bool isPlaying { get; private set; }
        public int PlayCount;
        /// <summary>
        /// isPlaying stays true until Stop; Clear and Simulate do nothing.
        /// </summary>
        public void Play() { isPlaying = true; PlayCount++; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
        public void Simulate(float t) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        /// <summary>
        /// The clip name is ignored, so any name plays and returns true.
        /// </summary>
        public bool Play(string name) { return Play(); }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Off an Android device Unity's constructor fails; the code catches it.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject " + className + ": Java is not available off an Android device"); }
        protected AndroidJavaObject() { }
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { throw new Exception("AndroidJavaClass " + className + ": Java is not available off an Android device"); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = "Main" }; }
        /// <summary>
        /// The call is only logged: no scene loads, and GetActiveScene stays Main.
        /// </summary>
        public static void LoadScene(string name) { Debug.Log("LoadScene " + name); }
        public static void LoadScene(int index) { Debug.Log("LoadScene " + index); }
        /// <summary>
        /// The operation is done at once, with progress already at 1.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name) { LoadScene(name); return new AsyncOperation { isDone = true }; }
    }
}
