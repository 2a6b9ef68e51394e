using UnityEngine;

namespace Utility
{
    /// <summary>
    /// A scene component reached through Instance: the scene's object of that type, even an
    /// inactive one, else one made on a new GameObject. RenderUpdate runs every frame from the
    /// moment Instance first finds it.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Object.FindObjectOfType<T>(true);
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    StaticUpdater.Instance.AddRenderUpdateCallBack(instance.RenderUpdate);
                }
                return instance;
            }
        }

        public virtual void Dispose()
        {
            Destroy(this);
        }

        protected virtual void OnDestruct()
        {
        }

        protected virtual void RenderUpdate()
        {
        }

        void OnDestroy()
        {
            OnDestruct();
        }
    }
}
