/*
 * Resets the audio domain on entry: unmuted, an empty occupied list, an empty clip-handler
 * dictionary and a pool of new audio sources.
 */
using System.Collections.Generic;
using UnityEngine;
using Wellano.Drive;

namespace Wellano.Furin
{
	public class FurinStateBoot :
		UnitState<Furin>
	{
		public override void Enter ()
		{
			domain.isMute = false;
			domain.audioSourceOccupiedList = new List<AudioSource> ();
			domain.audioSourcePoolStack = new Stack <AudioSource> ();
			// Adds 20 AudioSource components to the behaviour's GameObject and pushes them all
			// into the pool, so the pool starts full and none are occupied.
			for (int i = 0; i < 20; i++) {
				AudioSource audioSource =
					domain.Behaviour.gameObject.AddComponent <AudioSource> ();
				domain.audioSourcePoolStack.Push (audioSource);
			}
			domain.rHandlerAudioClipDict = new Dictionary <string, ResourceHandler <AudioClip>> ();
		}

		public override void Exit ()
		{
		}
	}
}
