/*
 * Puts a RectangleRegionSelector inside a drop-down button, so the selector control itself is the
 * drop-down's content, and passes Value, AllowedValues and SelectionMode straight through to it.
 * When the selector raises ValueChanged, the button copies the new value into its caption, closes
 * the drop-down and raises its own ValueChanged with itself as sender. The public Text setter
 * ignores assignments, so this class sets the caption only from the selector's value.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Switcher.UI.Controls
{
    public class RectangleRegionButton : DropDownButton
    {
        /// <summary>
        /// Created with the button and never replaced; the three public data properties read and
        /// write it directly, so it is the only place their values are stored.
        /// </summary>
        private RectangleRegionSelector _selector = new RectangleRegionSelector();

        public RectangleRegionButton()
        {
            SetupUI();
        }

        private void SetupUI()
        {
            // Assigned through the override below, which is hidden from the designer and editor.
            IsDropDownMenu = false;
            // Written to base.Text because the Text override drops every assignment.
            base.Text = _selector.Value.ToString();
            // Forwards through the virtual OnValueChanged so a subclass overriding it sees each
            // selector change.
            _selector.ValueChanged += delegate
            {
                OnValueChanged(EventArgs.Empty);
            };

            DropDownItems.Add(new ToolStripControlHost(_selector));
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Runs on every selector change, including a Value set from code, so the drop-down is
        /// closed even when it was not open for that change.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            base.Text = _selector.Value.ToString();
            DropDownVisible = false;

            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        [Description("The RectangleRegion value.")]
        [DefaultValue(RectangleRegion.None)]
        [Category("Data")]
        public virtual RectangleRegion Value
        {
            get { return _selector.Value; }
            set { _selector.Value = value; }
        }

        [Category("Behavior")]
        [DefaultValue(RectangleRegion.All)]
        [Description("The allowed RectangleRegion values.")]
        public virtual RectangleRegion AllowedValues
        {
            get { return _selector.AllowedValues; }
            set { _selector.AllowedValues = value; }
        }
        
        [Description("Indicates if selection of multiple regions is allowed.")]
        [Category("Behavior")]
        [DefaultValue(RectangleRegionSelectionMode.Multiple)]
        public virtual RectangleRegionSelectionMode SelectionMode
        {
            get { return _selector.SelectionMode; }
            set { _selector.SelectionMode = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(false)]
        public override bool IsDropDownMenu
        {
            get { return base.IsDropDownMenu; }
            set { base.IsDropDownMenu = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            // Assignments are dropped; the Hidden serialization setting keeps the designer from
            // writing a Text value that would be lost.
            set { /* hide */ }
        }
    }
}
