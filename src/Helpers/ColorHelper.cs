/*
 * Bus colours. A colour travels between players as an int[] of its r, g, b and a channels from 0
 * to 255 (Photon player properties carry plain arrays), and comes back as a Color.
 */
using UnityEngine;

namespace Helpers
{
    public static class ColorHelper
    {
        public static Color getRandomColor()
        {
            return new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        }

        public static int[] colorToInt(Color color)
        {
            return new int[]
            {
                Mathf.RoundToInt(color.r * 255),
                Mathf.RoundToInt(color.g * 255),
                Mathf.RoundToInt(color.b * 255),
                Mathf.RoundToInt(color.a * 255)
            };
        }

        public static Color intToColor(int[] channels)
        {
            return new Color(channels[0] / 255f, channels[1] / 255f, channels[2] / 255f, channels[3] / 255f);
        }
    }
}
