// Stands in for Unity serialization: the serialized-field rules, JsonUtility (via Newtonsoft.Json) and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    // Unity's rules: public or [SerializeField] instance fields (base classes first), not [NonSerialized],
    // of a serializable type.
    static class Ser
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] roots = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        internal static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out FieldInfo[] fs)) return fs;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && !roots.Contains(t); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && IsSerializable(f.FieldType)));
                return cache[type] = list.ToArray();
            }
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }

    public static class JsonUtility
    {
        class Resolver : DefaultContractResolver
        {
            /// <summary>
            /// Fields holding UnityEngine.Object types are left out of the JSON, except AudioClip,
            /// which is written by name and length; Unity's JsonUtility writes such references as
            /// an instanceID instead.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type t) =>
                Ser.Fields(t).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(AudioClip)).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                JsonProperty p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                if (((FieldInfo)member).FieldType == typeof(AudioClip)) p.Converter = new ClipConverter();
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type t)
            {
                JsonObjectContract c = base.CreateObjectContract(t);
                c.DefaultCreator = () => Ser.Create(t);
                c.DefaultCreatorNonPublic = false;
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(t))
                {
                    c.OnSerializingCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    c.OnDeserializedCallbacks.Add((o, ctx) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return c;
            }
        }

        // An AudioClip is written as {"name":..., "length":...}.
        class ClipConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => t == typeof(AudioClip);
            public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
            {
                JToken j = JToken.Load(r);
                if (j.Type == JTokenType.Null) return null;
                return new AudioClip { name = (string)j["name"] ?? "", length = (float?)j["length"] ?? 0 };
            }
            public override void WriteJson(JsonWriter w, object v, JsonSerializer s)
            {
                var c = (AudioClip)v;
                if (!c) { w.WriteNull(); return; }
                new JObject { ["name"] = c.name, ["length"] = c.length }.WriteTo(w);
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
    }

    // Kept as JSON in <persistentDataPath>/playerprefs.json: read on first use (again when the path changes), written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null && loadedFrom == FilePath) return data;
                loadedFrom = FilePath;
                data = new Dictionary<string, object>();
                if (File.Exists(loadedFrom))
                    foreach (var p in JObject.Parse(File.ReadAllText(loadedFrom)).Properties())
                        data[p.Name] = p.Value.Type == JTokenType.Integer ? (int)p.Value : (object)(string)p.Value;
                return data;
            }
        }

        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static void SetInt(string key, int value) => Data[key] = value;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        /// <summary>
        /// Nothing reaches the file until Save is called, whereas Unity also saves PlayerPrefs on
        /// its own when the application quits and keeps them in a platform store rather than a JSON
        /// file.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }
    }
}
