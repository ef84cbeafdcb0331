using System;
using System.Windows.Forms;

namespace Switcher.Input
{
    /// <summary>
    /// Thumbnail window mouse trigger editor. These triggers work only during a session, so the
    /// editor has no global check box.
    /// </summary>
    public partial class WindowMouseTriggerEditor : MouseTriggerEditor, IInputTriggerEditor
    {
        /// <summary>
        /// The trigger being edited.
        /// </summary>
        private WindowMouseTrigger _trigger;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowMouseTriggerEditor"/> class.
        /// </summary>
        public WindowMouseTriggerEditor()
        {
            this.InitializeComponent();

            InitializeMouseEventTypes(this._mouseEventType);
            InitializeMouseButtons(this._mouseButtons);
            InitializeKeyModifiers(this._keyModifiers);
            this.SetupUIHandlers();

            // The editor starts disabled, with default values, until a trigger is assigned.
            this.Trigger = null;
        }

        /// <summary>
        /// Sets up handlers that write each change of the UI into the trigger.
        /// </summary>
        private void SetupUIHandlers()
        {
            this._mouseEventType.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                this.UpdateMouseButtonPanel();
                if (this._trigger != null)
                {
                    this._trigger.EventType = (MouseEventType)this._mouseEventType.SelectedValue;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
            this._regionComboBox.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                if (this._trigger != null)
                {
                    // The items are in WindowMouseRegion order, Window then Background.
                    this._trigger.Region = (WindowMouseRegion)this._regionComboBox.SelectedIndex;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
            this._mouseButtons.ValueChanged += delegate(object sender, EventArgs e)
            {
                if (this._trigger != null)
                {
                    // The int cast reverses the unchecked conversion used when filling the control.
                    this._trigger.Button = (MouseButtons)(int)this._mouseButtons.Value;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
            this._keyModifiers.ValueChanged += delegate(object sender, EventArgs e)
            {
                if (this._trigger != null)
                {
                    this._trigger.KeyModifiers = (Keys)(int)this._keyModifiers.Value;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Shows the mouse buttons only for the event types that use them.
        /// </summary>
        private void UpdateMouseButtonPanel()
        {
            MouseEventType eventType = (MouseEventType)this._mouseEventType.SelectedValue;
            this._mouseButtonPanel.Visible = eventType == MouseEventType.Down || eventType == MouseEventType.Up;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the trigger this instance is editing.
        /// </summary>
        public WindowMouseTrigger Trigger
        {
            get { return this._trigger; }
            set
            {
                // The controls are filled while no trigger is set, so their handlers write
                // nothing back. With no trigger they show the defaults and the editor is disabled.
                this._trigger = null;
                WindowMouseTrigger shown = value ?? new WindowMouseTrigger();
                this._mouseEventType.SelectedValue = shown.EventType;
                this._regionComboBox.SelectedIndex = (int)shown.Region;
                this._mouseButtons.Value = unchecked((uint)(int)shown.Button);
                this._keyModifiers.Value = unchecked((uint)(int)shown.KeyModifiers);
                this.UpdateMouseButtonPanel();
                this.Enabled = value != null;
                this._trigger = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the trigger has been updated in a user-facing way.
        /// </summary>
        public event EventHandler TriggerUpdated;

        /// <summary>
        /// Raises the <see cref="TriggerUpdated"/> event.
        /// </summary>
        /// <param name="e">Data for this event.</param>
        private void OnTriggerUpdated(EventArgs e)
        {
            if (this.TriggerUpdated != null)
                this.TriggerUpdated.Invoke(this, e);
        }

        #endregion

        #region IInputTriggerEditor

        /// <summary>
        /// Gets or sets the trigger being edited.
        /// </summary>
        InputTrigger IInputTriggerEditor.Trigger
        {
            get { return this.Trigger; }
            set { this.Trigger = (WindowMouseTrigger)value; }
        }

        #endregion
    }
}
