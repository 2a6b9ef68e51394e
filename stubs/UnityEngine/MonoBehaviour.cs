// Stands in for Behaviour, MonoBehaviour, coroutines (Coroutine, YieldInstruction) and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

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

    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        public float progress => isDone ? 1 : 0;
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested), stepped once a frame.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            while (!done)
            {
                if (!owner || !owner.gameObject.activeInHierarchy) { done = true; return; }
                if (wait is AsyncOperation op && !op.isDone) return;
                if (wait is Coroutine c && !c.done) return;
                wait = null;
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { stack.Push(nested); continue; }
                if (cur is AsyncOperation || cur is Coroutine) wait = cur;
                return;
            }
        }
    }
}
