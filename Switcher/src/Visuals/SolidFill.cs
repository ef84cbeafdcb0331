namespace Switcher.Visuals
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Represents a fill that can be constructed from a solid color.
    /// </summary>
    public class SolidFill : Fill
    {
        /// <summary>
        /// The default color is transparent, so a fill built without a color draws nothing visible.
        /// </summary>
        private Color _color = Color.Transparent;

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidFill"/> class.
        /// </summary>
        public SolidFill()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidFill"/> class.
        /// </summary>
        /// <param name="color">The color of the fill.</param>
        public SolidFill(Color color)
        {
            this._color = color;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SolidFill"/> class.
        /// </summary>
        /// <param name="alpha">The alpha component of the color.</param>
        /// <param name="red">The red component of the color.</param>
        /// <param name="green">The green component of the color.</param>
        /// <param name="blue">The blue component of the color.</param>
        public SolidFill(int alpha, int red, int green, int blue)
        {
            this._color = Color.FromArgb(alpha, red, green, blue);
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public Color Color
        {
            get { return this._color; }
            set { this._color = value; }
        }

        /// <summary>
        /// Used by all implementations to create a brush from the pattern of the fill. Since brushes
        /// are <see cref="IDisposable"/>, the caller is responsible for disposing the brush.
        /// </summary>
        /// <param name="bounds">The bounds within which the pattern must be fit. For a solid fill,
        /// the bounds are ignored and are not used.</param>
        public override Brush CreateBrush(RectangleF bounds)
        {
            // A new brush is returned on every call, and the caller must dispose it. Bounds play
            // no part, because the color is uniform.
            return new SolidBrush(this._color);
        }

        /// <summary>
        /// Clones this fill.
        /// </summary>
        public override Fill Clone()
        {
            // A color is a value type, so the clone shares no state with this fill.
            return new SolidFill(this._color);
        }
    }
}
