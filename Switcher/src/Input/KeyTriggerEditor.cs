using System;
using System.Windows.Forms;

namespace Switcher.Input
{
    /// <summary>
    /// Keyboard trigger editor.
    /// </summary>
    public partial class KeyTriggerEditor : UserControl, IInputTriggerEditor
    {
        /// <summary>
        /// The trigger being edited.
        /// </summary>
        private KeyTrigger _trigger;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyTriggerEditor"/> class.
        /// </summary>
        public KeyTriggerEditor()
        {
            this.InitializeComponent();
            this.SetupUIHandlers();

            // The editor starts disabled, with default values, until a trigger is assigned.
            this.Trigger = null;
        }

        /// <summary>
        /// Sets up handlers that write each change of the UI into the trigger.
        /// </summary>
        private void SetupUIHandlers()
        {
            this._hotKey.KeyChanged += delegate(object sender, EventArgs e)
            {
                if (this._trigger != null)
                {
                    this._trigger.Key = this._hotKey.Key;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
            this._eventTypeComboBox.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                if (this._trigger != null)
                {
                    // The items are in KeyEventType order, Down then Up.
                    this._trigger.EventType = (KeyEventType)this._eventTypeComboBox.SelectedIndex;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
            this._globalCheckBox.CheckedChanged += delegate(object sender, EventArgs e)
            {
                if (this._trigger != null)
                {
                    this._trigger.Scope = this._globalCheckBox.Checked ? InputTriggerScope.Global : InputTriggerScope.Local;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
            this._endSessionOnUpCheckBox.CheckedChanged += delegate(object sender, EventArgs e)
            {
                if (this._trigger != null)
                {
                    this._trigger.EndSessionOnUp = this._endSessionOnUpCheckBox.Checked;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }
            };
        }

        #region Properties

        /// <summary>
        /// Gets or sets the trigger this instance is editing.
        /// </summary>
        public KeyTrigger Trigger
        {
            get { return this._trigger; }
            set
            {
                // The controls are filled while no trigger is set, so their handlers write
                // nothing back. With no trigger they show the defaults and the editor is disabled.
                this._trigger = null;
                KeyTrigger shown = value ?? new KeyTrigger();
                this._hotKey.Key = shown.Key;
                this._eventTypeComboBox.SelectedIndex = (int)shown.EventType;
                this._globalCheckBox.Checked = shown.Scope == InputTriggerScope.Global;
                this._endSessionOnUpCheckBox.Checked = shown.EndSessionOnUp;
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
            set { this.Trigger = (KeyTrigger)value; }
        }

        #endregion
    }
}
