namespace Switcher.UI.Settings
{
	partial class GeneralSettingsEditor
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
			this._showTrayIconCheckBox = new System.Windows.Forms.CheckBox();
			this._windowEnableNumbersCheckBox = new System.Windows.Forms.CheckBox();
			this._searchBeginUponTypingCheckBox = new System.Windows.Forms.CheckBox();
			this._viewRememberLastUsedCheckBox = new System.Windows.Forms.CheckBox();
			this._filterRememberLastSessionCheckBox = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Controls.Add(this._showTrayIconCheckBox);
			this.flowLayoutPanel1.Controls.Add(this._windowEnableNumbersCheckBox);
			this.flowLayoutPanel1.Controls.Add(this._searchBeginUponTypingCheckBox);
			this.flowLayoutPanel1.Controls.Add(this._viewRememberLastUsedCheckBox);
			this.flowLayoutPanel1.Controls.Add(this._filterRememberLastSessionCheckBox);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 6);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(316, 146);
			this.flowLayoutPanel1.TabIndex = 0;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// _showTrayIconCheckBox
			// 
			this._showTrayIconCheckBox.AutoSize = true;
			this._showTrayIconCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._showTrayIconCheckBox.Location = new System.Drawing.Point(3, 3);
			this._showTrayIconCheckBox.Name = "_showTrayIconCheckBox";
			this._showTrayIconCheckBox.Size = new System.Drawing.Size(127, 25);
			this._showTrayIconCheckBox.TabIndex = 0;
			this._showTrayIconCheckBox.Text = "Show &tray icon";
			this._showTrayIconCheckBox.UseVisualStyleBackColor = true;
			// 
			// _windowEnableNumbersCheckBox
			// 
			this._windowEnableNumbersCheckBox.AutoSize = true;
			this._windowEnableNumbersCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._windowEnableNumbersCheckBox.Location = new System.Drawing.Point(3, 34);
			this._windowEnableNumbersCheckBox.Name = "_windowEnableNumbersCheckBox";
			this._windowEnableNumbersCheckBox.Size = new System.Drawing.Size(281, 25);
			this._windowEnableNumbersCheckBox.TabIndex = 1;
			this._windowEnableNumbersCheckBox.Text = "&Number windows and switch with keys";
			this._windowEnableNumbersCheckBox.UseVisualStyleBackColor = true;
			// 
			// _searchBeginUponTypingCheckBox
			// 
			this._searchBeginUponTypingCheckBox.AutoSize = true;
			this._searchBeginUponTypingCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._searchBeginUponTypingCheckBox.Location = new System.Drawing.Point(3, 65);
			this._searchBeginUponTypingCheckBox.Name = "_searchBeginUponTypingCheckBox";
			this._searchBeginUponTypingCheckBox.Size = new System.Drawing.Size(206, 25);
			this._searchBeginUponTypingCheckBox.TabIndex = 2;
			this._searchBeginUponTypingCheckBox.Text = "Begin &search upon typing";
			this._searchBeginUponTypingCheckBox.UseVisualStyleBackColor = true;
			// 
			// _viewRememberLastUsedCheckBox
			// 
			this._viewRememberLastUsedCheckBox.AutoSize = true;
			this._viewRememberLastUsedCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._viewRememberLastUsedCheckBox.Location = new System.Drawing.Point(3, 96);
			this._viewRememberLastUsedCheckBox.Name = "_viewRememberLastUsedCheckBox";
			this._viewRememberLastUsedCheckBox.Size = new System.Drawing.Size(227, 25);
			this._viewRememberLastUsedCheckBox.TabIndex = 3;
			this._viewRememberLastUsedCheckBox.Text = "Remember the last used &view";
			this._viewRememberLastUsedCheckBox.UseVisualStyleBackColor = true;
			// 
			// _filterRememberLastSessionCheckBox
			// 
			this._filterRememberLastSessionCheckBox.AutoSize = true;
			this._filterRememberLastSessionCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._filterRememberLastSessionCheckBox.Location = new System.Drawing.Point(3, 127);
			this._filterRememberLastSessionCheckBox.Name = "_filterRememberLastSessionCheckBox";
			this._filterRememberLastSessionCheckBox.Size = new System.Drawing.Size(281, 25);
			this._filterRememberLastSessionCheckBox.TabIndex = 4;
			this._filterRememberLastSessionCheckBox.Text = "Remember the last session\'s &filters";
			this._filterRememberLastSessionCheckBox.UseVisualStyleBackColor = true;
			// 
			// GeneralSettingsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "GeneralSettingsEditor";
			this.Padding = new System.Windows.Forms.Padding(12, 6, 6, 6);
			this.Size = new System.Drawing.Size(334, 158);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.CheckBox _showTrayIconCheckBox;
		private System.Windows.Forms.CheckBox _windowEnableNumbersCheckBox;
		private System.Windows.Forms.CheckBox _searchBeginUponTypingCheckBox;
		private System.Windows.Forms.CheckBox _viewRememberLastUsedCheckBox;
		private System.Windows.Forms.CheckBox _filterRememberLastSessionCheckBox;
	}
}
