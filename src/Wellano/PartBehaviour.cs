/*
 * Adapts the base lifecycle for parts tied to a domain, sealing each stage and forwarding it to an
 * abstract Part hook.
 */
using System.Collections;
using UnityEngine;

namespace Wellano
{
	public abstract class PartBehaviour<T> : BaseBehaviour, IPartBehaviour where T : class, ISemiSingletonDomain, new()
	{
		public T domain;

		protected sealed override void AwakeInternal()
		{
			AwakePart();
		}

		protected sealed override IEnumerator WarmUpInternal()
		{
			// The T domain must already be registered here; the wait then holds WarmUpPart back
			// until that domain's own behaviour has passed WarmUp.
			domain = CoreBehaviour.I.GetDomain<T>();
			yield return new WaitUntil(() => { return domain.IUnitBehaviour.FulfillBehaviourState(BehaviourState.WarmUp); });
			yield return WarmUpPart();
		}

		protected sealed override void StartInternal()
		{
			StartPart();
		}

		protected sealed override void OnDestroyInternal()
		{
			OnDestroyPart();
		}


		protected abstract void AwakePart();
		protected abstract IEnumerator WarmUpPart();
		protected abstract void StartPart();
		protected abstract void OnDestroyPart();
	}
}
