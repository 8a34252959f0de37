/*
 * Holds four integer edge offsets, serializable so they can be set in the inspector.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace Wellano
{
	/// <summary>
	/// 標準解像度を任意の解像度にリサイズする時に使うオフセット量.
	/// </summary>
	[Serializable]
	public struct ViewAreaOffset
	{
		public int top;
		public int bottom;
		public int left;
		public int right;

		public ViewAreaOffset(int top, int bottom, int left, int right)
		{
			this.top = top;
			this.bottom = bottom;
			this.left = left;
			this.right = right;
		}


		public static ViewAreaOffset operator -(ViewAreaOffset a, ViewAreaOffset b)
		{
			// Subtracts edge by edge: (10, 20, 0, 0) minus (4, 5, 0, 0) gives (6, 15, 0, 0).
			return new ViewAreaOffset(a.top - b.top, a.bottom - b.bottom, a.left - b.left, a.right - b.right);
		}
	}
}
