/*
 * Shows or hides the mouse cursor, and locks it to the centre of the game window or frees it.
 */
using UnityEngine;

namespace Helpers
{
    public static class CursorHelper
    {
        public static void showCursor(bool isShow)
        {
            Cursor.visible = isShow;
        }

        public static void lockCursor(bool isLock)
        {
            Cursor.lockState = isLock ? CursorLockMode.Locked : CursorLockMode.None;
        }
    }
}
