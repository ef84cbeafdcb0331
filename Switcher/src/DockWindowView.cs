using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Switcher.Input;

namespace Switcher
{
    /// <summary>
    /// Implements the Dock window view.
    /// </summary>
    public class DockWindowView : WindowView
    {
        bool _ready;
        IList<ApplicationWindow> _windows;
        RectangleF _dockOuterRect;
        RectangleF[] _dockRects;
        RectangleF _contentRect;
        ApplicationWindowActivator _contentWindow;
        ApplicationWindowActivator _hoverWindow;
        int _oldContentAnimatingWindow = -1;

        public DockWindowView(WindowSession session, AnimationGroup animation)
            : base(session, animation)
        {
        }

        #region Layout

        RectangleF GetContentRectangle(int index)
        {
            // Fitting without magnification means a small window is never enlarged past its real
            // size in the content area.
            return Utility.Center(_windows[index].Bounds, _contentRect,
                CenterScalingMode.FitNoMagnification);
        }

        void HoverWindowAtPoint(Point pt)
        {
            int windowIndex;
            ApplicationWindow window;

            Session.HitTest(pt, out windowIndex, out window);
            _hoverWindow.Value = windowIndex;
            // A window that the hover activator refuses is no hover either, so the window hovered
            // before is let go.
            if (_hoverWindow.Value != windowIndex)
                _hoverWindow.Value = -1;
        }

        /// <summary>
        /// Dock mode, part 1: Portray the windows as consecutive sections
        /// along the chosen orientation, keeping their aspect but applying a
        /// magnification.
        /// </summary>
        void ArrangeConsecutively(Orientation orientation, float maxSize,
            out RectangleF bounds, out RectangleF[] rects)
        {
            bounds = RectangleF.Empty;
            rects = new RectangleF[_windows.Count];
            // Every rectangle is laid out from the origin, so the caller's bounds start at 0,0.
            // DockWindows then maps them into screen space.
            PointF location = Point.Empty;

            // Iterate and calculate each rectangle in proper order, aligning
            // the upper left corner of each along the orientation axis.
            for (int i = 0; i < _windows.Count; i++)
            {
                SizeF sz = _windows[i].Bounds.Size;
                float scale;
                float offsetX = 0, offsetY = 0;

                // Compute magnification.
                if (orientation == Orientation.Horizontal)
                {
                    // A zero height would make the scale divide by zero, so such a window gets
                    // scale 0 and an empty rectangle, and the next window starts at the same spot.
                    // For example, with maxSize 100, an 800x600 window gets scale 1/6 and a
                    // 133.3x100 rectangle, and the next window starts at X 133.3.
                    scale = sz.Height > 0 ? maxSize / sz.Height : 0;
                    offsetX = sz.Width * scale;
                }
                else
                {
                    // Same rule for the vertical strip, where width is the fixed dimension. For
                    // example, with maxSize 100, a 400x300 window becomes 100x75 and advances Y by
                    // 75.
                    scale = sz.Width > 0 ? maxSize / sz.Width : 0;
                    offsetY = sz.Height * scale;
                }

                // Compute the ending bounds.
                rects[i] = new RectangleF(location.X, location.Y,
                    sz.Width * scale, sz.Height * scale);

                // The first rectangle seeds the bounds, so the running union never starts from
                // RectangleF.Empty.
                if (i == 0)
                    bounds = rects[i];
                else
                    bounds = RectangleF.Union(bounds, rects[i]);

                // Advance to next position.
                location.X += offsetX;
                location.Y += offsetY;
            }
        }

        /// <summary>
        /// Dock mode, part 2: Dock the windows along the specified screen
        /// edge, bounding the aggregate size of everything.
        /// </summary>
        void DockWindows(RectangleF windowBounds, RectangleF[] windowRects,
            ScreenEdge edge, float paddingSize, out RectangleF dockBounds,
            out RectangleF[] dockRects, out RectangleF contentRect)
        {
            dockRects = new RectangleF[windowRects.Length];

            // Get the working bounds from the session.
            RectangleF workingBounds = Session.WorkingBounds;

            // Compute the bounds within which all windows should be contained.
            Orientation orientation;
            RectangleF dockBounds0;
            // Only the four screen edges are supported. Any other value throws before anything has
            // been laid out.
            switch (edge)
            {
            case ScreenEdge.Top:
                dockBounds0 = new RectangleF(workingBounds.X, workingBounds.Y,
                    workingBounds.Width, windowBounds.Height);
                orientation = Orientation.Horizontal;
                break;
            case ScreenEdge.Bottom:
                dockBounds0 = new RectangleF(workingBounds.X,
                    workingBounds.Bottom - windowBounds.Height,
                    workingBounds.Width, windowBounds.Height);
                orientation = Orientation.Horizontal;
                break;
            case ScreenEdge.Left:
                dockBounds0 = new RectangleF(workingBounds.X, workingBounds.Y,
                    windowBounds.Width, workingBounds.Height);
                orientation = Orientation.Vertical;
                break;
            case ScreenEdge.Right:
                dockBounds0 = new RectangleF(workingBounds.Right - windowBounds.Width,
                    workingBounds.Y, windowBounds.Width, workingBounds.Height);
                orientation = Orientation.Vertical;
                break;
            default:
                throw new InvalidOperationException();
            }

            // Compute the padded bounding rectangle within which the dock
            // bounds are to be found.
            RectangleF paddedBounds0 = dockBounds0;
            // Negative inflation shrinks the rectangle by paddingSize on every side, so the
            // padding is removed twice from each dimension.
            paddedBounds0.Inflate(-paddingSize, -paddingSize);

            // Compute and center the dock bounds.
            dockBounds = Utility.Center(windowBounds, paddedBounds0,
                CenterScalingMode.FitNoMagnification);

            // Center placed the strip in the middle on both axes, so it is now pinned flush
            // against the padded edge it docks to.
            switch (edge)
            {
            case ScreenEdge.Top:
                dockBounds.Y = paddedBounds0.Y;
                break;
            case ScreenEdge.Bottom:
                dockBounds.Y = paddedBounds0.Bottom - dockBounds.Height;
                break;
            case ScreenEdge.Left:
                dockBounds.X = paddedBounds0.X;
                break;
            case ScreenEdge.Right:
                dockBounds.X = paddedBounds0.Right - dockBounds.Width;
                break;
            default:
                throw new InvalidOperationException();
            }

            // Apply to all the windows, affinely translating and scaling them.
            float scaleX = dockBounds.Width / windowBounds.Width;
            float scaleY = dockBounds.Height / windowBounds.Height;
            float translateX = dockBounds.X;
            float translateY = dockBounds.Y;
            for (int i = 0; i < dockRects.Length; i++)
            {
                RectangleF rect = windowRects[i];
                dockRects[i] = new RectangleF(
                    rect.X * scaleX + translateX,
                    rect.Y * scaleY + translateY,
                    rect.Width * scaleX,
                    rect.Height * scaleY);
            }

            // Compute the content rectangle by bounding the remainder of
            // space along the screen edge where stuff's gone.
            RectangleF dockBounds1 = dockBounds;
            // Padding is added back so that the content area begins beyond the dock plus its
            // margin. It is then shrunk again below to leave a margin on the content side too.
            dockBounds1.Inflate(paddingSize, paddingSize);
            if (orientation == Orientation.Horizontal)
                contentRect = new RectangleF(workingBounds.X,
                    edge == ScreenEdge.Top ? dockBounds1.Bottom : workingBounds.Y,
                    workingBounds.Width, workingBounds.Height - dockBounds1.Height);
            else
                contentRect = new RectangleF(
                    edge == ScreenEdge.Left ? dockBounds1.Right : workingBounds.X,
                    workingBounds.Y, workingBounds.Width - dockBounds1.Width,
                    workingBounds.Height);
            contentRect.Inflate(-paddingSize, -paddingSize);
        }

        void SetupActivators()
        {
            double duration = TransitionDuration;

            _contentWindow = new ApplicationWindowActivator(_windows, false);
            _contentWindow.Changed += delegate(object sender, ObservableValueEventArgs<int> e)
            {
                // Fade the old selection.
                _oldContentAnimatingWindow = e.OldValue;
                // -1 means there was no earlier selection, which is the case on the first
                // assignment during BeginTransitionCore.
                if (e.OldValue != -1)
                    _windows[e.OldValue].BeginAnimationFromCurrent(duration,
                        _dockRects[e.OldValue],
                        RuntimeSettings.WindowOpacity);

                // Dock mode bug fix: It's possible for the selected window
                // index to have changed under us while we were busy showing
                // it.  When that happens we need to stop displaying the
                // window that was being hovered because we are going to make
                // that window the center and must fade out the hilite too.
                if (_hoverWindow.Value == e.NewValue)
                    _hoverWindow.Value = -1;

                // Perform the animation in the opposite direction
                _windows[e.NewValue].BeginAnimationFromCurrent(duration,
                    GetContentRectangle(e.NewValue),
                    RuntimeSettings.SelectedWindowOpacity);
            };

            _hoverWindow = new ApplicationWindowActivator(_windows, true);
            _hoverWindow.Changing += delegate(object sender, CancelObservableValueEventArgs<int> e)
            {
                // Hovering is refused for the window shown in the content area and for the one
                // still animating out of it. Otherwise the highlight would play over a window that
                // is not yet back in the dock.
                if (e.NewValue == _contentWindow.Value
                    || (e.NewValue == _oldContentAnimatingWindow
                    && _oldContentAnimatingWindow != -1))
                    e.Cancel = true;  // avoid selecting the same window
            };
            _hoverWindow.Changed += delegate(object sender, ObservableValueEventArgs<int> e)
            {
                // Fade out old highlight.
                if (e.OldValue != -1)
                    _windows[e.OldValue].BeginSelectionAnimation(
                        AnimationDirection.Exit,
                        _dockRects[e.OldValue]);

                // Fade in new highlight.
                if (e.NewValue != -1)
                    _windows[e.NewValue].BeginSelectionAnimation(
                        AnimationDirection.Enter,
                        _dockRects[e.NewValue]);
            };
        }

        void Desktop_AnimationFinished(object sender, EventArgs e)
        {
            // Exit animation finished means current window is ready.
            if (!_ready)
            {
                _ready = true;
                UpdateHandCursor(Session.MousePosition);
            }
        }

        void Window_AnimationFinished(object sender, EventArgs e)
        {
            // Test whether the old window is still animating.
            if (_oldContentAnimatingWindow != -1
                && !_windows[_oldContentAnimatingWindow].IsAnimating)
                _oldContentAnimatingWindow = -1;

            // Where there's a window, there's a cursor icon.. or possibly not,
            // but not error worthy if nobody cares.
            UpdateHandCursor(Session.MousePosition);
        }
        #endregion

        #region WindowView Overrides

        protected override void BeginTransitionCore()
        {
            _windows = Session.Windows;
            // With no windows, no handlers are hooked and the dock rectangles and activators stay
            // unset. The other handlers rely on Count or null checks for this case.
            if (_windows.Count == 0)
                return;  // avoid overhead

            // Stop whatever the desktop was doing before hand.
            Session.Desktop.EndAnimation();

            // Learn when things are done animating.
            Session.Desktop.AnimationFinished += Desktop_AnimationFinished;
            for (int i = 0; i < _windows.Count; i++)
                _windows[i].AnimationFinished += Window_AnimationFinished;

            // Kick off the transition animation.
            double duration = TransitionDuration;

            // Dock the windows along the edge, making as much room in the
            // middle as possible where the background can show through.
            ScreenEdge dockEdge = RuntimeSettings.DockViewDockEdge;

            // Compute an approximation of where the windows need to go.
            RectangleF workbench0 = Session.WorkingBounds;

            Orientation orientation;
            float maxSize, paddingSize;
            switch (dockEdge)
            {
            case ScreenEdge.Top:
            case ScreenEdge.Bottom:
                orientation = Orientation.Horizontal;
                // The dock size setting is a fraction of the axis across the strip, and the
                // padding is a fraction of the axis along it.
                maxSize = (float)(workbench0.Height * RuntimeSettings.DockViewDockSize);
                paddingSize = (float)(workbench0.Width * RuntimeSettings.DockViewDockPadding);
                break;
            case ScreenEdge.Left:
            case ScreenEdge.Right:
                orientation = Orientation.Vertical;
                maxSize = (float)(workbench0.Width * RuntimeSettings.DockViewDockSize);
                paddingSize = (float)(workbench0.Height * RuntimeSettings.DockViewDockPadding);
                break;
            default:
                throw new InvalidOperationException();
            }

            // Determine the arrangement of windows along the dimension for
            // which they will be consecutively ordered, aligning the upper
            // left corners of each window along the axis.
            RectangleF bounds0;
            RectangleF[] rects0;
            ArrangeConsecutively(orientation, maxSize, out bounds0, out rects0);

            // Dock the windows along the appropriate screen edge.
            DockWindows(bounds0, rects0, dockEdge, paddingSize, out _dockOuterRect,
                out _dockRects, out _contentRect);

            // Once again pad this out since the background behind the thumbnails
            // is to be drawn inclusive of the padding.
            _dockOuterRect.Inflate(paddingSize, paddingSize);

            // Set up the content and hover rectangle swappers.
            SetupActivators();

            // Fade out the old current window and reveal the new one.
            _contentWindow.Value = Session.SelectedWindowIndex;

            for (int i = 0; i < _windows.Count; i++)
            {
                if (i != _contentWindow.Value)
                    _windows[i].BeginAnimationFromCurrent(duration, _dockRects[i],
                        RuntimeSettings.WindowOpacity);
            }

            // Fade the desktop.
            Session.Desktop.OpacityAnimation.BeginFromCurrent(duration,
                RuntimeSettings.DesktopOpacity);
        }

        public override bool HandleBackgroundPaint(Graphics graphics)
        {
            if (_windows.Count > 0)
            {
                // A fully opaque dark backdrop is drawn only behind the dock strip, including its
                // padding.
                using (Brush backgroundBrush = new SolidBrush(Color.FromArgb(0xff, 16, 16, 16)))
                    graphics.FillRectangle(backgroundBrush, _dockOuterRect);
                return true;
            }
            return base.HandleBackgroundPaint(graphics);
        }

        public override bool HandleMouseMove(MouseEventArgs e)
        {
            bool result = false;
            // Mouse input is ignored until the desktop's first animation finishes and sets _ready.
            if (_ready)
            {
                result = true;
                UpdateHandCursor(e.Location);
                switch (RuntimeSettings.DockViewSelectMode)
                {
                case DockViewSelectMode.ClickSelect:
                case DockViewSelectMode.ClickEnd:
                    HoverWindowAtPoint(e.Location);
                    break;
                case DockViewSelectMode.HoverSelect:
                    SelectWindowAtPoint(e.Location);
                    break;
                }
            }
            // The base view always sees the move, and either side's handling makes the result
            // true.
            if (base.HandleMouseMove(e))
                return true;
            return result;
        }

        public override bool HandleSelectedWindowChanged()
        {
            bool result = false;
            // The content activator is assigned only when the selection really differs, so no
            // animation restarts for the same index.
            if (_contentWindow.Value != Session.SelectedWindowIndex)
            {
                result = true;
                _contentWindow.Value = Session.SelectedWindowIndex;
            }
            if (base.HandleSelectedWindowChanged())
                return true;
            return result;
        }

        public override bool HandleCommand(Command command)
        {
            // Handle closing the pane for selection. With no windows the activators were never set
            // up. In ClickSelect mode the end command only selects the hovered window.
            if (command.Name.StartsWith("Session.End")
                && _hoverWindow != null && _hoverWindow.Value != -1)
            {
                Session.SelectedWindowIndex = _hoverWindow.Value;
                if (RuntimeSettings.DockViewSelectMode ==
                    DockViewSelectMode.ClickSelect)
                    return true;
            }
            return base.HandleCommand(command);
        }

        protected override bool SelectWindowAtPoint(PointF point)
        {
            int windowIndex;
            ApplicationWindow window;

            // Select the hovered window if possible.
            if (Session.HitTest(point, out windowIndex, out window)
                && windowIndex != Session.SelectedWindowIndex
                && windowIndex != _oldContentAnimatingWindow)
            {
                Session.SelectedWindowIndex = windowIndex;
                return true;
            }

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            // Unhook event handlers.
            Session.Desktop.AnimationFinished -= Desktop_AnimationFinished;
            // _windows is null when no transition began. The desktop unsubscription is harmless
            // even if it was never hooked.
            if (_windows != null)
                for (int i = 0; i < _windows.Count; i++)
                    _windows[i].AnimationFinished -= Window_AnimationFinished;
            base.Dispose(disposing);
        }
        #endregion
    }
}
