/*
 * Debug output helpers.
 */
using UnityEngine;

namespace Helpers
{
    public static class LogHelper
    {
        // logs the array as [1, 2, 3]
        public static void serializeIntArray(int[] values)
        {
            Debug.Log("[" + string.Join(", ", values) + "]");
        }
    }
}
