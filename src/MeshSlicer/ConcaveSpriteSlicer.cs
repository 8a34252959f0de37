/*
 * Cuts a polygon, convex or concave, along a line segment into one or more polygons. Slice runs
 * four steps over two static lists. First, the outline becomes a circular doubly linked list of
 * points with the cut crossings inserted. Next, the crossings are ordered along the cut, and head
 * and tail crossings are paired and relinked so each pair splits one cycle into two. Finally,
 * every cycle is read out as a polygon. The lists carry all working state from step to step, so
 * the steps only work in the order Slice runs them, and each call clears and rebuilds them,
 * discarding the previous call's points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// ポリゴン分割アルゴリズム(カットした結果、形が凹になる場合にも対応)
    /// General Regional Polygon Clipping.
    /// </summary>
    public static class ConcaveSpriteSlicer
    {
        /// <summary>
        /// Every point of the outline plus the inserted crossings, in boundary order; after
        /// splitting it also holds the copies made by ReconnectPolygonPoint, and
        /// CreateSlicedPolygon walks it to find each cycle.
        /// </summary>
        private static List<LinkedPolygonPoint> polygonPointList         = new List<LinkedPolygonPoint>();
        /// <summary>
        /// The points that lie on the cut line; these are the same objects as in polygonPointList,
        /// so relinking them also changes that list's ring.
        /// </summary>
        private static List<LinkedPolygonPoint> polygonCrossingPointList = new List<LinkedPolygonPoint>();

        /// <summary>
        ///  カットを行う
        /// </summary>
        /// <param name="polygon"> 分割前のPoylgon </param>
        /// <param name="branchLine"> カットを行う位置にある線 </param>
        /// <returns> カット後の新たなポリゴンのリスト </returns>
        public static List<Polygon> Slice(Polygon polygon, Line branchLine)
        {
            // ポリゴンをポイント単位に分割し，リスト化
            CreatePolygonPointList(polygon, branchLine);

            // カット位置にある線に沿った位置の順に交点ポイントのリストを並び変える
            SortCrossingPointList(branchLine);

            // ポリゴンを分割する
            SplitPolygon();

            // ポリゴンを作成して返す
            return CreateSlicedPolygon();
        }

        private static void CreatePolygonPointList(Polygon polygon, Line branchLine)
        {
            // Both lists are reused across calls, so they are emptied first; the
            // LinkedPolygonPoint objects created below are new each call, so no link or visited
            // flag carries over.
            polygonPointList.Clear();
            polygonCrossingPointList.Clear();

            for (int i = 0; i < polygon.points.Count; i++)
            {
                // Edge from point i to the next point, with the modulo closing the outline: for 4
                // points, i = 3 pairs point 3 with point 0.
                Line edge = new Line(polygon.points[i], polygon.points[(i + 1) % polygon.points.Count]);
                LineSide startSide = DetermineLineSide(branchLine, edge.position0);
                LineSide endSide = DetermineLineSide(branchLine, edge.position1);

                // Only the edge's start vertex is added here; its end vertex is added as the start
                // of the following edge.
                LinkedPolygonPoint edgePoint = new LinkedPolygonPoint(edge.position0, startSide);
                polygonPointList.Add(edgePoint);
                
                // A vertex exactly on the cut line is itself a crossing, so no intersection is
                // computed for it; an edge that merely ends On gets no crossing either, because
                // the next edge's start covers that vertex.
                if (startSide == LineSide.On)
                {
                    polygonCrossingPointList.Add(edgePoint);
                }
                else if (startSide != endSide && endSide != LineSide.On)
                {
                    // カット位置にある線と線分の交点を求める
                    Vector2 intersectionPoint = CalcIntersectionPoint(edge, branchLine);
                    
                    // 交点は線の始点～終点に入っているか調べる
                    Vector2 cutEdge          = branchLine.position1 - branchLine.position0;
                    // The intersection lies on the infinite line through the cut, so it is kept
                    // only between the cut's two ends.
                    Vector2 cutIntersectEdge = intersectionPoint - branchLine.position0;
                    float   dot              = Vector2.Dot(cutEdge, cutIntersectEdge);
                    
                    // With a cut from (0,0) to (4,0), the point (-1,0) gives dot -4 and (5,0)
                    // gives length 5 > 4, so neither is kept and that edge stays whole.
                    if (dot >= 0 && cutIntersectEdge.magnitude <= cutEdge.magnitude)
                    {
                        // Added right after the edge's start vertex, so the list stays in boundary
                        // order.
                        LinkedPolygonPoint intersectPoint = new LinkedPolygonPoint(intersectionPoint, LineSide.On);
                        polygonPointList.Add(intersectPoint);
                        polygonCrossingPointList.Add(intersectPoint);
                    }
                }
            }
            
            // Links each point to its successor; index is always i + 1 inside this loop, and the
            // last-to-first link is made after it.
            for(int i = 0; i < polygonPointList.Count - 1; i++)
            {
                int index = (i + 1) % polygonPointList.Count;
                polygonPointList[i].next     = polygonPointList[index];
                polygonPointList[index].prev = polygonPointList[i];
            }
            
            // 最後の頂点と先頭の頂点もつなげておく
            polygonPointList[polygonPointList.Count - 1].next = polygonPointList[0];
            polygonPointList[0].prev = polygonPointList[polygonPointList.Count - 1];
        }
        
        /// <summary>
        /// Classifies by the sign of MeshSlicerDef.DetermineSide: positive is Right and negative is
        /// Left. Single.Epsilon is the smallest positive float, so only a result of exactly zero or
        /// plus or minus Epsilon counts as On.
        /// </summary>
        private static LineSide DetermineLineSide(Line line, Vector2 point)
        {
            float dist = MeshSlicerDef.DetermineSide(line, point);
            if (dist > Single.Epsilon)
            {
                return LineSide.Right;
            }
            else if (dist < -Single.Epsilon)
            {
                return LineSide.Left;
            }

            return LineSide.On;
        }
        
        /// <summary>
        /// 2つの線の交差する位置を求める
        /// </summary>
        private static Vector2 CalcIntersectionPoint(Line edge, Line branchLine)
        {
            Vector2 edgeStart = edge.position0;
            Vector2 edgeEnd = edge.position1;
            Vector2 cutEdgeStart = branchLine.position0;
            Vector2 cutEdgeEnd = branchLine.position1;

            // Each line is written as a*x + b*y = c with a = dy and b = start.x - end.x, and the
            // pair is solved by Cramer's rule. The caller only uses this when the edge's ends lie
            // on opposite sides, so the edge is not parallel to the cut and the determinant is
            // nonzero.
            float edgeDy = edgeEnd.y - edgeStart.y;
            float edgeDx = edgeStart.x - edgeEnd.x;
            float cutDy = cutEdgeEnd.y - cutEdgeStart.y;
            float cutDx = cutEdgeStart.x - cutEdgeEnd.x;
            float determinant = edgeDy * cutDx - cutDy * edgeDx;
            float edgeConst = edgeDy * edgeStart.x + edgeDx * edgeStart.y;
            float cutConst = cutDy * cutEdgeStart.x + cutDx * cutEdgeStart.y;

            float invDen = 1 / determinant;

            // Example: edge (0,-1)-(0,1) and cut (-1,0)-(1,0) give edgeDy 2, edgeDx 0, cutDy 0,
            // cutDx -2 and determinant -4, both constants are 0, and the result is (0,0).
            return new Vector2((cutDx * edgeConst - edgeDx * cutConst) * invDen, (edgeDy * cutConst - cutDy * edgeConst) * invDen);
        }

        /// <summary>
        /// カットする直線に沿って, 始点側から順に交点を並び替える
        /// </summary>
        private static void SortCrossingPointList(Line line)
        {
            // Orders crossings by their projection onto the cut direction, so they run from the
            // position0 end towards position1.
            polygonCrossingPointList.Sort(delegate(LinkedPolygonPoint edgeA, LinkedPolygonPoint edgeB)
            {
                float distA = CalcSignedDistance(line, edgeA.position);
                float distB = CalcSignedDistance(line, edgeB.position);
                if (distA < distB)
                {
                    return -1;
                }

                return 1;
            });
            
            // distanceOnBranchLine becomes the plain distance from the first sorted crossing;
            // SplitPolygon compares it between neighbouring On points to tell which way a run
            // along the cut goes. The loop starts at 1, so the first crossing's value is not set
            // here.
            for (int i = 1; i < polygonCrossingPointList.Count; i++)
            {
                polygonCrossingPointList[i].distanceOnBranchLine = (polygonCrossingPointList[i].position - polygonCrossingPointList[0].position).magnitude;
            }
        }

        /// <summary>
        /// 2点があり, その2点を通る直線s上に第3の点tがあったときの, 関係を示した値 (SとTの角度が90度以上の場合は負になる)
        /// </summary>
        public static float CalcSignedDistance(Line line, Vector2 point)
        {
            // Dot product of (point - position0) with the line direction, equal to the projected
            // distance times the line length: for line (0,0)-(2,0) and point (3,1) it is 3*2 + 1*0
            // = 6. Only the ordering of these values is used, so the scale does not matter.
            return (
                (point.x - line.position0.x) * (line.position1.x - line.position0.x) +
                (point.y - line.position0.y) * (line.position1.y - line.position0.y));
        }

        /// <summary>
        /// ポリゴンを分割する
        /// </summary>
        private static void SplitPolygon()
        {
            // When a split leaves a point that can start the next pair, it is kept here and used
            // as the next head without searching.
            LinkedPolygonPoint lastConnectPoint = null;
            
            for (int i = 0; i < polygonCrossingPointList.Count; i++)
            {
                LinkedPolygonPoint headPoint = lastConnectPoint;
                lastConnectPoint = null;

                // Searches the sorted crossings for a head. That is a crossing where the boundary
                // passes from Left to Right, or where it joins or leaves a run along the cut at
                // the end nearer the first crossing. i is advanced past the head, so the tail
                // search starts after it.
                while (headPoint == null && i < polygonCrossingPointList.Count)
                {
                    LinkedPolygonPoint currentPoint = polygonCrossingPointList[i];
                    LineSide           side         = currentPoint.sliceSide;
                    LineSide           prevSide     = currentPoint.prev.sliceSide;
                    LineSide           nextSide     = currentPoint.next.sliceSide;
                    
                    if (side != LineSide.On)
                    {
                        // Every entry of the crossing list was created with LineSide.On, so this
                        // branch only logs.
                        Debug.LogError("Current side should be ON");
                    }
                    
                    if (prevSide == LineSide.Left && nextSide == LineSide.Right)
                    {
                        // From left to right
                        headPoint = currentPoint;
                    }
                    else if (prevSide == LineSide.Left && nextSide == LineSide.On)
                    {
                        // From left to (On to smallest distance)
                        if (currentPoint.next.distanceOnBranchLine < currentPoint.distanceOnBranchLine)
                        {
                            headPoint = currentPoint;
                        }
                    }
                    else if (prevSide == LineSide.On && nextSide == LineSide.Right)
                    {
                        // From (On to smallest distance) to right
                        if (currentPoint.prev.distanceOnBranchLine < currentPoint.distanceOnBranchLine)
                        {
                            headPoint = currentPoint;
                        }
                    }

                    i++;
                }

                // Scans on from the head for a tail, where the boundary returns from Right to
                // Left, meets or leaves the cut via an On neighbour, or only touches the line
                // (Right-Right or Left-Left). i is not advanced when a tail is found, so the outer
                // loop's i++ steps past it. If the list runs out, tailPoint stays null and no
                // split is made.
                LinkedPolygonPoint tailPoint = null;
                while (tailPoint == null)
                {
                    if (i >= polygonCrossingPointList.Count)
                    {
                        break;
                    }

                    LinkedPolygonPoint point = polygonCrossingPointList[i];
                    LineSide           side     = point.sliceSide;
                    LineSide           prevSide = point.prev.sliceSide;
                    LineSide           nextSide = point.next.sliceSide;

                    if (side != LineSide.On)
                    {
                        Debug.LogError("交差点であるはずなのに, LineSide.On ではありません.");
                    }

                    if (prevSide == LineSide.Right && nextSide == LineSide.Left)
                    {
                        // From right to left
                        tailPoint = point;
                    }
                    else if (prevSide == LineSide.On && nextSide == LineSide.Left)
                    {
                        // From On to left
                        tailPoint = point;
                    }
                    else if (prevSide == LineSide.Right && nextSide == LineSide.On)
                    {
                        // From right to On
                        tailPoint = point;
                    }
                    else if (prevSide == LineSide.Right && nextSide == LineSide.Right)
                    {
                        // From right to right
                        tailPoint = point;
                    }
                    else if (prevSide == LineSide.Left && nextSide == LineSide.Left)
                    {
                        // From left to left
                        tailPoint = point;
                    }
                    else
                    {
                        i++;
                    }
                }

                if (headPoint != null && tailPoint != null)
                {
                    // Joins head to tail, splitting the ring that contains them into two cycles.
                    ReconnectPolygonPoint(headPoint, tailPoint);

                    // Only logs a broken cycle; it changes no links.
                    VerifyPolygonPoints();
                    
                    // After relinking, headPoint.prev is the tail's copy, so headPoint.prev.prev
                    // is the vertex that preceded the tail. Depending on that vertex or on the
                    // tail's successor, the tail's copy or the tail itself becomes the next head.
                    if (headPoint.prev.prev.sliceSide == LineSide.Left)
                    {
                        lastConnectPoint = headPoint.prev;
                    }
                    else if (tailPoint.next.sliceSide == LineSide.Right)
                    {
                        lastConnectPoint = tailPoint;
                    }
                }
            }
        }

        /// <summary>
        /// Duplicates both points and rewires the ring. With A before head H and B before tail T,
        /// the result is A -&gt; H' -&gt; T -&gt; ... and B -&gt; T' -&gt; H -&gt; ..., two cycles
        /// that each hold the cut segment between H and T. The copies take their prev links from
        /// the old neighbours before those links are overwritten below, so the assignment order
        /// matters.
        /// </summary>
        private static void ReconnectPolygonPoint(LinkedPolygonPoint headPoint, LinkedPolygonPoint tailPoint)
        {
            LinkedPolygonPoint headCopy = new LinkedPolygonPoint(headPoint.position, headPoint.sliceSide);
            LinkedPolygonPoint tailCopy = new LinkedPolygonPoint(tailPoint.position, tailPoint.sliceSide);
            
            // The copies are added to the list so that CreateSlicedPolygon and VerifyPolygonPoints
            // reach them.
            polygonPointList.Add(headCopy);
            polygonPointList.Add(tailCopy);
            
            headCopy.next  = tailPoint;
            headCopy.prev  = headPoint.prev;
            tailCopy.next  = headPoint;
            tailCopy.prev  = tailPoint.prev;

            headPoint.prev.next = headCopy;
            tailPoint.prev.next = tailCopy;
            tailPoint.prev      = headCopy;
            headPoint.prev      = tailCopy;
        }

        /// <summary>
        /// （デバッグ用）ポリゴンの整合性を確認する
        /// リンクが途中で終わっていないかのチェックを行う
        /// </summary>
        private static void VerifyPolygonPoints()
        {
            // From each point, follows next links at most Count steps; a walk that has not
            // returned to its start by then means a link leaves the ring.
            foreach(LinkedPolygonPoint first in polygonPointList)
            {
                LinkedPolygonPoint current   = first;
                int                safeCount = 0;
                do
                {
                    if (safeCount >= polygonPointList.Count)
                    {
                        Debug.LogError("無効なポリゴンのサイクルが存在します.");
                        break;
                    }
            
                    current = current.next;
                    safeCount++;
                }
                while(current != first);
            }
        }

        /// <summary>
        /// カットで作られたポリゴンの作成
        /// </summary>
        private static List<Polygon> CreateSlicedPolygon()
        {
            // visited marks points already output, so each cycle is emitted once, starting from
            // its earliest point in list order.
            List<Polygon> slicedPolygonList = new List<Polygon>();

            foreach (LinkedPolygonPoint first in polygonPointList)
            {
                if (first.visited) continue;

                Polygon polygon = new Polygon();
                LinkedPolygonPoint cycling = first;
                do
                {
                    cycling.visited = true;
                    polygon.points.Add(cycling.position);
                    cycling = cycling.next;
                }
                while (cycling != first);

                slicedPolygonList.Add(polygon);
            }

            return slicedPolygonList;
        }
    }
}
