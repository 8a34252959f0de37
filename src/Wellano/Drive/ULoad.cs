using UnityEngine;

namespace Wellano.Drive
{
	public class ULoad : UnitUseCase<Drive>
	{
		/// <summary>
		/// Starts loading path with the loader and returns its handler at once; wait on
		/// WaitReady before reading Value.
		/// </summary>
		public ResourceHandler<T> Load<T> (string path, BaseLoader<T> loader)
		{
			var rHandler = new ResourceHandler<T> (loader);
			rHandler.Load (path);
			return rHandler;
		}

		public ResourceHandler<T> LoadFromResources<T> (string path) where T : Object
		{
			return Load (path, new ResourcesLoader<T> ());
		}
	}
}
