/*
 * Holds the shared state for rectangle layout algorithms: a positive screen aspect ratio and one
 * window object per input property set, built in the constructor. Subclasses advance the layout
 * one step at a time through NextIteration and can measure the combined working bounds of all
 * windows. The window array is exposed both typed and, through the interface, as base windows.
 */
using System;
using System.Drawing;

namespace Switcher.Windowing.RectangleLayout
{
    //Base class for all algorithms that operate on a collection of rectangles.
    public abstract class RectangleAlgorithm<WindowType> : IRectangleAlgorithm
        where WindowType : RectangleWindow, new()
    {
        public abstract bool NextIteration();
        protected RectangleAlgorithm(float screenAspect, RectangleWindowProperties[] windows)
        {
            // Zero or negative aspect throws before any field is set.
            if (screenAspect <= 0) 
                throw new ArgumentOutOfRangeException("screenAspect");
            if (windows == null) 
                throw new ArgumentNullException("windows");
            _screenAspect = screenAspect;

            _windows = new WindowType[windows.Length];
            for (int i = 0; i < windows.Length; ++i)
            {
                _windows[i] = new WindowType();
                // The index lets each window record its position in the array.
                _windows[i].Apply(i, windows[i]);
            }
        }
        protected RectangleF GetBounds()
        {
            // With no windows there is nothing to seed the union, so an empty rectangle is
            // returned.
            if (Windows.Length > 0)
            {
                RectangleF bounds = Windows[0].WorkingBounds;
                for (int i = 1; i < Windows.Length; ++i)
                {
                    // For example, (0,0,2,2) joined with (1,1,3,1) gives (0,0,4,2).
                    bounds = RectangleF.Union(bounds, Windows[i].WorkingBounds);
                }
                return bounds;
            }
            return RectangleF.Empty;
        }
        protected float ScreenAspect { get { return _screenAspect; } }
        public WindowType[] Windows { get { return _windows; } }
        #region IRectangleAlgorithm Members

        RectangleWindow[] IRectangleAlgorithm.Windows
        {
            // Returns the same array as Windows, seen as base elements through array covariance.
            get { return _windows; }
        }

        #endregion

        private float _screenAspect;
        private WindowType[] _windows;
    }
}
