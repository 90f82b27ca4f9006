using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsarix.Mediation
{
    /// <summary>
    /// Runs work handed over from any thread on the main thread, in the next Update.
    /// </summary>
    public class UnityMainThreadDispatcher : MonoBehaviour
    {
        private static UnityMainThreadDispatcher instance;
        private readonly Queue<Action> executionQueue = new Queue<Action>();

        /// <summary>
        /// The live dispatcher, or null when there is none.
        /// </summary>
        public static UnityMainThreadDispatcher Instance()
        {
            return instance != null ? instance : null;
        }

        void Awake()
        {
            instance = this;
        }

        void Update()
        {
            List<Action> actions;
            lock (executionQueue)
            {
                actions = new List<Action>(executionQueue);
                executionQueue.Clear();
            }
            foreach (Action action in actions)
            {
                action();
            }
        }

        /// <summary>
        /// Starts the routine as a coroutine of this component in the next Update.
        /// </summary>
        public void Enqueue(IEnumerator action)
        {
            Enqueue(() => StartCoroutine(action));
        }

        public void Enqueue(Action action)
        {
            lock (executionQueue)
            {
                executionQueue.Enqueue(action);
            }
        }
    }
}
