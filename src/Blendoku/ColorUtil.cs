/*
 * Converts Unity colors to and from six-digit RGB hex text, clamps color channels into the 0–1
 * range, and makes random colors. Alpha is not part of the hex form, and HexToColor builds its
 * result with the three-channel constructor. Random colors use whole byte steps, so a random color
 * written with ColorToHex and read back with HexToColor gives the same value.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Blendoku
{
    public class ColorUtil
    {
        public static string ColorToHex(Color color)
        {
            // Each channel is scaled to 0–255 and rounded. For example, (1, 0, 0.2) gives 255, 0
            // and 51, written as "FF0033". Channels are expected in 0–1, and CorrectColor can
            // clamp them first.
            int r = Mathf.RoundToInt(color.r * 255);
            int g = Mathf.RoundToInt(color.g * 255);
            int b = Mathf.RoundToInt(color.b * 255);
            return String.Format("{0:X2}{1:X2}{2:X2}", r, g, b);
        }


        public static Color HexToColor(string hex)
        {
            // Reads fixed offsets 0, 2 and 4, so the text must start directly with six hex digits
            // and have no leading '#'. Anything after the sixth digit is ignored. Text that is too
            // short or not hex makes Substring or byte.Parse throw.
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            float R = (float) r / 255.0f;
            float G = (float) g / 255.0f;
            float B = (float) b / 255.0f;
            return new Color(R, G, B);
        }

        /// <summary>
        /// Clamps each of r, g and b on its own and leaves alpha untouched. Color is a struct, so
        /// only the returned copy changes.
        /// </summary>
        public static Color CorrectColor(Color color)
        {
            if (color.r > 1)
            {
                color.r = 1;
            }

            if (color.r < 0)
            {
                color.r = 0;
            }

            if (color.g > 1)
            {
                color.g = 1;
            }

            if (color.g < 0)
            {
                color.g = 0;
            }

            if (color.b > 1)
            {
                color.b = 1;
            }

            if (color.b < 0)
            {
                color.b = 0;
            }

            return color;
        }

        public static Color getRandomColor()
        {
            return new Color(getRandom(), getRandom(), getRandom());
        }

        private static float getRandom()
        {
            // The int overload of Range excludes its upper bound, so this gives 0–255 and 255 maps
            // to exactly 1.
            int rn = UnityEngine.Random.Range(0,256);
            return rn / 255f;
        }
    }
}
