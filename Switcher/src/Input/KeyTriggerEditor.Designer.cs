using System.Windows.Forms;

namespace Switcher.Input
{
    public partial class KeyTriggerEditor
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
            this._hotKey = new Switcher.UI.Controls.HotKey();
            this.label2 = new System.Windows.Forms.Label();
            this._eventTypeComboBox = new System.Windows.Forms.ComboBox();
            this._globalCheckBox = new System.Windows.Forms.CheckBox();
            this._endSessionOnUpCheckBox = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this._hotKey);
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this._eventTypeComboBox);
            this.flowLayoutPanel1.Controls.Add(this._globalCheckBox);
            this.flowLayoutPanel1.Controls.Add(this._endSessionOnUpCheckBox);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(342, 128);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "&Shortcut:";
            // 
            // _hotKey
            // 
            this.flowLayoutPanel1.SetFlowBreak(this._hotKey, true);
            this._hotKey.Location = new System.Drawing.Point(73, 3);
            this._hotKey.Name = "_hotKey";
            this._hotKey.Size = new System.Drawing.Size(200, 27);
            this._hotKey.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Activate &when:";
            // 
            // _eventTypeComboBox
            // 
            this._eventTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._eventTypeComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.flowLayoutPanel1.SetFlowBreak(this._eventTypeComboBox, true);
            this._eventTypeComboBox.FormattingEnabled = true;
            this._eventTypeComboBox.Items.AddRange(new object[] {
            "Key is pressed",
            "Key is released"});
            this._eventTypeComboBox.Location = new System.Drawing.Point(114, 36);
            this._eventTypeComboBox.Name = "_eventTypeComboBox";
            this._eventTypeComboBox.Size = new System.Drawing.Size(200, 28);
            this._eventTypeComboBox.TabIndex = 3;
            // 
            // _globalCheckBox
            // 
            this._globalCheckBox.AutoSize = true;
            this.flowLayoutPanel1.SetFlowBreak(this._globalCheckBox, true);
            this._globalCheckBox.Location = new System.Drawing.Point(3, 70);
            this._globalCheckBox.Name = "_globalCheckBox";
            this._globalCheckBox.Size = new System.Drawing.Size(132, 24);
            this._globalCheckBox.TabIndex = 4;
            this._globalCheckBox.Text = "&Global shortcut";
            this._globalCheckBox.UseVisualStyleBackColor = true;
            // 
            // _endSessionOnUpCheckBox
            // 
            this._endSessionOnUpCheckBox.AutoSize = true;
            this._endSessionOnUpCheckBox.Location = new System.Drawing.Point(3, 100);
            this._endSessionOnUpCheckBox.Name = "_endSessionOnUpCheckBox";
            this._endSessionOnUpCheckBox.Size = new System.Drawing.Size(280, 24);
            this._endSessionOnUpCheckBox.TabIndex = 5;
            this._endSessionOnUpCheckBox.Text = "&End the session when the key is released";
            this._endSessionOnUpCheckBox.UseVisualStyleBackColor = true;
            // 
            // KeyTriggerEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "KeyTriggerEditor";
            this.Size = new System.Drawing.Size(342, 128);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FlowLayoutPanel flowLayoutPanel1;
        private Label label1;
        private UI.Controls.HotKey _hotKey;
        private Label label2;
        private ComboBox _eventTypeComboBox;
        private CheckBox _globalCheckBox;
        private CheckBox _endSessionOnUpCheckBox;
    }
}
