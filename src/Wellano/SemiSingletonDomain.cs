/*
 * Base domain for semi-singleton behaviours. On construction it builds a list of type keys and
 * registers itself with CoreBehaviour.I. Keys holds the concrete class first, then every interface
 * that extends the base access interface, excluding that interface itself.
 */
using System.Collections.Generic;
using System;

using UniRx;

namespace Wellano
{
	public abstract class SemiSingletonDomain<T1> : UnitDomain<T1>, ISemiSingletonDomain where T1 : ISemiSingletonBehaviour
	{
		public List<Type> Keys { get; private set; }

		protected SemiSingletonDomain()
		: base()
		{
			CreateKeys();
			// This runs in the base constructor, before any derived constructor body, so derived
			// fields are not set yet at registration.
			CoreBehaviour.I.RegisterDomain(this);
		}

		private void CreateKeys()
		{
			Keys = new List<Type>();

			var classType = this.GetType();
			var interfaceList = classType.GetInterfaces();

			Keys.Add(classType);

			foreach (var @interface in interfaceList)
			{
				if (@interface == CoreDef.BASE_ACCESS_INTERFACE_TYPE) continue;

				if (CoreDef.BASE_ACCESS_INTERFACE_TYPE.IsAssignableFrom(@interface))
				{
					Keys.Add(@interface);
				}
			}
		}

		/// <summary>
		/// ReactiveUnitState is created in Init, so subscribing before Init fails.
		/// </summary>
		public IDisposable SubscribeUnitState(Action<IUnitState> action)
		{
			return ReactiveUnitState.Subscribe((state) => { action(state); });
		}
	}
}
