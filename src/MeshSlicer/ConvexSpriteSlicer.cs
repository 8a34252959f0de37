/*
 * Cuts a polygon with a straight line by sorting its vertices into the two half-planes of the
 * line. Both halves receive the cut's two end points plus their own vertices.
 * SortCounterClockwiseOrder then arranges each half into an outline running from the leftmost
 * point to the rightmost point and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
namespace MeshSlicer
{
	/// <summary>
	/// 凸ポリゴンをカットするハーフスペースアルゴリズム
	/// 参照　https://gamedev.stackexchange.com/questions/46319/how-do-i-post-process-a-sprite-to-cut-it-into-two-separate-pieces
	/// </summary>
	public static class ConvexSpriteSlicer
	{
		/// <summary>
		/// 2つのポリゴンに分割する
		/// </summary>
		public static List<Polygon> Slice(Polygon polygonParent, Line branchLine)
		{
			List<Polygon> polygonList = new List<Polygon>();
			int verticeCount           = polygonParent.points.Count;

			List<Vector2> positiveSideVertices = new List<Vector2>(verticeCount);

			List<Vector2> negativeSideVertices = new List<Vector2>(verticeCount);

			// カット位置にある線の始点と終点は,切った後のポリゴンに必ず属する頂点となる
			positiveSideVertices.Add(branchLine.position0);

			positiveSideVertices.Add(branchLine.position1);
			negativeSideVertices.Add(branchLine.position0);

			negativeSideVertices.Add(branchLine.position1);

			// 分割前のポリゴンを構成する各頂点がハーフスペース上のどちらにあるか判定して，頂点リストに入れる
			for (int i = 0; i < verticeCount; i++)
			{
				Vector2 position = polygonParent.points[i];
				if (MeshSlicerDef.DetermineSide(branchLine, position) > 0)
				{
					positiveSideVertices.Add(position);
				}
				else if (position != branchLine.position0 && position != branchLine.position1)
				{
					// Vertices with side exactly 0 go to this half, unless they are a cut end
					// already added above.
					negativeSideVertices.Add(position);
				}
			}

			// 時計回りに頂点を並び変える
			// サイドの値に多少誤差が出ても計算できるように、True値を指定する。
			polygonList.Add(new Polygon(SortCounterClockwiseOrder(positiveSideVertices), true));
			polygonList.Add(new Polygon(SortCounterClockwiseOrder(negativeSideVertices), true));
			return polygonList;
		}

		/// <summary>
		/// 始点が一番左下にあるものとして，時計回りに頂点を並び変える処理
		/// </summary>
		public static List<Vector2> SortCounterClockwiseOrder(List<Vector2> vertices)
		{
			// Sorts by x and puts the leftmost point first. Points on the positive side of the
			// leftmost-to-rightmost line follow in increasing x, then the rightmost point. The
			// rest are filled in from the end, so they read in decreasing x. Example: input
			// (1,-1),(2,0),(0,0),(1,1), with (1,1) on the positive side, becomes
			// (0,0),(1,1),(2,0),(1,-1). The input list is sorted in place.
			int verticeCount = vertices.Count;

			int leftIndex = 1;
			int rightIndex = verticeCount - 1;

			List<Vector2> retVertOrder = new List<Vector2>(verticeCount);
			for (int i = 0; i < verticeCount; i++)
			{
				retVertOrder.Add(Vector2.zero);
			}

			// X正の方向でソート
			vertices.Sort((Vector2 a, Vector2 b) => a.x > b.x ? 1 : a.x < b.x ? -1 : 0);

			Vector2 firstPoint = vertices[0];
			Vector2 lastPoint = vertices[verticeCount - 1];

			retVertOrder[0] = firstPoint;
			for (int i = 1; i < verticeCount - 1; i++)
			{
				if (MeshSlicerDef.DetermineSide(firstPoint, lastPoint, vertices[i]) > 0)
				{
					retVertOrder[leftIndex++] = vertices[i];
				}
				else
				{
					retVertOrder[rightIndex--] = vertices[i];
				}
			}
			// leftIndex now sits just past the positive-side points, which is where the rightmost
			// point belongs; with two vertices the loop is skipped and it lands at index 1.
			retVertOrder[leftIndex] = lastPoint;

			return retVertOrder;
		}
	}
}
