using System;
using System.Collections;
using UnityEngine;

namespace Wellano.Drive
{
	/// <summary>
	/// One resource and its loader. State goes Wait, Loading, Ready; Dispose unloads it
	/// (Unloaded) and stops a load still running.
	/// </summary>
	public class ResourceHandler<T> : IDisposable
	{
		BaseLoader<T> loader;
		CoroutineEx coroutineLoad;

		public ResourceLoadState State { get; private set; }

		public T Value { get; private set; }

		public ResourceHandler (BaseLoader<T> loader)
		{
			this.loader = loader;
			State = ResourceLoadState.Wait;
		}

		internal void Load (string path)
		{
			State = ResourceLoadState.Loading;
			coroutineLoad = Core.StartCoroutine (() => LoadInternal (path));
		}

		IEnumerator LoadInternal (string path)
		{
			yield return loader.Load (path);

			Value = loader.GetResource ();
			State = ResourceLoadState.Ready;
		}

		public CustomYieldInstruction WaitReady ()
		{
			return new WaitUntil (() => State == ResourceLoadState.Ready);
		}

		public void Dispose ()
		{
			if (State == ResourceLoadState.Unloaded) {
				return;
			}

			coroutineLoad.Stop ();
			loader.Unload ();
			Value = default (T);
			State = ResourceLoadState.Unloaded;
		}
	}
}
