using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

using Switcher.Configuration;
using Switcher.UI.Controls;

namespace Switcher.UI
{
    public class SettingsForm : Form
    {
        /// <summary>
        /// True between OnResizeBegin and OnResizeEnd; only then does OnResize swap the list for
        /// its snapshot.
        /// </summary>
        private bool _resizing;
        /// <summary>
        /// Snapshot of the category list drawn while the list is hidden; it is kept between drags
        /// and only grows.
        /// </summary>
        private Bitmap _categoryListBitmap;
        private Size _categoryListResizingInitialSize = Size.Empty;

        private IContainer components;
        private Panel _contentHostPanel;
        private Panel _categoryPanel;
        private Panel _contentPanel;
        private Panel _headerPanel;
        private PictureBox _logoBox;
        private Button _closeButton;
        private Button _exitButton;
        private FlowLayoutPanel _commandPanel;
        private Label _copyrightLabel;
        private LinkLabel _titleLabel;
        private TileListBox _categoryList;
        private Panel _contentControlPanel;
        private HeaderLabel _headerLabel;
        private Panel panel1;
        private LinkLabel _aeroWarningLink;

        public SettingsForm()
        {
            InitializeComponent();
            Disposed += delegate
            {
                if(_categoryListBitmap != null)
                {
                    _categoryListBitmap.Dispose();
                    _categoryListBitmap = null;
                }
                // Disposes only items whose Tag has already become a Control, meaning categories
                // that were opened; those never opened still hold a Type and are skipped.
                for(int i = 0; i < _categoryList.Items.Count; i++)
                {
                    Control control = _categoryList.Items[i].Tag as Control;
                    if(control != null)
                    {
                        control.Dispose();
                    }
                }
            };

            Icon = ResourceCache.AppIcon;
            _logoBox.Image = ResourceCache.AppLogo;

            AddCategory<global::Switcher.UI.Settings.GeneralSettingsEditor>("General", "General settings for Switcher");
            AddCategory<global::Switcher.UI.Settings.AppearanceSettingsEditor>("Appearance", "Change animation and appearance");
            AddCategory<global::Switcher.UI.Settings.WindowVisualSettingsEditor>("Window Style", "Change the look of windows");
            AddSeparator();
            AddCategory<global::Switcher.UI.Settings.FilterSettingsEditor>("Filters", "Show only the windows you want");
            AddCategory<global::Switcher.UI.Settings.ShortcutsSettingsEditor>("Shortcuts", "Change keyboard and mouse shortcuts");
            AddCategory<global::Switcher.UI.Settings.AdvancedSettingsEditor>("Advanced", "Advanced settings - Modify at your own risk");
        }

        public event EventHandler ExitClicked;
        public event EventHandler LogoClicked;

        private void OnExitClicked(EventArgs e)
        {
            if(ExitClicked != null)
            {
                ExitClicked(this, e);
            }
        }

        private void OnLogoClicked(EventArgs e)
        {
            if(LogoClicked != null)
            {
                LogoClicked(this, e);
            }
        }

        /// <summary>
        /// The new() constraint guarantees that the selection handler can create the editor with
        /// Activator.CreateInstance and no arguments.
        /// </summary>
        public void AddCategory<TControl>(string name, string description) where TControl : Control, new()
        {
            if(name == null)
            {
                throw new ArgumentNullException("name");
            }
            if(description == null)
            {
                throw new ArgumentNullException("description");
            }
            _categoryList.Items.Add(new CategoryListItem() { Text = name, Description = description, Tag = typeof(TControl) });
        }

        public void AddSeparator()
        {
            _categoryList.Items.Add(new SeparatorListItem());
        }

        private void UpdateDwmWarning()
        {
            bool compositionEnabled;
            // The warning is shown if the call returns anything other than zero or reports
            // composition off, so a failed query counts as disabled.
            if(NativeMethods.DwmIsCompositionEnabled(out compositionEnabled) != 0 || !compositionEnabled)
            {
                PositionDwmWarning();
                _aeroWarningLink.Visible = true;
            }
            else
            {
                _aeroWarningLink.Visible = false;
            }
        }

        private void PositionDwmWarning()
        {
            // Right-aligns the link inside the header, inset by its right margin, and centres it
            // vertically; for example, a header height of 71 and a link height of 20 give Top = 51
            // / 2 = 25.
            _aeroWarningLink.Left = _headerPanel.Width - _aeroWarningLink.Width - _aeroWarningLink.Margin.Right;
            _aeroWarningLink.Top = (_headerPanel.Height - _aeroWarningLink.Height) / 2;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _titleLabel.Text = ProductName + " " + Utility.GetFileVersion();
            _copyrightLabel.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright;
            // Selecting index 0 raises SelectedIndexChanged, which creates and shows the first
            // category's editor.
            _categoryList.SelectedIndex = 0;

            UpdateDwmWarning();
        }

        protected override void OnResizeBegin(EventArgs e)
        {
            base.OnResizeBegin(e);
            _resizing = true;
            // Remembered so that a drag which does not change the list's size keeps the live list
            // visible.
            _categoryListResizingInitialSize = _categoryList.Size;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Once the list's size differs from its start size, it is drawn into the snapshot and
            // hidden. Because it is then invisible, this branch runs at most once per drag.
            if(_resizing && _categoryList.Visible && _categoryList.Size != _categoryListResizingInitialSize)
            {
                Rectangle bounds = new Rectangle(0, 0, _categoryList.Width, _categoryList.Height);
                EnsureBitmap(ref _categoryListBitmap, bounds.Width, bounds.Height);
                _categoryList.DrawToBitmap(_categoryListBitmap, bounds);
                _categoryList.Visible = false;
            }

            PositionDwmWarning();
        }

        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);
            _resizing = false;
            // Makes the live list visible again after a drag that hid it.
            if(!_categoryList.Visible)
            {
                _categoryList.Visible = true;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            Graphics graphics = pevent.Graphics;
            // The gradient covers the client area down to one pixel above the command panel.
            // Rectangle.Bottom equals Top plus Height, so the separator line below is drawn on
            // that pixel row.
            Rectangle gradientBounds = new Rectangle(0, 0, ClientRectangle.Width, _commandPanel.Top - 1);

            if(gradientBounds.Width > 0 && gradientBounds.Height > 0)
            {
                // The list lives inside a padded panel, so its bounds are converted to screen and
                // back to form coordinates to line up with this Graphics.
                Rectangle actualCategoryListBounds = _categoryList.Parent.RectangleToScreen(_categoryList.Bounds);
                actualCategoryListBounds = RectangleToClient(actualCategoryListBounds);

                if(!_categoryList.Visible)
                {
                    // Keeps the gradient out of the list's area while the snapshot stands in for
                    // it.
                    graphics.SetClip(actualCategoryListBounds, CombineMode.Exclude);
                }

                // Blend with t = 0 returns its first color unchanged, so the gradient runs from
                // ControlLightLight to ControlDarkDark at 45 degrees.
                FillGradient(graphics, gradientBounds, Blend(0.0f, SystemColors.ControlLightLight, SystemColors.Control), Blend(0.0f, SystemColors.ControlDarkDark, SystemColors.ControlDark), 45.0f);
                graphics.DrawLine(SystemPens.ControlDarkDark, gradientBounds.Left, gradientBounds.Bottom, gradientBounds.Right, gradientBounds.Bottom);

                if(!_categoryList.Visible)
                {
                    // Complement against a clip that excludes the rectangle leaves just the
                    // rectangle, so the snapshot is drawn only where the list sits.
                    graphics.SetClip(actualCategoryListBounds, CombineMode.Complement);
                    graphics.DrawImage(_categoryListBitmap, actualCategoryListBounds, _categoryList.ClientRectangle, GraphicsUnit.Pixel);
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            NativeMethods.WindowMessages uMsg = (NativeMethods.WindowMessages)m.Msg;
            if(uMsg == NativeMethods.WindowMessages.DwmCompositionChanged)
            {
                // Checked before base processing, so the link's visibility follows composition
                // being turned on or off while the form is open.
                UpdateDwmWarning();
            }

            base.WndProc(ref m);
        }

        private void _exitButton_Click(object sender, EventArgs e)
        {
            OnExitClicked(EventArgs.Empty);
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            // Settings are written only when something changed; the form is closed either way.
            // Enter and Escape both route here, since this button is both AcceptButton and
            // CancelButton.
            if(RuntimeSettings.IsDirty)
            {
                RuntimeSettings.Save();
            }

            Close();
        }

        private void _categoryList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Removes the previous editor without disposing it, so its cached instance in Tag can
            // be shown again later.
            _contentControlPanel.Controls.Clear();

            CategoryListItem item = _categoryList.SelectedItem as CategoryListItem;
            // Separator items are not CategoryListItem, so selecting one clears the header and
            // shows no editor.
            if(item == null)
            {
                _headerLabel.Text = "";
                return;
            }

            _headerLabel.Text = item.Description;
            // The header height follows the wrapped description, measured against the content
            // host's size.
            Size size = _headerLabel.GetPreferredSize(_contentHostPanel.Size);
            _headerLabel.Height = size.Height;

            Control control = item.Tag as Control;
            if(control == null)
            {
                // The first selection replaces the Type in Tag with the new instance; later
                // selections find a Control and reuse it.
                item.Tag = control = (Control)Activator.CreateInstance((Type)item.Tag);
            }

            control.Dock = DockStyle.Fill;
            _contentControlPanel.Controls.Add(control);
        }

        private void _logoBox_Click(object sender, EventArgs e)
        {
            OnLogoClicked(EventArgs.Empty);
        }

        private void _titleLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://switcher-home.example");
        }

        private void _aeroWarningLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://switcher-home.example/Switcher/FAQ.html#Issue_NoAero");
        }

        /// <summary>
        /// Linear interpolation per channel with rounding and alpha forced to 255: t = 0 gives a, t
        /// = 1 gives b, and t = 0.5 with R values 200 and 100 gives (int)(100 + 50 + 0.5) = 150.
        /// </summary>
        private static Color Blend(float t, Color a, Color b)
        {
            float u = 1.0f - t;
            return Color.FromArgb(255, (int)(a.R * u + b.R * t + 0.5f), (int)(a.G * u + b.G * t + 0.5f), (int)(a.B * u + b.B * t + 0.5f));
        }

        /// <summary>
        /// Grows the bitmap to at least the requested size and never shrinks it. For example, an
        /// existing 100x50 bitmap with a request of 80x60 becomes 100x60, and a null bitmap becomes
        /// exactly the requested size.
        /// </summary>
        private static void EnsureBitmap(ref Bitmap bitmap, int desiredWidth, int desiredHeight)
        {
            int currentWidth = (bitmap == null) ? 0 : bitmap.Width;
            int currentHeight = (bitmap == null) ? 0 : bitmap.Height;
            if(currentWidth < desiredWidth || currentHeight < desiredHeight)
            {
                // The using statement captures the old bitmap before the assignment, so the old
                // one is disposed and the new one stays in the ref argument; a null old bitmap is
                // simply not disposed.
                using(bitmap)
                {
                    bitmap = new Bitmap(Math.Max(currentWidth, desiredWidth), Math.Max(currentHeight, desiredHeight));
                }
            }
        }

        private static void FillGradient(Graphics graphics, Rectangle bounds, Color startColor, Color endColor, float angle)
        {
            // The brush's gradient is defined over the same rectangle it fills, so the colors span
            // exactly those bounds.
            using(LinearGradientBrush brush = new LinearGradientBrush(bounds, startColor, endColor, angle))
            {
                graphics.FillRectangle(brush, bounds);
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
            _contentHostPanel = new Panel();
            _contentControlPanel = new Panel();
            _categoryPanel = new Panel();
            _contentPanel = new Panel();
            _headerPanel = new Panel();
            _aeroWarningLink = new LinkLabel();
            panel1 = new Panel();
            _logoBox = new PictureBox();
            _titleLabel = new LinkLabel();
            _copyrightLabel = new Label();
            _exitButton = new Button();
            _closeButton = new Button();
            _commandPanel = new FlowLayoutPanel();
            _headerLabel = new HeaderLabel();
            _categoryList = new TileListBox();
            _contentHostPanel.SuspendLayout();
            _categoryPanel.SuspendLayout();
            _contentPanel.SuspendLayout();
            _headerPanel.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)_logoBox).BeginInit();
            _commandPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _contentHostPanel
            // 
            _contentHostPanel.BackColor = SystemColors.Window;
            _contentHostPanel.BorderStyle = BorderStyle.FixedSingle;
            _contentHostPanel.Controls.Add(_contentControlPanel);
            _contentHostPanel.Controls.Add(_headerLabel);
            _contentHostPanel.Dock = DockStyle.Fill;
            _contentHostPanel.Location = new Point(6, 6);
            _contentHostPanel.Name = "_contentHostPanel";
            _contentHostPanel.Size = new Size(650, 426);
            _contentHostPanel.TabIndex = 2;
            // 
            // _contentControlPanel
            // 
            _contentControlPanel.AutoSize = true;
            _contentControlPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _contentControlPanel.Dock = DockStyle.Fill;
            _contentControlPanel.Location = new Point(0, 48);
            _contentControlPanel.Name = "_contentControlPanel";
            _contentControlPanel.Size = new Size(648, 376);
            _contentControlPanel.TabIndex = 1;
            // 
            // _categoryPanel
            // 
            _categoryPanel.BackColor = Color.Transparent;
            _categoryPanel.Controls.Add(_categoryList);
            _categoryPanel.Dock = DockStyle.Left;
            _categoryPanel.Location = new Point(0, 71);
            _categoryPanel.Name = "_categoryPanel";
            _categoryPanel.Padding = new Padding(6);
            _categoryPanel.Size = new Size(170, 438);
            _categoryPanel.TabIndex = 0;
            // 
            // _contentPanel
            // 
            _contentPanel.BackColor = Color.Transparent;
            _contentPanel.Controls.Add(_contentHostPanel);
            _contentPanel.Dock = DockStyle.Fill;
            _contentPanel.Location = new Point(170, 71);
            _contentPanel.Name = "_contentPanel";
            _contentPanel.Padding = new Padding(6);
            _contentPanel.Size = new Size(662, 438);
            _contentPanel.TabIndex = 1;
            // 
            // _headerPanel
            // 
            _headerPanel.BackColor = Color.Transparent;
            _headerPanel.Controls.Add(_aeroWarningLink);
            _headerPanel.Controls.Add(panel1);
            _headerPanel.Controls.Add(_titleLabel);
            _headerPanel.Controls.Add(_copyrightLabel);
            _headerPanel.Dock = DockStyle.Top;
            _headerPanel.Location = new Point(0, 0);
            _headerPanel.Name = "_headerPanel";
            _headerPanel.Size = new Size(832, 71);
            _headerPanel.TabIndex = 3;
            // 
            // _aeroWarningLink
            // 
            _aeroWarningLink.AutoSize = true;
            _aeroWarningLink.LinkColor = Color.FromArgb(192, 0, 0);
            _aeroWarningLink.Location = new Point(487, 9);
            _aeroWarningLink.Name = "_aeroWarningLink";
            _aeroWarningLink.Size = new Size(338, 20);
            _aeroWarningLink.TabIndex = 3;
            _aeroWarningLink.TabStop = true;
            _aeroWarningLink.Text = "Warning: Aero is disabled. Switcher requires Aero.";
            _aeroWarningLink.TextAlign = ContentAlignment.MiddleCenter;
            _aeroWarningLink.Visible = false;
            _aeroWarningLink.LinkClicked += new LinkLabelLinkClickedEventHandler(_aeroWarningLink_LinkClicked);
            // 
            // panel1
            // 
            panel1.Controls.Add(_logoBox);
            panel1.Dock = DockStyle.Left;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Padding = new Padding(8);
            panel1.Size = new Size(71, 71);
            panel1.TabIndex = 0;
            // 
            // _logoBox
            // 
            _logoBox.Cursor = Cursors.Hand;
            _logoBox.Dock = DockStyle.Fill;
            _logoBox.Location = new Point(8, 8);
            _logoBox.Margin = new Padding(0);
            _logoBox.Name = "_logoBox";
            _logoBox.Size = new Size(55, 55);
            _logoBox.SizeMode = PictureBoxSizeMode.CenterImage;
            _logoBox.TabIndex = 0;
            _logoBox.TabStop = false;
            _logoBox.Click += new EventHandler(_logoBox_Click);
            // 
            // _titleLabel
            // 
            _titleLabel.AutoSize = true;
            _titleLabel.Font = new Font("Segoe UI", 16.2f, FontStyle.Regular, GraphicsUnit.Point, 0);
            _titleLabel.LinkBehavior = LinkBehavior.HoverUnderline;
            _titleLabel.Location = new Point(77, 8);
            _titleLabel.Name = "_titleLabel";
            _titleLabel.Size = new Size(208, 38);
            _titleLabel.TabIndex = 1;
            _titleLabel.TabStop = true;
            _titleLabel.Text = "Switcher 2.0.0.0";
            _titleLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(_titleLabel_LinkClicked);
            // 
            // _copyrightLabel
            // 
            _copyrightLabel.AutoSize = true;
            _copyrightLabel.Location = new Point(77, 43);
            _copyrightLabel.Name = "_copyrightLabel";
            _copyrightLabel.Padding = new Padding(12, 0, 0, 0);
            _copyrightLabel.Size = new Size(285, 20);
            _copyrightLabel.TabIndex = 2;
            _copyrightLabel.Text = "Copyright © 2006-2007 by Sample Author.";
            // 
            // _exitButton
            // 
            _exitButton.FlatStyle = FlatStyle.System;
            _exitButton.Location = new Point(717, 9);
            _exitButton.Name = "_exitButton";
            _exitButton.Size = new Size(100, 30);
            _exitButton.TabIndex = 1;
            _exitButton.Text = "E&xit";
            _exitButton.UseVisualStyleBackColor = true;
            _exitButton.Click += new EventHandler(_exitButton_Click);
            // 
            // _closeButton
            // 
            _closeButton.DialogResult = DialogResult.Cancel;
            _closeButton.FlatStyle = FlatStyle.System;
            _closeButton.Location = new Point(611, 9);
            _closeButton.Name = "_closeButton";
            _closeButton.Size = new Size(100, 30);
            _closeButton.TabIndex = 0;
            _closeButton.Text = "&Hide";
            _closeButton.UseVisualStyleBackColor = true;
            _closeButton.Click += new EventHandler(_closeButton_Click);
            // 
            // _commandPanel
            // 
            _commandPanel.AutoSize = true;
            _commandPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _commandPanel.Controls.Add(_exitButton);
            _commandPanel.Controls.Add(_closeButton);
            _commandPanel.Dock = DockStyle.Bottom;
            _commandPanel.FlowDirection = FlowDirection.RightToLeft;
            _commandPanel.Location = new Point(0, 509);
            _commandPanel.Name = "_commandPanel";
            _commandPanel.Padding = new Padding(6);
            _commandPanel.Size = new Size(832, 48);
            _commandPanel.TabIndex = 2;
            _commandPanel.WrapContents = false;
            // 
            // _headerLabel
            // 
            _headerLabel.BackColor = SystemColors.ControlDark;
            _headerLabel.Dock = DockStyle.Top;
            _headerLabel.Location = new Point(0, 0);
            _headerLabel.Name = "_headerLabel";
            _headerLabel.Size = new Size(648, 48);
            _headerLabel.TabIndex = 0;
            // 
            // _categoryList
            // 
            _categoryList.Dock = DockStyle.Fill;
            _categoryList.Location = new Point(6, 6);
            _categoryList.Name = "_categoryList";
            _categoryList.SelectedIndex = -1;
            _categoryList.SelectedItem = null;
            _categoryList.Size = new Size(158, 426);
            _categoryList.TabIndex = 0;
            _categoryList.Text = "tileListBox1";
            _categoryList.SelectedIndexChanged += new EventHandler(_categoryList_SelectedIndexChanged);
            // 
            // SettingsForm
            // 
            AcceptButton = _closeButton;
            AutoScaleDimensions = new SizeF(8f, 20f);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _closeButton;
            ClientSize = new Size(832, 557);
            Controls.Add(_contentPanel);
            Controls.Add(_categoryPanel);
            Controls.Add(_commandPanel);
            Controls.Add(_headerPanel);
            Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(3, 4, 3, 4);
            Name = "SettingsForm";
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Switcher";
            _contentHostPanel.ResumeLayout(false);
            _contentHostPanel.PerformLayout();
            _categoryPanel.ResumeLayout(false);
            _contentPanel.ResumeLayout(false);
            _headerPanel.ResumeLayout(false);
            _headerPanel.PerformLayout();
            panel1.ResumeLayout(false);
            ((ISupportInitialize)_logoBox).EndInit();
            _commandPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
