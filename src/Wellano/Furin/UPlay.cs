using System.Collections;
using UnityEngine;
using Wellano.Drive;

namespace Wellano.Furin
{
	public class UPlay : UnitUseCase<Furin>
	{
		/// <summary>
		/// Clips live in Resources under this folder, named after the Sound member, e.g.
		/// "Sounds/IngameCutter".
		/// </summary>
		public const string PATH_RESOURCES_SOUNDS_ROOT = "Sounds/";

		/// <summary>
		/// Plays the sound on a pooled source. A clip still loading plays once it is ready. When
		/// every source is busy the sound is dropped.
		/// </summary>
		public void PlaySE (Sound sound, float volume = 1f, bool loop = false)
		{
			if (sound == Sound.None) {
				return;
			}

			ResourceHandler<AudioClip> rHandler = domain.Get<ULoad> ().Load (PATH_RESOURCES_SOUNDS_ROOT + sound.ToString ());
			if (rHandler.State == ResourceLoadState.Ready) {
				Play (rHandler.Value, volume, loop);
				return;
			}

			Core.StartCoroutine (() => PlayAsync (rHandler, volume, loop));
		}

		IEnumerator PlayAsync (ResourceHandler<AudioClip> rHandler, float volume, bool loop)
		{
			yield return rHandler.WaitReady ();

			Play (rHandler.Value, volume, loop);
		}

		void Play (AudioClip clip, float volume, bool loop)
		{
			if (domain.audioSourcePoolStack.Count == 0) {
				return;
			}

			AudioSource audioSource = domain.audioSourcePoolStack.Pop ();
			audioSource.clip = clip;
			audioSource.volume = volume;
			audioSource.loop = loop;
			audioSource.mute = domain.isMute;
			audioSource.Play ();
			domain.audioSourceOccupiedList.Add (audioSource);
		}
	}
}
