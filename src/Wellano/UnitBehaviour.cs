/*
 * Base behaviour that owns a domain of type T1. It seals the lifecycle hooks and forwards each one
 * to an abstract per-unit hook. Awake creates the domain and calls Init before AwakeUnit, so
 * subclasses see it ready. LateUpdate runs queued late commands first and then applies any state
 * requested during the frame.
 */
using System.Collections;

using UniRx;

namespace Wellano
{
	public abstract class UnitBehaviour<T0, T1> : BaseBehaviour, IUnitBehaviour
		where T0 : IUnitBehaviour
		where T1 : IUnitDomain, new()
	{
		protected T1 domain;
		public T1 Domain { get { return domain; } }

		public IUnitDomain UnitDomain { get { return domain; } }

		override protected sealed void AwakeInternal()
		{
			domain = new T1();
			domain.Init(this);
			AwakeUnit();
		}

		override protected sealed IEnumerator WarmUpInternal()
		{
			yield return WarmUpUnit();
		}

		override protected sealed void StartInternal()
		{
			StartUnit();
		}

		override protected sealed void OnDestroyInternal()
		{
			OnDestroyUnit();
			// The unit's own teardown runs before the current state's Exit.
			domain.DestroyState();
		}

		protected abstract void AwakeUnit();
		protected abstract IEnumerator WarmUpUnit();
		protected abstract void StartUnit();
		protected abstract void OnDestroyUnit();


		protected virtual void LateUpdate()
		{
			// Late commands run before the state switch, so a state requested by a late command is
			// entered in this same LateUpdate.
			domain.InvokeLateCommand();
			domain.UpdateState();
		}
	}
}
