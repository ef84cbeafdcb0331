namespace Switcher.Visuals
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Represents a simple rectangle, optionally with rounded, corners with an optional fill 
    /// and border stroke.
    /// </summary>
    public class RectangleVisual : Visual
    {
        private Fill _fill;
        private Stroke _stroke;
        private float _radius;
        private RoundedCorners _roundedCorners = RoundedCorners.All;

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleVisual"/> class.
        /// </summary>
        public RectangleVisual()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectangleVisual"/> class
        /// with the specified source.
        /// </summary>
        /// <param name="source">The source object, which will not be null when called.</param>
        protected RectangleVisual(RectangleVisual source)
            : base(source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            this._fill = (source._fill == null ? null : source._fill.Clone());
            this._stroke = (source._stroke == null ? null : source._stroke.Clone());
            this._radius = source._radius;
            this._roundedCorners = source._roundedCorners;
        }

        /// <summary>
        /// Gets or sets the fill of the visual.
        /// </summary>
        /// <value>The fill, or null if no fill is applied.</value>
        public Fill Fill
        {
            get { return this._fill; }
            set { this._fill = value; }
        }

        /// <summary>
        /// Gets or sets the stroke of the visual.
        /// </summary>
        /// <value>The stroke, or null if no stroke is applied.</value>
        public Stroke Stroke
        {
            get { return this._stroke; }
            set { this._stroke = value; }
        }

        /// <summary>
        /// Gets or sets the radius of the corners.
        /// </summary>
        /// <value>The radius, or zero to specify an inflexible rectangle.</value>
        public float Radius
        {
            get { return this._radius; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                this._radius = value;
            }
        }

        /// <summary>
        /// Gets or sets the corners are rounded.
        /// </summary>
        /// <value>A combination of <see cref="RoundedCorners"/> flags.</value>
        public RoundedCorners RoundedCorners
        {
            get { return this._roundedCorners; }
            set { this._roundedCorners = value; }
        }

        /// <summary>
        /// Builds the outline clockwise from the bottom-left: left edge, top edge, right edge, then
        /// bottom edge, with a Bezier at each corner flagged in corners. An unflagged corner is a
        /// square joint, so its adjacent edges run all the way to the corner point.
        /// </summary>
        private static GraphicsPath CreateRoundedRectangle(RectangleF bounds, float cornerRadius, RoundedCorners corners)
        {
            bool topLeft = ((corners & RoundedCorners.TopLeft) == RoundedCorners.TopLeft);
            bool topRight = ((corners & RoundedCorners.TopRight) == RoundedCorners.TopRight);
            bool bottomLeft = ((corners & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft);
            bool bottomRight = ((corners & RoundedCorners.BottomRight) == RoundedCorners.BottomRight);

            GraphicsPath path = new GraphicsPath();
            path.StartFigure();

            // Each edge is shortened by cornerRadius at a rounded end so that it meets the Bezier
            // exactly. With Left 0, Bottom 100 and radius 10, a rounded bottom-left makes this
            // edge start at y 90.
            path.AddLine(bounds.Left, bounds.Bottom - (bottomLeft ? cornerRadius : 0), bounds.Left, bounds.Top + (topLeft ? cornerRadius : 0));
            // The control points sit halfway along the corner, at cornerRadius / 2. This gives an
            // approximate quarter-curve from the end of one edge to the start of the next.
            if (topLeft)
                path.AddBezier(bounds.Left, bounds.Top + cornerRadius,
                    bounds.Left, bounds.Top + cornerRadius / 2,
                    bounds.Left + cornerRadius / 2, bounds.Top,
                    bounds.Left + cornerRadius, bounds.Top);

            path.AddLine(bounds.Left + (topLeft ? cornerRadius : 0), bounds.Top, bounds.Right - (topRight ? cornerRadius : 0), bounds.Top);
            if (topRight)
                path.AddBezier(bounds.Right - cornerRadius, bounds.Top,
                    bounds.Right - cornerRadius / 2, bounds.Top,
                    bounds.Right, bounds.Top + cornerRadius / 2,
                    bounds.Right, bounds.Top + cornerRadius);

            path.AddLine(bounds.Right, bounds.Top + (topRight ? cornerRadius : 0), bounds.Right, bounds.Bottom - (bottomRight ? cornerRadius : 0));
            if (bottomRight)
                path.AddBezier(bounds.Right, bounds.Bottom - cornerRadius,
                    bounds.Right, bounds.Bottom - cornerRadius / 2,
                    bounds.Right - cornerRadius / 2, bounds.Bottom,
                    bounds.Right - cornerRadius, bounds.Bottom);

            path.AddLine(bounds.Right - (bottomRight ? cornerRadius : 0), bounds.Bottom, bounds.Left + (bottomLeft ? cornerRadius : 0), bounds.Bottom);
            if (bottomLeft)
                path.AddBezier(bounds.Left + cornerRadius, bounds.Bottom,
                    bounds.Left + cornerRadius / 2, bounds.Bottom,
                    bounds.Left, bounds.Bottom - cornerRadius / 2,
                    bounds.Left, bounds.Bottom - cornerRadius);

            // Closing the figure joins the last point back to the first. The path then fills and
            // widens as a single closed shape.
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// Performs the rendering of the specific visual within the specified parameters.
        /// </summary>
        /// <param name="context">The context, which will not be null when called.</param>
        /// <param name="bounds">The bounds within which the rendering must be fit, which will not be empty
        /// when called.</param>
        public override void Render(RenderContext context, RectangleF bounds)
        {
            // An empty bounds draws nothing. Without this return, brushes would be sized to a zero
            // area.
            if (bounds.IsEmpty)
                return;

            if (this._fill != null && this._stroke != null)
            {
                RectangleF fillBounds = bounds;
                // The fill is inset by the full thickness. The stroke is inset by half the
                // thickness, so the pen, centred on its line, stays inside bounds. With bounds
                // 0,0,100,50 and thickness 4, the fill is 4,4,92,42 and the stroke line is
                // 2,2,96,46.
                fillBounds.Inflate(-_stroke.Thickness, -_stroke.Thickness);

                RectangleF strokeBounds = bounds;
                strokeBounds.Inflate(-_stroke.Thickness / 2, -_stroke.Thickness / 2);

                using (Brush brush = _fill.CreateBrush(fillBounds))
                using (Pen pen = _stroke.CreatePen(strokeBounds))
                {
                    if (this._radius == 0)
                    {
                        context.Graphics.FillRectangle(brush, fillBounds);
                        context.Graphics.DrawRectangle(pen, strokeBounds.X, strokeBounds.Y, strokeBounds.Width, strokeBounds.Height);
                    }
                    else
                    {
                        // For rounded corners the fill is clipped to the rounded shape minus the
                        // widened pen outline. This keeps the square fillBounds out of the corners
                        // and stops it from showing through a partly transparent or dashed stroke.
                        using (GraphicsPath rectPath = CreateRoundedRectangle(strokeBounds, this._radius, this._roundedCorners))
                        {
                            using (Region region = new Region(rectPath))
                            {
                                using (GraphicsPath penPath = (GraphicsPath)rectPath.Clone())
                                {
                                    // Widen replaces the path with the area the pen covers. It
                                    // runs on a clone, because rectPath is still needed for
                                    // DrawPath below.
                                    penPath.Widen(pen);
                                    region.Exclude(penPath);
                                }

                                // The clip is changed only between Save and Restore. Later drawing
                                // with this Graphics therefore keeps the clip it had before.
                                GraphicsState prevState = context.Graphics.Save();
                                try
                                {
                                    context.Graphics.IntersectClip(region);
                                    context.Graphics.FillRectangle(brush, fillBounds);
                                }
                                finally
                                {
                                    context.Graphics.Restore(prevState);
                                }
                            }

                            // The outline is drawn after the fill so that it lies on top of the
                            // fill edge.
                            context.Graphics.DrawPath(pen, rectPath);
                        }
                    }
                }
            }
            else if (this._stroke != null)
            {
                RectangleF borderBounds = bounds;
                // The rectangle is inset by half the thickness so that a pen centred on it stays
                // within bounds.
                borderBounds.Inflate(-_stroke.Thickness / 2, -_stroke.Thickness / 2);

                using (Pen pen = _stroke.CreatePen(borderBounds))
                {
                    if (this._radius == 0)
                    {
                        context.Graphics.DrawRectangle(pen, borderBounds.X, borderBounds.Y, borderBounds.Width, borderBounds.Height);
                    }
                    else
                    {
                        using (GraphicsPath path = CreateRoundedRectangle(borderBounds, this._radius, this._roundedCorners))
                            context.Graphics.DrawPath(pen, path);
                    }
                }
            }
            else if (this._fill != null)
            {
                // With no stroke, the fill covers the whole bounds and the brush is sized to
                // match.
                using (Brush brush = this._fill.CreateBrush(bounds))
                {
                    if (this._radius == 0)
                    {
                        context.Graphics.FillRectangle(brush, bounds);
                    }
                    else
                    {
                        using (GraphicsPath path = CreateRoundedRectangle(bounds, this._radius, this._roundedCorners))
                            context.Graphics.FillPath(brush, path);
                    }
                }
            }
        }

        /// <summary>
        /// Clones the visual.
        /// </summary>
        /// <returns>The clone, which will not be null.</returns>
        public override Visual Clone()
        {
            // This uses the copy constructor, so the fill and stroke are cloned rather than shared
            // with the source.
            return new RectangleVisual(this);
        }
    }
}
