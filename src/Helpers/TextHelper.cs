/*
 * Formats numbers for the HUD: one decimal place for timers, minutes and seconds as 00:00 for play
 * time and the game clock, and thousands separators for scores (12,345).
 */
using System.Globalization;

namespace Helpers
{
    public static class TextHelper
    {
        public static string floatToTenths(float value)
        {
            return value.ToString("0.0", CultureInfo.InvariantCulture);
        }

        // e.g. 75 seconds gives 01:15
        public static string secondsToMMss(int seconds)
        {
            return twoDigits(seconds / 60) + ":" + twoDigits(seconds % 60);
        }

        public static string addCommas(int value)
        {
            return value.ToString("N0", CultureInfo.InvariantCulture);
        }

        private static string twoDigits(int value)
        {
            return value.ToString("00", CultureInfo.InvariantCulture);
        }
    }
}
