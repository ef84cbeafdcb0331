using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Switcher.UI.Controls
{
	/// <summary>
	/// Represents a piece of text displayed in the header style.
	/// </summary>
	public class HeaderLabel : Control
	{
		/// <summary>
		/// Measuring uses no vertical centring because only the extent is wanted; drawing adds
		/// VerticalCenter so the text sits mid-height inside the padded bounds.
		/// </summary>
		private const TextFormatFlags MeasuringTextFormat   = TextFormatFlags.SingleLine;
		private const TextFormatFlags DrawingTextFormat     = TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;

		/// <summary>
		/// Initialises a new <see cref="HeaderLabel"/> object.
		/// </summary>
		public HeaderLabel()
		{
			// Opaque plus painting only in WM_PAINT works because OnPaint fills every client pixel
			// with the gradient, so the skipped background erase leaves nothing stale;
			// ResizeRedraw repaints the gradient on every size change.
			SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// A header only shows text, so it is kept out of the tab order and never takes focus.
			SetStyle(ControlStyles.Selectable, false);
		}

		/// <summary>
		/// Returns null when visual styles are off or the theme lacks the element, and callers then
		/// fall back to GDI+ text drawing; a new renderer is built on each call.
		/// </summary>
		private static VisualStyleRenderer GetRenderer()
		{
			if (Application.RenderWithVisualStyles)
			{
				VisualStyleElement element = VisualStyleElement.CreateElement("TEXTSTYLE", 1, 1);
				if (!VisualStyleRenderer.IsElementDefined(element))
					return null;

				return new VisualStyleRenderer(element);
			}

			return null;
		}

		private static StringFormat GetStringFormat()
		{
			return new StringFormat
				   {
						Alignment			= StringAlignment.Near,
						LineAlignment		= StringAlignment.Center,
						FormatFlags			= StringFormatFlags.NoWrap
				   };
		}

		private Font CreateFont()
		{
			// The fallback font is 10% larger than the control font, e.g. 9pt becomes 9.9pt,
			// always regular style.
			return new Font(Font.FontFamily, Font.SizeInPoints * 1.1f, FontStyle.Regular, GraphicsUnit.Point);
		}

		/// <summary>
		/// Gets the default inner spacing between the item's border and its contents.
		/// </summary>
		protected override Padding DefaultPadding
		{
			get { return new Padding(4, 8, 4, 8); }
		}

		/// <summary>
		/// Paints the control.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the paint event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			Rectangle bounds = ClientRectangle;

			Point start, end;
			// The gradient runs from the docked edge inward, so the control's own colour sits
			// against the edge it is docked to and fades into the parent's colour toward the
			// form's interior.
			switch (Dock)
			{
				case DockStyle.Left:
					start = new Point(bounds.Left, bounds.Top);
					end = new Point(bounds.Right, bounds.Top);
					break;
				case DockStyle.Right:
					start = new Point(bounds.Right, bounds.Top);
					end = new Point(bounds.Left, bounds.Top);
					break;

				case DockStyle.Top:
					start = new Point(bounds.Left, bounds.Top);
					end = new Point(bounds.Left, bounds.Bottom);
					break;
				case DockStyle.Bottom:
					start = new Point(bounds.Left, bounds.Bottom);
					end = new Point(bounds.Left, bounds.Top);
					break;

				case DockStyle.None:
				case DockStyle.Fill:
				default:
					start = new Point(bounds.Left, bounds.Top);
					end = new Point(bounds.Right, bounds.Top);
					break;
			}

			// With no parent both end colours are BackColor, so the fill is flat.
			using (LinearGradientBrush brush = new LinearGradientBrush(start, end, BackColor, (Parent == null ? BackColor : Parent.BackColor)))
			{
				graphics.FillRectangle(brush, bounds);
			}

			// Only horizontal padding is applied to the text rectangle; vertical placement comes
			// from centring within the full height.
			bounds.X += Padding.Left;
			bounds.Width -= Padding.Horizontal;

			VisualStyleRenderer renderer = GetRenderer();
			if (renderer == null)
			{
				using (Font font = CreateFont())
				using (StringFormat format = GetStringFormat())
				{
					graphics.DrawString(Text, font, SystemBrushes.HotTrack, bounds, format);
				}
			}
			else
			{
				renderer.DrawText(graphics, bounds, Text, false, DrawingTextFormat);
			}
		}

		/// <summary>
		/// Returns the size of a rectangular area into which this control can fit.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		/// <returns>
		/// A <see cref="Size"/> representing the size of the maximized control. 
		/// Typically, this is the height of a single line of text and the width of the <see cref="Control"/>, 
		/// but can be different depending on the <see cref="AutoSizeMode"/> property of the <see cref="Control"/>.
		/// </returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size;
			using (Graphics graphics = CreateGraphics())
			{
				VisualStyleRenderer renderer = GetRenderer();
				if (renderer == null)
				{
					using (Font font = CreateFont())
					using (StringFormat format = GetStringFormat())
					{
						// Width is capped at the proposed width, while the themed branch measures
						// unbounded, so the two paths can give different widths for long text.
						size = Size.Round(graphics.MeasureString(Text, font, proposedSize.Width, format));
					}
				}
				else
				{
					size = renderer.GetTextExtent(graphics, Text, MeasuringTextFormat).Size;
				}
			}

			// Padding is added back so the reported size covers both the text and the default 4/8
			// spacing.
			return size + Padding.Size;
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		/// <returns>The text associated with this control.</returns>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				// Refresh repaints at once, because the base setter does not redraw a fully
				// owner-painted control.
				Refresh();
			}
		}
	}
}
