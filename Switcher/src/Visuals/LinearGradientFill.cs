namespace Switcher.Visuals
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Represents a fill that can be constructed from a linear gradient.
    /// </summary>
    public class LinearGradientFill : Fill
    {
        private Color _color1 = Color.Transparent;
        private Color _color2 = Color.Transparent;
        private float _angle;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientFill"/> class.
        /// </summary>
        public LinearGradientFill()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientFill"/> class.
        /// </summary>
        /// <param name="color1">The first color of the fill.</param>
        /// <param name="color2">The second color of the fill.</param>
        /// <param name="angle">The angle of the gradient.</param>
        public LinearGradientFill(Color color1, Color color2, float angle)
        {
            this._color1 = color1;
            this._color2 = color2;
            this._angle = angle;
        }

        /// <summary>
        /// Gets or sets the first color of the linear gradient fill.
        /// </summary>
        /// <value>The first color of the gradient.</value>
        public Color Color1
        {
            get { return this._color1; }
            set { this._color1 = value; }
        }

        /// <summary>
        /// Gets or sets the second color of the linear gradient fill.
        /// </summary>
        /// <value>The second color of the gradient.</value>
        public Color Color2
        {
            get { return this._color2; }
            set { this._color2 = value; }
        }

        /// <summary>
        /// Gets or sets the angle of the linear gradient fill.
        /// </summary>
        /// <value>The angle.</value>
        public float Angle
        {
            get { return this._angle; }
            set { this._angle = value; }
        }

        /// <summary>
        /// Used by all implementations to create a brush from the pattern of the fill. Since brushes
        /// are <see cref="IDisposable"/>, the caller is responsible for disposing the brush.
        /// </summary>
        /// <param name="bounds">The bounds within which the pattern must be fit.</param>
        public override Brush CreateBrush(RectangleF bounds)
        {
            // The gradient runs from color1 to color2 across bounds at the given angle in degrees.
            // Each call makes a new brush that the caller disposes, and it is stretched to
            // whatever bounds are passed in.
            return new LinearGradientBrush(bounds, this._color1, this._color2, this._angle);
        }

        /// <summary>
        /// Clones this fill.
        /// </summary>
        public override Fill Clone()
        {
            // The clone copies both colors and the angle, so later changes to one fill do not
            // affect the other.
            return new LinearGradientFill(this._color1, this._color2, this._angle);
        }
    }
}
