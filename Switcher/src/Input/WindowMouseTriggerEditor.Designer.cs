using System.Windows.Forms;

namespace Switcher.Input
{
    public partial class WindowMouseTriggerEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this._mouseEventType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._regionComboBox = new System.Windows.Forms.ComboBox();
            this._mouseButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this._mouseButtons = new Switcher.UI.Controls.FlagListBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this._keyModifiers = new Switcher.UI.Controls.FlagListBox();
            this.flowLayoutPanel1.SuspendLayout();
            this._mouseButtonPanel.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this._mouseEventType);
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this._regionComboBox);
            this.flowLayoutPanel1.Controls.Add(this._mouseButtonPanel);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(342, 152);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(105, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Activate &when:";
            // 
            // _mouseEventType
            // 
            this._mouseEventType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._mouseEventType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.flowLayoutPanel1.SetFlowBreak(this._mouseEventType, true);
            this._mouseEventType.FormattingEnabled = true;
            this._mouseEventType.Location = new System.Drawing.Point(114, 3);
            this._mouseEventType.Name = "_mouseEventType";
            this._mouseEventType.Size = new System.Drawing.Size(200, 28);
            this._mouseEventType.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(87, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Activate &on:";
            // 
            // _regionComboBox
            // 
            this._regionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._regionComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.flowLayoutPanel1.SetFlowBreak(this._regionComboBox, true);
            this._regionComboBox.FormattingEnabled = true;
            this._regionComboBox.Items.AddRange(new object[] {
            "Window",
            "Background"});
            this._regionComboBox.Location = new System.Drawing.Point(96, 37);
            this._regionComboBox.Name = "_regionComboBox";
            this._regionComboBox.Size = new System.Drawing.Size(157, 28);
            this._regionComboBox.TabIndex = 3;
            // 
            // _mouseButtonPanel
            // 
            this._mouseButtonPanel.AutoSize = true;
            this._mouseButtonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mouseButtonPanel.Controls.Add(this.label3);
            this._mouseButtonPanel.Controls.Add(this._mouseButtons);
            this._mouseButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._mouseButtonPanel.Location = new System.Drawing.Point(3, 71);
            this._mouseButtonPanel.Name = "_mouseButtonPanel";
            this._mouseButtonPanel.Size = new System.Drawing.Size(110, 76);
            this._mouseButtonPanel.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(110, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "Mouse buttons:";
            // 
            // _mouseButtons
            // 
            this._mouseButtons.AutoSize = true;
            this._mouseButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mouseButtons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._mouseButtons.Location = new System.Drawing.Point(3, 23);
            this._mouseButtons.MinimumSize = new System.Drawing.Size(50, 50);
            this._mouseButtons.Name = "_mouseButtons";
            this._mouseButtons.Size = new System.Drawing.Size(50, 50);
            this._mouseButtons.TabIndex = 1;
            this._mouseButtons.Value = ((uint)(0u));
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel3.Controls.Add(this.label5);
            this.flowLayoutPanel3.Controls.Add(this._keyModifiers);
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(119, 71);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(143, 76);
            this.flowLayoutPanel3.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(143, 20);
            this.label5.TabIndex = 0;
            this.label5.Text = "Keyboard modifiers:";
            // 
            // _keyModifiers
            // 
            this._keyModifiers.AutoSize = true;
            this._keyModifiers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._keyModifiers.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._keyModifiers.Location = new System.Drawing.Point(3, 23);
            this._keyModifiers.MinimumSize = new System.Drawing.Size(50, 50);
            this._keyModifiers.Name = "_keyModifiers";
            this._keyModifiers.Size = new System.Drawing.Size(50, 50);
            this._keyModifiers.TabIndex = 1;
            this._keyModifiers.Value = ((uint)(0u));
            // 
            // WindowMouseTriggerEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "WindowMouseTriggerEditor";
            this.Size = new System.Drawing.Size(342, 152);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this._mouseButtonPanel.ResumeLayout(false);
            this._mouseButtonPanel.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FlowLayoutPanel flowLayoutPanel1;
        private Label label1;
        private ComboBox _mouseEventType;
        private Label label2;
        private ComboBox _regionComboBox;
        private FlowLayoutPanel _mouseButtonPanel;
        private Label label3;
        private UI.Controls.FlagListBox _mouseButtons;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label label5;
        private UI.Controls.FlagListBox _keyModifiers;
    }
}
