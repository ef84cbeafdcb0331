/*
 * Flags enum selecting which corners to round; All combines the four corner bits into 15.
 */
using System;

namespace Switcher.Visuals
{
    [Flags]
    public enum RoundedCorners
    {
        None = 0,
        TopLeft = 1,
        TopRight = 1 << 1,
        BottomRight = 1 << 2,
        BottomLeft = 1 << 3,
        All = TopLeft | TopRight | BottomRight | BottomLeft,
    }

}
