/*
 * Sets cursor visibility and lock mode together in one call.
 */
using UnityEngine;

namespace CustomFunctions
{
    public static class CustomCursor
    {
        public static void SetCursor(bool visible, CursorLockMode lockMode)
        {
            Cursor.visible = visible;
            Cursor.lockState = lockMode;
        }
    }
}
