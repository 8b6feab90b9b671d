// Stand-in for UnityEngine (Unity 4.x): audio, rendering assets (no drawing), particles, WWW, AssetBundle, Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Every clip reports a length of 1 second here, whereas Unity reports the clip's real
    /// duration. As a result, a non-looping source stops counting as playing after one second.
    /// </summary>
    public class AudioClip : Object { public float length => 1f; }

    public class AudioListener : Behaviour { public static bool pause { get; set; } }

    public class AudioSource : Behaviour
    {
        float start, pausedAt = -1; bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        float Length => clip == null ? 0 : clip.length;
        public bool isPlaying => playing && pausedAt < 0 && (loop || Time.time - start < Length);
        public void Play() { start = pausedAt >= 0 && playing ? Time.time - pausedAt : Time.time; pausedAt = -1; playing = clip != null; }
        public void Pause() { if (isPlaying) pausedAt = Time.time - start; }
        public void Stop() { playing = false; pausedAt = -1; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { }
        public bool isPowerOfTwo { get; set; }
        public void Release() { }
    }
    public class LightProbes : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Vector2 mainTextureOffset { get => props.TryGetValue("_MainTex_ST", out var v) ? (Vector2)v : Vector2.zero; set => props["_MainTex_ST"] = value; }
        public Color GetColor(string propertyName) => props.TryGetValue(propertyName, out var v) && v is Color c ? c : Color.white;
        public void SetColor(string propertyName, Color color) => props[propertyName] = color;
        public void SetFloat(string propertyName, float value) => props[propertyName] = value;
        public void SetTexture(string propertyName, Texture texture) => props[propertyName] = texture;
        public void SetTextureOffset(string propertyName, Vector2 offset) => props[propertyName + "_ST"] = offset;
        public void SetVector(string propertyName, Vector4 vector) => props[propertyName] = vector;
        internal Material Copy()
        {
            var m = new Material { name = name };
            foreach (var kv in props) m.props[kv.Key] = kv.Value;
            return m;
        }
    }

    public class Renderer : Component
    {
        Material shared;
        [NonSerialized] bool own;
        public bool enabled { get; set; } = true;
        public Material material
        {
            get { if (!own) { shared = shared == null ? new Material { name = "Default-Diffuse" } : shared.Copy(); own = true; } return shared; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; } = true;
        /// <summary>
        /// Play and Stop do nothing here, whereas in Unity they start and stop the system's
        /// emission and simulation.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public enum FogMode { Linear = 1 }
    public sealed class RenderSettings : Object
    {
        public static Color ambientLight { get; set; }
        public static Color fogColor { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }
        public static FogMode fogMode { get; set; }
    }
    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
        public Texture2D lightmapNear { get; set; }
    }
    public sealed class LightmapSettings : Object
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightProbes lightProbes { get; set; }
    }

    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> task;
        AssetBundle bundle;
        public WWW(string url)
        {
            try { task = url.StartsWith("file://") ? Task.FromResult(File.ReadAllBytes(new Uri("file:///" + url.Substring(7).TrimStart('/')).LocalPath)) : http.GetByteArrayAsync(url); }
            catch (Exception e) { task = Task.FromException<byte[]>(e); }
        }
        public bool isDone => task.IsCompleted;
        public AssetBundle assetBundle { get { try { return bundle ??= new AssetBundle(System.Text.Encoding.UTF8.GetString(task.Result)); } catch (AggregateException) { return null; } } }
    }

    public sealed class AssetBundle : Object
    {
        readonly List<string> names;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        /// <summary>
        /// A bundle here is a text file with one asset name per line. Load returns a cached
        /// placeholder for each name and type, not the asset Unity reads from a binary bundle.
        /// </summary>
        internal AssetBundle(string text) { names = text.Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0).ToList(); }
        public Object Load(string name) => Load(name, typeof(Object));
        public Object Load(string name, Type type)
        {
            if (destroyed || !names.Contains(name)) return null;
            string key = name + "\n" + type.FullName;
            if (!loaded.TryGetValue(key, out var o)) loaded[key] = o = Player.Placeholder(name, type);
            return o;
        }
        public Object[] LoadAll() => names.Select(n => Load(n)).ToArray();
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (var o in loaded.Values) if (o != null) o.destroyed = true;
            loaded.Clear(); destroyed = true;
        }
    }

    public class AndroidJavaObject
    {
        readonly string className;
        internal AndroidJavaObject(string className) { this.className = className; }
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)new AndroidJavaObject("activity");
            return default;
        }
        /// <summary>
        /// Call gives "device-0" for getDeviceId and the current Unix time in milliseconds for
        /// getTime. For any other method it logs and returns the default, whereas Unity invokes the
        /// Java method.
        /// </summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object r = methodName switch
            {
                "getDeviceId" => "device-0",
                "getTime" => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                _ => null,
            };
            if (r is ReturnType t) return t;
            Debug.Log($"[android] {methodName}({string.Join(", ", args)})");
            return default;
        }
        public void Call(string methodName, params object[] args)
        {
            Debug.Log($"[android] {methodName}({string.Join(", ", args)})");
            if (methodName == "Exit" || methodName == "quit") Application.Quit();
        }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
}
