/*
 * Shows TileListItem objects in an inner owner-drawn, variable-height ListBox, which asks each
 * item for its size and has each item paint itself. The selected and hovered ("hot") rows are kept
 * in two ObservableValue<int> fields; their Changing handlers reject out-of-range indexes and
 * their Changed handlers repaint the old and new rows. The public Items collection copies every
 * insert, remove, replace and clear into the ListBox through the private InsertItem, RemoveItem,
 * SetItem and ClearItems methods and sets or clears each item's owner. A row is painted into a
 * buffer from a shared BufferedGraphicsContext, then copied to the screen with Render.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Switcher.UI.Controls
{
    public class TileListBox : Control
    {
        /// <summary>
        /// Keeps its order identical to the inner ListBox's items, so one index names the same row
        /// in both; the measure and draw handlers rely on this.
        /// </summary>
        public class SummaryListItemCollection : Collection<TileListItem>
        {
            private TileListBox _owner;

            internal SummaryListItemCollection(TileListBox list)
            {
                _owner = list;
            }

            /// <summary>
            /// Owners are released first; the owner then clears the ListBox and resets the selected
            /// and hot indexes to -1 before this list empties.
            /// </summary>
            protected override void ClearItems()
            {
                foreach (TileListItem item in this)
                    item.SetOwner(null);
                
                _owner.ClearItems();
                base.ClearItems();
            }

            /// <summary>
            /// The item is added here before the ListBox gets it, the same order SetItem uses, so a
            /// MeasureItem raised by the ListBox insert finds it at e.Index.
            /// </summary>
            protected override void InsertItem(int index, TileListItem item)
            {
                if (item == null)
                    throw new ArgumentNullException("item");

                item.SetOwner(_owner);

                base.InsertItem(index, item);
                _owner.InsertItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                // The index is checked before any owner is changed, so a bad index leaves
                // everything untouched.
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index");

                this[index].SetOwner(null);

                _owner.RemoveItem(index);
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, TileListItem item)
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index");

                if (item == null)
                    throw new ArgumentNullException("item");

                // The old item is detached before the new one is attached, so an item that was in
                // the list is released even when the new one fails.
                this[index].SetOwner(null);
                item.SetOwner(_owner);

                // Base set runs first so the owner's MeasureItem finds the new item.
                base.SetItem(index, item);
                _owner.SetItem(index, item);
            }
        }


        private SummaryListItemCollection _items;
        private ListBox _listBox;
        /// <summary>
        /// Selected row, -1 for none; it stays equal to the ListBox's SelectedIndex because each
        /// side copies the other's changes.
        /// </summary>
        private ObservableValue<int> _selectedListIndex;
        /// <summary>
        /// Row under the mouse, -1 for none; a change only triggers repaints and raises no public
        /// event.
        /// </summary>
        private ObservableValue<int> _hotListIndex;
        /// <summary>
        /// One context serves every row draw; it is disposed when the control is disposed.
        /// </summary>
        private BufferedGraphicsContext _bufferedGraphicsContext;

        public TileListBox()
        {
            _listBox = new ListBox();
            _selectedListIndex = new ObservableValue<int>(-1);
            _hotListIndex = new ObservableValue<int>(-1);
            _bufferedGraphicsContext = new BufferedGraphicsContext();

            this.Disposed += delegate
            {
                _bufferedGraphicsContext.Dispose();
            };

            // This control never takes focus itself; the inner ListBox does, and the Focused
            // override reports that.
            SetStyle(ControlStyles.Selectable, false);

            SystemColorsChanged += delegate
            {
                TileListItem.RefreshRenderer();
            };

            TileListItem.RefreshRenderer();

            _listBox.Dock = DockStyle.Fill;
            // Variable owner-draw makes the ListBox raise MeasureItem for each row's size and
            // DrawItem for painting, both handled below.
            _listBox.DrawMode = DrawMode.OwnerDrawVariable;
            // Without integral height the ListBox fills the control exactly, leaving part of the
            // last row visible instead of shrinking.
            _listBox.IntegralHeight = false;
            _listBox.MeasureItem += new MeasureItemEventHandler(_listBox_MeasureItem);
            _listBox.DrawItem += new DrawItemEventHandler(_listBox_DrawItem);
            _listBox.MouseMove += new MouseEventHandler(_listBox_MouseMove);
            _listBox.MouseLeave += new EventHandler(_listBox_MouseLeave);
            _listBox.SelectedIndexChanged += new EventHandler(_listBox_SelectedIndexChanged);

            _selectedListIndex.Changing += e =>
            {
                // Sets Cancel and then throws from inside the assignment, so setting an index
                // outside -1 to Count-1 fails with ArgumentOutOfRangeException.
                if (e.NewValue < -1 || e.NewValue >= _listBox.Items.Count)
                {
                    e.Cancel = true;
                    throw new ArgumentOutOfRangeException("e");
                }
            };

            _selectedListIndex.Changed += e =>
            {
                if (e.OldValue >= 0)
                    RedrawListItem(e.OldValue);

                if (e.NewValue >= 0)
                    RedrawListItem(e.NewValue);

                // Pushes the value into the ListBox; the ListBox's own SelectedIndexChanged
                // handler copies its index back into this field, so the two are synced both ways.
                _listBox.SelectedIndex = e.NewValue;
                OnSelectedIndexChanged(EventArgs.Empty);
            };

            _hotListIndex.Changing += e =>
            {
                if (e.NewValue < -1 || e.NewValue >= _listBox.Items.Count)
                {
                    e.Cancel = true;
                    throw new ArgumentOutOfRangeException("e");
                }
            };

            _hotListIndex.Changed += e =>
            {
                if (e.OldValue >= 0)
                    RedrawListItem(e.OldValue);

                if (e.NewValue >= 0)
                    RedrawListItem(e.NewValue);
            };


            Controls.Add(_listBox);

            // Created last, once the ListBox exists, because the collection forwards each change
            // to it.
            _items = new SummaryListItemCollection(this);
        }

        public event EventHandler SelectedIndexChanged;

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }



        public SummaryListItemCollection Items
        {
            get { return _items; }
        }

        public int SelectedIndex
        {
            get { return _selectedListIndex.Value; }
            set
            {
                // Checks against Items.Count; the Changing handler checks the same range against
                // the ListBox, which matches while the two lists are in sync.
                if (value < -1 || value >= _items.Count)
                    throw new ArgumentOutOfRangeException("value");

                _selectedListIndex.Value = value;
            }
        }

        public TileListItem SelectedItem
        {
            get
            {
                int index = _selectedListIndex.Value;

                if (index >= 0)
                    return _items[index];
                else
                    return null;
            }
            set
            {
                // Null clears the selection; an item not in Items throws ArgumentException rather
                // than clearing it.
                if (value == null)
                {
                    _selectedListIndex.Value = -1;
                    return;
                }

                int index = _items.IndexOf(value);

                if (index < 0)
                    throw new ArgumentException("value");

                _selectedListIndex.Value = index;
            }
        }

        /// <summary>
        /// Resize removes and reinserts the same item in the ListBox only, with Items and the owner
        /// unchanged, so the ListBox raises MeasureItem again and picks up the new height. Each of
        /// those steps re-reads the selection from the ListBox and clears the hot row. Redraw just
        /// repaints the row.
        /// </summary>
        internal void UpdateItem(TileListItem item, TileListItemUpdateType updateType)
        {
            int index = _items.IndexOf(item);

            switch (updateType)
            {
                case TileListItemUpdateType.Resize:
                    RemoveItem(index);
                    InsertItem(index, item);
                    break;

                case TileListItemUpdateType.Redraw:
                    RedrawListItem(index);
                    break;

                // Any other update type throws InvalidOperationException.
                default:
                    throw new InvalidOperationException();
            }
        }

        private void InsertItem(int index, TileListItem item)
        {
            _listBox.Items.Insert(index, item);
            // The ListBox may move its selection when a row is inserted, so the selection is
            // copied from it; the hot row is cleared because the row under the mouse may now hold
            // another item.
            _selectedListIndex.Value = _listBox.SelectedIndex;
            _hotListIndex.Value = -1;
        }

        private void RemoveItem(int index)
        {
            _listBox.Items.RemoveAt(index);
            _selectedListIndex.Value = _listBox.SelectedIndex;
            _hotListIndex.Value = -1;
        }

        private void SetItem(int index, TileListItem item)
        {
            // A replacement keeps both the selected and the hot index as they are.
            _listBox.Items[index] = item;
        }

        private void ClearItems()
        {
            _listBox.Items.Clear();
            _selectedListIndex.Value = -1;
            _hotListIndex.Value = -1;
        }

        private void RedrawListItem(int index)
        {
            // Indexes past the end are skipped, for example the old selected or hot index when the
            // last row has just been removed.
            if (index < _listBox.Items.Count)
            {
                // Paints at once, outside the paint cycle, on a new Graphics for the ListBox.
                using (Graphics graphics = _listBox.CreateGraphics())
                {
                    Rectangle rect = _listBox.GetItemRectangle(index);
                    DrawListItem(graphics, index, rect);
                }
            }
        }

        /// <summary>
        /// Combines the flags. For example, a selected row under the mouse while the ListBox has
        /// focus gets Focused | Selected | Hot, and ShowFocusCues if the control shows them.
        /// </summary>
        private TileListDrawStates GetListItemState(int index)
        {
            TileListDrawStates state = TileListDrawStates.None;

            if (this.Focused)
                state |= TileListDrawStates.Focused;

            if (this.ShowFocusCues)
                state |= TileListDrawStates.ShowFocusCues;

            if (index == _selectedListIndex.Value)
                state |= TileListDrawStates.Selected;

            if (index == _hotListIndex.Value)
                state |= TileListDrawStates.Hot;

            return state;
        }

        private void DrawListItem(Graphics graphics, int index, Rectangle bounds)
        {
            using (BufferedGraphics bg = _bufferedGraphicsContext.Allocate(graphics, bounds))
            {
                // Moves the origin to the row's top-left corner, so item.Draw paints from (0,0) in
                // row coordinates, as SeparatorListItem does.
                bg.Graphics.TranslateTransform(bounds.X, bounds.Y);
                bounds.Offset(-bounds.X, -bounds.Y);

                TileListItem item = _items[index];

                TileListDrawStates state = GetListItemState(index);

                item.Draw(bg.Graphics, _listBox, state);
                bg.Render();
            }
        }

        private void ResizeBufferedGraphicsContext()
        {
            // The buffer only grows. For example, a 200x100 buffer and a 150x300 client become
            // 200x300; a row larger than the maximum buffer gets a temporary buffer from
            // BufferedGraphicsContext.
            Size bufSize = _bufferedGraphicsContext.MaximumBuffer;
            Size clientSize = ClientSize;

            if (clientSize.Width > bufSize.Width || clientSize.Height > bufSize.Height)
            {
                _bufferedGraphicsContext.MaximumBuffer = new Size(
                    Math.Max(bufSize.Width, clientSize.Width),
                    Math.Max(bufSize.Height, clientSize.Height));
            }
        }

        public override bool Focused
        {
            // True also when the inner ListBox has focus; GetListItemState uses this for the
            // Focused flag.
            get { return base.Focused || _listBox.Focused; }
        }

        #region UI Events

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Finds the rows at the top and bottom edges; -1 means no row there, so the range
            // falls back to the first row or the last row. With an empty list, top is 0 and bottom
            // is -1, so nothing is redrawn.
            int top = _listBox.IndexFromPoint(0, 0);
            int bottom = _listBox.IndexFromPoint(0, _listBox.ClientSize.Height);

            if (top == -1)
                top = 0;

            if (bottom == -1)
                bottom = _listBox.Items.Count - 1;

            for (int i = top; i <= bottom; i++)
                RedrawListItem(i);

            // Grown after the repaint, so it matches the new client size for later draws.
            ResizeBufferedGraphicsContext();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // Sizes the buffer as soon as the window exists, before any row is drawn.
            ResizeBufferedGraphicsContext();
        }

        #endregion

        #region ListBox Events

        private void _listBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {

            // Reads from Items, so the item must already be there when the ListBox measures it;
            // this is why inserts and replacements update Items first.
            TileListItem item = _items[e.Index];
            SizeF size = item.Measure(e.Graphics, _listBox);

            // Sizes are rounded up so fractional measurements are never clipped: 20.3 becomes 21.
            e.ItemWidth = (int)Math.Ceiling(size.Width);
            e.ItemHeight = (int)Math.Ceiling(size.Height);
        }

        private void _listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An empty list box draws its focus with index -1.
            if (e.Index >= 0)
                DrawListItem(e.Graphics, e.Index, e.Bounds);
        }

        private void _listBox_MouseMove(object sender, MouseEventArgs e)
        {
            int index = _listBox.IndexFromPoint(e.Location);

            if (index >= 0)
            {
                Rectangle rect = _listBox.GetItemRectangle(index);

                // avoid empty area beneath the last entry returning the last entry's index
                if (e.Location.Y > rect.Bottom)
                    index = -1;
            }

            // Every move updates the hot row, and -1 clears it when the pointer is over no row.
            _hotListIndex.Value = index;
        }


        private void _listBox_MouseLeave(object sender, EventArgs e)
        {
            _hotListIndex.Value = -1;
        }

        private void _listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Copies clicks and keyboard selection in the ListBox into the tracked index, which
            // triggers the repaints and the public SelectedIndexChanged event.
            _selectedListIndex.Value = _listBox.SelectedIndex;
        }

        #endregion
    }
}
