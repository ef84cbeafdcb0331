using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Switcher.Input
{
    public class CornerEdgeSelector : UserControl
    {
        public CornerEdgeSelector()
        {
            InitializeComponent();

            // Each flag from CornerEdgeEnumerator gets one button. GetPosition maps the flag to a
            // column (x) and row (y) of the 3×3 grid.
            foreach (CornerEdges edge in new CornerEdgeEnumerator())
            {
                int x, y;
                CornerEdgeEnumerator.GetPosition(edge, out x, out y);
                CheckedButton button = new CheckedButton(this);
                // The array is indexed [column, row], as in the layout panel. The CornerEdge
                // getter and setter find each flag's button through the same GetPosition mapping.
                _buttons[x, y] = button;
                button.Dock = DockStyle.Fill;
                button.Margin = new Padding(0);
                _tablePanel.Controls.Add(button, x, y);
            }
        }

        [Category("Behavior")]
        public event EventHandler CornerEdgeChanged;

        protected virtual void OnCornerEdgeChanged(EventArgs e)
        {
            if (CornerEdgeChanged != null)
                CornerEdgeChanged(this, e);
        }

        [Category("Appearance"), DefaultValue(CornerEdges.None)]
        public CornerEdges CornerEdge
        {
            get
            {
                // The result is the OR of all checked flags. It is None when no button is checked.
                CornerEdges result = CornerEdges.None;

                foreach (CornerEdges edge in new CornerEdgeEnumerator())
                {
                    int x, y;
                    CornerEdgeEnumerator.GetPosition(edge, out x, out y);
                    if (_buttons[x, y].Checked)
                        result |= edge;
                }

                return result;
            }
            set
            {
                foreach (CornerEdges edge in new CornerEdgeEnumerator())
                {
                    int x, y;
                    CornerEdgeEnumerator.GetPosition(edge, out x, out y);
                    // Setting Checked from code only repaints. It never raises CornerEdgeChanged,
                    // which only a click does.
                    _buttons[x, y].Checked = 0 != (value & edge);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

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
            // CornerEdgeSelector
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tablePanel);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "CornerEdgeSelector";
            this.Size = new Size(200, 200);
            this.ResumeLayout(false);
        }

        private class CheckedButton : Button
        {
            public CheckedButton(CornerEdgeSelector selector)
            {
                _selector = selector;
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
                    this.Refresh();
                }
            }

            protected override void OnPaint(PaintEventArgs pevent)
            {
                Rectangle r = this.ClientRectangle;

                if (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsSupported)
                {
                    System.Windows.Forms.VisualStyles.VisualStyleElement element;
                    // Hover is tested before _checked, so a checked button looks Hot while the
                    // mouse is over it. Pressed shows only while the button is held down and the
                    // pointer is over it.
                    if (_mouseDown && _mouseHover)
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
                    else if (_mouseHover)
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot;
                    else if (_checked)
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
                    else
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;

                    System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(element);
                    // The background is cleared first so areas the themed background leaves
                    // unpainted show BackColor.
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
                    // The focus rectangle sits 3 px inside each side. A 60×40 button gets a 54×34
                    // rectangle that does not overlap the border.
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
                // Hover is recomputed on every move, so dragging off a held button shows it
                // unpressed.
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
                // The state is toggled before base.OnClick, so Click handlers already see the new
                // value. The selector is notified after the repaint.
                _checked = !_checked;
                base.OnClick(e);
                this.Refresh();
                _selector.OnCornerEdgeChanged(EventArgs.Empty);
            }

            private CornerEdgeSelector _selector;
            private bool _checked;
            private bool _mouseDown;
            private bool _mouseHover;
        }

        private IContainer components;
        private TableLayoutPanel _tablePanel;
        /// <summary>
        /// The array is created by the field initializer before the constructor runs. The
        /// constructor fills it.
        /// </summary>
        private CheckedButton[,] _buttons = new CheckedButton[3, 3];
    }
}
