/*
 * Wraps an IEnumerator factory so that a coroutine running on an owner MonoBehaviour can be
 * paused, resumed and stopped. Start builds a private wrapper that steps the created enumerator by
 * hand while the state is Running. In any other state the wrapper yields a WaitUntil that resumes
 * once the state is Running again. The state goes from None to Running on Start, switches between
 * Running and Pause, becomes End when the enumerator finishes, and returns to None on Stop.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Wellano
{
    public class CoroutineEx
    {
        private MonoBehaviour owner;
        private Func<IEnumerator> creator;
        private CoroutineType type;
        private CoroutineState state;
        private float startTime;
        private IEnumerator coroutineWrapper;
        private CustomYieldInstruction yieldInstructionPause;

        public CoroutineEx(Func<IEnumerator> creator, MonoBehaviour owner)
        {
            this.creator = creator;
            this.owner = owner;
            this.state = CoroutineState.None;
            
            this.yieldInstructionPause = new WaitUntil(() => {
                return (this.state == CoroutineState.Running);
            });
        }

        public void Start()
        {
            // A second Start is rejected until the wrapper has finished or Stop has cleared it.
            if (this.coroutineWrapper != null) throw new InvalidOperationException(CoroutineExDef.ERROR_ALREADY_START_COROUTINE);

            this.state = CoroutineState.Running;
            this.coroutineWrapper = this.CoroutineWrapper();
            this.owner.StartCoroutine(this.coroutineWrapper);
        }
        
        public void Stop()
        {
            if (this.coroutineWrapper != null)
            {
                if (this.owner != null)
                {
                    this.owner.StopCoroutine(this.coroutineWrapper);
                }
                
                this.coroutineWrapper = null;
                this.state = CoroutineState.None;
            }
        }

        public void Pause()
        {
            this.state = CoroutineState.Pause;
        }
        
        public void Unpause()
        {
            this.state = CoroutineState.Running;
        }
        
        public void Restart()
        {
        }
        
        public CoroutineState GetState()
        {
            return this.state;
        }

        public float GetElapsedTime()
        {
            // The clock starts at the wrapper's first step and uses unscaled time, so neither the
            // time scale nor Pause stops it. Before the first step, startTime is still zero.
            return (Time.unscaledTime - this.startTime);
        }

        private IEnumerator CoroutineWrapper()
        {
            var coroutine = this.creator();

            this.startTime = Time.unscaledTime;
            
            while (this.state != CoroutineState.End)
            {
                if (this.state == CoroutineState.Running)
                {
                    // If the creator returns null, the wrapper ends on its first step.
                    if (coroutine != null && coroutine.MoveNext())
                    {
                        yield return coroutine.Current;
                    }
                    else
                    {
                        this.state = CoroutineState.End;
                    }
                }
                else
                {
                    yield return this.yieldInstructionPause;
                }
            }
            // Clearing the field lets Start be called again after the wrapper finishes normally.
            this.coroutineWrapper = null;
        }
    }
}
