namespace Switcher.UI.Settings
{
	partial class FilterSettingsEditor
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
			this._excludeMinimizedCheckBox = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this._excludeMinimizedCheckBox);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 6);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(316, 146);
			this.flowLayoutPanel1.TabIndex = 0;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
			this.label1.Size = new System.Drawing.Size(160, 26);
			this.label1.TabIndex = 0;
			this.label1.Text = "Filters for every session";
			// 
			// _excludeMinimizedCheckBox
			// 
			this._excludeMinimizedCheckBox.AutoSize = true;
			this._excludeMinimizedCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._excludeMinimizedCheckBox.Location = new System.Drawing.Point(15, 29);
			this._excludeMinimizedCheckBox.Margin = new System.Windows.Forms.Padding(15, 3, 3, 3);
			this._excludeMinimizedCheckBox.Name = "_excludeMinimizedCheckBox";
			this._excludeMinimizedCheckBox.Size = new System.Drawing.Size(238, 25);
			this._excludeMinimizedCheckBox.TabIndex = 1;
			this._excludeMinimizedCheckBox.Text = "Exclude &minimized windows";
			this._excludeMinimizedCheckBox.UseVisualStyleBackColor = true;
			// 
			// FilterSettingsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "FilterSettingsEditor";
			this.Padding = new System.Windows.Forms.Padding(12, 6, 6, 6);
			this.Size = new System.Drawing.Size(334, 158);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox _excludeMinimizedCheckBox;
	}
}
