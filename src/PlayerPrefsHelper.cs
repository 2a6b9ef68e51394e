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
        private static T Read<T>(string key) where T : class
        {
            if (!PlayerPrefs.HasKey(key))
            {
                return null;
            }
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

        public static T GetSafetyDataKey<T>(string key) where T : class
        {
            return Read<T>(key);
        }

        public static List<T> GetSafetyListKey<T>(string key)
        {
            Serialization<T> data = Read<Serialization<T>>(key);
            return (data == null ? null : data.ToList()) ?? new List<T>();
        }

        public static Dictionary<TKey, TValue> GetSafetyDictionaryKey<TKey, TValue>(string key)
        {
            Serialization<TKey, TValue> data = Read<Serialization<TKey, TValue>>(key);
            return (data == null ? null : data.ToDictionary()) ?? new Dictionary<TKey, TValue>();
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
