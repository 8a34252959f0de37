/*
 * Carries one screen-adjust notification: whether the screen is portrait and the reference
 * resolution a canvas scaler should take, both set through the constructor.
 */
using System;
using UnityEngine;

namespace Wellano
{
	////////////////////////////////////////////////////////////////
	////////////////////////////////////////////////////////////////
	// Args

	public class AdjustScreenEventArgs : EventArgs
	{
		public bool isPortrait;
		public Vector2Int referenceResolution;

		public AdjustScreenEventArgs(bool isPortrait, Vector2Int referenceResolution)
		{
			this.isPortrait = isPortrait;
			this.referenceResolution = referenceResolution;
		}
	}
}
