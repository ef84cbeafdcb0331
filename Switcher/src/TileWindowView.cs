/*
 * Arranges the session's windows as tiles on each screen, animates them and the desktop into
 * place, and moves the highlighted window by mouse or in reading order. BeginTransitionCore takes
 * the window list, has Layout and LayoutScreen compute one target rectangle per window, and starts
 * the animations. The selection animation and the hand cursor wait until the desktop animation
 * finishes and sets _ready, and later selection changes animate only after that. _thumbnailRects
 * follows the index order of the session's window list and feeds both the animations and keyboard
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Switcher.TileLayout;

namespace Switcher
{
    /// <summary>
    /// WindowView that handles a tiling layout, next window selection, and fade-out of other windows.
    /// </summary>
    public class TileWindowView : WindowView
    {
        #region Overridable Methods

        /// <summary>
        /// Set once, when the desktop transition animation first finishes.
        /// </summary>
        private bool _ready;
        private IList<ApplicationWindow> _windows;
        /// <summary>
        /// One target rectangle per window, in the same index order as _windows.
        /// </summary>
        private RectangleF[] _thumbnailRects;
        /// <summary>
        /// Index of the window whose selection animation is currently shown, or -1 when there is
        /// none.
        /// </summary>
        private int _selectedWindowIndex = -1;

        public TileWindowView(WindowSession session, AnimationGroup animation) :
            base(session, animation)
        {
        }

        /// <summary>
        /// Lays out the windows named by screenIndices inside one screen's working area, then
        /// stores their rectangles in _thumbnailRects at their indices in the full list.
        /// </summary>
        private void LayoutScreen(IList<int> screenIndices, RectangleF workingBounds)
        {
            if (screenIndices.Count == 0)
                return;

            List<ApplicationWindow> windows = new List<ApplicationWindow>(screenIndices.Count);
            for (int i = 0; i < screenIndices.Count; i++)
                windows.Add(_windows[screenIndices[i]]);

            float workingAspect = workingBounds.Width / workingBounds.Height;
            ILayoutAlgorithm layoutAlg = Switcher.TileLayout.LayoutAlgorithmFactory.CreateDefaultAlgorithm(workingAspect, windows);
            // Runs at most 256 passes and stops early once the algorithm reports no further
            // change.
            for (int i = 0; i < 256; i++)
            {
                if (!layoutAlg.NextIteration())
                    break;
            }
            LayoutWindow[] layoutWindows = layoutAlg.Windows;

            // Bounds that enclose every laid-out window; the empty check above guarantees at least
            // one window.
            RectangleF bounds = layoutWindows[0].WorkingBounds;
            for (int i = 1; i < layoutWindows.Length; i++)
                bounds = RectangleF.Union(bounds, layoutWindows[i].WorkingBounds);

            // Calculate scale and offset.
            double scale = Math.Min(workingBounds.Width / bounds.Width, workingBounds.Height / bounds.Height);
            // The layout is never enlarged. For a 1000 by 500 area and a 2000 by 500 layout, scale
            // is min(0.5, 1) = 0.5, which gives a 1000 by 250 result.
            scale = Math.Min(scale, 1.0);
            double offsetX = -bounds.Left * scale;
            double offsetY = -bounds.Top * scale;

            // Center.
            offsetX += workingBounds.Left + (workingBounds.Width - bounds.Width * scale) / 2.0;
            // Continuing the example, the 250 units of spare height are split evenly, which moves
            // the layout down by 125.
            offsetY += workingBounds.Top + (workingBounds.Height - bounds.Height * scale) / 2.0;

            // Inset taken off every side of each tile. It scales with the session's overall
            // working width, not with this screen's width.
            double halfOffset = RuntimeSettings.TileViewPadding * Session.WorkingBounds.Width / 2.0;

            // Transform and secondly find in screens.
            for (int i = 0; i < layoutWindows.Length; i++)
            {
                RectangleF tfBounds = layoutWindows[i].WorkingBounds;
                double left = tfBounds.Left * scale + offsetX;
                double right = tfBounds.Right * scale + offsetX;
                double top = tfBounds.Top * scale + offsetY;
                double bottom = tfBounds.Bottom * scale + offsetY;

                left += halfOffset;
                top += halfOffset;
                right -= halfOffset;
                bottom -= halfOffset;

                int index = layoutWindows[i].Index;
                // Index is the window's position in the per-screen list, so screenIndices maps it
                // back to its index in _windows.
                _thumbnailRects[screenIndices[index]] = RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);
            }
        }

        private void Layout()
        {
            if (_windows.Count == 0)
                return;

            Screen[] screens = Session.Screens;
            
            RectangleF[] screenBounds = new RectangleF[screens.Length];
            for (int i = 0; i < screens.Length; i++)
                screenBounds[i] = Utility.Transform(Session.ScreenToWorldTransform, screens[i].WorkingArea);

            int[] windowScreenIndices = new int[_windows.Count];
            
            for (int i = 0; i < _windows.Count; i++)
            {
                // A window that overlaps no screen keeps screen 0. When two screens overlap a
                // window equally, the lower index wins because the test is strictly greater.
                int maxIndex = 0;
                float maxArea = 0;
                RectangleF windowBounds = _windows[i].Bounds;
                for (int j = 0; j < screens.Length; j++)
                {
                    RectangleF intBounds = RectangleF.Intersect(screenBounds[j], windowBounds);
                    float intArea = intBounds.Width * intBounds.Height;
                    if (intArea > maxArea)
                    {
                        maxIndex = j;
                        maxArea = intArea;
                    }
                }

                windowScreenIndices[i] = maxIndex;
            }

            List<int> screenIndices = new List<int>(_windows.Count);
            for (int i = 0; i < screens.Length; i++)
            {
                // Reused for each screen; LayoutScreen finishes with the list before it returns,
                // so clearing it for the next screen is harmless.
                screenIndices.Clear();
                for (int j = 0; j < windowScreenIndices.Length; j++)
                {
                    if (windowScreenIndices[j] == i)
                        screenIndices.Add(j);
                }

                LayoutScreen(screenIndices, screenBounds[i]);
            }
        }

        private void BeginTransitionAnimation()
        {
            double duration = TransitionDuration;

            // The desktop and every window animate from their present state, so a transition that
            // starts mid-animation does not jump.
            Session.Desktop.BeginAnimationFromCurrent(duration, RuntimeSettings.DesktopOpacity);

            double windowOpacity = RuntimeSettings.WindowOpacity;
            for (int i = 0; i < _windows.Count; i++)
                _windows[i].BeginAnimationFromCurrent(duration, _thumbnailRects[i], windowOpacity);
        }

        private void UpdateSelectedWindowAnimation()
        {
            // Acts only on a change: the old window plays its exit animation, then the new one its
            // enter animation, and -1 on either side means no window.
            if (_selectedWindowIndex != Session.SelectedWindowIndex)
            {
                if (_selectedWindowIndex != -1)
                {
                    ApplicationWindow window = _windows[_selectedWindowIndex];
                    window.BeginSelectionAnimation(AnimationDirection.Exit, _thumbnailRects[_selectedWindowIndex]);
                }

                _selectedWindowIndex = Session.SelectedWindowIndex;
                if (_selectedWindowIndex != -1)
                {
                    ApplicationWindow window = _windows[_selectedWindowIndex];
                    window.BeginSelectionAnimation(AnimationDirection.Enter, _thumbnailRects[_selectedWindowIndex]);
                }
            }
        }

        void Desktop_AnimationFinished(object sender, EventArgs e)
        {
            // Only the first finish counts; later desktop animations do not replay the selection.
            if (!_ready)
            {
                _ready = true;
                UpdateSelectedWindowAnimation();
                UpdateHandCursor(Session.MousePosition);
            }
        }

        protected override void BeginTransitionCore()
        {
            // Setup event and grab windows.
            Session.Desktop.EndAnimation(); // end desktop on last view animation
            // Paired with the unsubscription in Dispose.
            Session.Desktop.AnimationFinished += new EventHandler(Desktop_AnimationFinished);
            _windows = Session.Windows;
            // Allocated before Layout, which fills it.
            _thumbnailRects = new RectangleF[_windows.Count];

            // Calculate and animate.
            Layout();
            BeginTransitionAnimation();
        }

        public override void SelectNextWindow(bool nextWindow)
        {
            if (_windows.Count == 0)
                return;

            // Sort in row-major order and group windows into rows.
            int groups = 0;
            // Row number of each window, indexed by window index.
            int[] windowGroups = new int[_windows.Count];
            int[] windowIndices = new int[_windows.Count];
            
            for (int i = 0; i < windowIndices.Length; i++)
                windowIndices[i] = i;

            // Orders windows by the top of their tiles, so rows are formed from top to bottom.
            Array.Sort(windowIndices, delegate(int x, int y)
            {
                return _thumbnailRects[x].Y.CompareTo(_thumbnailRects[y].Y);
            });  

            for (int i = 0; i < _windows.Count; i++)
            {
                int group = -1;
                int index = windowIndices[i];
                RectangleF bounds = _thumbnailRects[index];

                // The window joins the first existing row in which it overlaps vertically, by at
                // least 0.01, with every earlier window already in that row. Tiles spanning 0 to
                // 100 and 50 to 150 share a row, while 0 to 100 and 100 to 200 do not.
                for (int j = 0; j < groups; j++)
                {
                    group = j;
                    
                    // Try adding to the current group and evaluate top and bottom intersections.
                    for (int k = i - 1; k >= 0; k--)
                    {
                        int prevIndex = windowIndices[k];
                        if (windowGroups[prevIndex] == j)
                        {
                            RectangleF prevBounds = _thumbnailRects[prevIndex];
                            float top = Math.Max(bounds.Top, prevBounds.Top);
                            float bottom = Math.Min(bounds.Bottom, prevBounds.Bottom);
                            if (bottom - top < .01f)
                            {
                                group = -1;
                                break;
                            }
                        }
                    }

                    if (group != -1)
                        break;
                }

                // Without a fitting row, the window starts a new one, numbered after the existing
                // rows.
                if (group == -1)
                    windowGroups[index] = groups++;
                else
                    windowGroups[index] = group;
            }

            // Reading order: by row number first, then by left edge within a row.
            Comparison<int> comparison = delegate(int x, int y)
            {
                int xGroup = windowGroups[x];
                int yGroup = windowGroups[y];
                if (xGroup == yGroup)
                    return _thumbnailRects[x].Left.CompareTo(_thumbnailRects[y].Left);
                else
                    return xGroup.CompareTo(yGroup);
            };

            Array.Sort(windowIndices, comparison);

            // Select next window, row-major order.
            int windowIndex = Array.IndexOf<int>(windowIndices, Session.SelectedWindowIndex);
            if (nextWindow)
            {
                windowIndex++;
                if (windowIndex >= _windows.Count)
                    windowIndex = 0;
            }
            else
            {
                windowIndex--;
                if (windowIndex < 0)
                    windowIndex = _windows.Count - 1;
            }

            Session.SelectedWindowIndex = windowIndices[windowIndex];
        }

        public override bool HandleMouseMove(MouseEventArgs e)
        {
            UpdateHandCursor(e.Location);
            SelectWindowAtPoint(e.Location);
            base.HandleMouseMove(e);
            // Mouse movement is always reported as handled.
            return true;
        }

        public override bool HandleSelectedWindowChanged()
        {
            bool result = false;
            
            // Before the desktop animation finishes, only the Session's index changes;
            // Desktop_AnimationFinished plays the animation later.
            if (_ready)
            {
                result = true;
                UpdateSelectedWindowAnimation();
            }

            // Returns true if either this view or the base class handled the change.
            if (!base.HandleSelectedWindowChanged())
                return result;

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same method and instance removes the subscription made in
            // BeginTransitionCore.
            Session.Desktop.AnimationFinished -= new EventHandler(Desktop_AnimationFinished);
            base.Dispose(disposing);
        }

        #endregion
    }
}
