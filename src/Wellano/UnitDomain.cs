/*
 * Keeps a unit's use cases keyed by type and runs a two-step state machine. RequestNextState only
 * queues a state, and UpdateState later exits the current state, enters the queued one and
 * publishes it on ReactiveUnitState. Init must come before any state change because it creates
 * that property.
 */
using System.Collections.Generic;

using System;
using System.Linq.Expressions;

using UniRx;

namespace Wellano
{
	public abstract class UnitDomain<T1> : IUnitDomain where T1 : IUnitBehaviour
	{
		public IUnitBehaviour IUnitBehaviour { get; private set; }

		protected IUnitState currentState;
		protected IUnitState nextState;

		protected Dictionary<Type, IUnitUseCase> useCaseDict;

		public T1 Behaviour { get; private set; }

		public IUnitState State { get { return currentState; } }

		public ReactiveProperty<IUnitState> ReactiveUnitState { get; private set; }

		protected Action lateCommand;

		public UnitDomain()
		{
			useCaseDict = new Dictionary<Type, IUnitUseCase>();
		}

		public void Init(IUnitBehaviour behaviour)
		{
			// Throws InvalidCastException if the behaviour is not a T1.
			this.Behaviour = (T1)behaviour;
			this.IUnitBehaviour = behaviour;
			this.ReactiveUnitState = new ReactiveProperty<IUnitState>();
		}

		public void RequestNextState<TS>() where TS : class, IUnitState, new()
		{
			// Only one request is allowed between UpdateState calls. A second one throws.
			if (nextState != null)
			{
				throw new InvalidOperationException("1 フレームで複数回状態を変更しようとしています。");
			}

			nextState = new TS();
			nextState.SetDomain(this);
		}

		public void AddState<TS>() where TS : class, IUnitState, new()
		{

		}

		public void RemoveState<TS>() where TS : class, IUnitState, new()
		{

		}

		public void UpdateState()
		{
			if (nextState == null)
			{
				return;
			}

			if (currentState != null)
			{
				currentState.Exit();
			}

			// nextState is cleared only after Enter, so a state that requests another state inside
			// its own Enter throws.
			currentState = nextState;
			currentState.Enter();
			// Published after Enter, so subscribers see a state that has already entered.
			this.ReactiveUnitState.Value = currentState;

			nextState = null;
		}

		public void DestroyState()
		{
			// A pending state without a current state is left queued.
			if (currentState != null)
			{
				currentState.Exit();
				currentState = null;
				nextState = null;
			}
		}

		/// <summary>
		/// TU1 is the lookup key and TU2 is the instance created. A duplicate key throws. Enter
		/// runs before insertion, so the new use case cannot Get itself in Enter, and if Enter
		/// throws nothing is stored.
		/// </summary>
		public void Add<TU1, TU2>()
			where TU1 : IUnitUseCase
			where TU2 : class, IUnitUseCase, new()
		{
			var useCaseType = typeof(TU1);

			if (useCaseDict.ContainsKey(useCaseType))
			{
				throw new InvalidOperationException("[" + useCaseType.Name + "] は既に存在します.");
			}
			
			TU2 useCase = new TU2();
			useCase.Enter(this);

			useCaseDict.Add(useCaseType, useCase);
		}

		public TU1 Get<TU1>() where TU1 : IUnitUseCase
		{
			var useCaseType = typeof(TU1);

			// Callers that may find nothing should use Has first, because a miss throws.
			if (useCaseDict.ContainsKey(useCaseType))
			{
				return (TU1)useCaseDict[useCaseType];
			}

			throw new InvalidOperationException("[" + useCaseType.Name + "] が登録されていません.");
		}

		public bool Has<TU1>() where TU1 : IUnitUseCase
		{
			var useCaseType = typeof(TU1);
			return useCaseDict.ContainsKey(useCaseType);
		}

		public bool Remove<TU1>() where TU1 : IUnitUseCase
		{
			var useCaseType = typeof(TU1);
			// For an unregistered type the indexer throws KeyNotFoundException before Remove runs.
			// Exit is called before the entry is dropped.
			useCaseDict[useCaseType].Exit();
			return useCaseDict.Remove(useCaseType);
		}

		public void AddLateCommand(Action action)
		{ 
			// Actions are combined into a multicast delegate, so adding the same action twice runs
			// it twice.
			lateCommand += action;
		}

		public void InvokeLateCommand()
		{ 
			lateCommand.SafeInvoke();
			// Cleared after invoking, so any late command added while the actions run is dropped
			// and never invoked.
			lateCommand = null;
		}
	}
}
