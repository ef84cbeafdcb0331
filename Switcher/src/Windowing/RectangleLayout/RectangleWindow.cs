/*
 * Holds one rectangle of a layout, filled once by Apply from a RectangleWindowProperties and then
 * read through guarded properties. An _index of -1 marks the unset state: Apply may run only while
 * it is -1, and every other member throws until it is not. WorkingBounds starts as a copy of
 * Bounds and is the value layout code moves. RenderSimulation draws WorkingBounds through a matrix
 * as a translucent fill, an outline and optional text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Switcher.Windowing.RectangleLayout
{
    public class RectangleWindow
    {
        public void Apply(int index, RectangleWindowProperties definition)
        {
            // Negative values are refused because -1 is the unset sentinel; an index of 0 is
            // valid.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            VerifyNotSet();

            _index = index;
            _bounds = definition.Bounds;
            _color = definition.Color;
            _sortingIndex = definition.SortingIndex;
            _textCallback = definition.TextCallback;
            _text = definition.Text;
            // Starts as the requested bounds; later moves change only this, so Bounds keeps the
            // original.
            _workingBounds = _bounds;
        }

        public void RenderSimulation(Graphics graphics, Matrix transform)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }

            VerifySet();

            RectangleF transformedBounds = Utility.Transform(transform, _workingBounds);

            // Alpha 128 makes the fill about half transparent in the window's colour, under a
            // 2-pixel opaque outline.
            using (Brush brush = new SolidBrush(Color.FromArgb(128, _color)))
            {
                graphics.FillRectangle(brush, transformedBounds);
            }

            using (Pen pen = new Pen(_color, 2.0f))
            {
                graphics.DrawRectangle(pen, transformedBounds.X, transformedBounds.Y, transformedBounds.Width, transformedBounds.Height);
            }

            // Reading Text here may resolve the text callback for the first time.
            if (Text != null)
            {
                using (StringFormat format = new StringFormat())
                {
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;

                    graphics.DrawString(Text, SystemFonts.DialogFont, Brushes.Black, transformedBounds, format);
                }
            }
        }

        public int Index
        {
            get { VerifySet(); return _index; }
        }

        public RectangleF Bounds
        {
            get { VerifySet(); return _bounds; }
        }

        public Color Color
        {
            get { VerifySet(); return _color; }
        }

        public long SortingIndex
        {
            get { VerifySet(); return _sortingIndex; }
        }

        public string Text
        {
            // Plain text takes precedence. Otherwise the callback's Text is read once and the
            // callback is dropped, so if it returned null, later reads stay null without asking
            // again.
            get { VerifySet(); if (_text == null && _textCallback != null) { _text = _textCallback.Text; _textCallback = null; } return _text; }
        }

        public RectangleF WorkingBounds
        {
            get { VerifySet(); return _workingBounds; }
            set { VerifySet(); _workingBounds = value; }
        }

        private void VerifyNotSet()
        {
            if (_index != -1)
            {
                throw new InvalidOperationException("Apply must not have been called yet");
            }
        }

        private void VerifySet()
        {
            if (_index == -1)
            {
                throw new InvalidOperationException("Must call Apply before performing this operation");
            }
        }

        private IRectangleWindowText _textCallback;
        private string _text;
        /// <summary>
        /// -1 means Apply has not run; VerifySet and VerifyNotSet test only this field.
        /// </summary>
        private int _index = -1;
        private RectangleF _bounds = RectangleF.Empty;
        private Color _color = Color.Empty;
        private long _sortingIndex = -1;
        private RectangleF _workingBounds = RectangleF.Empty;
    }
}
