/*
 * Mutable set of values that RectangleWindow.Apply copies: bounds, colour, sorting index, and
 * either plain text or an IRectangleWindowText callback. Each constructor sets a subset, and unset
 * fields keep their defaults of empty bounds, white and a sorting index of -1.
 */
using System.Drawing;

namespace Switcher.Windowing.RectangleLayout
{
    public class RectangleWindowProperties
    {
        public RectangleWindowProperties()
        {
        }

        public RectangleWindowProperties(RectangleF bounds)
        {
            _bounds = bounds;
        }

        public RectangleWindowProperties(RectangleF bounds, Color color, string text)
        {
            _bounds = bounds;
            _color = color;
            _text = text;
        }

        /// <summary>
        /// Sets the callback and leaves Text null, so RectangleWindow falls back to the callback
        /// when its text is read.
        /// </summary>
        public RectangleWindowProperties(RectangleF bounds, Color color, IRectangleWindowText text, long sortingIndex)
        {
            _bounds = bounds;
            _color = color;
            _sortingIndex = sortingIndex;
            _textCallback = text;
        }

        public RectangleF Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        public Color Color
        {
            get { return _color; }
            set { _color = value; }
        }

        public long SortingIndex
        {
            get { return _sortingIndex; }
            set { _sortingIndex = value; }
        }

        public IRectangleWindowText TextCallback
        {
            get { return _textCallback; }
            set { _textCallback = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        private IRectangleWindowText _textCallback;
        private string _text;
        private RectangleF _bounds = RectangleF.Empty;
        private Color _color = Color.White;
        /// <summary>
        /// Windows of equal area are ordered by this value during layout, so windows left at -1
        /// sort ahead of ones given a non-negative index.
        /// </summary>
        private long _sortingIndex = -1;
    }
}
