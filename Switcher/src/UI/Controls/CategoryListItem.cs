/*
 * Represents one row of a tile list that shows a single line of text across the full width of the
 * list. Measure and Draw both call CalculateLayout, so the size reported to the list matches the
 * area that gets painted. When the shared visual-style renderer is valid, the row is measured and
 * drawn with themed text and list-item backgrounds. Otherwise it uses GDI+ MeasureString and
 * DrawString with system highlight colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
	public class CategoryListItem : TileListItem
	{
		private string _text = string.Empty;

		private string _description = string.Empty;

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
				// Asks the owning list, if there is one, to repaint this item; with no owner the
				// call does nothing.
				UpdateItem(TileListItemUpdateType.Redraw);
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				_description = value;
			}
		}

		public CategoryListItem()
		{
			// Replaces the base default of 3 on each side. The base setter calls UpdateItem, which
			// does nothing here because the item has no owner yet.
			base.Padding = new Padding(6);
		}

		/// <summary>
		/// Computes a full-width row whose height is the text height plus vertical padding, and
		/// centres the text vertically inside that row.
		/// </summary>
		private void CalculateLayout(Graphics graphics, Control parent, out RectangleF bounds, out RectangleF textBounds)
		{
			int clientWidth = parent.ClientSize.Width;
			// Text may use the client width minus left and right padding; for example, a width of
			// 200 with padding 6 leaves 188.
			int textWidth = clientWidth - base.Padding.Horizontal;
			SizeF extent;
			if (TileListItem.Renderer.IsValid)
			{
				extent = TileListItem.Renderer.ItemText.GetTextExtent(graphics, new Rectangle(0, 0, textWidth, 0), _text, TileListItem.CreateDefaultTextFormat()).Size;
			}
			else
			{
				using (StringFormat stringFormat = TileListItem.CreateDefaultStringFormat())
				{
					extent = graphics.MeasureString(_text, parent.Font, textWidth, stringFormat);
				}
			}
			// With padding 6 and a text height of 15, the row is 27 high and the text top is (27 -
			// 15) / 2 = 6.
			bounds = new RectangleF(0f, 0f, clientWidth, base.Padding.Vertical + extent.Height);
			textBounds = new RectangleF(base.Padding.Left, (bounds.Height - extent.Height) / 2f, extent.Width, extent.Height);
		}

		public override SizeF Measure(Graphics graphics, Control parent)
		{
			RectangleF bounds;
			RectangleF textBounds;
			CalculateLayout(graphics, parent, out bounds, out textBounds);
			return bounds.Size;
		}

		public override void Draw(Graphics graphics, Control parent, TileListDrawStates state)
		{
			bool selected = (state & TileListDrawStates.Selected) == TileListDrawStates.Selected;
			bool focused = (state & TileListDrawStates.Focused) == TileListDrawStates.Focused;
			CalculateLayout(graphics, parent, out var bounds, out var textBounds);
			if (TileListItem.Renderer.IsValid)
			{
				// Clears the row to the list's back color before the themed state background is
				// drawn over it.
				using (Brush brush = new SolidBrush(parent.BackColor))
				{
					graphics.FillRectangle(brush, bounds);
				}
				TileListItem.Renderer.GetItemBackground(state).DrawBackground(graphics, Rectangle.Round(bounds));
				TileListItem.Renderer.ItemText.DrawText(graphics, Rectangle.Round(textBounds), _text, drawDisabled: false, TileListItem.CreateDefaultTextFormat());
			}
			else
			{
				using (Brush backBrush = new SolidBrush(selected ? SystemColors.Highlight : parent.BackColor))
				{
					graphics.FillRectangle(backBrush, bounds);
				}
				using (StringFormat stringFormat = TileListItem.CreateDefaultStringFormat())
				{
					using (Brush textBrush = new SolidBrush(selected ? SystemColors.HighlightText : parent.ForeColor))
					{
						graphics.DrawString(_text, parent.Font, textBrush, textBounds, stringFormat);
					}
				}
			}
			// The focus rectangle surrounds only the text, and only when the row is selected, the
			// list has focus and focus cues are enabled.
			if (selected && focused && (state & TileListDrawStates.ShowFocusCues) == TileListDrawStates.ShowFocusCues)
			{
				ControlPaint.DrawFocusRectangle(graphics, Rectangle.Round(textBounds));
			}
		}
	}
}
