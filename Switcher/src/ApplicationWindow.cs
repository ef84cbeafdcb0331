using System;
using System.Text;
using Switcher.TileLayout;
using System.Windows.Forms;
using System.Drawing;
using Switcher.Animation;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Switcher
{
    /// <summary>
    /// Represents a window displayed in the application.
    /// </summary>
    public sealed class ApplicationWindow : IDisposable, ILayoutWindowText
    {
        /// <summary>
        /// A minimized window has no on-screen position, so its animation begins and ends at a copy
        /// of its target moved down by this fraction of its height.
        /// </summary>
        private const float MinimizedWindowBeginVerticalOffsetFactor = .1f;
        /// <summary>
        /// Area factor applied after the vertical offset, so the minimized window appears slightly
        /// smaller than its target.
        /// </summary>
        private const float MinimizedWindowBeginAreaScale = .9f;

        /// <summary>
        /// Occurs when an animation associated with this application window has finished.  An animation can be either
        /// a bounds change or an opacity change animation.
        /// </summary>
        public event EventHandler AnimationFinished
        {
            // The shared animation group is subscribed to only while at least one handler exists,
            // and unsubscribed when the last one is removed.
            add
            {
                if (_animationFinished == null)
                {
                    _animation.ChildrenAnimationFinished += new EventHandler(_animation_ChildrenAnimationFinished);
                }
                _animationFinished += value;
            }
            remove
            {
                _animationFinished -= value;

                if (_animationFinished == null)
                {
                    // A new delegate still unsubscribes the earlier one, because delegate equality
                    // compares target and method.
                    _animation.ChildrenAnimationFinished -= new EventHandler(_animation_ChildrenAnimationFinished);
                }
            }
        }
        void _animation_ChildrenAnimationFinished(object sender, EventArgs e)
        {
            if (_animationFinished != null)
            {
                _animationFinished(this, e);
            }
        }
        private event EventHandler _animationFinished;

        /// <summary>
        /// Occurs when this application window has finished bounds change animating.
        /// </summary>
        public event EventHandler RectangleAnimationFinished
        {
            add
            {
                _rectangleAnimationFinished += value;
            }
            remove
            {
                _rectangleAnimationFinished -= value;
            }
        }
        private event EventHandler _rectangleAnimationFinished;

        /// <summary>
        /// Occurs when this application window has finished opacity change animating.
        /// </summary>
        public event EventHandler OpacityAnimationFinished
        {
            add
            {
                _opacityAnimationFinished += value;
            }
            remove
            {
                _opacityAnimationFinished -= value;
            }
        }
        private event EventHandler _opacityAnimationFinished;

        private AnimationGroup _animation = new AnimationGroup();
        private bool _firstAnimation = true;
        private Thumbnail _thumbnail;
        private RectangleF _windowBounds;
        private RectangleF _screenBounds;
        private bool _minimized;
        private ApplicationWindowEnding _ending;

        private ValueAnimation<RectangleF> _boundsAnimation;
        private ValueAnimation<double> _opacityAnimation;

        /// <summary>
        /// Creates a new <c>ApplicationWindow</c> using the given <c>Thumbnail</c>.
        /// </summary>
        /// <param name="screenToWorldTransform">A <c>Matrix</c> that transforms a world point to 
        /// the screen position where it should be animated from when first shown. Usually the
        /// inverse transform of the overview transform is given.</param>
        public ApplicationWindow(Thumbnail thumbnail, AnimationGroup animation, Matrix screenToWorldTransform)
        {
            if (thumbnail == null)
            {
                throw new ArgumentNullException("thumbnail");
            }
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            _thumbnail = thumbnail;
            SetupWindowBounds(screenToWorldTransform);
            SetupAnimators(animation);
        }

        /// <summary>
        /// Finalizes this <c>ApplicationWindow</c>.
        /// </summary>
        ~ApplicationWindow()
        {
            Dispose(false);
        }

        /// <summary>
        /// Records the window's bounds in screen coordinates and maps them through the given
        /// transform into world coordinates.
        /// </summary>
        private void SetupWindowBounds(Matrix screenToWorldTransform)
        {
            RectangleF windowBounds;

            // If window is desktop, bounds is the entire screen
            if (IsDesktopWindow)
            {
                windowBounds = Screen.PrimaryScreen.Bounds;
            }

            // If window is minimized, retrieve restored window bounds
            else if (((NativeMethods.WindowStyles)(int)(NativeMethods.GetWindowLongPtr(_thumbnail.SourceWindowHandle, 
                NativeMethods.WindowLong.Style)) & NativeMethods.WindowStyles.Minimize) != 0)
            {
                _minimized = true;

                NativeMethods.WindowPlacement placement = new NativeMethods.WindowPlacement();
                // The structure length must be set before GetWindowPlacement, or the call fails.
                placement.Length = (uint)Marshal.SizeOf(typeof(NativeMethods.WindowPlacement));

                NativeMethods.GetWindowPlacement(_thumbnail.SourceWindowHandle, ref placement);

                // The normal rectangle is only where the window reappears when it restores to
                // normal size. A window that restores to maximized is asked for its maximized size
                // instead.
                if ((placement.Flags & NativeMethods.WindowPlacementFlags.RestoreToMaximized) == 0)
                {
                    windowBounds = placement.NormalRectangle.ToRectangleF();
                }
                else
                {
                    NativeMethods.MinMaxInfo minMaxInfo;
                    IntPtr result;

                    // The timeout of 50 ms with AbortIfHung keeps a hung application from stalling
                    // the overview while it is being built. The call returns nonzero on success.
                    result = NativeMethods.SendGetMinMaxInfo(_thumbnail.SourceWindowHandle, NativeMethods.WindowMessages.GetMinMaxInfo,
                        IntPtr.Zero, out minMaxInfo, NativeMethods.SendMessageTimeoutFlags.Block | NativeMethods.SendMessageTimeoutFlags.AbortIfHung, 50, out result);

                    if (result != IntPtr.Zero)
                    {
                        windowBounds = new RectangleF(minMaxInfo.MaximumPosition.X, minMaxInfo.MaximumPosition.Y,
                            minMaxInfo.MaximumSize.Width, minMaxInfo.MaximumSize.Height);
                    }
                    else
                    {
                        windowBounds = Screen.FromHandle(_thumbnail.SourceWindowHandle).WorkingArea;
                    }
                }
            }

            // Else, get the current window bounds
            else
            {
                NativeMethods.Rect bounds;
                NativeMethods.GetWindowRect(_thumbnail.SourceWindowHandle, out bounds);

                windowBounds = bounds.ToRectangleF();
            }

            // The screen bounds are kept so the thumbnail source rectangle can cover the whole
            // window at its real pixel size.
            _screenBounds = windowBounds;
            _windowBounds = Utility.Transform(screenToWorldTransform, windowBounds);
        }

        private void SetupAnimators(AnimationGroup animation)
        {
            animation.AddChild(_animation);

            // The destination rectangle is integral, so each animated value is rounded before it
            // is assigned.
            _boundsAnimation = new ValueAnimation<RectangleF>(AnimationInterpolators.GetTimeInterpolator<RectangleF>(
                AnimationInterpolationTime.SinePow, AnimationInterpolators.ValueInterpolator));
            _boundsAnimation.ValueUpdated += value =>
            {
                _thumbnail.DestinationRectangle = Rectangle.Round(value);
            };
            _boundsAnimation.AnimationFinished += (sender, e) =>
            {
                if (_rectangleAnimationFinished != null)
                {
                    _rectangleAnimationFinished(this, EventArgs.Empty);
                }
            };
            _animation.AddChild(_boundsAnimation);

            _opacityAnimation = new ValueAnimation<double>(AnimationInterpolators.GetTimeInterpolator<double>(
                AnimationInterpolationTime.Sine, AnimationInterpolators.ValueInterpolator));
            _opacityAnimation.ValueUpdated += value =>
            {
                _thumbnail.Opacity = value;
                _thumbnail.Apply();
            };
            _opacityAnimation.AnimationFinished += (sender, e) =>
            {
                if (_opacityAnimationFinished != null)
                {
                    _opacityAnimationFinished(this, EventArgs.Empty);
                }
            };
            _animation.AddChild(_opacityAnimation);

            // Seeding the current values makes later BeginFromCurrent calls start from the
            // window's real position. Hidden windows start fully transparent.
            _boundsAnimation.CurrentValue = _windowBounds;
            _opacityAnimation.CurrentValue = IsHiddenAtScreen ? 0 : 1;
        }

        /// <summary>
        /// Prepares the application window to start showing by settings the source rectangle to capture window
        /// and destination rectangle to project window. Call at the beginning of a session before rendering
        /// a session
        /// </summary>
        public void ShowStartingState()
        {
            if (IsDesktopWindow)
            {
                Rectangle monitorBounds = Screen.PrimaryScreen.Bounds;

                Point point = monitorBounds.Location;
                // The shell window's client coordinates need not match screen coordinates, so the
                // primary monitor's origin is converted before it is used as the capture origin.
                NativeMethods.ScreenToClient(Handle, ref point);

                _thumbnail.SourceRectangle = new Rectangle(point, monitorBounds.Size);
            }
            else
            {
                // Captures the whole window from its own origin at the size it has on screen.
                _thumbnail.SourceRectangle = new Rectangle(0, 0, (int)Math.Round(_screenBounds.Width), (int)Math.Round(_screenBounds.Height));
            }

            // Hidden windows are not projected here, so they stay invisible until an animation
            // fades them in.
            if (!IsHiddenAtScreen)
            {
                _thumbnail.DestinationRectangle = Rectangle.Round(_windowBounds);
                _thumbnail.Opacity = 1.0;
                _thumbnail.Apply();
            }
        }

        /// <summary>
        /// Starts bounds animation of the <c>ApplicationWindow</c> with an option of changing opacity alongside.
        /// </summary>
        public void BeginAnimationFromCurrent(double duration, RectangleF toRectangle, double toOpacity)
        {
            VerifyNotDisposed();

            // The first animation of a minimized window starts from a shrunk, lowered copy of its
            // target. Its restored bounds were never visible on screen. For a target 100 high, the
            // copy is moved down 10 before it is scaled.
            if (_firstAnimation && _minimized)
            {
                RectangleF startRectangle = GetMinimizedStartingRectangle(toRectangle);
                _boundsAnimation.Begin(duration, startRectangle, toRectangle);
            }
            else
            {
                _boundsAnimation.BeginFromCurrent(duration, toRectangle);
            }
            // Cleared after any first call, so later animations always continue from the current
            // value.
            _firstAnimation = false;

            _opacityAnimation.BeginFromCurrent(duration, toOpacity);
        }

        /// <summary>
        /// Starts bounds and opacity animation of the <c>ApplicationWindow</c> from current bounds and opacity
        /// to selection.
        /// </summary>
        public void BeginSelectionAnimation(AnimationDirection direction, RectangleF baseRect)
        {
            VerifyNotDisposed();

            // Enter zooms the base rectangle by area and applies the selected opacity. Exit
            // returns to the base rectangle and the normal opacity.
            if (direction == AnimationDirection.Enter)
            {
                BeginAnimationFromCurrent(
                    RuntimeSettings.WindowSelectionAnimationDuration,
                    Utility.ScaleByArea(baseRect, (float)RuntimeSettings.SelectedWindowZoom),
                    RuntimeSettings.SelectedWindowOpacity);
            }
            else if (direction == AnimationDirection.Exit)
            {
                BeginAnimationFromCurrent(RuntimeSettings.WindowSelectionAnimationDuration, baseRect, RuntimeSettings.WindowOpacity);
            }
            else
            {
                throw new ArgumentException("Invalid AnimationDirection value", "direction");
            }
        }

        /// <summary>
        /// Starts bounds and opacity animation of the <c>ApplicationWindow</c> to its destination bounds
        /// or minimized bounds
        /// </summary>
        public void BeginEndAnimation(double duration)
        {
            VerifyNotDisposed();

            // A window shrinks and fades out in two cases: it is marked to be minimized, or it was
            // minimized and is not being activated. An activated minimized window instead returns
            // to its restored bounds.
            if ((_minimized && _ending != ApplicationWindowEnding.Activate) || _ending == ApplicationWindowEnding.Minimize)
            {
                RectangleF endRectangle = GetMinimizedStartingRectangle(_boundsAnimation.CurrentValue);
                _boundsAnimation.BeginFromCurrent(duration, endRectangle);
                _opacityAnimation.BeginFromCurrent(duration, 0);
            }
            else if (IsHiddenDesktopAtScreen)
            {
                _boundsAnimation.BeginFromCurrent(duration, _windowBounds);
                _opacityAnimation.BeginFromCurrent(duration, 0);
            }
            else
            {
                _boundsAnimation.BeginFromCurrent(duration, _windowBounds);
                _opacityAnimation.BeginFromCurrent(duration, 1);
            }
        }
        
        /// <summary>
        /// Applies the <c>ApplicationWindowEnding</c> action on the window.
        /// </summary>
        /// <param name="state">The state to act on.</param>
        public void ApplyEnding(SessionCloseState state)
        {
            VerifyNotDisposed();

            // Closing runs at the start of the closing animation and Closed runs after it. Any
            // other value is rejected.
            switch (state)
            {
                case SessionCloseState.Closing:

                    switch (_ending)
                    {
                        case ApplicationWindowEnding.Activate:
                            // Sets the Thumbnail to the top of the z-order so that the selected application
                            // window goes to the foreground without flashing
                            _thumbnail.BringToFront();
                            break;

                        case ApplicationWindowEnding.Minimize:
                            // Minimize the window at the beginning of the closing. This is to synchronize the initial minimize
                            // flash so that it isn't in the middle of the overview momentarily like it does when started at the end
                            // of the closing.
                            if (!IsDesktopWindow)
                            {
                                // Window operations act on the root owner, so a selected owned
                                // window affects its owning top-level window.
                                IntPtr windowHandle = GetWindowOperationTarget();
                                NativeMethods.WindowPlacement placement = new NativeMethods.WindowPlacement();
                                placement.Length = (uint)Marshal.SizeOf(typeof(NativeMethods.WindowPlacement));
                                NativeMethods.GetWindowPlacement(windowHandle, ref placement);
                                // ShowMinNoActive minimizes without taking activation. Going
                                // through the placement keeps the stored restore rectangle.
                                placement.ShowCommand = NativeMethods.ShowWindowCommand.ShowMinNoActive;
                                NativeMethods.SetWindowPlacement(windowHandle, ref placement);
                            }
                            break;
                    }
                    break;

                case SessionCloseState.Closed:
                    if (_ending == ApplicationWindowEnding.Activate)
                    {
                        IntPtr target = GetWindowOperationTarget();

                        // Only a window that was minimized when the session began is restored. It
                        // comes back maximized if it was maximized before minimizing.
                        if(_minimized)
                        {
                            NativeMethods.WindowPlacement placement;
                            placement = new NativeMethods.WindowPlacement();
                            placement.Length = (uint)Marshal.SizeOf(typeof(NativeMethods.WindowPlacement));
                            NativeMethods.GetWindowPlacement(target, ref placement);
                            if ((placement.Flags & NativeMethods.WindowPlacementFlags.RestoreToMaximized) == 0)
                            {
                                placement.ShowCommand = NativeMethods.ShowWindowCommand.Restore;
                            }
                            else
                            {
                                placement.ShowCommand = NativeMethods.ShowWindowCommand.ShowMaximized;
                            }
                            NativeMethods.SetWindowPlacement(target, ref placement);
                        }
                        // Activation runs after the restore, so the window comes to the foreground
                        // in its restored state.
                        NativeMethods.SetForegroundWindow(target);
                    }
                    break;

                default:
                    throw new ArgumentException("Invalid SessionCloseState value", "state");
            }
        }
        
        /// <summary>
        /// Gets the window's title using various methods.
        /// </summary>
        /// <returns>Returns empty string when no title was able to be retrieved.</returns>
        public string GetWindowTitle()
        {
            VerifyNotDisposed();

            int length = NativeMethods.GetWindowTextLength(Handle);

            if (length > 0)
            {
                // One extra character is reserved for the terminating null, which GetWindowText
                // counts in its buffer size.
                StringBuilder builder = new StringBuilder(length + 1);
                
                if (NativeMethods.GetWindowText(Handle, builder, builder.Capacity) > 0)
                {
                    return builder.ToString();
                }
            }

            // This is also returned when the window has no text or the text read fails.
            return string.Empty;
        }

        /// <summary>
        /// Gets the handle of the window.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                VerifyNotDisposed();
                return _thumbnail.SourceWindowHandle;
            }
        }

        /// <summary>
        /// Gets the current bounds of the window.
        /// </summary>
        public RectangleF Bounds
        {
            get
            {
                VerifyNotDisposed();
                return _windowBounds;
            }
        }

        /// <summary>
        /// Gets if the window is minimized.
        /// </summary>
        public bool IsMinimized
        {
            get
            {
                VerifyNotDisposed();
                return _minimized;
            }
        }

        /// <summary>
        /// Gets or sets the ending action for the window.
        /// </summary>
        /// <exception cref="ObjectDisposedException">This <c>ApplicationWindow</c> is disposed.</exception>
        public ApplicationWindowEnding Ending
        {
            get
            {
                VerifyNotDisposed();
                return _ending;
            }
            set
            {
                VerifyNotDisposed();

                // Minimize is silently ignored for the desktop and for windows without a minimize
                // box. The previous ending is kept and no exception is thrown.
                bool allow = true;

                if (value == ApplicationWindowEnding.Minimize)
                {
                    if (IsDesktopWindow)
                    {
                        allow = false;
                    }

                    if (allow)
                    {
                        IntPtr windowHandle = GetWindowOperationTarget();
                        // The style value is narrowed to 32 bits before it is tested for flags.
                        NativeMethods.WindowStyles style = (NativeMethods.WindowStyles)(uint)(int)NativeMethods.GetWindowLongPtr(windowHandle, NativeMethods.WindowLong.Style);

                        if ((style & NativeMethods.WindowStyles.MinimizeBox) == 0)
                        {
                            allow = false;
                        }
                    }
                }

                if (allow)
                {
                    _ending = value;
                }
            }
        }

        /// <summary>
        /// Gets the <c>Animator</c> of this window's upper-left and size values as a <c>RectangleF</c>.
        /// </summary>
        public ValueAnimation<RectangleF> BoundsAnimation
        {
            get
            {
                VerifyNotDisposed();
                return _boundsAnimation;
            }
        }

        /// <summary>
        /// Gets the <c>Animator</c> of this window's opacity value in the range from 0 to 1.
        /// </summary>
        public ValueAnimation<double> OpacityAnimation
        {
            get
            {
                VerifyNotDisposed();
                return _opacityAnimation;
            }
        }

        /// <summary>
        /// Gets a value determining whether any animation is being animated.
        /// </summary>
        public bool IsAnimating
        {
            get
            {
                VerifyNotDisposed();
                return _boundsAnimation.IsAnimating || _opacityAnimation.IsAnimating;
            }
        }

        /// <summary>
        /// Gets whether this <c>ApplicationWindow</c> is the desktop window.
        /// </summary>
        public bool IsDesktopWindow
        {
            get
            {
                VerifyNotDisposed();
                // The desktop is recognised by comparing against the shell window handle.
                return _thumbnail.SourceWindowHandle == NativeMethods.GetShellWindow();
            }
        }
        
        private void VerifyNotDisposed()
        {
            // A null thumbnail is the disposed marker used by every public member.
            if (_thumbnail == null) { throw new ObjectDisposedException("Window"); }
        }
        /// <summary>
        /// Animation references are cleared only on explicit disposal. The thumbnail is released on
        /// both the dispose and finalizer paths.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _boundsAnimation = null;
                _opacityAnimation = null;
            }

            if (_thumbnail != null)
            {
                _thumbnail.Dispose();
                _thumbnail = null;
            }

            GC.SuppressFinalize(this);
        }
        private IntPtr GetWindowOperationTarget()
        {
            return NativeMethods.GetAncestor(Handle, NativeMethods.AncestorType.RootOwner);
        }

        private bool IsHiddenAtScreen
        {
            get
            {
                // Minimized windows and a desktop outside Window mode are not visible on screen
                // when the session begins, so they start transparent.
                if (_minimized)
                {
                    return true;
                }

                if (IsHiddenDesktopAtScreen)
                {
                    return true;
                }

                return false;
            }
        }
        private bool IsHiddenDesktopAtScreen
        {
            get
            {
                // The desktop counts as hidden on screen in every desktop mode except Window.
                return (RuntimeSettings.DesktopMode != DesktopMode.Window) && IsDesktopWindow;
            }
        }
        
        #region IDisposable Members

        /// <summary>
        /// Disposes of this <c>ApplicationWindow</c>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// The struct parameter is a copy, so offsetting it never changes the caller's rectangle.
        /// </summary>
        private static RectangleF GetMinimizedStartingRectangle(RectangleF rect)
        {
            rect.Offset(0, rect.Height * MinimizedWindowBeginVerticalOffsetFactor);
            rect = Utility.ScaleByArea(rect, MinimizedWindowBeginAreaScale);
            return rect;
        }

        #region ILayoutWindowText Members

        /// <summary>
        /// The layout text is read live on every access and is never cached.
        /// </summary>
        string ILayoutWindowText.Text
        {            
            get
            {
                return GetWindowTitle();
            }
        }

        #endregion
    }
}
