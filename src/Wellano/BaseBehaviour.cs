/*
 * Drives a MonoBehaviour through a lifecycle recorded in CurrentBehaviourState. Awake runs
 * AwakeInternal, then starts WarmUp through Core.StartCoroutine and keeps the returned
 * CoroutineEx. WarmUp waits one frame and then runs WarmUpInternal. Unity's Start coroutine waits
 * until warm-up has reached Start, then calls StartInternal and marks the object Ready. OnDestroy
 * stops the warm-up coroutine, calls OnDestroyInternal and resets the state to None.
 */
using System.Collections;
using UnityEngine;

namespace Wellano
{
    public abstract class BaseBehaviour : MonoBehaviour, IBehaviour
    {
        private CoroutineEx coroutineWarmUp;
        public BehaviourState CurrentBehaviourState { get; protected set; }
        
        protected abstract void AwakeInternal();
        protected abstract IEnumerator WarmUpInternal();
        protected abstract void StartInternal();
        protected abstract void OnDestroyInternal();
        
        protected void Awake()
        {
            this.CurrentBehaviourState = BehaviourState.Awake;
            
            this.AwakeInternal();

            // ★必ず在るシーンとして扱われるのでFindしないように実装しておかなければならない.
            this.coroutineWarmUp = Core.StartCoroutine(() => {
                return this.WarmUp();
            });
        }
        
        protected IEnumerator WarmUp()
        {
            // ★異なるSemiSingletonの依存関係が解消されていない場合に、依存関係を解消する時間を1フレーム待つ.
            yield return null;

            this.CurrentBehaviourState = BehaviourState.WarmUp;
            
            yield return this.WarmUpInternal();

            this.CurrentBehaviourState = BehaviourState.Start;
        }

        protected IEnumerator Start()
        {
            yield return new WaitUntil(() => {
                // The state becomes Start only after WarmUpInternal has finished, so StartInternal
                // never runs before warm-up is complete.
                return (this.CurrentBehaviourState == BehaviourState.Start);
            });
            
            this.StartInternal();

            this.CurrentBehaviourState = BehaviourState.Ready;
        }
        
        protected void OnDestroy()
        {
            // Stopping the coroutine here keeps WarmUpInternal from stepping on after the object
            // is destroyed.
            this.coroutineWarmUp.Stop();
            
            this.OnDestroyInternal();

            this.CurrentBehaviourState = BehaviourState.None;
        }

        public bool IsReady()
        {
            return (this.CurrentBehaviourState == BehaviourState.Ready);
        }
        
        public bool IsNotReady()
        {
            return (this.CurrentBehaviourState != BehaviourState.Ready);
        }

        public bool IsBehaviourState(BehaviourState behaviourState)
        {
            return (this.CurrentBehaviourState == behaviourState);
        }

        public bool FulfillBehaviourState(BehaviourState behaviourState)
        {
            // This compares the underlying enum values, so the result depends on the order in
            // which BehaviourState's values are declared.
            return (this.CurrentBehaviourState >= behaviourState);
        }
    }
}
