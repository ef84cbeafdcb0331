using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
    public class SummaryGroupListItem : TileListItem
    {
        private string _text = string.Empty;

        public SummaryGroupListItem()
        {
            Padding = new Padding(6);
        }

        public string Text
        {
            get
            {
                return _text;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _text = value;
                UpdateItem(TileListItemUpdateType.Redraw);
            }
        }

        private static Font CreateBoldFont(Control parent)
        {
            return new Font(parent.Font, FontStyle.Bold);
        }

        /// <summary>
        /// Performs the layout for the item.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> that will be used to draw the item.</param>
        /// <param name="parent">The <see cref="Control"/> that is drawing the item.</param>
        /// <param name="bounds">When this method returns, receives the bounds of the item.</param>
        private void CalculateLayout(Graphics graphics, Control parent, out RectangleF bounds, out RectangleF textBounds)
        {
            int width = parent.ClientSize.Width;
            int innerWidth = width - Padding.Horizontal;
            SizeF textSize;

            if (TileListItem.Renderer.IsValid)
            {
                textSize = TileListItem.Renderer.GroupText.GetTextExtent(graphics, new Rectangle(0, 0, innerWidth, 0), _text, CreateDefaultTextFormat()).Size;
            }
            else
            {
                using (StringFormat format = CreateDefaultStringFormat())
                {
                    using (Font boldFont = CreateBoldFont(parent))
                    {
                        textSize = graphics.MeasureString(_text, boldFont, innerWidth, format);
                    }
                }
            }

            bounds = new RectangleF(0, 0, width,
                Padding.Vertical + textSize.Height);

            textBounds = new RectangleF(Padding.Left, (bounds.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
        }

        /// <summary>
        /// Draws the item in a list view.
        /// </summary>
        /// <param name="graphics">A <see cref="Graphics"/> used for drawing.</param>
        /// <param name="parent">The <see cref="Control"/> that is drawing the item.</param>
        /// <param name="state">A <see cref="TileListDrawStates"/> that indicates
        /// how to draw this item.</param>
        public override void Draw(Graphics graphics, Control parent, TileListDrawStates state)
        {
            bool selected = (state & TileListDrawStates.Selected) == TileListDrawStates.Selected;
            bool focused = (state & TileListDrawStates.Focused) == TileListDrawStates.Focused;
            RectangleF bounds;
            RectangleF textBounds;
            CalculateLayout(graphics, parent, out bounds, out textBounds);
            using (Brush backgroundBrush = new SolidBrush(parent.BackColor))
            {
                graphics.FillRectangle(backgroundBrush, bounds);
            }

            if (TileListItem.Renderer.IsValid)
            {
                TileListItem.Renderer.GroupText.DrawText(graphics, Rectangle.Round(textBounds), _text, false, CreateDefaultTextFormat());
            }
            else
            {
                using (StringFormat format = CreateDefaultStringFormat())
                {
                    using (Brush textBrush = new SolidBrush(parent.ForeColor))
                    {
                        using (Font boldFont = CreateBoldFont(parent))
                        {
                            graphics.DrawString(_text, boldFont, textBrush, textBounds);
                        }
                    }
                }
            }

            if (selected)
            {
                if (focused)
                {
                    ControlPaint.DrawFocusRectangle(graphics, Rectangle.Round(textBounds));
                }
            }
        }

        /// <summary>
        /// Gets the size of the item.
        /// </summary>
        /// <param name="graphics">A <see cref="Graphics"/> used for size calculation.</param>
        /// <param name="parent">The <see cref="Control"/> that is drawing the item.</param>
        /// <returns>The size of the item.</returns>
        public override SizeF Measure(Graphics graphics, Control parent)
        {
            RectangleF bounds;
            RectangleF textBounds;
            this.CalculateLayout(graphics, parent, out bounds, out textBounds);
            return bounds.Size;
        }

        [DefaultValue(typeof(Padding), "6, 6, 6, 6")]
        public override Padding Padding
        {
            get
            {
                return base.Padding;
            }

            set
            {
                base.Padding = value;
            }
        }
    }
}
