using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Pools of IPoolObject clones, one pool per prefab name.
    /// </summary>
    public class ObjectPoolManager : Singleton<ObjectPoolManager>
    {
        private Dictionary<string, List<IPoolObject>> pools = new Dictionary<string, List<IPoolObject>>();

        private List<IPoolObject> GetPool(string prefabName)
        {
            List<IPoolObject> pool;
            if (!pools.TryGetValue(prefabName, out pool))
            {
                pool = new List<IPoolObject>();
                pools.Add(prefabName, pool);
            }
            return pool;
        }

        /// <summary>
        /// A dormant object of the prefab's pool, else a new clone of the (inactive) prefab, put
        /// under parent and activated.
        /// </summary>
        public IPoolObject Acquire(GameObject prefab, Transform parent)
        {
            List<IPoolObject> pool = GetPool(prefab.name);
            IPoolObject obj = pool.Find(o => !o.isUse);
            if (obj == null)
            {
                obj = Object.Instantiate(prefab, parent).GetComponent<IPoolObject>();
                obj.poolObjName = prefab.name;
                pool.Add(obj);
            }
            obj.myTran.SetParent(parent, false);
            obj.isUse = true;
            obj.ActiveObj();
            return obj;
        }

        public void Recycle(IPoolObject obj)
        {
            obj.isUse = false;
            obj.DormancyObj();
        }

        public void DormantPool(string prefabName)
        {
            foreach (IPoolObject obj in GetPool(prefabName).ToArray())
            {
                if (obj.isUse)
                {
                    Recycle(obj);
                }
            }
        }
    }
}
