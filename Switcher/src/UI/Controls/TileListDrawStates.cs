/*
 * Flags enum of drawing states for a tile list item, combinable bitwise.
 */
using System;

namespace Switcher.UI.Controls
{
    [Flags]
    public enum TileListDrawStates
    {
        None = 0,
        Selected = 1,
        Focused = 2,
        Hot = 4,
        ShowFocusCues = 8
    }
}
