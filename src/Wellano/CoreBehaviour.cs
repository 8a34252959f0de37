/*
 * Runs before default-order scripts (execution order -10000) as the singleton that holds the app's
 * registries: domains keyed by every type they list in Keys, and add-ons keyed by a lookup type.
 * On awake it caps the frame rate, loads the core settings asset and updates launch and login
 * counters in PlayerPrefs; on start it spawns the startup prefabs. Domains can be awaited through
 * polled WaitUntil instructions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace Wellano
{
	[DefaultExecutionOrder(-10000)]
	public class CoreBehaviour : SingletonBehaviour<CoreBehaviour>
	{
		private Dictionary<Type, ISemiSingletonDomain> domainDict = new Dictionary<Type, ISemiSingletonDomain>();
		private Dictionary<Type, IAddOn> addOnDict = new Dictionary<Type, IAddOn>();

		private MonoBehaviour behaviourWellano;
		private CoreSettings coreSettings;
		private Transform transformWellano;
		[SerializeField] private Transform transformObjectPool;




		////////////////////////////////
		// Standard

		protected override void AwakeInternal()
		{
			// FPS キャップ
			Application.targetFrameRate = 60;

			// コアドメイン初期化
			domainDict = new Dictionary<Type, ISemiSingletonDomain>();
			behaviourWellano = this;
			transformWellano = transform;
			// Loaded here so StartInternal can read prefabStartups; Resources.Load returns null if
			// no asset sits at that path.
			coreSettings = Resources.Load<CoreSettings>(CoreDef.PATH_RESOURCES_WELLANO_SETTINGS);

			// アプリ起動回数を保存
			var keyApplicationOpenCount = Aegis.Hash.ComputeMD5(CoreDef.PP_KEY_APPLICATION_OPEN_COUNT);
			// The counter key is passed through Aegis.Hash.ComputeMD5 first; the login keys below
			// are used as they are.
			if (PlayerPrefs.HasKey(keyApplicationOpenCount))
			{
				var newCount = PlayerPrefs.GetInt(keyApplicationOpenCount) + 1;
				PlayerPrefs.SetInt(keyApplicationOpenCount, newCount);
			}
			else
			{
				PlayerPrefs.SetInt(keyApplicationOpenCount, 1);
			}

			// 連続ログイン日数を保存
			// A launch on the next calendar day adds one to the run, a later day starts it again
			// at 1, and the same day changes nothing. The date is stored in the invariant culture.
			var today = DateTime.Now.Date;
			var continuousLogin = 1;
			if (PlayerPrefs.HasKey(CoreDef.PP_KEY_LAST_LOGIN_DATE))
			{
				// ParseExact throws a FormatException if the stored text does not match
				// FORMAT_LOGIN_DATE.
				var lastLoginDate = DateTime.ParseExact(PlayerPrefs.GetString(CoreDef.PP_KEY_LAST_LOGIN_DATE), CoreDef.FORMAT_LOGIN_DATE, CultureInfo.InvariantCulture);
				var days = DateTimeCompare.CompareDay(today, lastLoginDate);
				// Example: a stored run of 4 with days 1 gives 5; days 0 keeps 4; any other value
				// resets to 1.
				continuousLogin = days == 0 ? PlayerPrefs.GetInt(CoreDef.PP_KEY_CONTINUOUS_LOGIN) : days == 1 ? PlayerPrefs.GetInt(CoreDef.PP_KEY_CONTINUOUS_LOGIN) + 1 : 1;
			}
			PlayerPrefs.SetString(CoreDef.PP_KEY_LAST_LOGIN_DATE, today.ToString(CoreDef.FORMAT_LOGIN_DATE, CultureInfo.InvariantCulture));
			PlayerPrefs.SetInt(CoreDef.PP_KEY_CONTINUOUS_LOGIN, continuousLogin);
			// PlayerPrefs.GetInt yields 0 for a missing key, so the first launch records a maximum
			// of 1.
			PlayerPrefs.SetInt(CoreDef.PP_KEY_MAX_CONTINUOUS_LOGIN, Math.Max(continuousLogin, PlayerPrefs.GetInt(CoreDef.PP_KEY_MAX_CONTINUOUS_LOGIN)));
		}

		protected override IEnumerator WarmUp()
		{
			yield break;
		}

		protected override void StartInternal()
		{
			foreach (var go in coreSettings.prefabStartups)
			{
				Instantiate(go, transformWellano);
			}
		}

		protected override void OnDestroyInternal()
		{
		}




		////////////////////////////////
		// Domain

		public void RegisterDomain(ISemiSingletonDomain domain)
		{
			var keys = domain.Keys;
			for (var i = 0; i < keys.Count; i += 1)
			{
				// A key already registered is skipped, so the first domain claiming a type keeps
				// it and a later domain may be only partly registered.
				if (Has(keys[i]) == false)
				{
					domainDict.Add(keys[i], domain);
				}
			}
		}


		public T GetDomain<T>() where T : class, ISemiSingletonDomain
		{
			// Returns null when nothing is registered under T.
			return (T)SearchDomain(typeof(T));
		}


		public void RemoveDomain<T>() where T : ISemiSingletonDomain
		{
			var domain = SearchDomain(typeof(T));
			// Removes each key the found domain lists, without checking which domain each entry
			// points to.
			RemoveDomain(domain);
		}

		private void RemoveDomain(ISemiSingletonDomain domain)
		{
			var keys = domain.Keys;
			for (var i = 0; i < keys.Count; i += 1)
			{
				domainDict.Remove(keys[i]);
			}
		}


		private ISemiSingletonDomain SearchDomain(Type type)
		{
			if (domainDict.TryGetValue(type, out var domain))
			{
				return domain;
			}

			return null;
		}




		////////////////////////////////
		// Access

		public T Get<T>() where T : class, ISemiSingletonPass
		{
			return (T)SearchDomain(typeof(T));
		}


		public bool Has<T>() where T : class, ISemiSingletonPass
		{
			return Has(typeof(T));
		}

		public bool Has(Type type)
		{
			return domainDict.ContainsKey(type);
		}


		public CustomYieldInstruction Wait<T>(BehaviourState behaviourState) where T : class, ISemiSingletonPass
		{
			var key = typeof(T);
			return new WaitUntil(() =>
			{
				var domain = SearchDomain(key);
				// Wait checks IsBehaviourState while WaitOver checks FulfillBehaviourState; both
				// stay false until the domain is registered.
				return domain != null && domain.IUnitBehaviour.IsBehaviourState(behaviourState);
			});
		}


		public CustomYieldInstruction WaitOver<T>(BehaviourState behaviourState) where T : class, ISemiSingletonPass
		{
			var key = typeof(T);
			return new WaitUntil(() =>
			{
				var domain = SearchDomain(key);
				return domain != null && domain.IUnitBehaviour.FulfillBehaviourState(behaviourState);
			});
		}




		////////////////////////////////
		// Add-On

		public void AddAddOn<TA1, TA2>() where TA1 : IAddOn where TA2 : class, IAddOn, new()
		{
			// Add-ons are keyed by TA1 but built as TA2, so GetAddOn, HasAddOn and RemoveAddOn
			// must be called with TA1.
			var type = typeof(TA1);
			if (addOnDict.ContainsKey(type))
			{
				throw new InvalidOperationException($"[{type.Name}] は既に存在します.");
			}

			var addOn = new TA2();
			// Enter runs before the add-on is stored; if it throws, nothing is registered.
			addOn.Enter();
			addOnDict.Add(type, addOn);
		}


		public TA GetAddOn<TA>() where TA : IAddOn
		{
			var type = typeof(TA);
			if (addOnDict.ContainsKey(type))
			{
				return (TA)addOnDict[type];
			}

			throw new InvalidOperationException($"[{type.Name}] が登録されていません.");
		}


		public bool HasAddOn<TA>() where TA : IAddOn
		{
			var type = typeof(TA);
			return addOnDict.ContainsKey(type);
		}


		public bool RemoveAddOn<TA>() where TA : IAddOn
		{
			var type = typeof(TA);
			// The indexer throws KeyNotFoundException when TA is not registered; otherwise Exit
			// runs before removal and Remove returns true.
			addOnDict[type].Exit();
			return addOnDict.Remove(type);
		}




		////////////////////////////////
		// Coroutine

		public CoroutineEx CreateCoroutineEx(Func<IEnumerator> creator)
		{
			return new CoroutineEx(creator, behaviourWellano);
		}




		////////////////////////////////
		// Object Pool

		public ObjectPool CreateObjectPool(GameObject template, int poolSize, bool autoResize)
		{
			// The pool's holder object is named after the template with a Pool suffix and parented
			// under the serialized transformObjectPool.
			var poolObject = new GameObject($"{template.name}Pool") { transform = { parent = transformObjectPool } };
			return new ObjectPool(poolObject, template, poolSize, autoResize);
		}
	}
}
