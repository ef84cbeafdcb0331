using System;
using Switcher.Properties;
using System.Windows.Forms;
using Switcher.UI;
using System.Globalization;
using Switcher.UI.Controls;

namespace Switcher.Input
{
    /// <summary>
    /// Screen mouse trigger editor.
    /// </summary>
    public partial class ScreenMouseTriggerEditor : MouseTriggerEditor, IInputTriggerEditor
    {
        /// <summary>
        /// The trigger being edited.
        /// </summary>
        private ScreenMouseTrigger _trigger;

        /// <summary>
        /// Whether the trigger is global.
        /// </summary>
        private ObservableValue<bool> _globalValue = new ObservableValue<bool>(false);

        /// <summary>
        /// The mouse event type of the trigger.
        /// </summary>
        private ObservableValue<MouseEventType> _mouseEventTypeValue = new ObservableValue<MouseEventType>(MouseEventType.Up);

        /// <summary>
        /// The mouse buttons of the trigger.
        /// </summary>
        private ObservableValue<MouseButtons> _mouseButtonsValue = new ObservableValue<MouseButtons>(MouseButtons.None);

        /// <summary>
        /// The keyboard modifiers of the trigger.
        /// </summary>
        private ObservableValue<Keys> _keyModifiersValue = new ObservableValue<Keys>(Keys.None);

        /// <summary>
        /// The screen region of the trigger.
        /// </summary>
        private ObservableValue<RectangleRegion> _mouseRegionValue = new ObservableValue<RectangleRegion>(RectangleRegion.None);

        /// <summary>
        /// The monitor index of the trigger, or -1 for all monitors.
        /// </summary>
        private ObservableValue<int> _monitorValue = new ObservableValue<int>(-1);

        /// <summary>
        /// Initiailizes a new instance of the <see cref="ScreenMouseTriggerEditor"/> class.
        /// </summary>
        public ScreenMouseTriggerEditor()
        {
            // Order matters. SetupUI fills the controls before SetupUIHandlers attaches handlers,
            // so initial selections such as the monitor list's index 0 do not reach the observable
            // values. SetupUIValues must come before the Trigger assignment so values set from
            // then on are mirrored into the controls.
            this.InitializeComponent();
            this.SetupUI();
            this.SetupUIHandlers();
            this.SetupUIValues();

            // The editor starts disabled, with default values, until a trigger is assigned.
            this.Trigger = null;
        }

        #region UI

        /// <summary>
        /// Sets up general UI for active and inactive states.
        /// </summary>
        private void SetupUI()
        {
            // The designer text only marks the label at design time. The label stays to force a
            // flow break after the global check box.
            this._breakLabel.Text = "";
            this._toolTip.SetToolTip(this._globalCheckBox, GlobalCheckBoxToolTip);

            InitializeMouseEventTypes(this._mouseEventType);
            InitializeMouseButtons(this._mouseButtons);
            InitializeKeyModifiers(this._keyModifiers);
            this.InitializeMonitors();
        }

        /// <summary>
        /// Sets up handlers to update observable values when UI changes.
        /// </summary>
        private void SetupUIHandlers()
        {
            this._globalCheckBox.CheckedChanged += delegate(object sender, EventArgs e)
            {
                this._globalValue.Value = this._globalCheckBox.Checked;
            };
            this._mouseEventType.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                this._mouseEventTypeValue.Value = (MouseEventType)this._mouseEventType.SelectedValue;
            };
            this._mouseButtons.ValueChanged += delegate(object sender, EventArgs e)
            {
                // The control holds its flags as a uint. The int cast reverses the unchecked
                // conversion used when writing back.
                this._mouseButtonsValue.Value = (MouseButtons)(int)this._mouseButtons.Value;
            };
            this._keyModifiers.ValueChanged += delegate(object sender, EventArgs e)
            {
                this._keyModifiersValue.Value = (Keys)(int)this._keyModifiers.Value;
            };
            this._mouseRegion.ValueChanged += delegate(object sender, EventArgs e)
            {
                this._mouseRegionValue.Value = this._mouseRegion.Value;
            };
            this._monitorComboBox.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                this._monitorValue.Value = ((MonitorComboBoxItem)this._monitorComboBox.SelectedItem).Value;
            };
        }

        /// <summary>
        /// Initializes monitor combo box to show all connected monitors.
        /// </summary>
        private void InitializeMonitors()
        {
            // "All monitors" must stay at index 0, because the merge in UpdateMonitorItems relies
            // on -1 coming first.
            this._monitorComboBox.Items.Add(MonitorComboBoxItem.AllMonitors);
            this._monitorComboBox.SelectedIndex = 0;

            // ScreenManager.Updated is static, so the handler is removed on Disposed. Otherwise
            // the static event would hold this editor and keep calling into a disposed control.
            ScreenManager.Updated += this.UpdateMonitorItems;
            
            this.Disposed += delegate(object sender, EventArgs e)
            {
                ScreenManager.Updated -= this.UpdateMonitorItems;
            };

            this.UpdateMonitorItems();
        }

        /// <summary>
        /// Sets up handlers to update UI when observable values change.
        /// </summary>
        private void SetupUIValues()
        {
            this._globalValue.Changed += delegate(ObservableValueEventArgs<bool> e)
            {
                if (this._trigger != null)
                {
                    this._trigger.Scope = e.NewValue ? InputTriggerScope.Global : InputTriggerScope.Local;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }

                this._globalCheckBox.Checked = e.NewValue;
            };

            this._mouseEventTypeValue.Changed += delegate(ObservableValueEventArgs<MouseEventType> e)
            {
                if (this._trigger != null)
                {
                    this._trigger.EventType = e.NewValue;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }

                // Layout is suspended on the outer panel so hiding or showing the button panel
                // causes a single reflow.
                this.flowLayoutPanel1.SuspendLayout();
                switch (e.NewValue)
                {
                    case MouseEventType.Down:
                    case MouseEventType.Up:
                        this._mouseButtonPanel.Visible = true;
                        break;

                    case MouseEventType.Move:
                    case MouseEventType.WheelDown:
                    case MouseEventType.WheelUp:
                        this._mouseButtonPanel.Visible = false;
                        break;

                    // Any event type not listed here throws, so a new MouseEventType must be added
                    // to one of the groups.
                    default:
                        throw new InvalidOperationException();
                }
                this.flowLayoutPanel1.ResumeLayout(true);

                this._mouseEventType.SelectedValue = e.NewValue;
            };
            this._mouseButtonsValue.Changed += delegate(ObservableValueEventArgs<MouseButtons> e)
            {
                if (this._trigger != null)
                {
                    this._trigger.Button = e.NewValue;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }

                // unchecked lets flag values with the sign bit set convert without an
                // OverflowException in a checked build. For example, int -2147483648 becomes uint
                // 2147483648. Writing an equal value back must not raise a new change, or this
                // handler and the control's handler would call each other endlessly.
                this._mouseButtons.Value = unchecked((uint)(int)e.NewValue);
            };
            this._keyModifiersValue.Changed += delegate(ObservableValueEventArgs<Keys> e)
            {
                if (this._trigger != null)
                {
                    this._trigger.KeyModifiers = e.NewValue;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }

                // Same unchecked round trip as the mouse buttons, so modifier flags reach the
                // control unchanged.
                this._keyModifiers.Value = unchecked((uint)(int)e.NewValue);
            };
            this._mouseRegionValue.Changed += delegate(ObservableValueEventArgs<RectangleRegion> e)
            {
                if (this._trigger != null)
                {
                    this._trigger.Region = e.NewValue;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }

                this._mouseRegion.Value = e.NewValue;
            };
            this._monitorValue.Changed += delegate(ObservableValueEventArgs<int> e)
            {
                if (this._trigger != null)
                {
                    this._trigger.Monitor = e.NewValue;
                    this.OnTriggerUpdated(EventArgs.Empty);
                }

                // Update the list of monitors to confirm this valid.
                this.UpdateMonitorItems();

                // Selects by value, not by index, because -1 sits at index 0 and the list may hold
                // disconnected monitors. Setting SelectedIndex raises SelectedIndexChanged, which
                // writes the same value back to _monitorValue.
                for (int i = 0; i < this._monitorComboBox.Items.Count; i++)
                {
                    MonitorComboBoxItem item = (MonitorComboBoxItem)this._monitorComboBox.Items[i];
                    if (item.Value == e.NewValue)
                    {
                        this._monitorComboBox.SelectedIndex = i;
                        break;
                    }
                }

                // Verify that we found the value in the list.
                if (this._monitorComboBox.SelectedIndex == -1)
                    throw new InvalidOperationException();
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Raised when the trigger has been updated in a user-facing way.
        /// </summary>
        private event EventHandler _triggerUpdated;
        /// <summary>
        /// Gets or sets the trigger this instance is editing.
        /// </summary>
        public ScreenMouseTrigger Trigger
        {
            get { return this._trigger; }
            set
            {
                // _trigger is set before the values are pushed. Each value that differs from the
                // previous state is therefore written back into this same trigger and raises
                // TriggerUpdated.
                this._trigger = value;

                if (this._trigger == null)
                {
                    // With no trigger, the editor is disabled and every value returns to its
                    // default. The Changed handlers then update the controls but touch no trigger.
                    this.Enabled = false;
                    this._globalValue.Value = this._globalValue.DefaultValue;
                    this._mouseEventTypeValue.Value = this._mouseEventTypeValue.DefaultValue;
                    this._mouseButtonsValue.Value = this._mouseButtonsValue.DefaultValue;
                    this._keyModifiersValue.Value = this._keyModifiersValue.DefaultValue;
                    this._mouseRegionValue.Value = this._mouseRegionValue.DefaultValue;
                    this._monitorValue.Value = this._monitorValue.DefaultValue;
                }
                else
                {
                    this.Enabled = true;
                    // Any scope other than Global shows as unchecked.
                    this._globalValue.Value = this._trigger.Scope == InputTriggerScope.Global;
                    this._mouseEventTypeValue.Value = this._trigger.EventType;
                    this._mouseButtonsValue.Value = this._trigger.Button;
                    this._keyModifiersValue.Value = this._trigger.KeyModifiers;
                    this._mouseRegionValue.Value = this._trigger.Region;
                    this._monitorValue.Value = this._trigger.Monitor;
                }
            }
        }

        /// <summary>
        /// Updates the <see cref="_monitorComboBox"/> items to include
        /// all system monitors.
        /// </summary>
        void UpdateMonitorItems()
        {
            // Figure out which monitors are available.
            bool showMonitorRegion = true;

            int actualMonitorCount = ScreenManager.Screens.Length;
            // With one screen and "All monitors" chosen, the row is hidden and the list is left as
            // it is.
            if (actualMonitorCount == 1 && this._monitorValue.Value == -1)
            {
                // Only show monitors when there's more than one monitor and
                // the "all" value isn't chosen.
                showMonitorRegion = false;
            }
            else
            {
                // Update the monitor list. The order is maintanied since
                // items are added in monitor order, and there's no support
                // for removal.
                int comboBoxIndex = 0;
                // Merges the connected monitors into the list, which stays in ascending value
                // order with "All monitors" (-1) first. For example, [-1] with two screens becomes
                // [-1, 0, 1], and [-1, 0, 2] with three screens gets 1 inserted before 2.
                int actualMonitorIndex = 0;

                // Figure out if any screens need to be added to the list.
                while (actualMonitorIndex < actualMonitorCount)
                {
                    // If we have reached the end of the list, add a new item
                    // at the end.
                    // If the item at the current position has a value greater
                    // than the current monitor, insert a new item then break.
                    // Otherwise, if the list item has the "all" value, skip it
                    // until we reach the end of the list.
                    // Otherwise, go to the next monitor.

                    MonitorComboBoxItem currentItem = null;
                    if (comboBoxIndex < this._monitorComboBox.Items.Count)
                        currentItem = (MonitorComboBoxItem)this._monitorComboBox.Items[comboBoxIndex];

                    if (currentItem == null || currentItem.Value > actualMonitorIndex)
                    {
                        currentItem = new MonitorComboBoxItem(actualMonitorIndex);
                        this._monitorComboBox.Items.Insert(comboBoxIndex, currentItem);
                        actualMonitorIndex++;   // Move to the next monitor.
                    }
                    else if (currentItem.Value < actualMonitorIndex)
                    {
                        // An item below the current monitor index means the order is broken,
                        // unless it is the -1 item. That item is only stepped over, without
                        // advancing the monitor index.
                        if (currentItem.Value != -1)
                            throw new InvalidOperationException();
                    }
                    else
                    {
                        actualMonitorIndex++;   // Move to the next monitor.
                    }

                    comboBoxIndex++;    // Move to the next combo box item find.
                }

                // Figure out if any screens need to be removed from the list.
                bool monitorValueExists = false;

                // Items past the connected monitors are removed, except the selected one. For
                // example, [-1, 0, 1, 2] with two screens and "Monitor 3" selected keeps all four
                // items; with index 0 selected, the item with value 2 is removed.
                while (comboBoxIndex < this._monitorComboBox.Items.Count)
                {
                    // If the specified monitor index isn't currently connected
                    // and the selected item is above the current position in
                    // the combo box, break.
                    // If the selected index is the current position in the
                    // combo box, keep the value and break.
                    // Otherwise, remove the value from the list.
                    if (comboBoxIndex == this._monitorComboBox.SelectedIndex)
                    {
                        // The selected item may still be an earlier disconnected monitor.
                        monitorValueExists = ((MonitorComboBoxItem)this._monitorComboBox.Items[comboBoxIndex]).Value == this._monitorValue.Value;
                        comboBoxIndex++;
                    }
                    else
                    {
                        // Removal shifts later items down, so the same index is checked again.
                        this._monitorComboBox.Items.RemoveAt(comboBoxIndex);
                        // Don't increment the index.
                    }
                }

                // If a monitor value is selected but is disconnected, add it to
                // the list so the item isn't hidden from the user.
                if (this._monitorValue.Value >= actualMonitorCount && !monitorValueExists)
                {
                    // Appends an item for a saved monitor index that is not connected, so the
                    // selection search in the monitor handler can find it. For example, value 3
                    // with two screens adds "Monitor 4".
                    this._monitorComboBox.Items.Add(new MonitorComboBoxItem(this._monitorValue.Value));
                }
            }

            // Hide this area when there's no need for it.
            if (this._monitorLabel.Visible != showMonitorRegion || this._monitorComboBox.Visible != showMonitorRegion)
            {
                // Visibility is only changed when it differs, and layout is suspended so both
                // controls update in one pass.
                try
                {
                    this.SuspendLayout();
                    this._monitorLabel.Visible = showMonitorRegion;
                    this._monitorComboBox.Visible = showMonitorRegion;
                }
                finally
                {
                    this.ResumeLayout();
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the trigger has been updated in a user-facing way.
        /// </summary>
        public event EventHandler TriggerUpdated
        {
            add { this._triggerUpdated += value; }
            remove { this._triggerUpdated -= value; }
        }

        /// <summary>
        /// Raised the <see cref="_triggerUpdated"/> event.
        /// </summary>
        /// <param name="e">Data for this event.</param>
        private void OnTriggerUpdated(EventArgs e)
        {
            if (this._triggerUpdated != null)
                this._triggerUpdated.Invoke(this, e);
        }

        #endregion

        #region IInputTriggerEditor

        /// <summary>
        /// Gets or sets the trigger being edited.
        /// </summary>
        InputTrigger IInputTriggerEditor.Trigger
        {
            get { return this.Trigger; }
            // A trigger of another type throws InvalidCastException, while null passes through and
            // disables the editor.
            set { this.Trigger = (ScreenMouseTrigger)value; }
        }

        #endregion

        #region MonitorComboBoxItem

        /// <summary>
        /// Combo box item for a monitor value.
        /// </summary>
        class MonitorComboBoxItem : ComboBoxValueItem<int>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="MonitorComboBoxItem"/> class.
            /// </summary>
            /// <param name="index">The monitor index value.</param>
            public MonitorComboBoxItem(int index)
                : base(GetMonitorLabel(index), index)
            {
                // Negative indexes are rejected here. The -1 "all monitors" value is only created
                // through the private constructor used by AllMonitors.
                if (index < 0)
                    throw new ArgumentOutOfRangeException("index");
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="MonitorComboBoxItem"/> class.
            /// </summary>
            /// <param name="text">The item label.</param>
            /// <param name="value">The item value.</param>
            private MonitorComboBoxItem(string text, int value)
                : base(text, value)
            {
            }

            /// <summary>
            /// Gets the label to use for the monitor index.
            /// </summary>
            /// <param name="index">The monitor index to get the label for.</param>
            /// <returns>The item label.</returns>
            static string GetMonitorLabel(int index)
            {
                // Labels are 1-based, so index 0 shows "Monitor 1".
                return "Monitor " + (index + 1).ToString(CultureInfo.CurrentUICulture);
            }

            /// <summary>
            /// Gets the "all monitors" item.
            /// </summary>
            public static MonitorComboBoxItem AllMonitors
            {
                // A new item is returned on each access.
                get { return new MonitorComboBoxItem("All monitors", -1); }
            }
        }

        #endregion
    }
}
