using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Keeps objects, lists and dictionaries in PlayerPrefs as JSON strings. A missing or
    /// unreadable key reads as null, or as an empty list or dictionary. Callers call
    /// PlayerPrefs.Save themselves.
    /// </summary>
    public static class PlayerPrefsHelper
    {
        public static T GetSafetyDataKey<T>(string key) where T : class
        {
            // A missing key reads as "", which JsonUtility turns into null.
            try
            {
                return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
            }
            catch (Exception e)
            {
                Debug.LogWarning(key + ": " + e.Message);
                return null;
            }
        }

        public static List<T> GetSafetyListKey<T>(string key)
        {
            return GetSafetyDataKey<Serialization<T>>(key)?.ToList() ?? new List<T>();
        }

        public static Dictionary<TKey, TValue> GetSafetyDictionaryKey<TKey, TValue>(string key)
        {
            return GetSafetyDataKey<Serialization<TKey, TValue>>(key)?.ToDictionary() ?? new Dictionary<TKey, TValue>();
        }

        public static void SetData<T>(string key, T data)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
        }

        public static void SetList<T>(string key, List<T> list)
        {
            SetData(key, new Serialization<T>(list));
        }

        public static void SetDictionary<TKey, TValue>(string key, Dictionary<TKey, TValue> dictionary)
        {
            SetData(key, new Serialization<TKey, TValue>(dictionary));
        }
    }
}
