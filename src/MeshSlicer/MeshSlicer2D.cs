/*
 * Cuts 2D physics objects along a segment given in world space and replaces each cut object with
 * new objects, one per resulting piece. Raycasts from both ends find the colliders the segment
 * crosses. Each object's collider outline is read in local space and cut by ConvexSpriteSlicer or
 * ConcaveSpriteSlicer. Each piece that passes MeshSlicerDef.CanPolygonCreate becomes a new
 * GameObject with a Rigidbody2D copied from the parent and a PolygonCollider2D. The original then
 * receives an OnSpriteSliced message and is destroyed or deactivated, and a SliceInfo for it is
 * appended to the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MeshSlicer
{
    /// <summary>
    /// カットを行うクラス
    /// </summary>
	public static class MeshSlicer2D
    {
        public static void Slice(
            Vector3 worldStartPoint,
            Vector3 worldEndPoint,
            bool destroySlicedObjects,
            ref List<SliceInfo> sliceInfo)
        {
            // ~0 sets every bit, so all layers are hit; the remaining arguments switch off the
            // object, instance, depth and tag filters (null, 0, -1, null).
            LayerMask sliceableLayerMask = ~0;
            SliceInternal(worldStartPoint, worldEndPoint, null,
                0, destroySlicedObjects, -1, ref sliceInfo, sliceableLayerMask, null);
        }
        
        private static void SliceInternal(
            Vector3 worldStartPoint,
            Vector3 worldEndPoint,
            GameObject spriteObject,
            int spriteInstanceID,
            bool destroySlicedObjects,
            int maxCutDepth,
            ref List<SliceInfo> slicedObjectInfo,
            LayerMask layerMask,
            string tag)
        {
	        // Two raycasts of the segment's length in opposite directions: one reports where the
	        // segment enters each collider and the other where it leaves, so a matched pair gives
	        // entry and exit points.
	        Vector3 direction = Vector3.Normalize(worldEndPoint - worldStartPoint);
	        float distance    = Vector3.Distance(worldStartPoint, worldEndPoint);
	        RaycastHit2D[] startRaycast = Physics2D.RaycastAll(worldStartPoint, direction, distance, layerMask.value);
	        RaycastHit2D[] endRaycast   = Physics2D.RaycastAll(worldEndPoint,   -direction, distance, layerMask.value);
	        
	        // Hits are matched by collider below; if the two counts differ, nothing is cut at all.
	        if (startRaycast.Length != endRaycast.Length) return;
	        
	        int count = startRaycast.Length;
	        
            for (int i = 0; i < count; i++)
            {
                RaycastHit2D startHit    = startRaycast[i];
                int          matchingHit = -1;

                // Pairs a start hit with the end hit on the same collider; a collider hit from
                // only one side is skipped.
                for (int j = 0; j < count; j++)
                {
                    if (endRaycast[j].collider == startHit.collider)
                    {
                        matchingHit = j;
                        break;
                    }
                }

                if (matchingHit == -1) continue;

                RaycastHit2D endHit = endRaycast[matchingHit];
                // Both hits must belong to the same body.
                if (startHit.rigidbody != endHit.rigidbody) continue;

                Rigidbody2D targetRigidBody = startHit.rigidbody;
                Transform targetTransform = startHit.transform;

                // Bodies whose GameObject is marked static are never cut.
                if ((targetRigidBody) && (!targetRigidBody.gameObject.isStatic))
                {
                    if ((spriteObject != null) && (targetRigidBody.gameObject != spriteObject)) continue;
                    if ((tag != null) && (targetRigidBody.tag != tag)) continue;

                    SliceableMesh currSliceableMesh = targetRigidBody.GetComponent<SliceableMesh>();
                    if(currSliceableMesh == null) continue;
                    // A negative maxCutDepth disables the depth limit.
                    if (maxCutDepth >= 0 && currSliceableMesh.property.numCutsSinceParent >= maxCutDepth) continue;
                    // With a nonzero id, only the object with that instance ID, or objects whose
                    // parentInstanceID equals it, are cut.
                    if(spriteInstanceID != 0 && targetRigidBody.gameObject.GetInstanceID() != spriteInstanceID && currSliceableMesh.property.parentInstanceID != spriteInstanceID) continue;
                    
                    // Collider outlines are in the body's local space, so the cut ends and hit
                    // points are brought into it; the z component is dropped wherever these are
                    // later used as Vector2.
                    Vector3 transformedWorldStartPoint = targetTransform.InverseTransformPoint(worldStartPoint);
                    Vector3 transformedWorldEndPoint   = targetTransform.InverseTransformPoint(worldEndPoint);
                    Vector3 transformedStartPoint      = targetTransform.InverseTransformPoint(startHit.point);
                    Vector3 transformedEndPoint        = targetTransform.InverseTransformPoint(endHit.point);
                    
                    List<Vector2> original = null;
                    // The outline is read from the Collider2D on the rigidbody's object rather
                    // than from the hit collider; a body without one of its own is skipped.
                    Collider2D    collider = targetRigidBody.GetComponent<Collider2D>();
                    if (collider == null) continue;
                    System.Type   type     = collider.GetType();
                    PhysicsMaterial2D physicsMaterial  = null;
                    if (type == typeof(PolygonCollider2D))
                    {
                        PolygonCollider2D polygonCollider = ((PolygonCollider2D) collider);
                        original = new List<Vector2>(polygonCollider.points);
                        physicsMaterial                    = polygonCollider.sharedMaterial;
                    
                    }
                    else if (type == typeof(BoxCollider2D))
                    {
                        BoxCollider2D boxCollider = ((BoxCollider2D)collider);
                        // Box corners starting bottom-left, then bottom-right, top-right and
                        // top-left, shifted by the collider offset.
                        original = new List<Vector2>(4)
                        {
                            boxCollider.offset + new Vector2(-boxCollider.size.x * 0.5f, -boxCollider.size.y * 0.5f),
                            boxCollider.offset + new Vector2( boxCollider.size.x * 0.5f, -boxCollider.size.y * 0.5f),
                            boxCollider.offset + new Vector2( boxCollider.size.x * 0.5f,  boxCollider.size.y * 0.5f),
                            boxCollider.offset + new Vector2(-boxCollider.size.x * 0.5f,  boxCollider.size.y * 0.5f)
                        };
                        physicsMaterial = boxCollider.sharedMaterial;
                    }
                    else if (type == typeof(CircleCollider2D))
                    {
                        // 円形の場合は疑似近似ができないため, ポリゴンで近似する
                        CircleCollider2D circleCollider = ((CircleCollider2D)collider);
                        const int        CircleVerticesCount    = 32;
                        // 32 points spaced 2*PI/32 radians apart; sin gives x and cos gives y, so
                        // j = 0 is at (0, radius) above the centre and j = 8 at (radius, 0).
                        const float      CircleVerticesInterval = Mathf.PI * 2.0f / CircleVerticesCount;
                        Vector2          pivotOffset            = circleCollider.offset;
                        original                                = new List<Vector2>(CircleVerticesCount);
                        for (int j = 0; j < CircleVerticesCount; j++)
                        {
	                        float radian = CircleVerticesInterval * j;
                            original.Add(pivotOffset + new Vector2(Mathf.Sin(radian), Mathf.Cos(radian)) * circleCollider.radius);
                        }

                        physicsMaterial = circleCollider.sharedMaterial;
                    }

                    // Collider types other than polygon, box and circle leave original null and
                    // are skipped.
                    if (original == null) continue;

                    // Both cut ends must lie outside the outline, so only a cut passing fully
                    // through the shape is made.
                    bool isCutPointInside = (original != null) &&
                                               (IsPointInsidePolygon(transformedWorldStartPoint, ref original) ||
                                                IsPointInsidePolygon(transformedWorldEndPoint, ref original));

                    // カットの始点か終点がポリゴンの内部にあるならスキップする
                    if (isCutPointInside) continue;
                    
                    bool    sliceIsConcave       = true;
                    Polygon originalPolygon      = new Polygon
                    {
	                    points = original
                    };
                    List<Polygon> slicedPolygonList;
                    // The convex cutter is given the entry and exit hit points, which lie on the
                    // outline and become vertices of both halves; the concave cutter gets the
                    // whole segment and finds its own crossings.
                    if (MeshSlicerDef.IsConvex(original))
                    {
                        Line                 cutPointsConvexLine = new Line(transformedStartPoint, transformedEndPoint);
                        slicedPolygonList                        = ConvexSpriteSlicer.Slice(originalPolygon, cutPointsConvexLine);
                        sliceIsConcave                           = false;
                    }
                    else
                    {
                        Line          cutPointsLine = new Line(transformedWorldStartPoint, transformedWorldEndPoint);
                        slicedPolygonList           = ConcaveSpriteSlicer.Slice(originalPolygon, cutPointsLine);
                        sliceIsConcave              = true;
                    }

                    SliceInfo target = new SliceInfo();

                    target.SlicedObject           = targetRigidBody.gameObject;
                    target.SliceEnterWorldPosition = startHit.point;
                    target.SliceExitWorldPosition  = endHit.point;

                    // Absolute value, so the mass ratio below stays positive whatever sign Area
                    // gives for the outline's winding.
                    float parentArea = Mathf.Abs(MeshSlicerDef.Area(ref original));

                    for (int j = 0; j < slicedPolygonList.Count; j++)
                    {
	                    List<Vector2> sliceVertices = slicedPolygonList[j].points;

	                    // 注: 以下の判定により, 鋭角な三角形を分割するとき, 二つのポリゴンの面積がゼロとなる場合があり, そのポリゴンのCraeteSliceableMeshは呼ばれなくなる.
	                    float currArea = MeshSlicerDef.GetArea(ref sliceVertices);
	                    bool canCreate = MeshSlicerDef.CanPolygonCreate(slicedPolygonList[j].points, currArea, slicedPolygonList[j].isConvex);
                        if (canCreate)
                        {
                            CreateSliceableMesh(
	                            targetRigidBody,
								physicsMaterial, 
                                sliceVertices.ToArray(),
                                parentArea, currArea, 
	                            out SliceableMesh createdSliceableMesh);

	                        // j counts every piece, including ones that were not created, so child
	                        // names can skip numbers.
	                        createdSliceableMesh.gameObject.name = targetRigidBody.gameObject.name + "_child" + j;
                            if (currSliceableMesh)
                            {
	                            createdSliceableMesh.Init(currSliceableMesh, sliceVertices, sliceIsConcave);
                            }

                            target.ChildObjects.Add(createdSliceableMesh.gameObject);
                        }
                    }

                    // If no piece passed the check, the original is left untouched and no
                    // SliceInfo is recorded.
                    if (target.ChildObjects.Count > 0)
                    {
                        // Sent while the original still exists and is active; DontRequireReceiver
                        // means no error is raised when nothing handles it.
                        targetRigidBody.gameObject.SendMessage("OnSpriteSliced", target, SendMessageOptions.DontRequireReceiver);

                        if (slicedObjectInfo != null)
                        {
	                        if (destroySlicedObjects)
	                        {
		                        // 元のスプライトをDestroyする場合は参照を外す
                                target.SlicedObject = null;
	                        }

	                        slicedObjectInfo.Add(target);
                        }

                        // Unity defers Destroy to the end of the frame, so the object still exists
                        // for the rest of this loop.
                        if (destroySlicedObjects)
                        {
	                        // スライスしたオブジェクトは不要なのでDestroy
                            GameObject.Destroy(targetRigidBody.gameObject);
                        }
                        else
                        {
	                        // 元オブジェクトは非アクティブにする
                            targetRigidBody.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// カットされたスプライトのオブジェクトを作成
        /// </summary>
        private static void CreateSliceableMesh(
							           Rigidbody2D             parentRigidBody,
                                       PhysicsMaterial2D   physicsMaterial,
                                       Vector2[]           spriteVertices,
                                       float               parentArea,
                                       float               childArea,
                                       out SliceableMesh sliceableMesh)
        {
            // The new object keeps a default Transform; only the physics settings and the collider
            // path are set here.
            GameObject newObject = new GameObject();

            sliceableMesh                       = newObject.AddComponent<SliceableMesh>();
            Rigidbody2D       createRigidBody2D  = newObject.AddComponent<Rigidbody2D>();
            PolygonCollider2D polygonCollider2D = newObject.AddComponent<PolygonCollider2D>();

            // Mass is shared out by area: parent mass 10, parent area 4 and child area 1 give 2.5.
            createRigidBody2D.mass                      = parentRigidBody.mass                      * (childArea / parentArea);
            createRigidBody2D.drag                      = parentRigidBody.drag;
            createRigidBody2D.angularDrag               = parentRigidBody.angularDrag;
            createRigidBody2D.gravityScale              = parentRigidBody.gravityScale;
            createRigidBody2D.constraints               = parentRigidBody.constraints;
            createRigidBody2D.isKinematic               = parentRigidBody.isKinematic;
            createRigidBody2D.interpolation             = parentRigidBody.interpolation;
            createRigidBody2D.sleepMode                 = parentRigidBody.sleepMode;
            createRigidBody2D.collisionDetectionMode    = parentRigidBody.collisionDetectionMode;
            createRigidBody2D.velocity                  = parentRigidBody.velocity;
            createRigidBody2D.angularVelocity           = parentRigidBody.angularVelocity;
    
            // Path 0 of the new collider is replaced by the piece's outline, which is in the
            // parent's local coordinates.
            polygonCollider2D.SetPath(0, spriteVertices);
            polygonCollider2D.sharedMaterial            = physicsMaterial;
         }
		
	    /// <summary>
	    /// ポリゴンの内部の点かどうか
	    /// </summary>
	    public static bool IsPointInsidePolygon(Vector2 pos, ref List<Vector2> polygonPoints)
	    {
		    // Winding number test: an upward edge passing with the point on its left adds one, a
		    // downward edge with the point on its right subtracts one, and a nonzero total means
		    // inside. The half-open rule start.y <= pos.y < end.y stops a vertex on the test ray
		    // from being counted twice.
		    int windingNumber = 0;
		    var count = polygonPoints.Count;
		    for (int i = 0; i < count; i++)
		    {
			    int next = i + 1;
			    if (next >= count) next = 0;
			    var start = polygonPoints[i];
			    var end   = polygonPoints[next];
			    // Example with square (0,0),(2,0),(2,2),(0,2) and point (1,1): edge (2,0)-(2,2)
			    // gives 0*1 - (-1)*2 = 2 > 0, so +1. Edge (0,2)-(0,0) gives 2, not below 0, so no
			    // change. The horizontal edges never straddle y = 1, so the total of 1 means
			    // inside.
			    if (start.y <= pos.y)
			    {
				    if (end.y > pos.y)
				    {
					    // +ve iff is_left > 0 :
					    if ((((end.x - start.x) * (pos.y - start.y)) -
					         ((pos.x - start.x) * (end.y - start.y))) > 0)
					    {
						    windingNumber++;
					    }
				    }
			    }
			    else if (end.y <= pos.y)
			    {
				    // previous start.y > pos.y because of above
				    // -ve iff is_left < 0 :
				    if ((((end.x - start.x) * (pos.y - start.y)) -
				         ((pos.x - start.x) * (end.y - start.y))) < 0)
				    {
					    windingNumber--;
				    }
			    }
		    }

		    return windingNumber != 0;
	    }
        
    }
}
