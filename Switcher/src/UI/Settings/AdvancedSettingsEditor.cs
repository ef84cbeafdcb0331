/*
 * Hosts a property grid that edits the application's settings object directly and adds a "Reset
 * Settings" button to the grid's own toolbar. Each committed grid edit calls
 * RuntimeSettings.ReloadFromFrameworkSettings, and a confirmed reset calls
 * RuntimeSettings.LoadDefaults and then refreshes the grid. InitializeComponent has to run before
 * SetupUI, because the grid it configures is created there.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Switcher.Configuration;
using Switcher.Properties;

namespace Switcher.UI.Settings
{
    public class AdvancedSettingsEditor : UserControl
    {
        /// <summary>
        /// Static, so it is built at most once per process and shared by every editor instance.
        /// </summary>
        private static SettingsTypeDescriptionProvider s_typeDescProvider;
        private IContainer components;
        private PropertyGrid _propertyGrid;
        private ToolStripButton _resetButton = new ToolStripButton();

        public AdvancedSettingsEditor()
        {
            InitializeComponent();
            SetupUI();
            SetupUIHandlers();
        }

        private void SetupUI()
        {
            // Runs before SelectedObject is assigned, so the provider exists by the time the grid
            // first reads the settings type.
            EnsureSettingsTypeDescriptionProvider();
            _propertyGrid.SelectedObject = Switcher.Properties.Settings.Default;

            // PropertyGrid exposes no property for its toolbar, so the loop scans its child
            // controls and keeps the first ToolStrip found. If there is none, the reset button is
            // never added; its Click handler is still attached but cannot be reached.
            ToolStrip propertyGridToolbar = null;
            foreach(Control control in _propertyGrid.Controls)
            {
                propertyGridToolbar = control as ToolStrip;
                if(propertyGridToolbar != null)
                {
                    break;
                }
            }

            if(propertyGridToolbar != null)
            {
                propertyGridToolbar.RenderMode = ToolStripRenderMode.Professional;
                _resetButton.Alignment = ToolStripItemAlignment.Right;
                _resetButton.AutoSize = true;
                _resetButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
                _resetButton.Text = "Reset Settings";
                _resetButton.ToolTipText = "Restores the default settings";
                propertyGridToolbar.Items.Add(_resetButton);
            }
        }

        private void SetupUIHandlers()
        {
            // Fires once per committed edit, after the grid has written the new value into the
            // settings object.
            _propertyGrid.PropertyValueChanged += delegate { RuntimeSettings.ReloadFromFrameworkSettings(); };
            _resetButton.Click += delegate
            {
                string warning = "All settings will be restored to their defaults, including input settings.";
                // Only an explicit Yes resets; any other dialog result leaves the settings and the
                // grid as they were.
                if(Utility.ShowResetDialog(this, warning) == DialogResult.Yes)
                {
                    RuntimeSettings.LoadDefaults();
                    // The grid does not notice values replaced behind its back, so it is redrawn
                    // from the settings object.
                    _propertyGrid.Refresh();
                }
            };
        }

        private static void EnsureSettingsTypeDescriptionProvider()
        {
            if(s_typeDescProvider == null)
            {
                s_typeDescProvider = new SettingsTypeDescriptionProvider(typeof(Switcher.Properties.Settings));
            }
        }

        /// <summary>
        /// Refreshes whenever the editor becomes visible, so the grid shows values that were
        /// changed elsewhere while it was hidden.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if(Visible)
            {
                _propertyGrid.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _propertyGrid = new PropertyGrid();
            SuspendLayout();
            // 
            // _propertyGrid
            // 
            _propertyGrid.Dock = DockStyle.Fill;
            _propertyGrid.Location = new Point(0, 0);
            _propertyGrid.Margin = new Padding(3, 4, 3, 4);
            _propertyGrid.Name = "_propertyGrid";
            _propertyGrid.Size = new Size(488, 294);
            _propertyGrid.TabIndex = 0;
            // 
            // AdvancedSettingsEditor
            // 
            AutoScaleDimensions = new SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_propertyGrid);
            Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(3, 4, 3, 4);
            Name = "AdvancedSettings";
            Size = new Size(488, 294);
            ResumeLayout(false);
        }
    }
}
