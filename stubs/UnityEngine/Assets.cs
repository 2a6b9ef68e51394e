// Stands in for Unity assets and loading: AssetBundle (a folder, one file per asset), WWW (local files),
// Texture2D, AudioClip/AudioSource, ScriptableObject, Resources, SceneManager, SpriteAtlas.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    static class LocalPath
    {
        // "file://x" is x; an Android package path "...!assets/x" (or "...!/assets/x") is streamingAssetsPath + "/x".
        internal static string Of(string url)
        {
            int i = url.IndexOf("!assets", StringComparison.Ordinal);
            if (i < 0) i = url.IndexOf("!/assets", StringComparison.Ordinal);
            if (i >= 0) return Application.streamingAssetsPath + url.Substring(url.IndexOf("assets", i, StringComparison.Ordinal) + 6);
            return url.StartsWith("file://") ? url.Substring(7) : url;
        }
    }

    public class WWW
    {
        public WWW(string url)
        {
            this.url = url;
            try { bytes = File.ReadAllBytes(LocalPath.Of(url)); }
            catch (Exception e) { error = e.Message; bytes = new byte[0]; }
        }
        public string url { get; }
        public byte[] bytes { get; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public string error { get; }
        public bool isDone => true;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Ser.Create(type);
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    // A placeholder clip: a name and a length, no samples.
    public class AudioClip : Object
    {
        public float length;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool LoadAudioData() => true;
    }

    // No sound device: it only records what it is told.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    // A bundle is a folder; each file is one asset: .png a Texture2D, .asset a ScriptableObject (JSON, class in "m_Script"),
    // "AssetBundleManifest" the manifest (JSON: bundle name -> direct dependencies).
    public class AssetBundle : Object
    {
        string dir;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            string dir = LocalPath.Of(path);
            if (!Directory.Exists(dir))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { dir = dir, name = Path.GetFileName(dir) };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name) as T;
        public Object LoadAsset(string name)
        {
            string file = Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase))
                ?? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            if (file == null) return null;
            if (loaded.TryGetValue(file, out Object o) && o) return o;
            return loaded[file] = Read(file);
        }

        static Object Read(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            Object o = null;
            if (ext == ".png")
            {
                byte[] b = File.ReadAllBytes(file);
                Func<int, int> be = i => b.Length >= i + 4 ? (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3] : 0;
                o = new Texture2D(be(16), be(20));
            }
            else if (ext == ".asset")
            {
                string json = File.ReadAllText(file);
                string cls = (string)JObject.Parse(json)["m_Script"];
                Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(cls)).FirstOrDefault(x => x != null);
                if (t == null) { Debug.LogError("No script class " + cls + " for " + file); return null; }
                o = ScriptableObject.CreateInstance(t);
                JsonUtility.FromJsonOverwrite(json, o);
            }
            else if (Path.GetFileName(file) == "AssetBundleManifest")
                o = new AssetBundleManifest { deps = JObject.Parse(File.ReadAllText(file)).Properties().ToDictionary(p => p.Name, p => p.Value.ToObject<string[]>()) };
            if (o != null) o.name = name;
            return o;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in loaded.Values) Destroy(o);
            loaded.Clear();
            destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        internal Dictionary<string, string[]> deps;
        public string[] GetDirectDependencies(string assetBundleName) => deps.TryGetValue(assetBundleName, out string[] d) ? d : new string[0];
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Nothing is loaded: the scene name is recorded.
    public static class SceneManager
    {
        internal static string active = "";
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            active = sceneName;
            return new AsyncOperation();
        }
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
