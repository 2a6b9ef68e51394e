using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// Runs the registered callbacks every frame and hosts coroutines, through one hidden
    /// GameObject.
    /// </summary>
    public class StaticUpdater : Singleton<StaticUpdater>
    {
        class Runner : MonoBehaviour
        {
            public StaticUpdater owner;

            void Update()
            {
                owner.RunCallBacks();
            }
        }

        private List<Action> callBacks = new List<Action>();
        private Runner runner;

        public StaticUpdater()
        {
            runner = new GameObject("StaticUpdater").AddComponent<Runner>();
            runner.owner = this;
        }

        public void AddRenderUpdateCallBack(Action callBack)
        {
            callBacks.Add(callBack);
        }

        public void RemoveRenderUpdateCallBack(Action callBack)
        {
            callBacks.Remove(callBack);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return runner.StartCoroutine(routine);
        }

        /// <summary>
        /// Works on a copy, so callbacks may add or remove callbacks; one removed meanwhile is
        /// skipped.
        /// </summary>
        private void RunCallBacks()
        {
            foreach (Action callBack in callBacks.ToArray())
            {
                if (!callBacks.Contains(callBack))
                {
                    continue;
                }
                callBack();
            }
        }
    }
}
