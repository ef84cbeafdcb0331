using System;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
    /// <summary>
    /// Provides a <see cref="ToolStripItem"/> that hosts a control and can optionally display an image.
    /// </summary>
    public class ToolStripControlItem : ToolStripControlHost
    {
        public ToolStripControlItem(Control control) : base(control)
        { }

        /// <summary>
        /// Calculates the layout of the item, its image, and its contained control.
        /// </summary>
        /// <param name="bounds">The bounds of the item.</param>
        /// <param name="imageBounds">When this method returns, contains the bounds of the item's 
        /// image, or <see cref="Rectangle.Empty"/> if there is no image.</param>
        /// <param name="controlBounds">When this method returns, contains the bounds
        /// of the contained control.</param>
        private void CalculateLayout(Rectangle bounds, out Rectangle imageBounds, out Rectangle controlBounds)
        {
            bounds.X += Padding.Left;
            bounds.Y += Padding.Top;
            bounds.Width -= Padding.Horizontal;
            bounds.Height -= Padding.Vertical;

            if (Image == null)
            {
                imageBounds = Rectangle.Empty;
            }
            else
            {
                Padding imagePadding = new Padding(2);

                if (ImageScaling == ToolStripItemImageScaling.SizeToFit)
                {
                    Size proposedSize = (Control == null) ? bounds.Size : Control.GetPreferredSize(bounds.Size);

                    Rectangle sizeToFit = new Rectangle(bounds.X, bounds.Y,
                        Math.Min(proposedSize.Width, proposedSize.Height),
                        Math.Min(proposedSize.Width, proposedSize.Height));

                    RectangleF centered = Utility.Center(new Rectangle(Point.Empty, Image.Size),
                        sizeToFit, CenterScalingMode.Fit);

                    imageBounds = Rectangle.Round(centered);
                }
                else
                {
                    imageBounds = new Rectangle(bounds.Location,
                        Image.Size + imagePadding.Size);
                }

                bounds.X += imageBounds.Width;
                bounds.Width -= imageBounds.Width;

                imageBounds.X += imagePadding.Left;
                imageBounds.Width -= imagePadding.Horizontal;
                imageBounds.Height -= imagePadding.Vertical;

                imageBounds.Y = bounds.Y + (bounds.Height - imageBounds.Height) / 2;
            }

            controlBounds = bounds;
        }

        /// <summary>
        /// Returns the preferred size of the item and its contained control.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (Control != null)
            {
                Rectangle imageBounds;
                Rectangle controlBounds;

                CalculateLayout(new Rectangle(Point.Empty, proposedSize),
                    out imageBounds, out controlBounds);

                Size rawControlSize = Control.GetPreferredSize(controlBounds.Size);
                Rectangle rawBounds = new Rectangle(controlBounds.Location, rawControlSize);

                return new Size(rawBounds.Right + Padding.Right,
                    rawBounds.Bottom + Padding.Bottom);
            }
            else
            {
                return base.GetPreferredSize(proposedSize);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image != null)
            {
                Rectangle imageBounds;
                Rectangle controlBounds;

                CalculateLayout(new Rectangle(Point.Empty, this.Size),
                    out imageBounds, out controlBounds);

                e.Graphics.DrawImage(Image, imageBounds);
            }
        }

        protected override void OnBoundsChanged()
        {
            Control hostedControl = this.Control;

            if (hostedControl != null)
            {
                Rectangle imageBounds;
                Rectangle controlBounds;

                CalculateLayout(this.Bounds, out imageBounds, out controlBounds);

                hostedControl.SetBounds(controlBounds.X, controlBounds.Y,
                    controlBounds.Width, controlBounds.Height,
                    BoundsSpecified.All);
            }
        }

        [Category("Appearance")]
        public override Image Image
        {
            get
            {
                return base.Image;
            }

            set
            {
                base.Image = value;
            }
        }

        [DefaultValue(ToolStripItemImageScaling.SizeToFit)]
        [Category("Appearance")]
        public new ToolStripItemImageScaling ImageScaling
        {
            get
            {
                return base.ImageScaling;
            }

            set
            {
                base.ImageScaling = value;
            }
        }

        [Category("Appearance")]
        public new Color ImageTransparentColor
        {
            get
            {
                return base.ImageTransparentColor;
            }

            set
            {
                base.ImageTransparentColor = value;
            }
        }
    }
}
