using UnityEngine;

namespace Wellano.Gnosis
{
	public static class GnosisDef
	{
		/// <summary>
		/// Seconds from the first press to the last release.
		/// </summary>
		public const float TAP_TIME = 0.3f;
		public const float SWIPE_TIME = 0.5f;

		/// <summary>
		/// Pixels, from the screen's short side: a tap moves less than tapDistance, a swipe at
		/// least swipeDistance.
		/// </summary>
		public static float tapDistance;
		public static float swipeDistance;

		public static void Init ()
		{
			float shortSide = Mathf.Min (Screen.width, Screen.height);
			tapDistance = shortSide * 0.03f;
			swipeDistance = shortSide * 0.1f;
		}
	}
}
