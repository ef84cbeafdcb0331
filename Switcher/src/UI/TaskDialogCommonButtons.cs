/*
 * Flags enum of common task dialog buttons, backed by uint; combine them with bitwise OR.
 */
using System;

namespace Switcher.UI
{
    [Flags]
    public enum TaskDialogCommonButtons : uint
    {
        OK = 1,
        Yes = 1 << 1,
        No = 1 << 2,
        Cancel = 1 << 3,
        Retry = 1 << 4,
        Close = 1 << 5,
    }
}
