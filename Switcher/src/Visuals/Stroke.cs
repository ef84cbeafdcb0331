namespace Switcher.Visuals
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Represents a pen-based stroke of an object.
    /// </summary>
    public class Stroke
    {
        private Fill _fill;
        private float _thickness = 1;
        private DashStyle _dashStyle;
        private DashCap _dashCap;

        /// <summary>
        /// Initializes a new instance of the <see cref="Stroke"/> class.
        /// </summary>
        public Stroke()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Stroke"/> class.
        /// </summary>
        /// <param name="fill">The fill of the stroke.</param>
        /// <param name="thickness">The thickness of the stroke.</param>
        public Stroke(Fill fill, float thickness)
        {
            this._fill = fill;
            this._thickness = thickness;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Stroke"/> class.
        /// </summary>
        protected Stroke(Stroke source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            this._fill = (source._fill == null ? null : source._fill.Clone());
            this._thickness = source._thickness;
            this._dashStyle = source._dashStyle;
            this._dashCap = source._dashCap;
        }

        /// <summary>
        /// Creates a <see cref="Pen"/> based on the properties of this stroke.
        /// </summary>
        /// <param name="fillBounds">The bounds of the object being filled. The fill must not
        /// be null. If the fill is not a gradient fill, then this is the same bounds as the pen.</param>
        /// <returns>The pen, which will not be null.</returns>
        public Pen CreatePen(RectangleF fillBounds)
        {
            // The brush is sized to the bounds grown by the thickness. A gradient then covers the
            // whole area the pen can paint.
            RectangleF strokeBounds = GetStrokeBounds(fillBounds);

            // create a brush even for solid fills; the pen keeps a copy of it
            using (Brush brush = this.Fill.CreateBrush(strokeBounds))
            {
                return new Pen(brush, this.Thickness)
                {
                    DashStyle = this.DashStyle,
                    DashCap = this.DashCap
                };
            }
        }

        /// <summary>
        /// Clones the <see cref="Stroke"/>.
        /// </summary>
        /// <returns>The instance, which will not be null.</returns>
        public Stroke Clone()
        {
            return new Stroke(this);
        }

        /// <summary>
        /// Gets or sets the pen fill of the stroke.
        /// </summary>
        /// <value>The pen fill, which can be null.</value>
        public Fill Fill
        {
            get { return this._fill; }
            set { this._fill = value; }
        }

        /// <summary>
        /// Gets or sets the thickness of the stroke's pen.
        /// </summary>
        /// <value>The thickness.</value>
        public float Thickness
        {
            get { return this._thickness; }
            set
            {
                // Zero is allowed. Negative thickness is rejected.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                this._thickness = value;
            }
        }

        /// <summary>
        /// Gets or sets the dash style of the pen.
        /// </summary>
        /// <value>The dash style.</value>
        /// <remarks>For a combined dash cap, use the DashStyle.Custom enumeration value, and adjust DashCap also.</remarks>
        public DashStyle DashStyle
        {
            get { return this._dashStyle; }
            set { this._dashStyle = value; }
        }

        /// <summary>
        /// Gets or sets the dash cap of the pen.
        /// </summary>
        /// <value>The dash cap.</value>
        /// <remarks>Only used when <see cref="DashStyle"/> is not solid.</remarks>
        public DashCap DashCap
        {
            get { return this._dashCap; }
            set { this._dashCap = value; }
        }

        // adjusts the bounds where the fill resides to also include the line thickness
        private RectangleF GetStrokeBounds(RectangleF bounds)
        {
            // Inflate grows each side by the thickness. Width 100 with thickness 2 becomes 104,
            // starting 2 to the left.
            bounds.Inflate(this._thickness, this._thickness);
            return bounds;
        }
    }
}
