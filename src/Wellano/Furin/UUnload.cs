namespace Wellano.Furin
{
	public class UUnload : UnitUseCase<Furin>
	{
		/// <summary>
		/// Releases the cached clip of uri, so a later Load reads it again. Unknown uris do
		/// nothing.
		/// </summary>
		public void Unload (string uri)
		{
			if (domain.rHandlerAudioClipDict.ContainsKey (uri)) {
				domain.rHandlerAudioClipDict [uri].Dispose ();
				domain.rHandlerAudioClipDict.Remove (uri);
			}
		}
	}
}
