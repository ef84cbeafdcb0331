namespace Switcher.UI.Controls
{
    /// <summary>
    /// Resize implies more work than Redraw, because the item's size may have changed.
    /// </summary>
    public enum TileListItemUpdateType
    {
        /// <summary>
        /// The item should be redrawn, but no other processing be done.
        /// </summary>
        Redraw,
        /// <summary>
        /// The item's size may have changed.
        /// </summary>
        Resize
    }
}
