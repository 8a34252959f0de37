using System;
using UnityEngine;

namespace Kitte
{
    /// <summary>
    /// One stage of a KitteStagePack: its rules and shapes, and how divisible and indivisible
    /// shapes are drawn.
    /// </summary>
    [Serializable]
    public class KitteStage
    {
        public KitteStageSettings settings;
        public KitteStageGraphics graphicsDivisible;
        public KitteStageGraphics graphicsIndivisible;
    }

    [Serializable]
    public class KitteStageSettings
    {
        public string name;
        public GameType gameType;
        /// <summary>
        /// Divide: the number of pieces to cut the shape into.
        /// </summary>
        public int targetNum;
        /// <summary>
        /// Cut: the share of the starting area, in percent, to trim the shape down to.
        /// </summary>
        public int targetSize;
        public int numTimesToSlice;
        /// <summary>
        /// Shown one at a time, in order, each after a rewarded video.
        /// </summary>
        public Hint[] hints;
        public Shape[] shapes;
    }

    /// <summary>
    /// Color uses colorBody; Gradient runs from colorTop to colorBottom. colorOutline draws the
    /// edges either way.
    /// </summary>
    [Serializable]
    public class KitteStageGraphics
    {
        public KitteGraphicsType graphicsType;
        public Color colorBody;
        public Color colorTop;
        public Color colorBottom;
        public Color colorOutline;
    }
}
