/*
 * Loads audio clips through the Drive domain's Resources loader and caches each handler by uri, so
 * repeated requests for one uri return the same handler.
 */
using UnityEngine;
using Wellano.Drive;

namespace Wellano.Furin
{
	public class ULoad : UnitUseCase<Furin>
	{
		public ResourceHandler<AudioClip> Load (string uri)
		{
			if (domain.rHandlerAudioClipDict.ContainsKey (uri)) {
				return domain.rHandlerAudioClipDict [uri];
			}

			// On the first request for a uri, the handler is stored before it is returned, so
			// later calls take the cached branch.
			ResourceHandler <AudioClip> rHandler = Core.Get <Drive.Drive> ().Get <Drive.ULoad> ().LoadFromResources <AudioClip> (uri);
			domain.rHandlerAudioClipDict.Add (uri, rHandler);
			return rHandler;
		}

		public ResourceHandler <AudioClip> GetResourceHandle (string uri)
		{
			if (domain.rHandlerAudioClipDict.ContainsKey (uri)) {
				return domain.rHandlerAudioClipDict [uri];
			}
			return Load (uri);
		}
	}
}
