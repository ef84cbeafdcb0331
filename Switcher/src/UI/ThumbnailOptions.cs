/*
 * Flags enum of thumbnail options; RecreateOnFailure is the only non-empty flag.
 */
using System;

namespace Switcher.UI
{
    [Flags]
    public enum ThumbnailOptions
    {
        None = 0,
        RecreateOnFailure = 1
    }
}
