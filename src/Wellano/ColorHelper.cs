/*
 * Unpacks a 32-bit 0xRRGGBBAA value into a Color, scaling each byte into the range 0 to 1.
 */
using UnityEngine;

namespace Wellano
{
    public static class ColorHelper
    {
        private const float INVERT_COLOR_MAX_VALUE = 1f / 255f;

        /// <summary>
        /// Example: 0xFF800040 gives r 1, g 128/255 ≈ 0.502, b 0 and a 64/255 ≈ 0.251.
        /// </summary>
        public static Color HexToRGBA(uint val)
        {
            var color = Color.black;
            color.r = INVERT_COLOR_MAX_VALUE * ((val >> 24) & 0xFF);
            color.g = INVERT_COLOR_MAX_VALUE * ((val >> 16) & 0xFF);
            color.b = INVERT_COLOR_MAX_VALUE * ((val >> 8) & 0xFF);
            color.a = INVERT_COLOR_MAX_VALUE * ((val >> 0) & 0xFF);

            return color;
        }
    }
}
