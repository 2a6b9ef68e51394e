/*
 * Wrappers that let Unity's serializer handle lists and dictionaries. The dictionary form copies
 * keys and values into parallel lists before serializing and rebuilds the dictionary afterwards,
 * pairing by index. Mismatched lengths keep only the shorter count: 3 keys and 2 values give 2
 * entries. Duplicate keys make Add throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Serialization<T>
{
    [SerializeField]
    private List<T> target;
    public List<T> ToList() { return target; }
    public Serialization(List<T> target)
    {
        this.target = target;
    }
}
[Serializable]
public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys;
    [SerializeField]
    private List<TValue> values;
    private Dictionary<TKey, TValue> target;
    public Dictionary<TKey, TValue> ToDictionary() { return target; }
    public Serialization(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        int count = Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (int i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
