/*
 * Shows an owner-drawn, themed list whose entries each have a title, a description below it and a
 * summary on the right, grouped under header rows. An inner ListBox holds both group header
 * strings and SummaryListItem objects in display order: headers sorted by string comparison, and
 * each group's items sorted by Text beneath its header. The public Items collection keeps the
 * caller's order and forwards each insert, remove, replace and clear to AddItem, RemoveItem and
 * ClearItems, which keep the inner list sorted. Selection and hover are stored as inner-list row
 * indexes in two observable values whose Changed handlers repaint the affected rows. Measuring and
 * drawing both go through LayoutItem and LayoutGroup, so measured row heights match what is
 * painted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Switcher.Input {
	public class SummaryListBox : Control {
		public SummaryListBox() {
			this.InitializeComponent();

			// The outer control is not a focus target, so keyboard focus lands on the inner list
			// box; the Focused override accounts for that.
			this.SetStyle(ControlStyles.Selectable, false);

			listBox.Dock = DockStyle.Fill;
			// Variable owner draw lets header rows and item rows have different heights, each
			// supplied by _listBox_MeasureItem.
			listBox.DrawMode = DrawMode.OwnerDrawVariable;
			// Without this the list box would shrink to a whole number of rows instead of filling
			// the docked area.
			listBox.IntegralHeight = false;
			listBox.MeasureItem += new MeasureItemEventHandler(_listBox_MeasureItem);
			listBox.DrawItem += new DrawItemEventHandler(_listBox_DrawItem);
			listBox.MouseMove += new MouseEventHandler(_listBox_MouseMove);
			listBox.MouseLeave += new EventHandler(_listBox_MouseLeave);
			listBox.SelectedIndexChanged += new EventHandler(_listBox_SelectedIndexChanged);

			// Both tracked indexes must be -1 (nothing) or a valid row of listBox.Items, header
			// rows included; any other value makes the Changing handler throw.
			selectedListIndex.Changing += delegate(object sender, CancelObservableValueEventArgs<int> e) {
				if ((e.NewValue < -1) || (e.NewValue >= listBox.Items.Count)) {
					e.Cancel = true;
					throw new ArgumentOutOfRangeException("e");
				}
			};
			// Repaints the old and new selected rows (RedrawListItem skips -1), then pushes the
			// index into the inner list box. That raises its SelectedIndexChanged, whose handler
			// writes the same value back into selectedListIndex. Finally the public event is
			// raised.
			selectedListIndex.Changed += delegate(object sender, ObservableValueEventArgs<int> e) {
				RedrawListItem(e.OldValue);
				RedrawListItem(e.NewValue);

				listBox.SelectedIndex = e.NewValue;

				this.OnSelectedIndexChanged(EventArgs.Empty);
			};
			hotListIndex.Changing += delegate(object sender, CancelObservableValueEventArgs<int> e) {
				if ((e.NewValue < -1) || (e.NewValue >= listBox.Items.Count)) {
					e.Cancel = true;
					throw new ArgumentOutOfRangeException("e");
				}
			};
			// Hover only changes how rows look, so the old and new hot rows are simply repainted.
			hotListIndex.Changed += delegate(object sender, ObservableValueEventArgs<int> e) {
				RedrawListItem(e.OldValue);
				RedrawListItem(e.NewValue);
			};

			Controls.Add(listBox);

			// The collection keeps a reference to this control so that its changes reach AddItem,
			// RemoveItem and ClearItems.
			this.items = new SummaryListItemCollection(this);
		}

		public event EventHandler SelectedIndexChanged;

		protected virtual void OnSelectedIndexChanged(EventArgs e) {
			if (this.SelectedIndexChanged != null)
				this.SelectedIndexChanged(this, e);
		}

		/// <summary>
		/// Items keeps the caller's order, which differs from the sorted, grouped order of the rows
		/// on screen.
		/// </summary>
		public SummaryListItemCollection Items {
			get { return this.items; }
		}

		[DefaultValue(typeof(Padding), "12, 3, 3, 3")]
		public Padding ItemPadding {
			get { return this.itemPadding; }
			set {
				this.itemPadding = value;
				this.Invalidate();
			}
		}

		[DefaultValue(typeof(Padding), "6, 6, 6, 6")]
		public Padding GroupPadding {
			get { return this.groupPadding; }
			set {
				this.groupPadding = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Maps between the inner row index and the position in Items. Example: Items = [x, y] with
		/// y in group "A" and x in group "B" gives rows ["A", y, "B", x]; row 1 selected reads back
		/// as Items.IndexOf(y) = 1, and setting 0 selects row 3.
		/// </summary>
		public int SelectedIndex {
			get {
				int listIndex = this.selectedListIndex.Value;
				if (listIndex >= 0) {
					SummaryListItem item = listBox.Items[listIndex] as SummaryListItem;
					if (item != null)
						return items.IndexOf(item);
				}
				// No selection, or a selected group header row, reads as -1.
				return -1;
			}
			set {
				if ((value < -1) || (value >= items.Count))
					throw new ArgumentOutOfRangeException("value");

				if (value == -1)
					this.selectedListIndex.Value = -1;
				else
					this.selectedListIndex.Value = ListIndexOfItem(items[value]);
			}
		}

		public SummaryListItem SelectedItem {
			get {
				int listIndex = this.selectedListIndex.Value;
				// Null when nothing is selected or a header row is selected, because the as cast
				// fails on the string row.
				return (listIndex >= 0) ? (listBox.Items[listIndex] as SummaryListItem) : null;
			}
			set {
				int listIndex = this.ListIndexOfItem(value);
				// An item that is not shown in the inner list is rejected.
				if (listIndex < 0)
					throw new ArgumentException("value");
				this.selectedListIndex.Value = listIndex;
			}
		}

		/// <summary>
		/// Resort removes and re-adds the item so its row moves to where its current Group and Text
		/// sort. Redraw repaints only its row; an item not in the list yields -1, which
		/// RedrawListItem ignores.
		/// </summary>
		internal void UpdateItem(SummaryListItem item, ItemUpdateType updateType) {
			int index;

			switch (updateType) {
				case ItemUpdateType.Resort:
					this.RemoveItem(item);
					this.AddItem(item);
					break;
				case ItemUpdateType.Redraw:
					index = listBox.Items.IndexOf(item);
					RedrawListItem(index);
					break;
			}
		}

		/// <summary>
		/// Finds or creates the group header, then inserts the item after it, before the first item
		/// of that group whose Text sorts after it, or before the next header.
		/// </summary>
		private void AddItem(SummaryListItem item) {
			int groupIndex = ListIndexOfGroup(item.Group);
			if (groupIndex == -1)
				groupIndex = AddGroup(item.Group);

			// Example: rows ["A", "b", "d", "B"] and new text "c": at row 1 "c" is not before "b",
			// so index becomes 2; at row 2 "c" sorts before "d", so the loop stops and "c" is
			// inserted at 2.
			int index = groupIndex + 1;
			for (int i = groupIndex + 1;  i < listBox.Items.Count;  ++i) {
				SummaryListItem otherItem = listBox.Items[i] as SummaryListItem;
				if (otherItem != null) {
					if (item.Text.CompareTo(otherItem.Text) < 0)
						break;
				} else if (listBox.Items[i] is string) {
					break;
				}
				index = i + 1;
			}

			listBox.Items.Insert(index, item);

			// An insertion above the selected row shifts it within the list box, so the selection
			// index is re-read from it; the row under the mouse may also have moved, so hover is
			// cleared.
			this.selectedListIndex.Value = listBox.SelectedIndex;
			this.hotListIndex.Value = -1;
		}

		private void RemoveItem(SummaryListItem item) {
			// The header lies above its items, so its index found before the removal still holds
			// after it.
			int groupIndex = ListIndexOfGroup(item.Group);

			listBox.Items.Remove(item);
			// If the row after the header is past the end or is another header, the group is now
			// empty and its header goes too. Example: ["A", x, "B", y] minus x leaves "B" at row
			// 1, so "A" is removed.
			if ((groupIndex + 1 >= listBox.Items.Count) || (listBox.Items[groupIndex + 1] is string))
				listBox.Items.RemoveAt(groupIndex);

			this.selectedListIndex.Value = listBox.SelectedIndex;
			this.hotListIndex.Value = -1;
		}

		private void ClearItems() {
			listBox.Items.Clear();

			this.selectedListIndex.Value = -1;
			this.hotListIndex.Value = -1;
		}

		/// <summary>
		/// Linear scan comparing with ==; header rows cast to null.
		/// </summary>
		private int ListIndexOfItem(SummaryListItem item) {
			for (int i = 0;  i < listBox.Items.Count;  ++i) {
				SummaryListItem otherItem = listBox.Items[i] as SummaryListItem;
				if (otherItem == item)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// String == compares by value, so any header row with the same text matches.
		/// </summary>
		private int ListIndexOfGroup(string group) {
			for (int i = 0;  i < listBox.Items.Count;  ++i) {
				string otherGroup = listBox.Items[i] as string;
				if (otherGroup == group)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Inserts the header before the first existing header that sorts after it, which is also
		/// right after the previous group's last item. Example: ["B", y] plus "A" inserts at 0. A
		/// header sorting last is appended, and Add returns its row index.
		/// </summary>
		private int AddGroup(string group) {
			for (int i = 0;  i < listBox.Items.Count;  ++i) {
				string otherGroup = listBox.Items[i] as string;
				if ((otherGroup != null) && (group.CompareTo(otherGroup) < 0)) {
					listBox.Items.Insert(i, group);
					return i;
				}
			}

			this.hotListIndex.Value = -1;
			return listBox.Items.Add(group);
		}

		/// <summary>
		/// Paints one row at once, outside a paint cycle, through the list box's own graphics.
		/// Out-of-range indexes, including -1, are ignored so callers can pass old and new tracked
		/// values unchecked.
		/// </summary>
		private void RedrawListItem(int index) {
			if ((index < 0) || (index >= listBox.Items.Count))
				return;

			using (System.Drawing.Graphics graphics = listBox.CreateGraphics()) {
				Rectangle bounds = listBox.GetItemRectangle(index);
				this.DrawListItem(graphics, index, bounds);
			}
		}

		/// <summary>
		/// The state comes from the tracked indexes and Focused rather than from the list box's
		/// draw event, so both paint paths, the DrawItem event and RedrawListItem, render a row the
		/// same way.
		/// </summary>
		private DrawItemState GetListItemState(int index) {
			DrawItemState state = DrawItemState.None;
			if (this.Focused)
				state |= DrawItemState.Focus;
			if (!this.ShowFocusCues)
				state |= DrawItemState.NoFocusRect;
			if (index == this.selectedListIndex.Value)
				state |= DrawItemState.Selected;
			if (index == this.hotListIndex.Value)
				state |= DrawItemState.HotLight;
			return state;
		}

		/// <summary>
		/// Maps selected, focused and hot onto one of six closed group-header states of the list
		/// view theme, which supply the selection and hover backgrounds of item rows.
		/// </summary>
		private static VisualStyleRenderer GetItemBackgroundRenderer(DrawItemState state) {
			bool isSelected = ((state & DrawItemState.Selected) == DrawItemState.Selected);
			bool isHotLight = ((state & DrawItemState.HotLight) == DrawItemState.HotLight);
			bool hasFocus = ((state & DrawItemState.Focus) == DrawItemState.Focus);

			int stateID;
			if (isSelected) {
				if (hasFocus)
					stateID = isHotLight ? (int)GroupHeaderStates.LVGH_CLOSESELECTEDHOT : (int)GroupHeaderStates.LVGH_CLOSESELECTED;
				else
					stateID = isHotLight ? (int)GroupHeaderStates.LVGH_CLOSESELECTEDNOTFOCUSEDHOT : (int)GroupHeaderStates.LVGH_CLOSESELECTEDNOTFOCUSED;
			}
			else {
				stateID = isHotLight ? (int)GroupHeaderStates.LVGH_CLOSEHOT : (int)GroupHeaderStates.LVGH_CLOSE;
			}

			return new VisualStyleRenderer(VisualStyleElement.CreateElement("LISTVIEW", (int)ListViewParts.LVP_GROUPHEADER, stateID));
		}

		/// <summary>
		/// Picks a text style by key: "Description" and "Summary" have their own parts, and any
		/// other key, "Text" included, uses body text.
		/// </summary>
		private static VisualStyleRenderer GetItemTextRenderer(string name) {
			switch (name) {
				case "Description":
					return new VisualStyleRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_CONTROLLABEL, 2);
				case "Summary":
					return new VisualStyleRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_INSTRUCTION, 1);
				default:
					return new VisualStyleRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_BODYTEXT, 1);
			}
		}

		private static VisualStyleRenderer GetGroupTextRenderer() {
			return new VisualStyleRenderer("TEXTSTYLE", (int)TEXTSTYLEPARTS.TEXT_MAININSTRUCTION, 1);
		}

		/// <summary>
		/// Gives the non-themed path the same single-line, word-ellipsis behaviour as the
		/// TextFormatFlags used with themes.
		/// </summary>
		private static StringFormat CreateDefaultStringFormat() {
			return new StringFormat(StringFormatFlags.NoWrap) {
				Trimming = StringTrimming.EllipsisWord
			};
		}

		/// <summary>
		/// The caller owns and disposes the returned font.
		/// </summary>
		private Font CreateBoldFont() {
			return new Font(listBox.Font, FontStyle.Bold);
		}

		/// <summary>
		/// All rectangles are relative to the row's top-left corner at (0, 0); callers translate
		/// them to the row's position.
		/// </summary>
		private void LayoutItem(Graphics graphics, SummaryListItem item, out RectangleF bounds, out RectangleF contentBounds, out RectangleF textBounds, out RectangleF descriptionBounds, out RectangleF summaryBounds) {
			int listBoxWidth = this.listBox.ClientSize.Width;
			int listItemWidth = listBoxWidth - this.itemPadding.Horizontal;
			// The summary column takes 60% of the padded width and the title the rest. Example:
			// width 300 and default padding (horizontal 15) gives 285, a summary of 171 and a
			// title width of 114.
			int summaryWidth = (int)(listItemWidth * 0.6);

			SizeF textSize;
			SizeF descriptionSize;
			SizeF summarySize;

			if (VisualStyleRenderer.IsSupported) {
				TextFormatFlags format = TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis;
				VisualStyleRenderer renderer;

				renderer = GetItemTextRenderer("Text");
				textSize = renderer.GetTextExtent(graphics, new Rectangle(0, 0, listItemWidth - summaryWidth, 0), item.Text, format).Size;

				renderer = GetItemTextRenderer("Description");
				descriptionSize = renderer.GetTextExtent(graphics, new Rectangle(0, 0, listItemWidth, 0), item.Description, format).Size;

				renderer = GetItemTextRenderer("Summary");
				summarySize = renderer.GetTextExtent(graphics, new Rectangle(0, 0, summaryWidth, 0), (item.Summary.Length > 0) ? item.Summary : " ", format).Size;
			}
			else {
				using (StringFormat format = CreateDefaultStringFormat()) {
					Font font = this.listBox.Font;

					textSize = graphics.MeasureString(item.Text, font, listItemWidth - summaryWidth, format);
					descriptionSize = graphics.MeasureString(item.Description, font, listItemWidth, format);
					summarySize = graphics.MeasureString(item.Summary, font, summaryWidth, format);
				}
			}

			// The title sits at the top left, the description directly below it, and the summary
			// at the top right; in the example above the summary starts at 300 - 171 - 3 = 126.
			textBounds = new RectangleF(this.itemPadding.Left, this.itemPadding.Top, textSize.Width, textSize.Height);
			descriptionBounds = new RectangleF(this.itemPadding.Left, textBounds.Bottom, descriptionSize.Width, descriptionSize.Height);
			summaryBounds = new RectangleF(listBoxWidth - summaryWidth - this.itemPadding.Right, this.itemPadding.Top, summarySize.Width, summarySize.Height);

			// Row height comes from the title and description only; the summary sits beside the
			// title and adds nothing.
			contentBounds = new RectangleF(0, 0, listBoxWidth, descriptionBounds.Bottom + this.itemPadding.Bottom);
			bounds = new RectangleF(0, 0, listBoxWidth, contentBounds.Bottom);
		}

		/// <summary>
		/// The header row is the text height plus vertical padding, with the text centred
		/// vertically. Example: padding 6 on all sides and text 20 high gives a 32-high row with
		/// the text at y = (32 - 20) / 2 = 6.
		/// </summary>
		private void LayoutGroup(Graphics graphics, string text, out RectangleF bounds, out RectangleF textBounds) {
			int listBoxWidth = this.listBox.ClientSize.Width;
			int groupWidth = listBoxWidth - this.groupPadding.Horizontal;

			SizeF textSize;
			if (VisualStyleRenderer.IsSupported) {
				VisualStyleRenderer renderer = GetGroupTextRenderer();
				TextFormatFlags format = TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis;

				textSize = renderer.GetTextExtent(graphics, new Rectangle(0, 0, groupWidth, 0), text, format).Size;
			}
			else {
				using (StringFormat format = CreateDefaultStringFormat()) {
					using (Font font = CreateBoldFont()) {
						textSize = graphics.MeasureString(text, font, groupWidth, format);
					}
				}
			}

			bounds = new RectangleF(0, 0, listBoxWidth, this.groupPadding.Vertical + textSize.Height);
			textBounds = new RectangleF(this.groupPadding.Left, (bounds.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
		}

		/// <summary>
		/// Themed path: clear to BackColor, draw the group-header background for the state, then
		/// the three texts. Otherwise selected rows fill with Highlight and use HighlightText, and
		/// unselected descriptions use GrayText.
		/// </summary>
		private void DrawItem(DrawItemState state, Graphics graphics, SummaryListItem item) {
			bool isSelected = ((state & DrawItemState.Selected) == DrawItemState.Selected);
			bool hasFocus = ((state & DrawItemState.Focus) == DrawItemState.Focus);
			bool noFocusRect = ((state & DrawItemState.NoFocusRect) == DrawItemState.NoFocusRect);

			RectangleF bounds, contentBounds, textBounds, descriptionBounds, summaryBounds;
			this.LayoutItem(graphics, item, out bounds, out contentBounds, out textBounds, out descriptionBounds, out summaryBounds);

			if (VisualStyleRenderer.IsSupported) {
				using (Brush brush = new SolidBrush(this.listBox.BackColor))
					graphics.FillRectangle(brush, bounds);

				{
					VisualStyleRenderer renderer = GetItemBackgroundRenderer(state);
					renderer.DrawBackground(graphics, Rectangle.Round(contentBounds));

					TextFormatFlags format = TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis;

					renderer = GetItemTextRenderer("Text");
					renderer.DrawText(graphics, Rectangle.Round(textBounds), item.Text, false, format);

					renderer = GetItemTextRenderer("Description");
					renderer.DrawText(graphics, Rectangle.Round(descriptionBounds), item.Description, false, format);

					renderer = GetItemTextRenderer("Summary");
					renderer.DrawText(graphics, Rectangle.Round(summaryBounds), item.Summary, false, format);
				}
			}
			else {
				using (Brush brush = new SolidBrush(isSelected ? System.Drawing.SystemColors.Highlight : this.listBox.BackColor))
					graphics.FillRectangle(brush, bounds);

				using (StringFormat format = CreateDefaultStringFormat()) {
					using (Brush lineBrush = new SolidBrush(isSelected ? System.Drawing.SystemColors.HighlightText : this.listBox.ForeColor))
					using (Brush descriptionBrush = new SolidBrush(isSelected ? System.Drawing.SystemColors.HighlightText : System.Drawing.SystemColors.GrayText))
					using (Brush summaryBrush = new SolidBrush(isSelected ? System.Drawing.SystemColors.HighlightText : this.listBox.ForeColor))
					{
						Font font = this.listBox.Font;

						graphics.DrawString(item.Text, font, lineBrush, textBounds);
						graphics.DrawString(item.Description, font, descriptionBrush, descriptionBounds);
						graphics.DrawString(item.Summary, font, summaryBrush, summaryBounds);
					}
				}
			}

			// The focus rectangle appears only when the row is selected, the control has focus and
			// focus cues are shown.
			if (isSelected && hasFocus && !noFocusRect) {
				bounds.Inflate(-1, -1);
				ControlPaint.DrawFocusRectangle(graphics, Rectangle.Round(contentBounds));
			}
		}

		/// <summary>
		/// Header rows get no state background; a focus rectangle around the text marks a selected
		/// header while focused.
		/// </summary>
		private void DrawGroup(DrawItemState state, Graphics graphics, string text) {
			bool isSelected = ((state & DrawItemState.Selected) == DrawItemState.Selected);
			bool hasFocus = ((state & DrawItemState.Focus) == DrawItemState.Focus);

			RectangleF bounds, textBounds;
			this.LayoutGroup(graphics, text, out bounds, out textBounds);

			using (Brush brush = new SolidBrush(this.listBox.BackColor))
				graphics.FillRectangle(brush, bounds);

			if (VisualStyleRenderer.IsSupported) {
				VisualStyleRenderer renderer = GetGroupTextRenderer();
				TextFormatFlags format = TextFormatFlags.SingleLine | TextFormatFlags.WordEllipsis;

				renderer.DrawText(graphics, Rectangle.Round(textBounds), text, false, format);
			}
			else {
				using (StringFormat format = CreateDefaultStringFormat()) {
					using (Brush brush = new SolidBrush(listBox.ForeColor)) {
						using (Font font = this.CreateBoldFont()) {
							graphics.DrawString(text, font, brush, textBounds);
						}
					}
				}
			}

			if (isSelected && hasFocus) {
				ControlPaint.DrawFocusRectangle(graphics, Rectangle.Round(textBounds));
			}
		}

		/// <summary>
		/// Draws into an off-screen buffer the size of the row and then copies it to the target in
		/// one step. The translation makes the origin-based layout rectangles land on the row.
		/// </summary>
		private void DrawListItem(Graphics graphics, int index, Rectangle bounds) {
			using (BufferedGraphics bufferedGraphics = BufferedGraphicsManager.Current.Allocate(graphics, bounds)) {
				bufferedGraphics.Graphics.TranslateTransform(bounds.X, bounds.Y);
				bounds.Offset(-bounds.X, -bounds.Y);

				object item = listBox.Items[index];
				DrawItemState state = GetListItemState(index);

				if (item is SummaryListItem) {
					DrawItem(state, bufferedGraphics.Graphics, (SummaryListItem)item);
				}
				else if (item is string) {
					DrawGroup(state, bufferedGraphics.Graphics, (string)item);
				}
				else {
					// Rows may only hold SummaryListItem objects or header strings.
					throw new InvalidOperationException();
				}

				bufferedGraphics.Render();
			}
		}

		/// <summary>
		/// True when either this control or the inner list box has focus, so rows show the focused
		/// look while the list box holds focus.
		/// </summary>
		public override bool Focused {
			get { return base.Focused || this.listBox.Focused; }
		}

		/// <summary>
		/// Layout depends on the client width, so visible rows are repainted. IndexFromPoint gives
		/// -1 where there is no row; then the range starts at row 0 or runs to the last row.
		/// </summary>
		protected override void OnResize(EventArgs e) {
			base.OnResize(e);

			int fromIndex = this.listBox.IndexFromPoint(0, 0);
			int toIndex = this.listBox.IndexFromPoint(0, this.listBox.ClientSize.Height);
			if (fromIndex == -1)
				fromIndex = 0;
			if (toIndex == -1)
				toIndex = this.listBox.Items.Count - 1;

			for (int i = fromIndex; i <= toIndex; ++i)
				this.RedrawListItem(i);
		}

		/// <summary>
		/// Uses the same layout as drawing so each row's height matches what is painted; the width
		/// is always the full client width.
		/// </summary>
		private void _listBox_MeasureItem(object sender, MeasureItemEventArgs e) {
			object item = listBox.Items[e.Index];
			if (item is SummaryListItem) {
				RectangleF bounds, contentBounds, textBounds, descriptionBounds, summaryBounds;
				this.LayoutItem(e.Graphics, (SummaryListItem)item, out bounds, out contentBounds, out textBounds, out descriptionBounds, out summaryBounds);

				e.ItemWidth = (int)Math.Ceiling(bounds.Width);
				e.ItemHeight = (int)Math.Ceiling(bounds.Height);
			}
			else if (item is string) {
				RectangleF bounds, textBounds;
				this.LayoutGroup(e.Graphics, (string)item, out bounds, out textBounds);

				e.ItemWidth = (int)Math.Ceiling(bounds.Width);
				e.ItemHeight = (int)Math.Ceiling(bounds.Height);
			}
			else {
				throw new InvalidOperationException();
			}
		}

		private void _listBox_DrawItem(object sender, DrawItemEventArgs e) {
			// An empty list box draws its focus with index -1.
			if (e.Index >= 0)
				this.DrawListItem(e.Graphics, e.Index, e.Bounds);
		}

		/// <summary>
		/// IndexFromPoint gives -1 when the mouse is not over a row, which the range check accepts
		/// and which clears hover.
		/// </summary>
		void _listBox_MouseMove(object sender, MouseEventArgs e) {
			this.hotListIndex.Value = this.listBox.IndexFromPoint(e.Location);
		}

		void _listBox_MouseLeave(object sender, EventArgs e) {
			this.hotListIndex.Value = -1;
		}

		/// <summary>
		/// Carries mouse and keyboard selection, header rows included, into selectedListIndex.
		/// </summary>
		void _listBox_SelectedIndexChanged(object sender, EventArgs e) {
			this.selectedListIndex.Value = listBox.SelectedIndex;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// These defaults match the DefaultValue attributes on ItemPadding and GroupPadding.
		/// </summary>
		private Padding itemPadding = new Padding(12, 3, 3, 3);
		private Padding groupPadding = new Padding(6);
		/// <summary>
		/// Holds header strings and SummaryListItem objects mixed, in display order.
		/// </summary>
		private ListBox listBox = new ListBox();
		/// <summary>
		/// Both values index rows of listBox.Items, header rows included, with -1 for none.
		/// </summary>
		private NonRecursiveObservableValue<int> selectedListIndex = new NonRecursiveObservableValue<int>(-1);
		private ObservableValue<int> hotListIndex = new ObservableValue<int>(-1);

		internal enum ItemUpdateType {
			Resort,
			Redraw
		}

		private SummaryListItemCollection items;

		/// <summary>
		/// Attaches each item to its owning list on insert and detaches it on removal, keeping the
		/// displayed rows in step with the collection.
		/// </summary>
		public class SummaryListItemCollection : Collection<SummaryListItem> {
			internal SummaryListItemCollection(SummaryListBox list) {
				this.list = list;
			}

			protected override void ClearItems() {
				// Owners are detached before the rows and the collection are emptied.
				foreach (SummaryListItem item in this)
					item.SetOwner(null);

				list.ClearItems();
				base.ClearItems();
			}

			protected override void InsertItem(int index, SummaryListItem item) {
				if (item == null)
					throw new ArgumentNullException("item");

				// Null is rejected before any state changes; the item is stored and then shown in
				// its sorted row.
				item.SetOwner(list);
				base.InsertItem(index, item);

				list.AddItem(item);
			}

			protected override void RemoveItem(int index) {
				if ((index < 0) || (index >= this.Count))
					throw new ArgumentOutOfRangeException("index");

				// The row is removed first, while this[index] still refers to the item being
				// removed.
				this.list.RemoveItem(this[index]);
				this[index].SetOwner(null);
				base.RemoveItem(index);
			}

			protected override void SetItem(int index, SummaryListItem item) {
				if (item == null)
					throw new ArgumentNullException("item");
				if ((index < 0) || (index >= this.Count))
					throw new ArgumentOutOfRangeException("index");

				// A replace removes the old item's row, swaps the owners, stores the new item and
				// adds its row at its sorted place.
				this.list.RemoveItem(this[index]);

				item.SetOwner(list);
				this[index].SetOwner(null);
				base.SetItem(index, item);

				list.AddItem(item);
			}

			private SummaryListBox list;
		}

		/// <summary>
		/// Theme part and state IDs of the list view class, used to build the group-header element
		/// in GetItemBackgroundRenderer.
		/// </summary>
		private enum ListViewParts {
			LVP_GROUPHEADER = 6
		}

		private enum GroupHeaderStates {
			LVGH_CLOSE = 9,
			LVGH_CLOSEHOT = 10,
			LVGH_CLOSESELECTED = 11,
			LVGH_CLOSESELECTEDHOT = 12,
			LVGH_CLOSESELECTEDNOTFOCUSED = 13,
			LVGH_CLOSESELECTEDNOTFOCUSEDHOT = 14
		}

		/// <summary>
		/// Part IDs of the TEXTSTYLE theme class used by the text renderers.
		/// </summary>
		private enum TEXTSTYLEPARTS {
			TEXT_MAININSTRUCTION = 1,
			TEXT_INSTRUCTION = 2,
			TEXT_BODYTITLE = 3,
			TEXT_BODYTEXT = 4,
			TEXT_SECONDARYTEXT = 5,
			TEXT_HYPERLINKTEXT = 6,
			TEXT_EXPANDED = 7,
			TEXT_LABEL = 8,
			TEXT_CONTROLLABEL = 9
		}

		private System.ComponentModel.IContainer components;
	}
}
