namespace Switcher.UI.Settings
{
	partial class AppearanceSettingsEditor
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
			this._desktopPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label2 = new System.Windows.Forms.Label();
			this._desktopModeComboBox = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this._desktopOpacityTrackBar = new System.Windows.Forms.TrackBar();
			this.label4 = new System.Windows.Forms.Label();
			this._dockPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label5 = new System.Windows.Forms.Label();
			this._dockEdgeComboBox = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this._dockSizeTrackBar = new System.Windows.Forms.TrackBar();
			this.label7 = new System.Windows.Forms.Label();
			this._dockPaddingTrackBar = new System.Windows.Forms.TrackBar();
			this.label8 = new System.Windows.Forms.Label();
			this._dockSelectModeComboBox = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this._tilePanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label10 = new System.Windows.Forms.Label();
			this._tilePaddingTrackBar = new System.Windows.Forms.TrackBar();
			this.label11 = new System.Windows.Forms.Label();
			this._animationPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label12 = new System.Windows.Forms.Label();
			this._transitionDurationUpDown = new System.Windows.Forms.NumericUpDown();
			this.label13 = new System.Windows.Forms.Label();
			this._selectionDurationUpDown = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this._selectedZoomUpDown = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this._searchPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.label16 = new System.Windows.Forms.Label();
			this._searchAlignmentButton = new Switcher.UI.Controls.RectangleRegionButton();
			this.label17 = new System.Windows.Forms.Label();
			this._searchVisibilityComboBox = new System.Windows.Forms.ComboBox();
			this.flowLayoutPanel1.SuspendLayout();
			this._desktopPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._desktopOpacityTrackBar)).BeginInit();
			this._dockPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dockSizeTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dockPaddingTrackBar)).BeginInit();
			this._tilePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._tilePaddingTrackBar)).BeginInit();
			this._animationPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._transitionDurationUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._selectionDurationUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._selectedZoomUpDown)).BeginInit();
			this._searchPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this._desktopPanel);
			this.flowLayoutPanel1.Controls.Add(this.label4);
			this.flowLayoutPanel1.Controls.Add(this._dockPanel);
			this.flowLayoutPanel1.Controls.Add(this.label9);
			this.flowLayoutPanel1.Controls.Add(this._tilePanel);
			this.flowLayoutPanel1.Controls.Add(this.label11);
			this.flowLayoutPanel1.Controls.Add(this._animationPanel);
			this.flowLayoutPanel1.Controls.Add(this.label15);
			this.flowLayoutPanel1.Controls.Add(this._searchPanel);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 6);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(392, 502);
			this.flowLayoutPanel1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this.label1, true);
			this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Desktop";
			// 
			// _desktopPanel
			// 
			this._desktopPanel.AutoSize = true;
			this._desktopPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._desktopPanel.Controls.Add(this.label2);
			this._desktopPanel.Controls.Add(this._desktopModeComboBox);
			this._desktopPanel.Controls.Add(this.label3);
			this._desktopPanel.Controls.Add(this._desktopOpacityTrackBar);
			this.flowLayoutPanel1.SetFlowBreak(this._desktopPanel, true);
			this._desktopPanel.Location = new System.Drawing.Point(3, 20);
			this._desktopPanel.Name = "_desktopPanel";
			this._desktopPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 6);
			this._desktopPanel.Size = new System.Drawing.Size(380, 78);
			this._desktopPanel.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(15, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(40, 20);
			this.label2.TabIndex = 0;
			this.label2.Text = "Sho&w:";
			// 
			// _desktopModeComboBox
			// 
			this._desktopModeComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._desktopModeComboBox.DisplayMember = "Text";
			this._desktopModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._desktopModeComboBox.FormattingEnabled = true;
			this._desktopPanel.SetFlowBreak(this._desktopModeComboBox, true);
			this._desktopModeComboBox.Location = new System.Drawing.Point(61, 3);
			this._desktopModeComboBox.Name = "_desktopModeComboBox";
			this._desktopModeComboBox.Size = new System.Drawing.Size(250, 28);
			this._desktopModeComboBox.TabIndex = 1;
			this._desktopModeComboBox.ValueMember = "Value";
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(15, 44);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 20);
			this.label3.TabIndex = 2;
			this.label3.Text = "&Opacity:";
			// 
			// _desktopOpacityTrackBar
			// 
			this._desktopOpacityTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._desktopOpacityTrackBar.AutoSize = false;
			this._desktopPanel.SetFlowBreak(this._desktopOpacityTrackBar, true);
			this._desktopOpacityTrackBar.Location = new System.Drawing.Point(85, 39);
			this._desktopOpacityTrackBar.Maximum = 100;
			this._desktopOpacityTrackBar.Name = "_desktopOpacityTrackBar";
			this._desktopOpacityTrackBar.Size = new System.Drawing.Size(200, 30);
			this._desktopOpacityTrackBar.TabIndex = 3;
			this._desktopOpacityTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this.label4, true);
			this.label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(3, 104);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(72, 20);
			this.label4.TabIndex = 2;
			this.label4.Text = "Dock View";
			// 
			// _dockPanel
			// 
			this._dockPanel.AutoSize = true;
			this._dockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._dockPanel.Controls.Add(this.label5);
			this._dockPanel.Controls.Add(this._dockEdgeComboBox);
			this._dockPanel.Controls.Add(this.label6);
			this._dockPanel.Controls.Add(this._dockSizeTrackBar);
			this._dockPanel.Controls.Add(this.label7);
			this._dockPanel.Controls.Add(this._dockPaddingTrackBar);
			this._dockPanel.Controls.Add(this.label8);
			this._dockPanel.Controls.Add(this._dockSelectModeComboBox);
			this.flowLayoutPanel1.SetFlowBreak(this._dockPanel, true);
			this._dockPanel.Location = new System.Drawing.Point(3, 124);
			this._dockPanel.Name = "_dockPanel";
			this._dockPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 6);
			this._dockPanel.Size = new System.Drawing.Size(380, 150);
			this._dockPanel.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(15, 8);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 20);
			this.label5.TabIndex = 0;
			this.label5.Text = "&Edge:";
			// 
			// _dockEdgeComboBox
			// 
			this._dockEdgeComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._dockEdgeComboBox.DisplayMember = "Text";
			this._dockEdgeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._dockEdgeComboBox.FormattingEnabled = true;
			this._dockPanel.SetFlowBreak(this._dockEdgeComboBox, true);
			this._dockEdgeComboBox.Location = new System.Drawing.Point(61, 3);
			this._dockEdgeComboBox.Name = "_dockEdgeComboBox";
			this._dockEdgeComboBox.Size = new System.Drawing.Size(250, 28);
			this._dockEdgeComboBox.TabIndex = 1;
			this._dockEdgeComboBox.ValueMember = "Value";
			// 
			// label6
			// 
			this.label6.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(15, 44);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(40, 20);
			this.label6.TabIndex = 2;
			this.label6.Text = "&Size:";
			// 
			// _dockSizeTrackBar
			// 
			this._dockSizeTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._dockSizeTrackBar.AutoSize = false;
			this._dockPanel.SetFlowBreak(this._dockSizeTrackBar, true);
			this._dockSizeTrackBar.Location = new System.Drawing.Point(61, 39);
			this._dockSizeTrackBar.Maximum = 100;
			this._dockSizeTrackBar.Minimum = 1;
			this._dockSizeTrackBar.Name = "_dockSizeTrackBar";
			this._dockSizeTrackBar.Size = new System.Drawing.Size(200, 30);
			this._dockSizeTrackBar.TabIndex = 3;
			this._dockSizeTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			this._dockSizeTrackBar.Value = 1;
			// 
			// label7
			// 
			this.label7.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(15, 80);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(64, 20);
			this.label7.TabIndex = 4;
			this.label7.Text = "&Padding:";
			// 
			// _dockPaddingTrackBar
			// 
			this._dockPaddingTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._dockPaddingTrackBar.AutoSize = false;
			this._dockPanel.SetFlowBreak(this._dockPaddingTrackBar, true);
			this._dockPaddingTrackBar.Location = new System.Drawing.Point(85, 75);
			this._dockPaddingTrackBar.Maximum = 50;
			this._dockPaddingTrackBar.Name = "_dockPaddingTrackBar";
			this._dockPaddingTrackBar.Size = new System.Drawing.Size(200, 30);
			this._dockPaddingTrackBar.TabIndex = 5;
			this._dockPaddingTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// label8
			// 
			this.label8.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(15, 116);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(48, 20);
			this.label8.TabIndex = 6;
			this.label8.Text = "&Mouse:";
			// 
			// _dockSelectModeComboBox
			// 
			this._dockSelectModeComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._dockSelectModeComboBox.DisplayMember = "Text";
			this._dockSelectModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._dockSelectModeComboBox.FormattingEnabled = true;
			this._dockPanel.SetFlowBreak(this._dockSelectModeComboBox, true);
			this._dockSelectModeComboBox.Location = new System.Drawing.Point(69, 111);
			this._dockSelectModeComboBox.Name = "_dockSelectModeComboBox";
			this._dockSelectModeComboBox.Size = new System.Drawing.Size(250, 28);
			this._dockSelectModeComboBox.TabIndex = 7;
			this._dockSelectModeComboBox.ValueMember = "Value";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this.label9, true);
			this.label9.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label9.Location = new System.Drawing.Point(3, 280);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(72, 20);
			this.label9.TabIndex = 4;
			this.label9.Text = "Tile View";
			// 
			// _tilePanel
			// 
			this._tilePanel.AutoSize = true;
			this._tilePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tilePanel.Controls.Add(this.label10);
			this._tilePanel.Controls.Add(this._tilePaddingTrackBar);
			this.flowLayoutPanel1.SetFlowBreak(this._tilePanel, true);
			this._tilePanel.Location = new System.Drawing.Point(3, 300);
			this._tilePanel.Name = "_tilePanel";
			this._tilePanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 6);
			this._tilePanel.Size = new System.Drawing.Size(380, 42);
			this._tilePanel.TabIndex = 5;
			// 
			// label10
			// 
			this.label10.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(15, 8);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(64, 20);
			this.label10.TabIndex = 0;
			this.label10.Text = "P&adding:";
			// 
			// _tilePaddingTrackBar
			// 
			this._tilePaddingTrackBar.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._tilePaddingTrackBar.AutoSize = false;
			this._tilePanel.SetFlowBreak(this._tilePaddingTrackBar, true);
			this._tilePaddingTrackBar.Location = new System.Drawing.Point(85, 3);
			this._tilePaddingTrackBar.Maximum = 100;
			this._tilePaddingTrackBar.Name = "_tilePaddingTrackBar";
			this._tilePaddingTrackBar.Size = new System.Drawing.Size(200, 30);
			this._tilePaddingTrackBar.TabIndex = 1;
			this._tilePaddingTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this.label11, true);
			this.label11.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label11.Location = new System.Drawing.Point(3, 348);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(72, 20);
			this.label11.TabIndex = 6;
			this.label11.Text = "Animation";
			// 
			// _animationPanel
			// 
			this._animationPanel.AutoSize = true;
			this._animationPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._animationPanel.Controls.Add(this.label12);
			this._animationPanel.Controls.Add(this._transitionDurationUpDown);
			this._animationPanel.Controls.Add(this.label13);
			this._animationPanel.Controls.Add(this._selectionDurationUpDown);
			this._animationPanel.Controls.Add(this.label14);
			this._animationPanel.Controls.Add(this._selectedZoomUpDown);
			this.flowLayoutPanel1.SetFlowBreak(this._animationPanel, true);
			this._animationPanel.Location = new System.Drawing.Point(3, 368);
			this._animationPanel.Name = "_animationPanel";
			this._animationPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 6);
			this._animationPanel.Size = new System.Drawing.Size(380, 114);
			this._animationPanel.TabIndex = 7;
			// 
			// label12
			// 
			this.label12.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(15, 8);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(128, 20);
			this.label12.TabIndex = 0;
			this.label12.Text = "&Transition (ms):";
			// 
			// _transitionDurationUpDown
			// 
			this._transitionDurationUpDown.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._animationPanel.SetFlowBreak(this._transitionDurationUpDown, true);
			this._transitionDurationUpDown.Increment = new decimal(new int[] {
				50,
				0,
				0,
				0});
			this._transitionDurationUpDown.Location = new System.Drawing.Point(149, 3);
			this._transitionDurationUpDown.Maximum = new decimal(new int[] {
				5000,
				0,
				0,
				0});
			this._transitionDurationUpDown.Name = "_transitionDurationUpDown";
			this._transitionDurationUpDown.Size = new System.Drawing.Size(80, 27);
			this._transitionDurationUpDown.TabIndex = 1;
			// 
			// label13
			// 
			this.label13.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(15, 44);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(120, 20);
			this.label13.TabIndex = 2;
			this.label13.Text = "Se&lection (ms):";
			// 
			// _selectionDurationUpDown
			// 
			this._selectionDurationUpDown.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._animationPanel.SetFlowBreak(this._selectionDurationUpDown, true);
			this._selectionDurationUpDown.Increment = new decimal(new int[] {
				50,
				0,
				0,
				0});
			this._selectionDurationUpDown.Location = new System.Drawing.Point(141, 39);
			this._selectionDurationUpDown.Maximum = new decimal(new int[] {
				5000,
				0,
				0,
				0});
			this._selectionDurationUpDown.Name = "_selectionDurationUpDown";
			this._selectionDurationUpDown.Size = new System.Drawing.Size(80, 27);
			this._selectionDurationUpDown.TabIndex = 3;
			// 
			// label14
			// 
			this.label14.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(15, 80);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(120, 20);
			this.label14.TabIndex = 4;
			this.label14.Text = "Selection &zoom:";
			// 
			// _selectedZoomUpDown
			// 
			this._selectedZoomUpDown.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._selectedZoomUpDown.DecimalPlaces = 2;
			this._animationPanel.SetFlowBreak(this._selectedZoomUpDown, true);
			this._selectedZoomUpDown.Increment = new decimal(new int[] {
				5,
				0,
				0,
				131072});
			this._selectedZoomUpDown.Location = new System.Drawing.Point(141, 75);
			this._selectedZoomUpDown.Maximum = new decimal(new int[] {
				2,
				0,
				0,
				0});
			this._selectedZoomUpDown.Minimum = new decimal(new int[] {
				5,
				0,
				0,
				65536});
			this._selectedZoomUpDown.Name = "_selectedZoomUpDown";
			this._selectedZoomUpDown.Size = new System.Drawing.Size(80, 27);
			this._selectedZoomUpDown.TabIndex = 5;
			this._selectedZoomUpDown.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.flowLayoutPanel1.SetFlowBreak(this.label15, true);
			this.label15.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label15.Location = new System.Drawing.Point(3, 488);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(104, 20);
			this.label15.TabIndex = 8;
			this.label15.Text = "Search Window";
			// 
			// _searchPanel
			// 
			this._searchPanel.AutoSize = true;
			this._searchPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._searchPanel.Controls.Add(this.label16);
			this._searchPanel.Controls.Add(this._searchAlignmentButton);
			this._searchPanel.Controls.Add(this.label17);
			this._searchPanel.Controls.Add(this._searchVisibilityComboBox);
			this.flowLayoutPanel1.SetFlowBreak(this._searchPanel, true);
			this._searchPanel.Location = new System.Drawing.Point(3, 508);
			this._searchPanel.Name = "_searchPanel";
			this._searchPanel.Padding = new System.Windows.Forms.Padding(12, 0, 0, 6);
			this._searchPanel.Size = new System.Drawing.Size(380, 78);
			this._searchPanel.TabIndex = 9;
			// 
			// label16
			// 
			this.label16.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(15, 8);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(72, 20);
			this.label16.TabIndex = 0;
			this.label16.Text = "Pos&ition:";
			// 
			// _searchAlignmentButton
			// 
			this._searchPanel.SetFlowBreak(this._searchAlignmentButton, true);
			this._searchAlignmentButton.Location = new System.Drawing.Point(93, 3);
			this._searchAlignmentButton.Name = "_searchAlignmentButton";
			this._searchAlignmentButton.SelectionMode = Switcher.UI.Controls.RectangleRegionSelectionMode.Single;
			this._searchAlignmentButton.Size = new System.Drawing.Size(114, 25);
			this._searchAlignmentButton.TabIndex = 1;
			this._searchAlignmentButton.Value = Switcher.UI.Controls.RectangleRegion.TopCenter;
			// 
			// label17
			// 
			this.label17.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(15, 44);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(40, 20);
			this.label17.TabIndex = 2;
			this.label17.Text = "S&how:";
			// 
			// _searchVisibilityComboBox
			// 
			this._searchVisibilityComboBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._searchVisibilityComboBox.DisplayMember = "Text";
			this._searchVisibilityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._searchVisibilityComboBox.FormattingEnabled = true;
			this._searchPanel.SetFlowBreak(this._searchVisibilityComboBox, true);
			this._searchVisibilityComboBox.Location = new System.Drawing.Point(61, 39);
			this._searchVisibilityComboBox.Name = "_searchVisibilityComboBox";
			this._searchVisibilityComboBox.Size = new System.Drawing.Size(250, 28);
			this._searchVisibilityComboBox.TabIndex = 3;
			this._searchVisibilityComboBox.ValueMember = "Value";
			// 
			// AppearanceSettingsEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "AppearanceSettingsEditor";
			this.Padding = new System.Windows.Forms.Padding(12, 6, 6, 6);
			this.Size = new System.Drawing.Size(410, 514);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this._desktopPanel.ResumeLayout(false);
			this._desktopPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._desktopOpacityTrackBar)).EndInit();
			this._dockPanel.ResumeLayout(false);
			this._dockPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._dockSizeTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dockPaddingTrackBar)).EndInit();
			this._tilePanel.ResumeLayout(false);
			this._tilePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._tilePaddingTrackBar)).EndInit();
			this._animationPanel.ResumeLayout(false);
			this._animationPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._transitionDurationUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._selectionDurationUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._selectedZoomUpDown)).EndInit();
			this._searchPanel.ResumeLayout(false);
			this._searchPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.FlowLayoutPanel _desktopPanel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox _desktopModeComboBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar _desktopOpacityTrackBar;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.FlowLayoutPanel _dockPanel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox _dockEdgeComboBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TrackBar _dockSizeTrackBar;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TrackBar _dockPaddingTrackBar;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox _dockSelectModeComboBox;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.FlowLayoutPanel _tilePanel;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TrackBar _tilePaddingTrackBar;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.FlowLayoutPanel _animationPanel;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.NumericUpDown _transitionDurationUpDown;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown _selectionDurationUpDown;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown _selectedZoomUpDown;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.FlowLayoutPanel _searchPanel;
		private System.Windows.Forms.Label label16;
		private Switcher.UI.Controls.RectangleRegionButton _searchAlignmentButton;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.ComboBox _searchVisibilityComboBox;
	}
}
