namespace Switcher.Input
{
   /// <summary>
   /// Single item within a <see cref="SummaryListBox" />.
   /// </summary>
   public class SummaryListItem
   {
      #region Fields
      private string    _group       = string.Empty;
      private string    _text        = string.Empty;
      private string    _description = string.Empty;
      private string    _summary     = string.Empty;
      private object    _tag;
      private SummaryListBox _list;
      #endregion Fields

      #region Properties
      /// <summary>
      /// Gets or sets item group.
      /// </summary>
      /// <value>
      /// Item group.
      /// </value>
      /// <exception cref="System.ArgumentNullException">
      /// If <b>Group</b> is null.
      /// </exception>
      public string Group
      {
         get
         {
            return _group;
         }
         set
         {
            if (value == null)
            {
               throw new System.ArgumentNullException(nameof(value));
            }
            _group = value;
            // Group takes part in ordering, so a change asks the owning list to re-sort rather
            // than just repaint.
            UpdateItem(SummaryListBox.ItemUpdateType.Resort);
         }
      }

      /// <summary>
      /// Gets or sets item text.
      /// </summary>
      /// <value>
      /// Item text.
      /// </value>
      /// <exception cref="System.ArgumentNullException">
      /// If <b>Text</b> is null.
      /// </exception>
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
               throw new System.ArgumentNullException(nameof(value));
            }
            _text = value;
            // Text also affects ordering, so it requests a re-sort like Group.
            UpdateItem(SummaryListBox.ItemUpdateType.Resort);
         }
      }

      /// <summary>
      /// Gets or sets item description.
      /// </summary>
      /// <value>
      /// Item description.
      /// </value>
      /// <exception cref="System.ArgumentNullException">
      /// If <b>Description</b> is null.
      /// </exception>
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
               throw new System.ArgumentNullException(nameof(value));
            }
            _description = value;
            // Description only changes what is drawn, so a redraw is enough.
            UpdateItem(SummaryListBox.ItemUpdateType.Redraw);
         }
      }

      /// <summary>
      /// Gets or sets item summary.
      /// </summary>
      /// <value>
      /// Item summary.
      /// </value>
      /// <exception cref="System.ArgumentNullException">
      /// If <b>Summary</b> is null.
      /// </exception>
      public string Summary
      {
         get
         {
            return _summary;
         }
         set
         {
            if (value == null)
            {
               throw new System.ArgumentNullException(nameof(value));
            }
            _summary = value;
            // Summary changes only appearance, so it requests a redraw.
            UpdateItem(SummaryListBox.ItemUpdateType.Redraw);
         }
      }

      /// <summary>
      /// Gets or sets the item <see cref="Tag" />.
      /// </summary>
      /// <value>
      /// Item <see cref="Tag" />.
      /// </value>
      public object Tag
      {
         get
         {
            return _tag;
         }
         set
         {
            // The tag is caller data; changing it neither redraws nor re-sorts.
            _tag = value;
         }
      }

      /// <summary>
      /// Gets or sets a value indicating whether this item is selected.
      /// </summary>
      /// <remarks>
      /// Setting this property to <b>true</b> when another item is selected will
      /// implicitly clear the selection of that item. If this item is already selected
      /// setting this property to <b>true</b> does nothing.
      /// Setting this property to <b>false</b> when this items is not
      /// selected does nothing.
      /// </remarks>
      /// <value>
      /// <b>true</b> if this item is selected; otherwise, <b>false</b>.
      /// </value>
      public bool Selected
      {
         get
         {
            // Selection state lives in the owning list, so a detached item always reports false.
            return _list != null && ReferenceEquals(_list.SelectedItem, this);
         }
         set
         {
            // Only true is acted on; false, or any value on a detached item, leaves the selection
            // unchanged.
            if (_list != null && value)
            {
               _list.SelectedItem = this;
            }
         }
      }
      #endregion Properties

      #region Methods
      internal void SetOwner(SummaryListBox list)
      {
         // A non-null owner may be set only while the item is detached; passing null detaches it,
         // so an item can move lists only by being detached first.
         if (_list != null && list != null)
         {
            throw new System.InvalidOperationException("Cannot add item to multiple SummaryListBox controls");
         }
         // Passing null clears the owner, after which edits stop notifying any list and Selected
         // reads false.
         _list = list;
      }

      private void UpdateItem(SummaryListBox.ItemUpdateType updateType)
      {
         // Items not yet in a list keep their values but notify no one.
         if (_list != null)
         {
            _list.UpdateItem(this, updateType);
         }
      }
      #endregion Methods
   }
}
