namespace Switcher
{
    /// <summary>
    /// None is the default value (0) of this enum.
    /// </summary>
    public enum DesktopMode
    {
        None,
        /// <summary>
        /// Background images only.
        /// </summary>
        Background,
        /// <summary>
        /// Actual windows only.
        /// </summary>
        Window,
        /// <summary>
        /// Both backgrounds and windows.
        /// </summary>
        BackgroundAndWindow
    }

    public enum DockViewSelectMode
    {
        /// <summary>
        /// Clicking the tile will select it.
        /// </summary>
        ClickSelect,
        /// <summary>
        /// Clicking the tile will switch to its window.
        /// </summary>
        ClickEnd,
        /// <summary>
        /// Hovering the tile will select it.
        /// </summary>
        HoverSelect
    }

    /// <summary>
    /// Older1x is kept apart from Older, so callers can treat that older line differently.
    /// </summary>
    public enum ExistingVersionType
    {
        None,
        Older1x,
        Older,
        Same,
        Newer
    }

    public enum ScreenEdge
    {
        Left,
        Top,
        Right,
        Bottom
    }

    /// <summary>
    /// FitNoMagnification is the Fit variant whose name rules out enlarging.
    /// </summary>
    public enum CenterScalingMode
    {
        None,
        Fit,
        FitNoMagnification
    }

    /// <summary>
    /// Editing ties visibility to editing, while Always ignores it.
    /// </summary>
    public enum SearchWindowVisibilityMode
    {
        Always,
        Editing
    }
}
