/*
 * Flags enum naming the nine cells of a 3×3 grid over a rectangle, plus combined masks.
 */
using System;

namespace Switcher.UI.Controls
{
    [Flags]
    public enum RectangleRegion
    {
        // Singles
        None = 0,
        TopLeft = 1,
        TopCenter = 1 << 1,
        TopRight = 1 << 2,
        /// <summary>
        /// Each row begins on a 4-bit boundary (bits 0, 4, 8), so bits 3 and 7 stay unused.
        /// </summary>
        MiddleLeft = 1 << 4,
        MiddleCenter = 1 << 5,
        MiddleRight = 1 << 6,
        BottomLeft = 1 << 8,
        BottomCenter = 1 << 9,
        BottomRight = 1 << 10,
        // Multiples
        All = TopLeft | TopCenter | TopRight | MiddleLeft | MiddleCenter | MiddleRight | BottomLeft | BottomCenter | BottomRight,
        /// <summary>
        /// All is 0x777 (1911); clearing MiddleCenter (0x20) gives 0x757.
        /// </summary>
        AllExceptMiddleCenter = All & ~MiddleCenter,
        AllCorners = TopLeft | TopRight | BottomRight | BottomLeft,
        AllEdges = TopCenter | MiddleLeft | MiddleRight | BottomCenter
    }
}
