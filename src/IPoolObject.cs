using UnityEngine;

namespace Utility
{
    /// <summary>
    /// An object ObjectPoolManager hands out and takes back.
    /// </summary>
    public interface IPoolObject
    {
        string poolObjName { get; set; }
        bool isUse { get; set; }
        Transform myTran { get; set; }
        void ActiveObj();
        void DestroyObj();
        void DormancyObj();
        void ResetData();
    }
}
