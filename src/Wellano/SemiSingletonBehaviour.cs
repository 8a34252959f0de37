/*
 * Base for behaviours paired with a semi-singleton domain. It seals the four unit lifecycle hooks
 * and forwards each to an abstract semi-singleton hook, so subclasses cannot bypass the teardown.
 */
using System.Collections;

namespace Wellano
{
    public abstract class SemiSingletonBehaviour<T0, T1> : UnitBehaviour<T0, T1>, ISemiSingletonBehaviour where T0 : ISemiSingletonBehaviour where T1 : class, ISemiSingletonDomain, new()
    {
        protected sealed override void AwakeUnit()
        {
            this.AwakeSemiSingleton();
        }

        protected sealed override IEnumerator WarmUpUnit()
        {
            yield return WarmUpSemiSingleton();
        }

        protected sealed override void StartUnit()
        {
            this.StartSemiSingleton();
        }

        protected sealed override void OnDestroyUnit()
        {
            this.OnDestroySemiSingleton();
            // The domain is removed from the core only while a core instance exists, so destroying
            // this after the core does not dereference null. The state still resets to None in
            // either case.
            if (CoreBehaviour.I != null)
            {
                CoreBehaviour.I.RemoveDomain<T1>();
            }
            this.CurrentBehaviourState = BehaviourState.None;
        }

        protected abstract void AwakeSemiSingleton();

        protected abstract IEnumerator WarmUpSemiSingleton();

        protected abstract void StartSemiSingleton();

        protected abstract void OnDestroySemiSingleton();
    }
}
