namespace Switcher.Visuals
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Exposes the base functionality required to create a fill, which can be used for shape fills,
    /// text fills, and line fills.
    /// </summary>
    public abstract class Fill
    {
        /// <summary>
        /// Used by all implementations to create a brush from the pattern of the fill. Since brushes
        /// are <see cref="IDisposable"/>, the caller is responsible for disposing the brush.
        /// </summary>
        /// <param name="bounds">The bounds within which the pattern must be fit.</param>
        /// <returns>The brush, which will not be null.</returns>
        public abstract Brush CreateBrush(RectangleF bounds);

        /// <summary>
        /// Clones the fill.
        /// </summary>
        /// <returns>The clone of the fill, which will not be null.</returns>
        public abstract Fill Clone();
    }
}
