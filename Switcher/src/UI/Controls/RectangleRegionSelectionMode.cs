/*
 * Enum choosing whether one or several rectangle regions can be selected.
 */
using System;

namespace Switcher.UI.Controls
{
    public enum RectangleRegionSelectionMode
    {
        Single,
        Multiple
    }

}
