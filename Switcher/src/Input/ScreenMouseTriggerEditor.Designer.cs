using Switcher.Properties;
using System.Windows.Forms;
using Switcher.UI;

namespace Switcher.Input
{
    public partial class ScreenMouseTriggerEditor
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
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this._mouseEventType = new System.Windows.Forms.ComboBox();
            this._monitorLabel = new System.Windows.Forms.Label();
            this._monitorComboBox = new System.Windows.Forms.ComboBox();
            this._globalCheckBox = new System.Windows.Forms.CheckBox();
            this._breakLabel = new System.Windows.Forms.Label();
            this._mouseCornerEdgePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this._mouseRegion = new Switcher.UI.Controls.RectangleRegionSelector();
            this._mouseButtonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this._mouseButtons = new Switcher.UI.Controls.FlagListBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this._keyModifiers = new Switcher.UI.Controls.FlagListBox();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this._mouseCornerEdgePanel.SuspendLayout();
            this._mouseButtonPanel.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.label4);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(342, 318);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(13, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = " ";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this._mouseEventType);
            this.flowLayoutPanel2.Controls.Add(this._monitorLabel);
            this.flowLayoutPanel2.Controls.Add(this._monitorComboBox);
            this.flowLayoutPanel2.Controls.Add(this._globalCheckBox);
            this.flowLayoutPanel2.Controls.Add(this._breakLabel);
            this.flowLayoutPanel2.Controls.Add(this._mouseCornerEdgePanel);
            this.flowLayoutPanel2.Controls.Add(this._mouseButtonPanel);
            this.flowLayoutPanel2.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(22, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(317, 312);
            this.flowLayoutPanel2.TabIndex = 1;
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
            this.flowLayoutPanel2.SetFlowBreak(this._mouseEventType, true);
            this._mouseEventType.FormattingEnabled = true;
            this._mouseEventType.Location = new System.Drawing.Point(114, 3);
            this._mouseEventType.Name = "_mouseEventType";
            this._mouseEventType.Size = new System.Drawing.Size(200, 28);
            this._mouseEventType.TabIndex = 1;
            // 
            // _monitorLabel
            // 
            this._monitorLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._monitorLabel.AutoSize = true;
            this._monitorLabel.Location = new System.Drawing.Point(3, 41);
            this._monitorLabel.Name = "_monitorLabel";
            this._monitorLabel.Size = new System.Drawing.Size(87, 20);
            this._monitorLabel.TabIndex = 8;
            this._monitorLabel.Text = "Activate &on:";
            // 
            // _monitorComboBox
            // 
            this._monitorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flowLayoutPanel2.SetFlowBreak(this._monitorComboBox, true);
            this._monitorComboBox.FormattingEnabled = true;
            this._monitorComboBox.Location = new System.Drawing.Point(96, 37);
            this._monitorComboBox.Name = "_monitorComboBox";
            this._monitorComboBox.Size = new System.Drawing.Size(157, 28);
            this._monitorComboBox.TabIndex = 9;
            // 
            // _globalCheckBox
            // 
            this._globalCheckBox.AutoSize = true;
            this._globalCheckBox.Location = new System.Drawing.Point(3, 71);
            this._globalCheckBox.Name = "_globalCheckBox";
            this._globalCheckBox.Size = new System.Drawing.Size(132, 24);
            this._globalCheckBox.TabIndex = 2;
            this._globalCheckBox.Text = "&Global shortcut";
            this._globalCheckBox.UseVisualStyleBackColor = true;
            // 
            // _breakLabel
            // 
            this._breakLabel.AutoSize = true;
            this.flowLayoutPanel2.SetFlowBreak(this._breakLabel, true);
            this._breakLabel.Location = new System.Drawing.Point(141, 68);
            this._breakLabel.Name = "_breakLabel";
            this._breakLabel.Size = new System.Drawing.Size(97, 20);
            this._breakLabel.TabIndex = 3;
            this._breakLabel.Text = "<FlowBreak>";
            // 
            // _mouseCornerEdgePanel
            // 
            this._mouseCornerEdgePanel.AutoSize = true;
            this._mouseCornerEdgePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mouseCornerEdgePanel.Controls.Add(this.label2);
            this._mouseCornerEdgePanel.Controls.Add(this._mouseRegion);
            this._mouseCornerEdgePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._mouseCornerEdgePanel.Location = new System.Drawing.Point(3, 101);
            this._mouseCornerEdgePanel.Name = "_mouseCornerEdgePanel";
            this._mouseCornerEdgePanel.Size = new System.Drawing.Size(181, 126);
            this._mouseCornerEdgePanel.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(181, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Screen &corners and edges:";
            // 
            // _mouseRegion
            // 
            this._mouseRegion.AllowedValues = Switcher.UI.Controls.RectangleRegion.AllExceptMiddleCenter;
            this._mouseRegion.ButtonPadding = new System.Windows.Forms.Padding(0);
            this._mouseRegion.CenterSizePercentage = 50F;
            this._mouseRegion.Location = new System.Drawing.Point(3, 23);
            this._mouseRegion.Name = "_mouseRegion";
            this._mouseRegion.Size = new System.Drawing.Size(100, 100);
            this._mouseRegion.TabIndex = 2;
            this._toolTip.SetToolTip(this._mouseRegion, "Screen corners and edges that activate this shortcut.");
            // 
            // _mouseButtonPanel
            // 
            this._mouseButtonPanel.AutoSize = true;
            this._mouseButtonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mouseButtonPanel.Controls.Add(this.label3);
            this._mouseButtonPanel.Controls.Add(this._mouseButtons);
            this.flowLayoutPanel2.SetFlowBreak(this._mouseButtonPanel, true);
            this._mouseButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._mouseButtonPanel.Location = new System.Drawing.Point(190, 101);
            this._mouseButtonPanel.Name = "_mouseButtonPanel";
            this._mouseButtonPanel.Size = new System.Drawing.Size(110, 76);
            this._mouseButtonPanel.TabIndex = 5;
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
            this.flowLayoutPanel2.SetFlowBreak(this.flowLayoutPanel3, true);
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 233);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(143, 76);
            this.flowLayoutPanel3.TabIndex = 6;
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
            // ScreenMouseTriggerEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ScreenMouseTriggerEditor";
            this.Size = new System.Drawing.Size(342, 318);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this._mouseCornerEdgePanel.ResumeLayout(false);
            this._mouseCornerEdgePanel.PerformLayout();
            this._mouseButtonPanel.ResumeLayout(false);
            this._mouseButtonPanel.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FlowLayoutPanel flowLayoutPanel1;
        private Label label4;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label label1;
        private ComboBox _mouseEventType;
        private CheckBox _globalCheckBox;
        private Label _breakLabel;
        private FlowLayoutPanel _mouseCornerEdgePanel;
        private Label label2;
        private FlowLayoutPanel _mouseButtonPanel;
        private Label label3;
        private UI.Controls.FlagListBox _mouseButtons;
        private FlowLayoutPanel flowLayoutPanel3;
        private Label label5;
        private UI.Controls.FlagListBox _keyModifiers;
        private ToolTip _toolTip;
        private Label _monitorLabel;
        private ComboBox _monitorComboBox;
        private UI.Controls.RectangleRegionSelector _mouseRegion; 

    }
}
