/*
 * Base MonoBehaviour that keeps one static instance per subclass type. Awake registers the
 * instance. Start runs the subclass warm-up coroutine to completion before it marks the state
 * Ready and calls StartInternal. OnDestroy runs the subclass teardown and then clears the slot.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Wellano
{
    public abstract class SingletonBehaviour<T> : MonoBehaviour where T : SingletonBehaviour<T>
    {
        protected UnityEngine.Coroutine warmUpCoroutine;

        public static T I { get; private set; }

        public BehaviourState CurrentBehaviourState { get; set; }

        private void Awake()
        {
            // A second instance of the same type throws here before it assigns I, so the first
            // instance stays registered.
            if (I != null)
            {
                throw new InvalidOperationException();
            }
            I = (this as T);
            this.CurrentBehaviourState = BehaviourState.Awake;
            this.AwakeInternal();
        }

        private IEnumerator Start()
        {
            this.CurrentBehaviourState = BehaviourState.WarmUp;
            this.warmUpCoroutine = base.StartCoroutine(this.WarmUp());
            // Yielding the Coroutine handle makes Start wait for the whole warm-up.
            // warmUpCoroutine is non-null only while the warm-up runs.
            yield return this.warmUpCoroutine;
            this.warmUpCoroutine = null;
            this.CurrentBehaviourState = BehaviourState.Ready;
            this.StartInternal();
        }

        private void OnDestroy()
        {
            this.OnDestroyInternal();
            I = default(T);
        }

        protected abstract void AwakeInternal();

        protected abstract IEnumerator WarmUp();

        protected abstract void StartInternal();

        protected abstract void OnDestroyInternal();
    }
}
