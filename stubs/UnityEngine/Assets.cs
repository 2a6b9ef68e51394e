// Stands in for Unity assets and loading: AssetBundle (a folder, one file per asset), WWW (local files), Texture2D, AudioClip/AudioSource, ScriptableObject, Resources, SceneManager, SpriteAtlas.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    // Reads a local file at once.
    public class WWW
    {
        public WWW(string url)
        {
            // The argument is read as a local file path at once, unlike Unity's WWW, which
            // downloads a URL over several frames.
            try { text = File.ReadAllText(url); }
            catch (Exception e) { error = e.Message; }
        }
        public string text { get; }
        public string error { get; }
        public bool isDone => true;
        public void Dispose() { }
    }

    public class ScriptableObject : Object
    {
    }

    // Holds no pixels.
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored, and no pixel storage is made, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public enum AudioDataLoadState { Loaded }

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
        public void Play() { }
        public void Stop() { }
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

        // An Android package path "...!assets/x" is streamingAssetsPath + "/x".
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            int i = path.IndexOf("!assets", StringComparison.Ordinal);
            string dir = i < 0 ? path : Application.streamingAssetsPath + path.Substring(i + 7);
            if (Directory.Exists(dir)) return new AssetBundleCreateRequest { assetBundle = new AssetBundle { dir = dir, name = Path.GetFileName(dir) } };
            Debug.LogError("Unable to open archive file: " + path);
            return new AssetBundleCreateRequest();
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name) as T;
        public Object LoadAsset(string name)
        {
            string file = Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
            if (file == null) return null;
            if (loaded.TryGetValue(file, out Object o) && o) return o;
            return loaded[file] = Read(file);
        }

        static Object Read(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            Object o = null;
            if (ext == ".png") o = new Texture2D(0, 0);
            else if (ext == ".asset")
            {
                string json = File.ReadAllText(file);
                string cls = (string)JObject.Parse(json)["m_Script"];
                Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(cls)).FirstOrDefault(x => x != null);
                if (t == null) { Debug.LogError("No script class " + cls + " for " + file); return null; }
                o = (Object)Ser.Create(t);
                JsonUtility.FromJsonOverwrite(json, o);
            }
            else if (Path.GetFileName(file) == "AssetBundleManifest")
                o = new AssetBundleManifest { deps = JObject.Parse(File.ReadAllText(file)).Properties().ToDictionary(p => p.Name, p => p.Value.ToObject<string[]>()) };
            if (o != null) o.name = name;
            return o;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Clear();
            // The argument is ignored and loaded objects are never destroyed, unlike Unity, where
            // true destroys them.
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
        /// <summary>
        /// Frees nothing, unlike Unity, which unloads unreferenced assets.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    // Nothing is loaded.
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => new AsyncOperation();
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}
