// Stands in for Behaviour, MonoBehaviour, coroutines (Coroutine) and AsyncOperation.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject != null) Engine.Sync(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Live, m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Pending { owner = this, name = methodName, at = Time.time + time });
    }

    // Nothing loads in the background: every operation is done at once.
    public class AsyncOperation
    {
        public bool isDone => true;
        public float progress => 1;
    }

    // A running coroutine, stepped once a frame: whatever it yields (null, a number, a done AsyncOperation) waits one frame.
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            if (done) return;
            if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
            try { done = !routine.MoveNext(); }
            catch (System.Exception e) { Debug.LogException(e); done = true; }
        }
    }
}
