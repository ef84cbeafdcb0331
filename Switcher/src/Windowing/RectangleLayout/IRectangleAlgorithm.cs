namespace Switcher.Windowing.RectangleLayout
{
    /// <summary>
    /// Represents a single algorithm to use to lay out windows in a given space.
    /// </summary>
    public interface IRectangleAlgorithm
    {
        /// <summary>
        /// Performs one iteration of the layout.
        /// Returns true if the layout is complete
        /// </summary>
        bool NextIteration();

        /// <summary>
        /// The current windows and their layout.
        /// </summary>
        RectangleWindow[] Windows { get; }

    }

    /// <summary>
    /// Supplies only the onscreen text, separate from the layout data.
    /// </summary>
    public interface IRectangleWindowText
    {
        /// <summary>
        /// Gets the text to show onscreen.
        /// </summary>
        string Text { get; }
    }
}
