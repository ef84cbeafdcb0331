using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
	/// <summary>
	/// Provides a convenient method to insert <see cref="SummaryListItem"/> in to <see cref="TileListBox"/>.
	/// </summary>
	public static class SummaryListItemInserter
	{
		/// <summary>
		/// Inserts the specified item with groups.
		/// </summary>
		/// <param name="list">The list to add the item to.</param>
		/// <param name="item">The <see cref="SummaryListItem"/> to add.</param>
		public static void Add(TileListBox list, SummaryListItem item)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			if (item == null)
				throw new ArgumentNullException("item");

			// Look for the index of the relevent group
			int index = IndexOfGroup(list, item.Group);

			// Check if the group was found, and if it wasn't found - add it
			if (index == -1)
				index = AddGroup(list, item.Group);

			// Set the insertion index to one more than the group
			int insertionIndex = (index + 1);

			// Scanning stops at the next group heading, so the item is placed after the last entry
			// of its group whose text is not greater, keeping each group sorted by culture-sensitive
			// CompareTo; equal texts go after existing ones.
			for (int i = index + 1; i < list.Items.Count; i++)
			{
				TileListItem currentItem = list.Items[i];
				if (currentItem is SummaryGroupListItem)
					break;

				SummaryListItem currentSummaryItem = (currentItem as SummaryListItem);
				if (currentSummaryItem != null)
				{
					if (item.Text.CompareTo(currentSummaryItem.Text) < 0)
						break;
				}

				insertionIndex = (i + 1);
			}

			list.Items.Insert(insertionIndex, item);
		}

		/// <summary>
		/// Removes the specified item.
		/// </summary>
		/// <param name="list">The list to remote the item from.</param>
		/// <param name="item">The item to remove.</param>
		public static void Remove(TileListBox list, SummaryListItem item)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			if (item == null)
				throw new ArgumentNullException("item");

			// Remove the item
			list.Items.Remove(item);

			// Find the group that the item control belongs to
			int groupIndex = IndexOfGroup(list, item.Group);

			// Check if there is still items belonging to the group
			if ((groupIndex + 1) >= list.Items.Count || list.Items[groupIndex + 1] is SummaryGroupListItem)
				list.Items.RemoveAt(groupIndex);
		}

		private static int IndexOfGroup(TileListBox list, string text)
		{
			for (int i = 0; i < list.Items.Count; i++)
			{
				SummaryGroupListItem group = list.Items[i] as SummaryGroupListItem;
				if (group != null)
				{
					// Groups match by exact string equality, case-sensitive.
					if (group.Text == text)
						return i;
				}
			}

			return -1;
		}

		private static int AddGroup(TileListBox list, string text)
		{
			SummaryGroupListItem group = new SummaryGroupListItem();
			group.Text = text;

			for (int i = 0; i < list.Items.Count; i++)
			{
				SummaryGroupListItem current = list.Items[i] as SummaryGroupListItem;
				if (current != null)
				{
					// The new heading goes before the first heading that sorts after it, so
					// headings stay ordered provided they already were; placing it before that
					// heading also keeps it after the previous group's entries.
					if (text.CompareTo(current.Text) < 0)
					{
						list.Items.Insert(i, group);
						return i;
					}
				}
			}

			list.Items.Add(group);
			return list.Items.Count - 1;
		}
	}

	/// <summary>
	/// Represents an item in a <see cref="TileListBox"/> which contains summary information.
	/// </summary>
	public class SummaryListItem : TileListItem
	{
		private const float SummaryWidthPercentage			= 0.6f;

		private string _group								= String.Empty;
		private string _text								= String.Empty;
		private string _description							= String.Empty;
		private string _summary								= String.Empty;

		/// <summary>
		/// Initialises a new <see cref="SummaryListItem"/> instance.
		/// </summary>
		public SummaryListItem()
		{
			Padding = new Padding(12, 3, 3, 3);
		}

		/// <summary>
		/// Gets or sets the text which represents the group the item belongs to.
		/// </summary>
		public string Group
		{
			get { return _group; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_group = value;
				UpdateItem(TileListItemUpdateType.Redraw);
			}
		}

		/// <summary>
		/// Gets or sets the text of the item.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_text = value;
				UpdateItem(TileListItemUpdateType.Redraw);
			}
		}

		/// <summary>
		/// Gets or sets the description of the item.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_description = value;
				UpdateItem(TileListItemUpdateType.Redraw);
			}
		}

		/// <summary>
		/// Gets or sets the summary text of the item.
		/// </summary>
		public string Summary
		{
			get { return _summary; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				_summary = value;
				UpdateItem(TileListItemUpdateType.Redraw);
			}
		}

		private void CalculateLayout(Graphics graphics, Control parent, out RectangleF bounds, out RectangleF contentBounds, out RectangleF textBounds, out RectangleF descriptionBounds, out RectangleF summaryBounds)
		{
			// Calculate the amount of space for the Summary items
			int clientWidth = parent.ClientSize.Width;
			int possibleWidth = (clientWidth - Padding.Horizontal);
			// The summary column gets 60% of the width inside the padding; e.g. a 400px client
			// with 12+3 padding leaves 385, summary 231, title 154.
			int summaryWidth = (int)(possibleWidth * SummaryWidthPercentage);

			SizeF textSize, descriptionSize, summarySize;
			if (Renderer.IsValid)
			{
				TextFormatFlags format = (TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis);
				textSize = Renderer.ItemText.GetTextExtent(graphics, new Rectangle(0, 0, possibleWidth - summaryWidth, 0), _text, format).Size;
				descriptionSize = Renderer.ItemTextDescription.GetTextExtent(graphics, new Rectangle(0, 0, possibleWidth, 0), _description, format).Size;
				// An empty summary is measured as a single space so the themed extent has line
				// height rather than zero.
				summarySize = Renderer.ItemTextSummary.GetTextExtent(graphics, new Rectangle(0, 0, summaryWidth, 0), (_summary.Length == 0 ? " " : _summary), format).Size;
			}
			else
			{
				using (StringFormat format = CreateDefaultStringFormat())
				{
					Font font = parent.Font;

					textSize = graphics.MeasureString(_text, font, possibleWidth - summaryWidth, format);
					descriptionSize = graphics.MeasureString(_description, font, possibleWidth, format);
					summarySize = graphics.MeasureString(_summary, font, summaryWidth, format);
				}
			}

			textBounds = new RectangleF(Padding.Left, Padding.Top, textSize.Width, textSize.Height);
			descriptionBounds = new RectangleF(Padding.Left, textBounds.Bottom, descriptionSize.Width, descriptionSize.Height);
			// The summary is right-aligned as a column starting 60% of usable width from the right
			// padding, sharing the top line with the title.
			summaryBounds = new RectangleF(clientWidth - summaryWidth - Padding.Right, Padding.Top, summarySize.Width, summarySize.Height);

			// Item height covers the title and description lines plus top and bottom padding; the
			// summary column does not add height.
			bounds = new RectangleF(0f, 0f, clientWidth, descriptionBounds.Bottom + Padding.Bottom);
			contentBounds = bounds;
			// The focus rectangle is inset 2px on each side from the item bounds.
			contentBounds.Inflate(-2f, -2f);
		}

		/// <summary>
		/// Draws the item on the specified <see cref="Graphics"/> instance.
		/// </summary>
		/// <param name="graphics">The <see cref="Graphics"/> instance to draw the item on.</param>
		/// <param name="parent">The <see cref="Control"/> which the item belongs to.</param>
		/// <param name="state">A <see cref="TileListDrawStates"/> value representing the drawing state of the item.</param>
		public override void Draw(Graphics graphics, Control parent, TileListDrawStates state)
		{
			bool selected = ((state & TileListDrawStates.Selected) == TileListDrawStates.Selected);
			bool focused = ((state & TileListDrawStates.Focused) == TileListDrawStates.Focused);

			RectangleF bounds, contentBounds, textBounds, descriptionBounds, summaryBounds;
			CalculateLayout(graphics, parent, out bounds, out contentBounds, out textBounds, out descriptionBounds, out summaryBounds);

			if (Renderer.IsValid)
			{
				// The parent colour is filled first, so any transparent parts of the themed item
				// background show the list colour.
				using (Brush backgroundBrush = new SolidBrush(parent.BackColor))
				{
					graphics.FillRectangle(backgroundBrush, bounds);
				}

				Renderer.GetItemBackground(state).DrawBackground(graphics, Rectangle.Round(bounds));

				TextFormatFlags format = (TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis);
				Renderer.ItemText.DrawText(graphics, Rectangle.Round(textBounds), _text, false, format);
				Renderer.ItemTextDescription.DrawText(graphics, Rectangle.Round(descriptionBounds), _description, false, format);
				Renderer.ItemTextSummary.DrawText(graphics, Rectangle.Round(summaryBounds), _summary, false, format);
			}
			else
			{
				using (Brush backgroundBrush = new SolidBrush(selected ? SystemColors.Highlight : parent.BackColor))
				{
					graphics.FillRectangle(backgroundBrush, bounds);
				}

				// The string format is created and disposed but never passed to DrawString here,
				// so drawing uses default formatting, unlike measuring.
				using (CreateDefaultStringFormat())
				using (Brush forecolorBrush = new SolidBrush(selected ? SystemColors.HighlightText : parent.ForeColor))
				using (Brush grayTextBrush = new SolidBrush(selected ? SystemColors.HighlightText : SystemColors.GrayText))
				using (Brush highlightTextBrush = new SolidBrush(selected ? SystemColors.HighlightText : parent.ForeColor))
				{
					Font font = parent.Font;

					graphics.DrawString(_text, font, forecolorBrush, textBounds);
					graphics.DrawString(_description, font, grayTextBrush, descriptionBounds);
					graphics.DrawString(_summary, font, highlightTextBrush, summaryBounds);
				}
			}

			// Draw the focus rectangle if the item is selected, focused and focus cues are shown
			if (selected)
			{
				if (focused && ((state & TileListDrawStates.ShowFocusCues) == TileListDrawStates.ShowFocusCues))
					ControlPaint.DrawFocusRectangle(graphics, Rectangle.Round(contentBounds));
			}
		}

		/// <summary>
		/// Gets the size of the item on the specified <see cref="Graphics"/> instance.
		/// </summary>
		/// <param name="graphics">The <see cref="Graphics"/> instance to draw the item on.</param>
		/// <param name="parent">The <see cref="Control"/> which the item belongs to.</param>
		/// <returns>A <see cref="SizeF"/> indicating the size of the item.</returns>
		public override SizeF Measure(Graphics graphics, Control parent)
		{
			RectangleF bounds, contentBounds, textBounds, descriptionBounds, summaryBounds;
			CalculateLayout(graphics, parent, out bounds, out contentBounds, out textBounds, out descriptionBounds, out summaryBounds);

			return bounds.Size;
		}

		/// <summary>
		/// Gets or sets the padding within the item.
		/// </summary>
		[DefaultValue(typeof(Padding), "12, 3, 3, 3")]
		public override Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}
	}
}
