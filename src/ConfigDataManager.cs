/*
 * Loads each config table the first time it is asked for, caches it by row type, and finds rows by
 * their ID field through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Config tables, each read once from StreamingAssets/Config/(row class name).json as
    /// {"target":[rows]}. Rows carry a public int ID.
    /// </summary>
    public class ConfigDataManager : Singleton<ConfigDataManager>
    {
        /// <summary>
        /// Keyed by row type; each value is that type's List&lt;T&gt; stored as object.
        /// </summary>
        private Dictionary<Type, object> tables = new Dictionary<Type, object>();

        public List<T> GetConfigDataDictionary<T>()
        {
            object table;
            if (!tables.TryGetValue(typeof(T), out table))
            {
                string path = Application.streamingAssetsPath + "/Config/" + typeof(T).Name + ".json";
                table = JsonUtility.FromJson<Serialization<T>>(File.ReadAllText(path)).ToList();
                // A failed read throws before this Add, so nothing is cached and the next call
                // tries the file again.
                tables.Add(typeof(T), table);
            }
            return (List<T>)table;
        }

        public T GetConfigData<T>(int id)
        {
            // A linear search that returns the first row with that ID, or default(T) (null for
            // classes) when none matches.
            return GetConfigDataDictionary<T>().Find(row => (int)typeof(T).GetField("ID").GetValue(row) == id);
        }
    }
}
