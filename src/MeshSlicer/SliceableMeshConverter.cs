/*
 * Turns a sprite-based object into a SliceableMesh by collecting its render settings into a
 * SliceableMeshProperty and passing everything to SliceableMeshCreator.Create. FromSpriteRenderer
 * reuses the sprite's own vertices and triangles and binds its texture per renderer.
 * FromStageCreator takes a given polygon and narrows the stored bounds to it.
 */
using System;
using UnityEngine;

namespace MeshSlicer
{
    public static class SliceableMeshConverter
    {
        public static SliceableMesh FromSpriteRenderer(SpriteRenderer spriteRenderer, SliceType sliceType)
        {
            var property = CreateSliceableMeshProperty(spriteRenderer, sliceType);

            Sprite sprite = spriteRenderer.sprite;
            var material = spriteRenderer.sharedMaterial;
            Texture2D texture = sprite.texture;

            // Because a triangle list is passed, the isConcave flag is not consulted; the ushort
            // indices widen to int.
            var sliceableMesh = SliceableMeshCreator.Create(
                property,
                spriteRenderer.transform,
                spriteRenderer.GetComponent<Rigidbody2D>(),
                spriteRenderer.GetComponent<PolygonCollider2D>(),
                material,
                sprite.vertices,
                true,
                Array.ConvertAll<ushort, int>(
                    sprite.triangles,
                    (input) =>
                    {
                        return input;
                    }
                ));

            // This replaces any property block on the new renderer, binding the sprite texture to
            // this renderer only.
            var propertyBlock = new MaterialPropertyBlock();
            propertyBlock.SetTexture("_MainTex", texture);

            sliceableMesh.cachedMeshRenderer.SetPropertyBlock(propertyBlock);

            return sliceableMesh;
        }

        public static SliceableMesh FromStageCreator(SpriteRenderer spriteRenderer, Transform transform, Rigidbody2D rigidbody2D, PolygonCollider2D polygonCollider2D, Vector2[] polygonPoints, SliceType sliceType, Material material)
        {

            var property = CreateSliceableMeshProperty(spriteRenderer, sliceType);
            var bounds = property.bounds;

            // Starting each extreme at the opposite limit lets the first point set both; points
            // (-1,2) and (3,0) give min (-1,0) and max (3,2).
            float maxX = float.MinValue;
            float minX = float.MaxValue;
            float maxY = float.MinValue;
            float minY = float.MaxValue;

            for (int i = 0; i < polygonPoints.Length; i++)
            {
                var point = polygonPoints[i];
                maxX = Mathf.Max(maxX, point.x);
                minX = Mathf.Min(minX, point.x);
                maxY = Mathf.Max(maxY, point.y);
                minY = Mathf.Min(minY, point.y);
            }
            // Bounds is a struct, so the edited copy is written back; the Vector2 values get z 0,
            // and CreateMesh uses these bounds as its 0..1 UV range.
            bounds.max = new Vector2(maxX, maxY);
            bounds.min = new Vector2(minX, minY);
            property.bounds = bounds;
            
            return SliceableMeshCreator.Create(
                property,
                transform,
                rigidbody2D,
                polygonCollider2D,
                material,
                polygonPoints,
                true);
        }


        private static SliceableMeshProperty CreateSliceableMeshProperty(SpriteRenderer spriteRenderer, SliceType sliceType)
        {
            var gameObject = spriteRenderer.gameObject;
            Sprite sprite = spriteRenderer.sprite;
            var texture = sprite.texture;
            var textureSize = new Vector2(texture.width, texture.height);
            var textureRect = sprite.textureRect;

            // minCoords and maxCoords are the sprite's rectangle as fractions of its texture, e.g.
            // pixels 64..128 across a 256-wide texture give 0.25..0.5.
            return new SliceableMeshProperty
            {
                tag = gameObject.tag, //tagの設定
                layer = gameObject.layer, //レイヤーの設定
                parentInstanceID = gameObject.GetInstanceID(), //親のインスタンスIDで登録
                sortingLayerID = spriteRenderer.sortingLayerID,
                sortingOrder = spriteRenderer.sortingOrder,
                numCutsSinceParent = 0,
                sliceType = sliceType,
                color = spriteRenderer.color,
                bounds = sprite.bounds,
                pivotVector = CalcPivotVector(sprite),
                maxCoords = new Vector2(textureRect.xMax / textureSize.x, textureRect.yMax / textureSize.y),
                minCoords = new Vector2(textureRect.xMin / textureSize.x, textureRect.yMin / textureSize.y)
            };
        }

        /// <summary>
        /// A 100-pixel sprite at 100 pixels per unit with its pivot at its centre gives (0,0); a
        /// bottom-left pivot gives (-0.5,-0.5).
        /// </summary>
        private static Vector2 CalcPivotVector(Sprite sprite)
        {
            var bounds = sprite.bounds;
            var pivot = sprite.pivot;
            return new Vector2(pivot.x / bounds.size.x / sprite.pixelsPerUnit,
                               pivot.y / bounds.size.y / sprite.pixelsPerUnit) - new Vector2(0.5f, 0.5f);
        }
    }
}
