/*
 * Static facade over the CoreBehaviour singleton: every member goes through CoreBehaviour.I, which
 * holds the domain and add-on registries and creates coroutines and object pools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Wellano
{
	public static class Core
	{
		////////////////
		// Domain

		public static T Get<T>() where T : class, ISemiSingletonPass
		{
			return CoreBehaviour.I.Get<T>();
		}

		/// <summary>
		/// Returns a WaitUntil that is polled each frame; yielded from a coroutine, it pauses until
		/// a domain is registered under T and has passed the given state.
		/// </summary>
		public static CustomYieldInstruction WaitWarmUp<T>() where T : class, ISemiSingletonPass
		{
			return CoreBehaviour.I.WaitOver<T>(BehaviourState.WarmUp);
		}

		public static CustomYieldInstruction WaitStart<T>() where T : class, ISemiSingletonPass
		{
			return CoreBehaviour.I.WaitOver<T>(BehaviourState.Start);
		}

		public static CustomYieldInstruction WaitReady<T>() where T : class, ISemiSingletonPass
		{
			return CoreBehaviour.I.WaitOver<T>(BehaviourState.Ready);
		}


		////////////////
		// Addon

		public static void AddAO<TA1, TA2>() where TA1 : IAddOn where TA2 : class, IAddOn, new()
		{
			CoreBehaviour.I.AddAddOn<TA1, TA2>();
		}

		public static TA GetAO<TA>() where TA : IAddOn
		{
			return CoreBehaviour.I.GetAddOn<TA>();
		}

		public static bool HasAO<TA>() where TA : IAddOn
		{
			return CoreBehaviour.I.HasAddOn<TA>();
		}

		public static bool RemoveAO<TA>() where TA : IAddOn
		{
			return CoreBehaviour.I.RemoveAddOn<TA>();
		}


		////////////////
		// Coroutine

		public static CoroutineEx StartCoroutine(Func<IEnumerator> creator)
		{
			// The coroutine is bound to the core behaviour and started before it is returned, so
			// callers receive a handle that is already running.
			var coroutineEx = CoreBehaviour.I.CreateCoroutineEx(creator);
			coroutineEx.Start();
			return coroutineEx;
		}


		////////////////
		// Object Pool

		public static ObjectPool CreateObjectPool(GameObject template, int poolSize, bool autoResize)
		{
			return CoreBehaviour.I.CreateObjectPool(template, poolSize, autoResize);
		}
	}
}
