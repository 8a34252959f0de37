/*
 * Shared audio state: a mute flag, in-use and idle pooled audio sources, and loaded clip handlers
 * keyed by uri.
 */
using System.Collections.Generic;
using UnityEngine;
using Wellano.Drive;

namespace Wellano.Furin
{
	public class Furin :
		SemiSingletonDomain<FurinBehaviour>,
		IFurin,
		ISemiSingletonPass
	{
		public bool isMute;
		public List <AudioSource> audioSourceOccupiedList;
		public Stack <AudioSource> audioSourcePoolStack;
		public Dictionary <string, ResourceHandler <AudioClip>> rHandlerAudioClipDict;
	}
}
