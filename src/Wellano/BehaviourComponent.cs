/*
 * Declares a behaviour that exposes its owning unit domain, and a pass that hands out use cases
 * and subscriptions to unit-state changes.
 */
using System;

namespace Wellano
{
    public interface IUnitBehaviour : IBehaviour
    {
        /// <summary>
        /// 所属するドメイン
        /// </summary>
        IUnitDomain UnitDomain { get; }
    }

    public interface ISemiSingletonPass
    {
        T Get<T>() where T : IUnitUseCase;

        IDisposable SubscribeUnitState(Action<IUnitState> action);
    }
}
