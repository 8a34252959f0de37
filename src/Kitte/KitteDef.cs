using System;
using System.Collections.Generic;
using MeshSlicer;
using Wellano;
using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// Game-wide constants and helpers. A level is 25 stages; star counts come from the saved
    /// Score_&lt;index&gt; values.
    /// </summary>
    public static class KitteDef
    {
        public const string UNITY_ANALYTICS_LEVEL_NAME_WITH_DAY = "level_start_with_day";

        public static readonly Color COLOR_DIVISIBLE_CUT_LINE = new Color(1f, 1f, 1f, 1f);
        public static readonly Color COLOR_INDIVISIBLE_CUT_LINE = new Color(1f, 0f, 0f, 1f);

        /// <summary>
        /// Outline of pieces too small to see by their fill.
        /// </summary>
        public static Color colorVerySmallOutline = new Color(1f, 0f, 0f, 1f);

        public static string GetStagePackPath()
        {
            return "Stage/KitteStagePack";
        }

        /// <summary>
        /// Stage 57 is in level 2.
        /// </summary>
        public static int ConvertStageToLevel(int stageIndex)
        {
            return stageIndex / 25;
        }

        /// <summary>
        /// Stars of stages from to to, both included. A locked stage (-1) counts as 0.
        /// </summary>
        public static int SumStars(int from, int to)
        {
            var sum = 0;
            for (int i = from; i <= to; i++)
            {
                var score = PlayerPrefs.GetInt("Score_" + i);
                if (score > 0)
                {
                    sum += score;
                }
            }
            return sum;
        }

        /// <summary>
        /// Stars won against stars possible over the half-open range: "12/75" for a level.
        /// </summary>
        public static string CreateTextTotalStar(int start, int endExclusive)
        {
            return SumStars(start, endExclusive - 1) + "/" + ((endExclusive - start) * (int)Score.Perfect);
        }

        public static Material CreateColorMaterial(Texture textureDetail)
        {
            var material = new Material(Shader.Find("Mies/Color/ColorDetail"));
            material.SetTexture("_DetailTex", textureDetail);
            return material;
        }

        public static Material CreateGradientMaterial(Texture textureDetail)
        {
            var material = new Material(Shader.Find("Mies/Gradient/LinearGradientVerticalDetail"));
            material.SetTexture("_DetailTex", textureDetail);
            return material;
        }

        /// <summary>
        /// Ads are not shown on iPad; everywhere else the action runs at once.
        /// </summary>
        public static void InvokeWithoutIpad(Action action)
        {
#if UNITY_IOS
            if (SystemInfo.deviceModel.Contains("iPad"))
            {
                return;
            }
#endif
            action();
        }

        /// <summary>
        /// True when the segment a-b touches an indivisible shape of the selected stage: an end
        /// inside it, or the segment meeting one of its edges. Indivisible shapes are never cut, so
        /// the stage data gives their outline; the mesh origin sits at the world origin, so the
        /// shape points are the world points the cutter gives.
        /// </summary>
        public static bool ExistIndivisibleShape(Vector2 a, Vector2 b)
        {
            var shapes = Core.GetAO<StageManagement>().SelectedStage.settings.shapes;
            for (int i = 0; i < shapes.Length; i++)
            {
                if (shapes[i].sliceType != SliceType.Indivisible)
                {
                    continue;
                }

                var points = new List<Vector2>(shapes[i].points);
                if (MeshSlicer2D.IsPointInsidePolygon(a, ref points) || MeshSlicer2D.IsPointInsidePolygon(b, ref points))
                {
                    return true;
                }

                for (int j = 0; j < points.Count; j++)
                {
                    if (IsSegmentsTouch(a, b, points[j], points[(j + 1) % points.Count]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each segment's ends must not lie strictly on one side of the other; collinear segments
        /// must also overlap.
        /// </summary>
        private static bool IsSegmentsTouch(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1)
        {
            var sideB0 = MeshSlicerDef.DetermineSide(a0, a1, b0);
            var sideB1 = MeshSlicerDef.DetermineSide(a0, a1, b1);
            var sideA0 = MeshSlicerDef.DetermineSide(b0, b1, a0);
            var sideA1 = MeshSlicerDef.DetermineSide(b0, b1, a1);

            if (sideB0 == 0f && sideB1 == 0f)
            {
                return Mathf.Max(a0.x, a1.x) >= Mathf.Min(b0.x, b1.x) && Mathf.Max(b0.x, b1.x) >= Mathf.Min(a0.x, a1.x)
                    && Mathf.Max(a0.y, a1.y) >= Mathf.Min(b0.y, b1.y) && Mathf.Max(b0.y, b1.y) >= Mathf.Min(a0.y, a1.y);
            }

            return sideB0 * sideB1 <= 0f && sideA0 * sideA1 <= 0f;
        }
    }
}
