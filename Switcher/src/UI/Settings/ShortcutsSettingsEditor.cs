/*
 * A settings panel for viewing and editing the global "Session.Begin" shortcuts, one keyboard
 * trigger and one screen-mouse trigger. After the controls are built and the buttons wired,
 * UpdateShortcutLabels is handed to RuntimeSettings.Application as this component's update
 * handler. Each button opens a bindings dialog. On OK, the runtime binding collection is refilled
 * from the dialog and saved. Lookups match on command name, global scope and exact trigger type.
 */
using System;
using System.Windows.Forms;
using Switcher.Input;
using Switcher.Configuration;
using System.Windows.Forms.Design;
using Switcher.UI.Controls;

namespace Switcher.UI.Settings
{
    public class ShortcutsSettingsEditor : UserControl
    {
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button _showInputSettingsButton;
        private Label label4;
        private Label label5;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label label1;
        private Label _keyboardShortcutLabel;
        private Button _keyboardShortcutButton;
        private Label label3;
        private Label _mouseShortcutLabel;
        private Button _mouseShortcutButton;

        public ShortcutsSettingsEditor()
        {
            InitializeComponent();
            SetupUIHandlers();
            // This runs after InitializeComponent because the update handler writes to the labels
            // and buttons created there.
            SetupSettings();
        }

        private void SetupUIHandlers()
        {
            _showInputSettingsButton.Click += (a, b) => {
                using (var dlg = new SwitcherInputBindingsDialog()) {
                    dlg.LoadInputBindings(-1);
                    ShowInputSettingsDialog(dlg);
                }
            };

            _keyboardShortcutButton.Click += (a, b) => {
                ShowInputSettingsForGlobalBinding<KeyTrigger>(CreateDefaultGlobalKeyTrigger);
            };

            _mouseShortcutButton.Click += (a, b) => {
                ShowInputSettingsForGlobalBinding<ScreenMouseTrigger>(CreateDefaultGlobalMouseTrigger);
            };
        }

        private KeyTrigger CreateDefaultGlobalKeyTrigger()
        {
            return new KeyTrigger();
        }

        private ScreenMouseTrigger CreateDefaultGlobalMouseTrigger()
        {
            // New mouse shortcuts start on monitor 0 in the top-left region until the user changes
            // them.
            return new ScreenMouseTrigger() { Monitor = 0, Region = RectangleRegion.TopLeft };
        }

        private void SetupSettings()
        {
            RuntimeSettings.Application.RegisterAndRunComponentUpdateHandler(this, UpdateShortcutLabels);
        }

        private void ShowInputSettingsDialog(InputBindingsDialog dialog)
        {
            // Any result other than OK leaves the runtime bindings untouched.
            if (dialog.ShowDialog(this) == DialogResult.OK) {
                InputBindingCollection dlgBindings = dialog.GetBindings();
                InputBindingCollection runtimeBindings = RuntimeSettings.Input.Bindings;

                // Clearing and re-adding keeps the same collection object while dropping bindings
                // removed in the dialog.
                runtimeBindings.Clear();
                foreach (InputBinding binding in dlgBindings) {
                    runtimeBindings.Add(binding);
                }
                
                // Save the bindings in the global store.
                RuntimeSettings.Input.Save();
            }
        }

        private delegate T Result<T>();

        /// <summary>
        /// createDefault is only invoked when no global Session.Begin binding with a trigger of
        /// exactly type T exists. In that case the new binding is added to the dialog before it is
        /// shown.
        /// </summary>
        private void ShowInputSettingsForGlobalBinding<T>(Result<T> createDefault) where T : InputTrigger
        {
            // This must match the command name tested in GetGlobalBindingIndex, or the binding
            // created here would not be found again.
            const string cmd = "Session.Begin";

            using (var dlg = new SwitcherInputBindingsDialog()) {
                var runtimeBindings = RuntimeSettings.Input.Bindings;
                var index = GetGlobalBindingIndex(runtimeBindings, typeof(T));

                dlg.LoadInputBindings(index);
                
                if (index == -1) {
                    // Create default binding.
                    InputBinding binding = new InputBinding(SwitcherCommands.GetCommand(cmd), createDefault());
                    // The global scope is required here, because GetGlobalBindingIndex and the
                    // labels ignore bindings of any other scope.
                    binding.Trigger.Scope = InputTriggerScope.Global;
                    dlg.AddBinding(binding, true);
                }

                ShowInputSettingsDialog(dlg);
            }
        }

        /// <summary>
        /// Update the shortcut labels for all the input triggers.
        /// </summary>
        private void UpdateShortcutLabels()
        {
            var bindings = RuntimeSettings.Input.Bindings;
            InputBinding key, mouse;

            key = GetGlobalBinding(bindings, typeof(KeyTrigger));
            mouse = GetGlobalBinding(bindings, typeof(ScreenMouseTrigger));

            if (key == null) {
                _keyboardShortcutLabel.Text = "None";
                _keyboardShortcutButton.Text = "&Add Shortcut";
            } else {
                _keyboardShortcutLabel.Text = key.Trigger.ToString(InputTriggerTextOptions.ExcludeScope);
                _keyboardShortcutButton.Text = "&Change";
            }

            if (mouse == null) {
                _mouseShortcutLabel.Text = "None";
                // The mnemonics differ from the keyboard button's ("&Add Shortcut", "&Change"), so
                // Alt+A and Alt+S reach different buttons.
                _mouseShortcutButton.Text = "Add &Shortcut";
            } else {
                _mouseShortcutLabel.Text =  mouse.Trigger.ToString(InputTriggerTextOptions.ExcludeScope);
                _mouseShortcutButton.Text = "Cha&nge";
            }
        }

        /// <summary>
        /// This is a linear scan where the first match wins and later duplicates are ignored; it
        /// returns -1 when nothing matches. For example, with [global mouse Begin, global key
        /// Begin] and type KeyTrigger, it returns 1.
        /// </summary>
        private static int GetGlobalBindingIndex(InputBindingCollection bindings, Type type)
        {
            for (int i = 0; i < bindings.Count; i++) {
                InputBinding binding = bindings[i];
                // The null check on Trigger must come before the reads of Scope and GetType.
                if (binding.Command.Name == "Session.Begin" &&
                    binding.Trigger != null &&
                    binding.Trigger.Scope == InputTriggerScope.Global &&
                    binding.Trigger.GetType() == type) {
                    return i;
                }
            }
            return -1;
        }

        private static InputBinding GetGlobalBinding(InputBindingCollection bindings, Type type)
        {
            int index = GetGlobalBindingIndex(bindings, type);
            return (index != -1) ? bindings[index] : null;
        }

        protected override void Dispose(bool disposing)
        {
            // components can be null, since InitializeComponent never assigns it.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Flow breaks after the edit button, label5 and the keyboard button place each group on
        /// its own row.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this._showInputSettingsButton = new Button();
            this.label4 = new Label();
            this.label5 = new Label();
            this.flowLayoutPanel3 = new FlowLayoutPanel();
            this.label1 = new Label();
            this._keyboardShortcutLabel = new Label();
            this._keyboardShortcutButton = new Button();
            this.label3 = new Label();
            this._mouseShortcutLabel = new Label();
            this._mouseShortcutButton = new Button();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this._showInputSettingsButton);
            this.flowLayoutPanel1.Controls.Add(this.label4);
            this.flowLayoutPanel1.Controls.Add(this.label5);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 6);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(316, 146);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // _showInputSettingsButton
            // 
            this._showInputSettingsButton.AutoSize = true;
            this._showInputSettingsButton.FlatStyle = FlatStyle.System;
            this.flowLayoutPanel1.SetFlowBreak(this._showInputSettingsButton, true);
            this._showInputSettingsButton.Location = new System.Drawing.Point(3, 3);
            this._showInputSettingsButton.Margin = new Padding(3, 3, 3, 9);
            this._showInputSettingsButton.Name = "_showInputSettingsButton";
            this._showInputSettingsButton.Size = new System.Drawing.Size(114, 30);
            this._showInputSettingsButton.TabIndex = 9;
            this._showInputSettingsButton.Text = "&Edit Shortcuts";
            this._showInputSettingsButton.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(3, 42);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 20);
            this.label4.TabIndex = 10;
            this.label4.Text = "Begin Session";
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.flowLayoutPanel1.SetFlowBreak(this.label5, true);
            this.label5.Location = new System.Drawing.Point(114, 42);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0, 20);
            this.label5.TabIndex = 11;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.Controls.Add(this.label1);
            this.flowLayoutPanel3.Controls.Add(this._keyboardShortcutLabel);
            this.flowLayoutPanel3.Controls.Add(this._keyboardShortcutButton);
            this.flowLayoutPanel3.Controls.Add(this.label3);
            this.flowLayoutPanel3.Controls.Add(this._mouseShortcutLabel);
            this.flowLayoutPanel3.Controls.Add(this._mouseShortcutButton);
            this.flowLayoutPanel1.SetFlowBreak(this.flowLayoutPanel3, true);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 65);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Padding = new Padding(12, 0, 0, 6);
            this.flowLayoutPanel3.Size = new System.Drawing.Size(310, 78);
            this.flowLayoutPanel3.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(133, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Keyboard shortcut:";
            // 
            // _keyboardShortcutLabel
            // 
            this._keyboardShortcutLabel.Anchor = AnchorStyles.Left;
            this._keyboardShortcutLabel.AutoSize = true;
            this._keyboardShortcutLabel.BorderStyle = BorderStyle.FixedSingle;
            this._keyboardShortcutLabel.Location = new System.Drawing.Point(154, 7);
            this._keyboardShortcutLabel.Name = "_keyboardShortcutLabel";
            this._keyboardShortcutLabel.Size = new System.Drawing.Size(47, 22);
            this._keyboardShortcutLabel.TabIndex = 7;
            this._keyboardShortcutLabel.Text = "None";
            // 
            // _keyboardShortcutButton
            // 
            this._keyboardShortcutButton.Anchor = AnchorStyles.Left;
            this._keyboardShortcutButton.AutoSize = true;
            this._keyboardShortcutButton.FlatStyle = FlatStyle.System;
            this.flowLayoutPanel3.SetFlowBreak(this._keyboardShortcutButton, true);
            this._keyboardShortcutButton.Location = new System.Drawing.Point(207, 3);
            this._keyboardShortcutButton.Name = "_keyboardShortcutButton";
            this._keyboardShortcutButton.Size = new System.Drawing.Size(100, 30);
            this._keyboardShortcutButton.TabIndex = 8;
            this._keyboardShortcutButton.Text = "&Change";
            this._keyboardShortcutButton.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.Anchor = AnchorStyles.Left;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 20);
            this.label3.TabIndex = 9;
            this.label3.Text = "Mouse shortcut:";
            // 
            // _mouseShortcutLabel
            // 
            this._mouseShortcutLabel.Anchor = AnchorStyles.Left;
            this._mouseShortcutLabel.AutoSize = true;
            this._mouseShortcutLabel.BorderStyle = BorderStyle.FixedSingle;
            this._mouseShortcutLabel.Location = new System.Drawing.Point(134, 43);
            this._mouseShortcutLabel.Name = "_mouseShortcutLabel";
            this._mouseShortcutLabel.Size = new System.Drawing.Size(47, 22);
            this._mouseShortcutLabel.TabIndex = 10;
            this._mouseShortcutLabel.Text = "None";
            // 
            // _mouseShortcutButton
            // 
            this._mouseShortcutButton.Anchor = AnchorStyles.Left;
            this._mouseShortcutButton.AutoSize = true;
            this._mouseShortcutButton.FlatStyle = FlatStyle.System;
            this._mouseShortcutButton.Location = new System.Drawing.Point(187, 39);
            this._mouseShortcutButton.Name = "_mouseShortcutButton";
            this._mouseShortcutButton.Size = new System.Drawing.Size(100, 30);
            this._mouseShortcutButton.TabIndex = 11;
            this._mouseShortcutButton.Text = "C&hange";
            this._mouseShortcutButton.UseVisualStyleBackColor = true;
            // 
            // ShortcutsSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "ShortcutsSettingsEditor";
            this.Padding = new Padding(12, 6, 6, 6);
            this.Size = new System.Drawing.Size(334, 158);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
