/*
 * Shows a 3×3 grid of latching buttons and exposes the checked cells as one RectangleRegion flag
 * value. The constructor creates one CheckedButton per cell, each holding a single-bit region.
 * Value is never stored: the getter ORs together the regions of the checked buttons. A click
 * reaches OnButtonClick, which sets Value. The setter updates every button and raises ValueChanged
 * when the combined value actually changed. AllowedValues, ButtonPadding and CenterSizePercentage
 * push their settings to the buttons or the layout panel.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Switcher.UI.Controls
{
    public class RectangleRegionSelector : UserControl
    {
        public RectangleRegionSelector()
        {
            InitializeComponent();

            // Each single region gets one button. A region is 1 << (row * 4 + column), so x is the
            // column and y the row of the 3×3 grid.
            for (int i = 0; i < 9; i++)
            {
                // For example, i = 5 gives x = 2 and y = 1, so the region is 1 << 6 = 64.
                int x = i % 3, y = i / 3;
                RectangleRegion region = (RectangleRegion)(1 << (y * 4 + x));
                CheckedButton button = new CheckedButton(this, region);
                // The array is indexed [column, row], as in the layout panel. The button keeps
                // its region for the Value getter and setter.
                _buttons[x, y] = button;
                button.Dock = DockStyle.Fill;
                // The field initializers have already run, so this applies the initial padding of
                // zero.
                button.Margin = _buttonPadding;
                _tablePanel.Controls.Add(button, x, y);
            }
        }

        [Category("Behavior")]
        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        [Category("Appearance"), DefaultValue(RectangleRegion.None)]
        public RectangleRegion Value
        {
            get
            {
                RectangleRegion result = RectangleRegion.None;

                // Buttons are combined with OR, so no checked button yields None.
                foreach (CheckedButton button in _buttons)
                {
                    if (button.Checked)
                        result |= button.Value;
                }

                return result;
            }
            set
            {
                // The old value is taken first, so setting the current value again raises no
                // event. Bits in value that belong to no button are dropped, because only button
                // regions are read back.
                RectangleRegion oldValue = Value;
                foreach (CheckedButton button in _buttons)
                {
                    // Setting Checked only repaints. ValueChanged is raised once below, so a
                    // RectangleRegionButton caption follows values set from code too.
                    button.Checked = 0 != (value & button.Value);
                }
                if (Value != oldValue)
                    OnValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Regions outside this set have their buttons hidden, so they cannot be picked.
        /// </summary>
        [Category("Behavior"), DefaultValue(RectangleRegion.All)]
        public RectangleRegion AllowedValues
        {
            get { return _allowedValues; }
            set
            {
                _allowedValues = value;
                // Only visibility changes; Checked and Value are not touched here.
                foreach (CheckedButton button in _buttons)
                    button.Visible = 0 != (value & button.Value);
            }
        }

        /// <summary>
        /// Single makes a click select only the clicked region; Multiple makes it toggle the
        /// region.
        /// </summary>
        [Category("Behavior"), DefaultValue(RectangleRegionSelectionMode.Multiple)]
        public RectangleRegionSelectionMode SelectionMode
        {
            get { return _selectionMode; }
            // The mode is read on each click, so a change applies from the next click.
            set { _selectionMode = value; }
        }

        /// <summary>
        /// The margin around each button.
        /// </summary>
        [Category("Layout")]
        public Padding ButtonPadding
        {
            get { return _buttonPadding; }
            set
            {
                _buttonPadding = value;
                foreach (CheckedButton button in _buttons)
                    button.Margin = value;
            }
        }

        /// <summary>
        /// The share of the width and height taken by the middle column and row; the outer ones
        /// split the rest. For example, 50 gives 25, 50 and 25 percent.
        /// </summary>
        [Category("Layout"), DefaultValue(60F)]
        public float CenterSizePercentage
        {
            get { return _centerSizePercentage; }
            set
            {
                _centerSizePercentage = value;
                // The default of 60 gives 20, 60 and 20 percent, matching the styles made in
                // InitializeComponent. The styles are addressed by index, so exactly three columns
                // and three rows are expected.
                float side = (100F - value) / 2F;
                this._tablePanel.ColumnStyles[0].Width = side;
                this._tablePanel.ColumnStyles[1].Width = value;
                this._tablePanel.ColumnStyles[2].Width = side;
                this._tablePanel.RowStyles[0].Height = side;
                this._tablePanel.RowStyles[1].Height = value;
                this._tablePanel.RowStyles[2].Height = side;
            }
        }

        private void OnButtonClick(RectangleRegion region)
        {
            // In Single mode, clicking the only checked cell leaves it checked. In Multiple mode,
            // XOR turns a checked cell off and an unchecked one on, leaving the others as they
            // are.
            if (_selectionMode == RectangleRegionSelectionMode.Single)
                Value = region;
            else
                Value ^= region;
        }

        /// <summary>
        /// The panel and the buttons are child controls, and base.Dispose disposes them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. The 20/60/20 styles here agree with the default of
        /// _centerSizePercentage.
        /// </summary>
        private void InitializeComponent()
        {
            this._tablePanel = new TableLayoutPanel();
            this.SuspendLayout();
            // 
            // _tablePanel
            // 
            this._tablePanel.ColumnCount = 3;
            this._tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this._tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            this._tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            this._tablePanel.Dock = DockStyle.Fill;
            this._tablePanel.Location = new Point(0, 0);
            this._tablePanel.Margin = new Padding(3, 4, 3, 4);
            this._tablePanel.Name = "_tablePanel";
            this._tablePanel.RowCount = 3;
            this._tablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this._tablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
            this._tablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this._tablePanel.Size = new Size(200, 200);
            this._tablePanel.TabIndex = 0;
            // 
            // RectangleRegionSelector
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tablePanel);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "RectangleRegionSelector";
            this.Size = new Size(200, 200);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A button that paints a latched checked state and tracks pressed and hover itself,
        /// because the painting depends on these states.
        /// </summary>
        private class CheckedButton : Button
        {
            public CheckedButton(RectangleRegionSelector selector, RectangleRegion region)
            {
                _selector = selector;
                _region = region;
            }

            public RectangleRegion Value
            {
                get { return _region; }
            }

            public bool Checked
            {
                get
                {
                    return _checked;
                }
                set
                {
                    _checked = value;
                    // Refresh paints right away, so the new state shows without waiting for the
                    // next paint cycle.
                    this.Refresh();
                }
            }

            protected override void OnPaint(PaintEventArgs pevent)
            {
                Rectangle r = this.ClientRectangle;

                if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
                {
                    System.Windows.Forms.VisualStyles.VisualStyleElement element;
                    // A press under the cursor wins, then hover, then checked. With visual styles,
                    // a checked button under the cursor therefore looks hot rather than pressed.
                    if (_mouseDown && _mouseHover)
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
                    else if (_mouseHover)
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot;
                    else if (_checked)
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
                    else
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;

                    System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);
                    // The control is cleared to its back colour first, so parts the themed
                    // background leaves uncovered do not show earlier paint.
                    pevent.Graphics.Clear(this.BackColor);
                    renderer.DrawBackground(pevent.Graphics, r);
                }
                else
                {
                    ButtonState state;
                    if (_mouseDown && _mouseHover)
                        state = ButtonState.Pushed;
                    else if (_checked)
                        state = ButtonState.Checked;
                    else
                        state = ButtonState.Normal;

                    ControlPaint.DrawButton(pevent.Graphics, r, state);
                }

                if (this.Focused)
                {
                    // The focus rectangle is inset 3 pixels on each side and is drawn in both
                    // painting paths.
                    r.Inflate(-3, -3);
                    ControlPaint.DrawFocusRectangle(pevent.Graphics, r);
                }
            }

            protected override void OnMouseDown(MouseEventArgs mevent)
            {
                _mouseDown = true;
                base.OnMouseDown(mevent);
            }

            protected override void OnMouseUp(MouseEventArgs mevent)
            {
                _mouseDown = false;
                base.OnMouseUp(mevent);
            }

            protected override void OnMouseMove(MouseEventArgs mevent)
            {
                // While the mouse button is held, the control keeps getting moves outside its
                // bounds, so the pressed look lasts only while the cursor is over it.
                if (this.ClientRectangle.Contains(mevent.Location))
                    _mouseHover = true;
                else
                    _mouseHover = false;

                base.OnMouseMove(mevent);
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                _mouseHover = true;
                base.OnMouseEnter(e);
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                _mouseHover = false;
                base.OnMouseLeave(e);
            }

            protected override void OnClick(EventArgs e)
            {
                // The selector sets the new state after base.OnClick, so Click handlers still see
                // the old value. Checked repaints the buttons.
                base.OnClick(e);
                // Passing its own region lets the selector treat every button alike.
                _selector.OnButtonClick(_region);
            }

            private RectangleRegionSelector _selector;
            private RectangleRegion _region;
            private bool _checked;
            private bool _mouseDown;
            private bool _mouseHover;
        }

        private IContainer components;
        private TableLayoutPanel _tablePanel;
        /// <summary>
        /// Indexed [column, row]. Every cell is filled by the constructor.
        /// </summary>
        private CheckedButton[,] _buttons = new CheckedButton[3, 3];
        /// <summary>
        /// The default matches the DefaultValue attribute, and buttons start visible, so no setter
        /// call is needed.
        /// </summary>
        private RectangleRegion _allowedValues = RectangleRegion.All;
        private RectangleRegionSelectionMode _selectionMode = RectangleRegionSelectionMode.Multiple;
        private Padding _buttonPadding = new Padding(0);
        /// <summary>
        /// Must match the 60 percent middle styles in InitializeComponent until the setter is first
        /// used.
        /// </summary>
        private float _centerSizePercentage = 60F;
    }
}
