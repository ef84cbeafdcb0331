namespace Switcher.Windowing
{
    /// <summary>
    /// Defines the way in which Switcher interacts with windows.
    /// </summary>
    public enum WindowInteractionMode
    {
        /// <summary>
        /// Windows are always hidden.
        /// </summary>
        Hidden,
        /// <summary>
        /// Windows are never paused, and displayed in the background.
        /// </summary>
        Background,
        /// <summary>
        /// Windows are always paused, showing a live thumbnail.
        /// </summary>
        Active
    }

}
