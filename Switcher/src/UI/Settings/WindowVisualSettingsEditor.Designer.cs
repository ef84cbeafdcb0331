namespace Switcher.UI.Settings
{
	using Switcher.UI.Controls;
	using Switcher.Configuration;

	partial class WindowVisualSettingsEditor
	{
		private VisualPreviewBox _previewBox = new VisualPreviewBox();

		private CheckBoxValue _labelCheckBoxValue;
		private TextBoxValue _labelTextBoxValue;
		private ColorButtonValue _labelColorButtonValue;
		private FontButtonValue _labelFontButtonValue;
		private ContentAlignmentButtonValue _labelAlignmentButtonValue;
		private Int32TrackBarValue _labelPaddingTrackBarValue;
		private CheckBoxValue _labelStretchHorizontalCheckBoxValue;
		private CheckBoxValue _labelStretchVerticalCheckBoxValue;
		private CheckBoxValue _labelBackgroundCheckBoxValue;
		private ColorButtonValue _labelBackgroundColor1ButtonValue;
		private ColorButtonValue _labelBackgroundColor2ButtonValue;
		private SingleTrackBarValue _labelBackgroundColorAngleTrackBarValue;
		private SingleTrackBarValue _labelBackgroundRadiusTrackBarValue;
		private RoundedCornersButtonValue _labelBackgroundRoundedCornersButtonValue;
		private CheckBoxValue _frameCheckBoxValue;
		private SingleTrackBarValue _frameRadiusTrackBarValue;
		private CheckBoxValue _borderCheckBoxValue;
		private SingleTrackBarValue _borderThicknessTrackBarValue;
		private ColorButtonValue _borderColor1ButtonValue;
		private ColorButtonValue _borderColor2ButtonValue;
		private SingleTrackBarValue _borderColorAngleTrackBarValue;
		private CheckBoxValue _backgroundCheckBoxValue;
		private ColorButtonValue _backgroundColor1ButtonValue;
		private ColorButtonValue _backgroundColor2ButtonValue;
		private SingleTrackBarValue _backgroundColorAngleTrackBarValue;
		private CheckBoxValue _numberCheckBoxValue;
		private ColorButtonValue _numberColorButtonValue;
		private FontButtonValue _numberFontButtonValue;
		private ContentAlignmentButtonValue _numberAlignmentButtonValue;
		private Int32TrackBarValue _numberPaddingTrackBarValue;
		private CheckBoxValue _numberBackgroundCheckBoxValue;
		private ColorButtonValue _numberBackgroundColor1ButtonValue;
		private ColorButtonValue _numberBackgroundColor2ButtonValue;
		private SingleTrackBarValue _numberBackgroundColorAngleTrackBarValue;
		private SingleTrackBarValue _numberBackgroundRadiusTrackBarValue;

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
			this._labelCheckBox = new System.Windows.Forms.CheckBox();
			this._flowBreak1 = new System.Windows.Forms.Label();
			this._labelPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label7 = new System.Windows.Forms.Label();
			this._labelTextBox = new System.Windows.Forms.TextBox();
			this._labelTextMacroButton = new Switcher.UI.Controls.DropDownButton();
			this._labelColorButton = new Switcher.UI.Controls.ColorButton();
			this._labelFontButton = new System.Windows.Forms.Button();
			this.label11 = new System.Windows.Forms.Label();
			this._labelAlignmentButton = new Switcher.UI.Controls.RectangleRegionButton();
			this.label6 = new System.Windows.Forms.Label();
			this._labelPaddingTrackBar = new System.Windows.Forms.TrackBar();
			this._labelStretchHorizontalCheckBox = new System.Windows.Forms.CheckBox();
			this._labelStretchVerticalCheckBox = new System.Windows.Forms.CheckBox();
			this._labelBackgroundCheckBox = new System.Windows.Forms.CheckBox();
			this._labelBackgroundFlowBreak = new System.Windows.Forms.Label();
			this._labelBackgroundPanel = new System.Windows.Forms.FlowLayoutPanel();
			this._labelBackgroundColor1Button = new Switcher.UI.Controls.ColorButton();
			this._labelBackgroundColor2Button = new Switcher.UI.Controls.ColorButton();
			this.label12 = new System.Windows.Forms.Label();
			this._labelBackgroundColorAngleTrackBar = new System.Windows.Forms.TrackBar();
			this.label13 = new System.Windows.Forms.Label();
			this._labelBackgroundRadiusTrackBar = new System.Windows.Forms.TrackBar();
			this.label5 = new System.Windows.Forms.Label();
			this._labelBackgroundRoundedCornersButton = new Switcher.UI.Controls.RectangleRegionButton();
			this._frameCheckBox = new System.Windows.Forms.CheckBox();
			this.label8 = new System.Windows.Forms.Label();
			this._framePanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label9 = new System.Windows.Forms.Label();
			this._frameRadiusTrackBar = new System.Windows.Forms.TrackBar();
			this._borderCheckBox = new System.Windows.Forms.CheckBox();
			this.label14 = new System.Windows.Forms.Label();
			this._borderPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label16 = new System.Windows.Forms.Label();
			this._borderThicknessTrackBar = new System.Windows.Forms.TrackBar();
			this._borderColor1Button = new Switcher.UI.Controls.ColorButton();
			this._borderColor2Button = new Switcher.UI.Controls.ColorButton();
			this.label18 = new System.Windows.Forms.Label();
			this._borderColorAngleTrackBar = new System.Windows.Forms.TrackBar();
			this.label10 = new System.Windows.Forms.Label();
			this._backgroundCheckBox = new System.Windows.Forms.CheckBox();
			this.label20 = new System.Windows.Forms.Label();
			this._backgroundPanel = new System.Windows.Forms.FlowLayoutPanel();
			this._backgroundColor1Button = new Switcher.UI.Controls.ColorButton();
			this._backgroundColor2Button = new Switcher.UI.Controls.ColorButton();
			this.label24 = new System.Windows.Forms.Label();
			this._backgroundColorAngleTrackBar = new System.Windows.Forms.TrackBar();
			this._numberCheckBox = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this._numberPanel = new System.Windows.Forms.FlowLayoutPanel();
			this._numberColorButton = new Switcher.UI.Controls.ColorButton();
			this._numberFontButton = new System.Windows.Forms.Button();
			this.label15 = new System.Windows.Forms.Label();
			this._numberAlignmentButton = new Switcher.UI.Controls.RectangleRegionButton();
			this.label2 = new System.Windows.Forms.Label();
			this._numberPaddingTrackBar = new System.Windows.Forms.TrackBar();
			this._numberBackgroundCheckBox = new System.Windows.Forms.CheckBox();
			this._numberBackgroundFlowBreak = new System.Windows.Forms.Label();
			this._numberBackgroundPanel = new System.Windows.Forms.FlowLayoutPanel();
			this._numberBackgroundColor1Button = new Switcher.UI.Controls.ColorButton();
			this._numberBackgroundColor2Button = new Switcher.UI.Controls.ColorButton();
			this.label3 = new System.Windows.Forms.Label();
			this._numberBackgroundColorAngleTrackBar = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this._numberBackgroundRadiusTrackBar = new System.Windows.Forms.TrackBar();
			this._previewHostPanel = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this._stateComboBox = new System.Windows.Forms.ToolStripComboBox();
			this._copyToDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1.SuspendLayout();
			this._labelPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._labelPaddingTrackBar)).BeginInit();
			this._labelBackgroundPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._labelBackgroundColorAngleTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._labelBackgroundRadiusTrackBar)).BeginInit();
			this._framePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._frameRadiusTrackBar)).BeginInit();
			this._borderPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._borderThicknessTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._borderColorAngleTrackBar)).BeginInit();
			this._backgroundPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._backgroundColorAngleTrackBar)).BeginInit();
			this._numberPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numberPaddingTrackBar)).BeginInit();
			this._numberBackgroundPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numberBackgroundColorAngleTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._numberBackgroundRadiusTrackBar)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanel1.Controls.Add(this._labelCheckBox);
			this.flowLayoutPanel1.Controls.Add(this._flowBreak1);
			this.flowLayoutPanel1.Controls.Add(this._labelPanel);
			this.flowLayoutPanel1.Controls.Add(this._frameCheckBox);
			this.flowLayoutPanel1.Controls.Add(this.label8);
			this.flowLayoutPanel1.Controls.Add(this._framePanel);
			this.flowLayoutPanel1.Controls.Add(this._numberCheckBox);
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this._numberPanel);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(354, 475);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// _labelCheckBox
			// 
			this._labelCheckBox.AutoSize = true;
			this._labelCheckBox.Checked = true;
			this._labelCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._labelCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._labelCheckBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._labelCheckBox.Location = new System.Drawing.Point(3, 3);
			this._labelCheckBox.Name = "_labelCheckBox";
			this._labelCheckBox.Size = new System.Drawing.Size(71, 25);
			this._labelCheckBox.TabIndex = 0;
			this._labelCheckBox.Text = "&Label";
			this._labelCheckBox.UseVisualStyleBackColor = true;
			// 
			// _flowBreak1
			// 
			this._flowBreak1.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this._flowBreak1, true);
			this._flowBreak1.Location = new System.Drawing.Point(80, 0);
			this._flowBreak1.Name = "_flowBreak1";
			this._flowBreak1.Size = new System.Drawing.Size(13, 20);
			this._flowBreak1.TabIndex = 1;
			this._flowBreak1.Text = " ";
			// 
			// _labelPanel
			// 
			this._labelPanel.AutoSize = true;
			this._labelPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._labelPanel.BackColor = System.Drawing.SystemColors.Control;
			this._labelPanel.Controls.Add(this.label7);
			this._labelPanel.Controls.Add(this._labelTextBox);
			this._labelPanel.Controls.Add(this._labelTextMacroButton);
			this._labelPanel.Controls.Add(this._labelColorButton);
			this._labelPanel.Controls.Add(this._labelFontButton);
			this._labelPanel.Controls.Add(this.label11);
			this._labelPanel.Controls.Add(this._labelAlignmentButton);
			this._labelPanel.Controls.Add(this.label6);
			this._labelPanel.Controls.Add(this._labelPaddingTrackBar);
			this._labelPanel.Controls.Add(this._labelStretchHorizontalCheckBox);
			this._labelPanel.Controls.Add(this._labelStretchVerticalCheckBox);
			this._labelPanel.Controls.Add(this._labelBackgroundCheckBox);
			this._labelPanel.Controls.Add(this._labelBackgroundFlowBreak);
			this._labelPanel.Controls.Add(this._labelBackgroundPanel);
			this.flowLayoutPanel1.SetFlowBreak(this._labelPanel, true);
			this._labelPanel.Location = new System.Drawing.Point(3, 34);
			this._labelPanel.Name = "_labelPanel";
			this._labelPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this._labelPanel.Size = new System.Drawing.Size(320, 338);
			this._labelPanel.TabIndex = 2;
			// 
			// label7
			// 
			this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(15, 6);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(40, 20);
			this.label7.TabIndex = 0;
			this.label7.Text = "&Text:";
			// 
			// _labelTextBox
			// 
			this._labelTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._labelTextBox.Location = new System.Drawing.Point(61, 3);
			this._labelTextBox.Name = "_labelTextBox";
			this._labelTextBox.Size = new System.Drawing.Size(220, 27);
			this._labelTextBox.TabIndex = 1;
			// 
			// _labelTextMacroButton
			// 
			this._labelTextMacroButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._labelTextMacroButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._labelPanel.SetFlowBreak(this._labelTextMacroButton, true);
			this._labelTextMacroButton.Image = global::Switcher.Properties.Resources.AddMacro;
			this._labelTextMacroButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._labelTextMacroButton.Location = new System.Drawing.Point(287, 4);
			this._labelTextMacroButton.Name = "_labelTextMacroButton";
			this._labelTextMacroButton.ShowDropDownArrow = false;
			this._labelTextMacroButton.Size = new System.Drawing.Size(22, 25);
			this._labelTextMacroButton.TabIndex = 2;
			// 
			// _labelColorButton
			// 
			this._labelColorButton.Location = new System.Drawing.Point(15, 36);
			this._labelColorButton.Name = "_labelColorButton";
			this._labelColorButton.Size = new System.Drawing.Size(30, 30);
			this._labelColorButton.TabIndex = 3;
			// 
			// _labelFontButton
			// 
			this._labelFontButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._labelFontButton.AutoSize = true;
			this._labelFontButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._labelFontButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._labelPanel.SetFlowBreak(this._labelFontButton, true);
			this._labelFontButton.Location = new System.Drawing.Point(51, 36);
			this._labelFontButton.Name = "_labelFontButton";
			this._labelFontButton.Size = new System.Drawing.Size(112, 29);
			this._labelFontButton.TabIndex = 4;
			this._labelFontButton.Text = "Segoe UI, 9pt";
			this._labelFontButton.UseVisualStyleBackColor = true;
			// 
			// label11
			// 
			this.label11.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(15, 74);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(65, 20);
			this.label11.TabIndex = 5;
			this.label11.Text = "&Position:";
			// 
			// _labelAlignmentButton
			// 
			this._labelPanel.SetFlowBreak(this._labelAlignmentButton, true);
			this._labelAlignmentButton.Location = new System.Drawing.Point(86, 72);
			this._labelAlignmentButton.Name = "_labelAlignmentButton";
			this._labelAlignmentButton.SelectionMode = Switcher.UI.Controls.RectangleRegionSelectionMode.Single;
			this._labelAlignmentButton.Size = new System.Drawing.Size(114, 25);
			this._labelAlignmentButton.TabIndex = 6;
			this._labelAlignmentButton.Value = Switcher.UI.Controls.RectangleRegion.MiddleCenter;
			// 
			// label6
			// 
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(15, 108);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(67, 20);
			this.label6.TabIndex = 7;
			this.label6.Text = "P&adding:";
			// 
			// _labelPaddingTrackBar
			// 
			this._labelPaddingTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._labelPaddingTrackBar.AutoSize = false;
			this._labelPanel.SetFlowBreak(this._labelPaddingTrackBar, true);
			this._labelPaddingTrackBar.Location = new System.Drawing.Point(88, 103);
			this._labelPaddingTrackBar.Maximum = 25;
			this._labelPaddingTrackBar.Name = "_labelPaddingTrackBar";
			this._labelPaddingTrackBar.Size = new System.Drawing.Size(225, 30);
			this._labelPaddingTrackBar.TabIndex = 8;
			this._labelPaddingTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// _labelStretchHorizontalCheckBox
			// 
			this._labelStretchHorizontalCheckBox.AutoSize = true;
			this._labelStretchHorizontalCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._labelPanel.SetFlowBreak(this._labelStretchHorizontalCheckBox, true);
			this._labelStretchHorizontalCheckBox.Location = new System.Drawing.Point(15, 139);
			this._labelStretchHorizontalCheckBox.Name = "_labelStretchHorizontalCheckBox";
			this._labelStretchHorizontalCheckBox.Size = new System.Drawing.Size(162, 25);
			this._labelStretchHorizontalCheckBox.TabIndex = 9;
			this._labelStretchHorizontalCheckBox.Text = "Stretch hori&zontally";
			this._labelStretchHorizontalCheckBox.UseVisualStyleBackColor = true;
			// 
			// _labelStretchVerticalCheckBox
			// 
			this._labelStretchVerticalCheckBox.AutoSize = true;
			this._labelStretchVerticalCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._labelPanel.SetFlowBreak(this._labelStretchVerticalCheckBox, true);
			this._labelStretchVerticalCheckBox.Location = new System.Drawing.Point(15, 170);
			this._labelStretchVerticalCheckBox.Name = "_labelStretchVerticalCheckBox";
			this._labelStretchVerticalCheckBox.Size = new System.Drawing.Size(143, 25);
			this._labelStretchVerticalCheckBox.TabIndex = 10;
			this._labelStretchVerticalCheckBox.Text = "Stretch &vertically";
			this._labelStretchVerticalCheckBox.UseVisualStyleBackColor = true;
			// 
			// _labelBackgroundCheckBox
			// 
			this._labelBackgroundCheckBox.AutoSize = true;
			this._labelBackgroundCheckBox.Checked = true;
			this._labelBackgroundCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._labelBackgroundCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._labelBackgroundCheckBox.Location = new System.Drawing.Point(15, 201);
			this._labelBackgroundCheckBox.Name = "_labelBackgroundCheckBox";
			this._labelBackgroundCheckBox.Size = new System.Drawing.Size(153, 25);
			this._labelBackgroundCheckBox.TabIndex = 11;
			this._labelBackgroundCheckBox.Text = "Label &background";
			this._labelBackgroundCheckBox.UseVisualStyleBackColor = true;
			// 
			// _labelBackgroundFlowBreak
			// 
			this._labelBackgroundFlowBreak.AutoSize = true;
			this._labelPanel.SetFlowBreak(this._labelBackgroundFlowBreak, true);
			this._labelBackgroundFlowBreak.Location = new System.Drawing.Point(174, 198);
			this._labelBackgroundFlowBreak.Name = "_labelBackgroundFlowBreak";
			this._labelBackgroundFlowBreak.Size = new System.Drawing.Size(13, 20);
			this._labelBackgroundFlowBreak.TabIndex = 12;
			this._labelBackgroundFlowBreak.Text = " ";
			// 
			// _labelBackgroundPanel
			// 
			this._labelBackgroundPanel.AutoSize = true;
			this._labelBackgroundPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._labelBackgroundPanel.Controls.Add(this._labelBackgroundColor1Button);
			this._labelBackgroundPanel.Controls.Add(this._labelBackgroundColor2Button);
			this._labelBackgroundPanel.Controls.Add(this.label12);
			this._labelBackgroundPanel.Controls.Add(this._labelBackgroundColorAngleTrackBar);
			this._labelBackgroundPanel.Controls.Add(this.label13);
			this._labelBackgroundPanel.Controls.Add(this._labelBackgroundRadiusTrackBar);
			this._labelBackgroundPanel.Controls.Add(this.label5);
			this._labelBackgroundPanel.Controls.Add(this._labelBackgroundRoundedCornersButton);
			this._labelPanel.SetFlowBreak(this._labelBackgroundPanel, true);
			this._labelBackgroundPanel.Location = new System.Drawing.Point(15, 232);
			this._labelBackgroundPanel.Name = "_labelBackgroundPanel";
			this._labelBackgroundPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this._labelBackgroundPanel.Size = new System.Drawing.Size(299, 103);
			this._labelBackgroundPanel.TabIndex = 13;
			// 
			// _labelBackgroundColor1Button
			// 
			this._labelBackgroundColor1Button.Location = new System.Drawing.Point(15, 3);
			this._labelBackgroundColor1Button.Name = "_labelBackgroundColor1Button";
			this._labelBackgroundColor1Button.Size = new System.Drawing.Size(30, 30);
			this._labelBackgroundColor1Button.TabIndex = 0;
			// 
			// _labelBackgroundColor2Button
			// 
			this._labelBackgroundColor2Button.Location = new System.Drawing.Point(51, 3);
			this._labelBackgroundColor2Button.Name = "_labelBackgroundColor2Button";
			this._labelBackgroundColor2Button.Size = new System.Drawing.Size(30, 30);
			this._labelBackgroundColor2Button.TabIndex = 1;
			// 
			// label12
			// 
			this.label12.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(87, 8);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(73, 20);
			this.label12.TabIndex = 2;
			this.label12.Text = "Direction:";
			// 
			// _labelBackgroundColorAngleTrackBar
			// 
			this._labelBackgroundColorAngleTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._labelBackgroundColorAngleTrackBar.AutoSize = false;
			this._labelBackgroundPanel.SetFlowBreak(this._labelBackgroundColorAngleTrackBar, true);
			this._labelBackgroundColorAngleTrackBar.Location = new System.Drawing.Point(166, 3);
			this._labelBackgroundColorAngleTrackBar.Maximum = 360;
			this._labelBackgroundColorAngleTrackBar.Name = "_labelBackgroundColorAngleTrackBar";
			this._labelBackgroundColorAngleTrackBar.Size = new System.Drawing.Size(130, 30);
			this._labelBackgroundColorAngleTrackBar.TabIndex = 3;
			this._labelBackgroundColorAngleTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// label13
			// 
			this.label13.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(15, 44);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(76, 20);
			this.label13.TabIndex = 4;
			this.label13.Text = "Rounding:";
			// 
			// _labelBackgroundRadiusTrackBar
			// 
			this._labelBackgroundRadiusTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._labelBackgroundRadiusTrackBar.AutoSize = false;
			this._labelBackgroundPanel.SetFlowBreak(this._labelBackgroundRadiusTrackBar, true);
			this._labelBackgroundRadiusTrackBar.Location = new System.Drawing.Point(97, 39);
			this._labelBackgroundRadiusTrackBar.Maximum = 25;
			this._labelBackgroundRadiusTrackBar.Name = "_labelBackgroundRadiusTrackBar";
			this._labelBackgroundRadiusTrackBar.Size = new System.Drawing.Size(150, 30);
			this._labelBackgroundRadiusTrackBar.TabIndex = 5;
			this._labelBackgroundRadiusTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(15, 77);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(124, 20);
			this.label5.TabIndex = 6;
			this.label5.Text = "Rounded corners:";
			// 
			// _labelBackgroundRoundedCornersButton
			// 
			this._labelBackgroundRoundedCornersButton.AllowedValues = Switcher.UI.Controls.RectangleRegion.AllCorners;
			this._labelBackgroundRoundedCornersButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._labelBackgroundRoundedCornersButton.Location = new System.Drawing.Point(145, 75);
			this._labelBackgroundRoundedCornersButton.Name = "_labelBackgroundRoundedCornersButton";
			this._labelBackgroundRoundedCornersButton.Size = new System.Drawing.Size(92, 25);
			this._labelBackgroundRoundedCornersButton.TabIndex = 7;
			this._labelBackgroundRoundedCornersButton.Value = Switcher.UI.Controls.RectangleRegion.AllCorners;
			// 
			// _frameCheckBox
			// 
			this._frameCheckBox.AutoSize = true;
			this._frameCheckBox.Checked = true;
			this._frameCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._frameCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._frameCheckBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._frameCheckBox.Location = new System.Drawing.Point(3, 378);
			this._frameCheckBox.Name = "_frameCheckBox";
			this._frameCheckBox.Size = new System.Drawing.Size(78, 25);
			this._frameCheckBox.TabIndex = 3;
			this._frameCheckBox.Text = "&Frame";
			this._frameCheckBox.UseVisualStyleBackColor = true;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this.label8, true);
			this.label8.Location = new System.Drawing.Point(87, 375);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(13, 20);
			this.label8.TabIndex = 4;
			this.label8.Text = " ";
			// 
			// _framePanel
			// 
			this._framePanel.AutoSize = true;
			this._framePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._framePanel.BackColor = System.Drawing.SystemColors.Control;
			this._framePanel.Controls.Add(this.label9);
			this._framePanel.Controls.Add(this._frameRadiusTrackBar);
			this._framePanel.Controls.Add(this._borderCheckBox);
			this._framePanel.Controls.Add(this.label14);
			this._framePanel.Controls.Add(this._borderPanel);
			this._framePanel.Controls.Add(this.label10);
			this._framePanel.Controls.Add(this._backgroundCheckBox);
			this._framePanel.Controls.Add(this.label20);
			this._framePanel.Controls.Add(this._backgroundPanel);
			this.flowLayoutPanel1.SetFlowBreak(this._framePanel, true);
			this._framePanel.Location = new System.Drawing.Point(3, 409);
			this._framePanel.Name = "_framePanel";
			this._framePanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this._framePanel.Size = new System.Drawing.Size(323, 218);
			this._framePanel.TabIndex = 5;
			// 
			// label9
			// 
			this.label9.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(15, 8);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(76, 20);
			this.label9.TabIndex = 0;
			this.label9.Text = "&Rounding:";
			// 
			// _frameRadiusTrackBar
			// 
			this._frameRadiusTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._frameRadiusTrackBar.AutoSize = false;
			this._framePanel.SetFlowBreak(this._frameRadiusTrackBar, true);
			this._frameRadiusTrackBar.Location = new System.Drawing.Point(97, 3);
			this._frameRadiusTrackBar.Maximum = 25;
			this._frameRadiusTrackBar.Name = "_frameRadiusTrackBar";
			this._frameRadiusTrackBar.Size = new System.Drawing.Size(150, 30);
			this._frameRadiusTrackBar.TabIndex = 1;
			this._frameRadiusTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// _borderCheckBox
			// 
			this._borderCheckBox.AutoSize = true;
			this._borderCheckBox.Checked = true;
			this._borderCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._borderCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._borderCheckBox.Location = new System.Drawing.Point(15, 39);
			this._borderCheckBox.Name = "_borderCheckBox";
			this._borderCheckBox.Size = new System.Drawing.Size(79, 25);
			this._borderCheckBox.TabIndex = 2;
			this._borderCheckBox.Text = "B&order";
			this._borderCheckBox.UseVisualStyleBackColor = true;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this._framePanel.SetFlowBreak(this.label14, true);
			this.label14.Location = new System.Drawing.Point(100, 36);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(13, 20);
			this.label14.TabIndex = 3;
			this.label14.Text = " ";
			// 
			// _borderPanel
			// 
			this._borderPanel.AutoSize = true;
			this._borderPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._borderPanel.Controls.Add(this.label16);
			this._borderPanel.Controls.Add(this._borderThicknessTrackBar);
			this._borderPanel.Controls.Add(this._borderColor1Button);
			this._borderPanel.Controls.Add(this._borderColor2Button);
			this._borderPanel.Controls.Add(this.label18);
			this._borderPanel.Controls.Add(this._borderColorAngleTrackBar);
			this._borderPanel.Location = new System.Drawing.Point(15, 70);
			this._borderPanel.Name = "_borderPanel";
			this._borderPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this._borderPanel.Size = new System.Drawing.Size(299, 72);
			this._borderPanel.TabIndex = 4;
			// 
			// label16
			// 
			this.label16.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(15, 8);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(74, 20);
			this.label16.TabIndex = 0;
			this.label16.Text = "Thickness:";
			// 
			// _borderThicknessTrackBar
			// 
			this._borderThicknessTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._borderThicknessTrackBar.AutoSize = false;
			this._borderPanel.SetFlowBreak(this._borderThicknessTrackBar, true);
			this._borderThicknessTrackBar.Location = new System.Drawing.Point(95, 3);
			this._borderThicknessTrackBar.Maximum = 25;
			this._borderThicknessTrackBar.Name = "_borderThicknessTrackBar";
			this._borderThicknessTrackBar.Size = new System.Drawing.Size(150, 30);
			this._borderThicknessTrackBar.TabIndex = 1;
			this._borderThicknessTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// _borderColor1Button
			// 
			this._borderColor1Button.Location = new System.Drawing.Point(15, 39);
			this._borderColor1Button.Name = "_borderColor1Button";
			this._borderColor1Button.Size = new System.Drawing.Size(30, 30);
			this._borderColor1Button.TabIndex = 2;
			// 
			// _borderColor2Button
			// 
			this._borderColor2Button.Location = new System.Drawing.Point(51, 39);
			this._borderColor2Button.Name = "_borderColor2Button";
			this._borderColor2Button.Size = new System.Drawing.Size(30, 30);
			this._borderColor2Button.TabIndex = 3;
			// 
			// label18
			// 
			this.label18.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(87, 44);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(73, 20);
			this.label18.TabIndex = 4;
			this.label18.Text = "Direction:";
			// 
			// _borderColorAngleTrackBar
			// 
			this._borderColorAngleTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._borderColorAngleTrackBar.AutoSize = false;
			this._borderPanel.SetFlowBreak(this._borderColorAngleTrackBar, true);
			this._borderColorAngleTrackBar.Location = new System.Drawing.Point(166, 39);
			this._borderColorAngleTrackBar.Maximum = 360;
			this._borderColorAngleTrackBar.Name = "_borderColorAngleTrackBar";
			this._borderColorAngleTrackBar.Size = new System.Drawing.Size(130, 30);
			this._borderColorAngleTrackBar.TabIndex = 5;
			this._borderColorAngleTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this._framePanel.SetFlowBreak(this.label10, true);
			this.label10.Location = new System.Drawing.Point(320, 67);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(0, 20);
			this.label10.TabIndex = 5;
			// 
			// _backgroundCheckBox
			// 
			this._backgroundCheckBox.AutoSize = true;
			this._backgroundCheckBox.Checked = true;
			this._backgroundCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._backgroundCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._backgroundCheckBox.Location = new System.Drawing.Point(15, 148);
			this._backgroundCheckBox.Name = "_backgroundCheckBox";
			this._backgroundCheckBox.Size = new System.Drawing.Size(113, 25);
			this._backgroundCheckBox.TabIndex = 6;
			this._backgroundCheckBox.Text = "Bac&kground";
			this._backgroundCheckBox.UseVisualStyleBackColor = true;
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this._framePanel.SetFlowBreak(this.label20, true);
			this.label20.Location = new System.Drawing.Point(134, 145);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(13, 20);
			this.label20.TabIndex = 7;
			this.label20.Text = " ";
			// 
			// _backgroundPanel
			// 
			this._backgroundPanel.AutoSize = true;
			this._backgroundPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._backgroundPanel.Controls.Add(this._backgroundColor1Button);
			this._backgroundPanel.Controls.Add(this._backgroundColor2Button);
			this._backgroundPanel.Controls.Add(this.label24);
			this._backgroundPanel.Controls.Add(this._backgroundColorAngleTrackBar);
			this._backgroundPanel.Location = new System.Drawing.Point(15, 179);
			this._backgroundPanel.Name = "_backgroundPanel";
			this._backgroundPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this._backgroundPanel.Size = new System.Drawing.Size(299, 36);
			this._backgroundPanel.TabIndex = 8;
			// 
			// _backgroundColor1Button
			// 
			this._backgroundColor1Button.Location = new System.Drawing.Point(15, 3);
			this._backgroundColor1Button.Name = "_backgroundColor1Button";
			this._backgroundColor1Button.Size = new System.Drawing.Size(30, 30);
			this._backgroundColor1Button.TabIndex = 0;
			// 
			// _backgroundColor2Button
			// 
			this._backgroundColor2Button.Location = new System.Drawing.Point(51, 3);
			this._backgroundColor2Button.Name = "_backgroundColor2Button";
			this._backgroundColor2Button.Size = new System.Drawing.Size(30, 30);
			this._backgroundColor2Button.TabIndex = 1;
			// 
			// label24
			// 
			this.label24.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(87, 8);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(73, 20);
			this.label24.TabIndex = 2;
			this.label24.Text = "Direction:";
			// 
			// _backgroundColorAngleTrackBar
			// 
			this._backgroundColorAngleTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._backgroundColorAngleTrackBar.AutoSize = false;
			this._backgroundPanel.SetFlowBreak(this._backgroundColorAngleTrackBar, true);
			this._backgroundColorAngleTrackBar.Location = new System.Drawing.Point(166, 3);
			this._backgroundColorAngleTrackBar.Maximum = 360;
			this._backgroundColorAngleTrackBar.Name = "_backgroundColorAngleTrackBar";
			this._backgroundColorAngleTrackBar.Size = new System.Drawing.Size(130, 30);
			this._backgroundColorAngleTrackBar.TabIndex = 3;
			this._backgroundColorAngleTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// _numberCheckBox
			// 
			this._numberCheckBox.AutoSize = true;
			this._numberCheckBox.Checked = true;
			this._numberCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._numberCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._numberCheckBox.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._numberCheckBox.Location = new System.Drawing.Point(3, 633);
			this._numberCheckBox.Name = "_numberCheckBox";
			this._numberCheckBox.Size = new System.Drawing.Size(92, 25);
			this._numberCheckBox.TabIndex = 6;
			this._numberCheckBox.Text = "&Number";
			this._numberCheckBox.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this.label1, true);
			this.label1.Location = new System.Drawing.Point(101, 630);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(13, 20);
			this.label1.TabIndex = 7;
			this.label1.Text = " ";
			// 
			// _numberPanel
			// 
			this._numberPanel.AutoSize = true;
			this._numberPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._numberPanel.BackColor = System.Drawing.SystemColors.Control;
			this._numberPanel.Controls.Add(this._numberColorButton);
			this._numberPanel.Controls.Add(this._numberFontButton);
			this._numberPanel.Controls.Add(this.label15);
			this._numberPanel.Controls.Add(this._numberAlignmentButton);
			this._numberPanel.Controls.Add(this.label2);
			this._numberPanel.Controls.Add(this._numberPaddingTrackBar);
			this._numberPanel.Controls.Add(this._numberBackgroundCheckBox);
			this._numberPanel.Controls.Add(this._numberBackgroundFlowBreak);
			this._numberPanel.Controls.Add(this._numberBackgroundPanel);
			this.flowLayoutPanel1.SetFlowBreak(this._numberPanel, true);
			this._numberPanel.Location = new System.Drawing.Point(3, 664);
			this._numberPanel.Name = "_numberPanel";
			this._numberPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this._numberPanel.Size = new System.Drawing.Size(317, 212);
			this._numberPanel.TabIndex = 8;
			// 
			// _numberColorButton
			// 
			this._numberColorButton.Location = new System.Drawing.Point(15, 3);
			this._numberColorButton.Name = "_numberColorButton";
			this._numberColorButton.Size = new System.Drawing.Size(30, 30);
			this._numberColorButton.TabIndex = 0;
			// 
			// _numberFontButton
			// 
			this._numberFontButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._numberFontButton.AutoSize = true;
			this._numberFontButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._numberFontButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._numberPanel.SetFlowBreak(this._numberFontButton, true);
			this._numberFontButton.Location = new System.Drawing.Point(51, 3);
			this._numberFontButton.Name = "_numberFontButton";
			this._numberFontButton.Size = new System.Drawing.Size(112, 29);
			this._numberFontButton.TabIndex = 1;
			this._numberFontButton.Text = "Segoe UI, 9pt";
			this._numberFontButton.UseVisualStyleBackColor = true;
			// 
			// label15
			// 
			this.label15.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(15, 41);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(65, 20);
			this.label15.TabIndex = 2;
			this.label15.Text = "Po&sition:";
			// 
			// _numberAlignmentButton
			// 
			this._numberPanel.SetFlowBreak(this._numberAlignmentButton, true);
			this._numberAlignmentButton.Location = new System.Drawing.Point(86, 39);
			this._numberAlignmentButton.Name = "_numberAlignmentButton";
			this._numberAlignmentButton.SelectionMode = Switcher.UI.Controls.RectangleRegionSelectionMode.Single;
			this._numberAlignmentButton.Size = new System.Drawing.Size(114, 25);
			this._numberAlignmentButton.TabIndex = 3;
			this._numberAlignmentButton.Value = Switcher.UI.Controls.RectangleRegion.MiddleCenter;
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 75);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(67, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "Pa&dding:";
			// 
			// _numberPaddingTrackBar
			// 
			this._numberPaddingTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._numberPaddingTrackBar.AutoSize = false;
			this._numberPanel.SetFlowBreak(this._numberPaddingTrackBar, true);
			this._numberPaddingTrackBar.Location = new System.Drawing.Point(88, 70);
			this._numberPaddingTrackBar.Maximum = 25;
			this._numberPaddingTrackBar.Name = "_numberPaddingTrackBar";
			this._numberPaddingTrackBar.Size = new System.Drawing.Size(225, 30);
			this._numberPaddingTrackBar.TabIndex = 5;
			this._numberPaddingTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// _numberBackgroundCheckBox
			// 
			this._numberBackgroundCheckBox.AutoSize = true;
			this._numberBackgroundCheckBox.Checked = true;
			this._numberBackgroundCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._numberBackgroundCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._numberBackgroundCheckBox.Location = new System.Drawing.Point(15, 106);
			this._numberBackgroundCheckBox.Name = "_numberBackgroundCheckBox";
			this._numberBackgroundCheckBox.Size = new System.Drawing.Size(113, 25);
			this._numberBackgroundCheckBox.TabIndex = 6;
			this._numberBackgroundCheckBox.Text = "Back&ground";
			this._numberBackgroundCheckBox.UseVisualStyleBackColor = true;
			// 
			// _numberBackgroundFlowBreak
			// 
			this._numberBackgroundFlowBreak.AutoSize = true;
			this._numberPanel.SetFlowBreak(this._numberBackgroundFlowBreak, true);
			this._numberBackgroundFlowBreak.Location = new System.Drawing.Point(134, 103);
			this._numberBackgroundFlowBreak.Name = "_numberBackgroundFlowBreak";
			this._numberBackgroundFlowBreak.Size = new System.Drawing.Size(13, 20);
			this._numberBackgroundFlowBreak.TabIndex = 7;
			this._numberBackgroundFlowBreak.Text = " ";
			// 
			// _numberBackgroundPanel
			// 
			this._numberBackgroundPanel.AutoSize = true;
			this._numberBackgroundPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._numberBackgroundPanel.Controls.Add(this._numberBackgroundColor1Button);
			this._numberBackgroundPanel.Controls.Add(this._numberBackgroundColor2Button);
			this._numberBackgroundPanel.Controls.Add(this.label3);
			this._numberBackgroundPanel.Controls.Add(this._numberBackgroundColorAngleTrackBar);
			this._numberBackgroundPanel.Controls.Add(this.label4);
			this._numberBackgroundPanel.Controls.Add(this._numberBackgroundRadiusTrackBar);
			this._numberPanel.SetFlowBreak(this._numberBackgroundPanel, true);
			this._numberBackgroundPanel.Location = new System.Drawing.Point(15, 137);
			this._numberBackgroundPanel.Name = "_numberBackgroundPanel";
			this._numberBackgroundPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
			this._numberBackgroundPanel.Size = new System.Drawing.Size(299, 72);
			this._numberBackgroundPanel.TabIndex = 8;
			// 
			// _numberBackgroundColor1Button
			// 
			this._numberBackgroundColor1Button.Location = new System.Drawing.Point(15, 3);
			this._numberBackgroundColor1Button.Name = "_numberBackgroundColor1Button";
			this._numberBackgroundColor1Button.Size = new System.Drawing.Size(30, 30);
			this._numberBackgroundColor1Button.TabIndex = 0;
			// 
			// _numberBackgroundColor2Button
			// 
			this._numberBackgroundColor2Button.Location = new System.Drawing.Point(51, 3);
			this._numberBackgroundColor2Button.Name = "_numberBackgroundColor2Button";
			this._numberBackgroundColor2Button.Size = new System.Drawing.Size(30, 30);
			this._numberBackgroundColor2Button.TabIndex = 1;
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(87, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(73, 20);
			this.label3.TabIndex = 2;
			this.label3.Text = "Direction:";
			// 
			// _numberBackgroundColorAngleTrackBar
			// 
			this._numberBackgroundColorAngleTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._numberBackgroundColorAngleTrackBar.AutoSize = false;
			this._numberBackgroundPanel.SetFlowBreak(this._numberBackgroundColorAngleTrackBar, true);
			this._numberBackgroundColorAngleTrackBar.Location = new System.Drawing.Point(166, 3);
			this._numberBackgroundColorAngleTrackBar.Maximum = 360;
			this._numberBackgroundColorAngleTrackBar.Name = "_numberBackgroundColorAngleTrackBar";
			this._numberBackgroundColorAngleTrackBar.Size = new System.Drawing.Size(130, 30);
			this._numberBackgroundColorAngleTrackBar.TabIndex = 3;
			this._numberBackgroundColorAngleTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(15, 44);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(76, 20);
			this.label4.TabIndex = 4;
			this.label4.Text = "Rounding:";
			// 
			// _numberBackgroundRadiusTrackBar
			// 
			this._numberBackgroundRadiusTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._numberBackgroundRadiusTrackBar.AutoSize = false;
			this._numberBackgroundPanel.SetFlowBreak(this._numberBackgroundRadiusTrackBar, true);
			this._numberBackgroundRadiusTrackBar.Location = new System.Drawing.Point(97, 39);
			this._numberBackgroundRadiusTrackBar.Maximum = 25;
			this._numberBackgroundRadiusTrackBar.Name = "_numberBackgroundRadiusTrackBar";
			this._numberBackgroundRadiusTrackBar.Size = new System.Drawing.Size(150, 30);
			this._numberBackgroundRadiusTrackBar.TabIndex = 5;
			this._numberBackgroundRadiusTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// _previewHostPanel
			// 
			this._previewHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._previewHostPanel.Location = new System.Drawing.Point(0, 0);
			this._previewHostPanel.Name = "_previewHostPanel";
			this._previewHostPanel.Size = new System.Drawing.Size(322, 475);
			this._previewHostPanel.TabIndex = 0;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(12, 6);
			this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.flowLayoutPanel1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this._previewHostPanel);
			this.splitContainer1.Size = new System.Drawing.Size(680, 475);
			this.splitContainer1.SplitterDistance = 354;
			this.splitContainer1.TabIndex = 3;
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this._stateComboBox,
            this._copyToDropDownButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(698, 28);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Size = new System.Drawing.Size(103, 25);
			this.toolStripLabel1.Text = "&Window state:";
			// 
			// _stateComboBox
			// 
			this._stateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._stateComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._stateComboBox.Name = "_stateComboBox";
			this._stateComboBox.Size = new System.Drawing.Size(121, 28);
			// 
			// _copyToDropDownButton
			// 
			this._copyToDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this._copyToDropDownButton.Name = "_copyToDropDownButton";
			this._copyToDropDownButton.Size = new System.Drawing.Size(74, 25);
			this._copyToDropDownButton.Text = "&Copy to";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.splitContainer1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 28);
			this.panel1.Margin = new System.Windows.Forms.Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(12, 6, 6, 6);
			this.panel1.Size = new System.Drawing.Size(698, 487);
			this.panel1.TabIndex = 1;
			// 
			// WindowVisualSettingsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.toolStrip1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "WindowVisualSettingsEditor";
			this.Size = new System.Drawing.Size(698, 515);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this._labelPanel.ResumeLayout(false);
			this._labelPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._labelPaddingTrackBar)).EndInit();
			this._labelBackgroundPanel.ResumeLayout(false);
			this._labelBackgroundPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._labelBackgroundColorAngleTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._labelBackgroundRadiusTrackBar)).EndInit();
			this._framePanel.ResumeLayout(false);
			this._framePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._frameRadiusTrackBar)).EndInit();
			this._borderPanel.ResumeLayout(false);
			this._borderPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._borderThicknessTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._borderColorAngleTrackBar)).EndInit();
			this._backgroundPanel.ResumeLayout(false);
			this._backgroundPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._backgroundColorAngleTrackBar)).EndInit();
			this._numberPanel.ResumeLayout(false);
			this._numberPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numberPaddingTrackBar)).EndInit();
			this._numberBackgroundPanel.ResumeLayout(false);
			this._numberBackgroundPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numberBackgroundColorAngleTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._numberBackgroundRadiusTrackBar)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Panel _previewHostPanel;
		private System.Windows.Forms.CheckBox _labelCheckBox;
		private System.Windows.Forms.Label _flowBreak1;
		private System.Windows.Forms.FlowLayoutPanel _labelPanel;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox _labelTextBox;
		private System.Windows.Forms.Button _labelFontButton;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox _frameCheckBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.FlowLayoutPanel _framePanel;
		private System.Windows.Forms.CheckBox _numberCheckBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.FlowLayoutPanel _numberPanel;
		private System.Windows.Forms.Button _numberFontButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TrackBar _labelPaddingTrackBar;
		private System.Windows.Forms.CheckBox _labelBackgroundCheckBox;
		private System.Windows.Forms.Label _labelBackgroundFlowBreak;
		private System.Windows.Forms.FlowLayoutPanel _labelBackgroundPanel;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TrackBar _labelBackgroundColorAngleTrackBar;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.TrackBar _labelBackgroundRadiusTrackBar;
		private System.Windows.Forms.TrackBar _frameRadiusTrackBar;
		private System.Windows.Forms.TrackBar _numberPaddingTrackBar;
		private System.Windows.Forms.CheckBox _numberBackgroundCheckBox;
		private System.Windows.Forms.Label _numberBackgroundFlowBreak;
		private System.Windows.Forms.FlowLayoutPanel _numberBackgroundPanel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar _numberBackgroundColorAngleTrackBar;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TrackBar _numberBackgroundRadiusTrackBar;
		private System.Windows.Forms.CheckBox _borderCheckBox;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.FlowLayoutPanel _borderPanel;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.TrackBar _borderThicknessTrackBar;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TrackBar _borderColorAngleTrackBar;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox _backgroundCheckBox;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.FlowLayoutPanel _backgroundPanel;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.TrackBar _backgroundColorAngleTrackBar;
		private ColorButton _labelBackgroundColor1Button;
		private ColorButton _labelBackgroundColor2Button;
		private ColorButton _labelColorButton;
		private ColorButton _borderColor1Button;
		private ColorButton _borderColor2Button;
		private ColorButton _backgroundColor1Button;
		private ColorButton _backgroundColor2Button;
		private ColorButton _numberBackgroundColor1Button;
		private ColorButton _numberBackgroundColor2Button;
		private ColorButton _numberColorButton;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label15;
		private DropDownButton _labelTextMacroButton;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripLabel toolStripLabel1;
		private System.Windows.Forms.ToolStripComboBox _stateComboBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ToolStripDropDownButton _copyToDropDownButton;
		private RectangleRegionButton _labelAlignmentButton;
		private RectangleRegionButton _numberAlignmentButton;
		private System.Windows.Forms.Label label5;
		private RectangleRegionButton _labelBackgroundRoundedCornersButton;
		private System.Windows.Forms.CheckBox _labelStretchHorizontalCheckBox;
		private System.Windows.Forms.CheckBox _labelStretchVerticalCheckBox;
	}
}
