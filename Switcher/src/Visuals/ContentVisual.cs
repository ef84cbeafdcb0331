namespace Switcher.Visuals
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Provides the base implementation of a visual that can be aligned and optionally has a background.
    /// </summary>
    public abstract class ContentVisual : Visual
    {
        private ContentAlignment _alignment = ContentAlignment.MiddleCenter;
        private Padding _padding = Padding.Empty;
        private Visual _background;
        private bool _stretchX;
        private bool _stretchY;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentVisual"/> class.
        /// </summary>
        protected ContentVisual()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentVisual"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        protected ContentVisual(ContentVisual source)
            : base(source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            this._alignment = source._alignment;
            this._padding = source._padding;
            // The background is cloned rather than shared, because Dispose disposes it and a
            // shared one would be disposed by both owners.
            this._background = (source._background == null ? null : source._background.Clone());
            this._stretchX = source._stretchX;
            this._stretchY = source._stretchY;
        }

        /// <summary>
        /// Gets or sets the alignment of the visual within its parent bounds.
        /// </summary>
        /// <value>The alignment of the frame.</value>
        public ContentAlignment Alignment
        {
            get { return this._alignment; }
            set { this._alignment = value; }
        }

        /// <summary>
        /// Gets or sets the padding around the visual. This applies to the background too.
        /// </summary>
        /// <value>The padding around the visual</value>
        public Padding Padding
        {
            get { return this._padding; }
            set { this._padding = value; }
        }

        /// <summary>
        /// Gets or sets the background of the content visual.
        /// </summary>
        /// <value>The background, or null if no background is applied.</value>
        public Visual Background
        {
            get { return this._background; }
            set { this._background = value; }
        }

        /// <summary>
        /// Gets or sets whether the background is stretched horizontally to fill the bounds.
        /// </summary>
        /// <value><c>true</c> if the background is stretched horizontally, <c>false</c> if
        /// not.</value>
        public bool StretchHorizontal
        {
            get { return this._stretchX; }
            set { this._stretchX = value; }
        }

        /// <summary>
        /// Gets or sets whether the background is stretched vertically to fill the bounds.
        /// </summary>
        /// <value><c>true</c> if the background is stretched vertically, <c>false</c> if
        /// not.</value>
        public bool StretchVertical
        {
            get { return this._stretchY; }
            set { this._stretchY = value; }
        }

        /// <summary>
        /// When implemented, gets the size of the content.
        /// </summary>
        /// <param name="context">The context of the rendering.</param>
        /// <param name="bounds">The maximum bounds for the content.</param>
        /// <param name="data">Set to any object that can be efficiently rendered.</param>
        /// <returns>The size of the content.</returns>
        protected abstract SizeF GetContentSize(RenderContext context, RectangleF bounds, out object data);

        /// <summary>
        /// When implemented, renders the visual.
        /// </summary>
        /// <param name="context">The context of the rendering.</param>
        /// <param name="bounds">The bounds for the content.</param>
        /// <param name="data">Data that was set by <see cref="GetContentSize"/>.</param>
        protected abstract void RenderContent(RenderContext context, RectangleF bounds, object data);

        /// <summary>
        /// Renders the visual.
        /// </summary>
        /// <param name="context">The context of the rendering.</param>
        /// <param name="bounds">The bounds for the content.</param>
        public sealed override void Render(RenderContext context, RectangleF bounds)
        {
            // GetContentSize may hand back data that RenderContent reuses. This avoids doing the
            // layout work twice.
            object data;
            SizeF contentSize = this.GetContentSize(context, bounds, out data);

            // Empty content skips both the background and the content.
            if (!contentSize.IsEmpty)
            {
                // Padding is added to the content size before alignment, so the padded block as a
                // whole is positioned within bounds. With content 80x20 and padding 5 on every
                // side, the block is 90x30.
                contentSize += this._padding.Size;
                RectangleF totalBounds = new RectangleF(PointF.Empty, contentSize);

                // apply alignment within the parents bounds
                totalBounds = Utility.Anchor(totalBounds, bounds, this._alignment);
                // Content bounds are the aligned block minus the padding. They are computed before
                // stretching, so stretching widens only the background and never moves the
                // content.
                RectangleF newBounds = new RectangleF(totalBounds.X + this._padding.Left, totalBounds.Y + this._padding.Top,
                    totalBounds.Width - this._padding.Horizontal, totalBounds.Height - this._padding.Vertical);
                if (this._stretchX)
                {
                    totalBounds.X = bounds.X;
                    totalBounds.Width = bounds.Width;
                }
                if (this._stretchY)
                {
                    totalBounds.Y = bounds.Y;
                    totalBounds.Height = bounds.Height;
                }

                // render the background
                if (this._background != null)
                    this._background.Render(context, totalBounds);

                // render the content
                this.RenderContent(context, newBounds, data);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The background is released and the reference cleared, so a second Dispose does not
            // dispose it again.
            if (this._background != null)
            {
                this._background.Dispose();
                this._background = null;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
