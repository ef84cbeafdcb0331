using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using Switcher.Animation;
using Switcher.Configuration;
using Switcher.UI;

namespace Switcher.Windowing {
  /// <summary>
  /// Represents a single application window that is shown in the window selection UI.
  /// </summary>
  public sealed class ApplicationWindow : IDisposable, RectangleLayout.IRectangleWindowText {
    /// <summary>
    /// How far down, relative to its height, an invisible window starts out.
    /// </summary>
    private const float InvisibleWindowBeginVerticalOffsetFactor = 0.1f;

    /// <summary>
    /// The scale an invisible window starts out at.
    /// </summary>
    private const float InvisibleWindowBeginAreaScale = 0.9f;

    /// <summary>
    /// The thumbnail that displays this window.
    /// </summary>
    private Thumbnail _thumbnail;

    /// <summary>
    /// The bounds of the window in world space.
    /// </summary>
    private RectangleF _windowBounds;

    /// <summary>
    /// The bounds of the window in screen space.
    /// </summary>
    private RectangleF _screenBounds;

    /// <summary>
    /// Whether the window was minimized when the session started.
    /// </summary>
    private bool _minimized;

    /// <summary>
    /// The cached window title.
    /// </summary>
    private string _title;

    /// <summary>
    /// Whether _icon has been looked up.
    /// </summary>
    private bool _iconValid;

    /// <summary>
    /// The cached window icon.
    /// </summary>
    private Icon _icon;

    /// <summary>
    /// Whether _process has been looked up.
    /// </summary>
    private bool _processValid;

    /// <summary>
    /// The cached process owning the window.
    /// </summary>
    private ProcessInfo _process;

    /// <summary>
    /// What happens to the window when the session ends.
    /// </summary>
    private ApplicationWindowEndMode _endMode;

    /// <summary>
    /// Animation of the thumbnail bounds.
    /// </summary>
    private ValueAnimation<RectangleF> _boundsAnimation;

    /// <summary>
    /// Animation of the thumbnail opacity.
    /// </summary>
    private ValueAnimation<double> _opacityAnimation;

    /// <summary>
    /// Groups the animations of this window.
    /// </summary>
    private AnimationGroup _animation = new AnimationGroup();

    /// <summary>
    /// Events to raise when all animations of the window finish.
    /// </summary>
    private event Action _animationFinished;

    /// <summary>
    /// Initializes a new instance of the ApplicationWindow class.
    /// </summary>
    /// <param name="thumbnail">The thumbnail that displays the window.</param>
    /// <param name="animation">The animation object to add this to.</param>
    /// <param name="screenToWorldTransform">
    /// A transformation from screen space to world space.
    /// </param>
    public ApplicationWindow(Thumbnail thumbnail, AnimationGroup animation,
        Matrix screenToWorldTransform) {
      if (thumbnail == null) {
        throw new ArgumentNullException("thumbnail");
      }
      if (animation == null) {
        throw new ArgumentNullException("animation");
      }
      _thumbnail = thumbnail;
      // SetupWindowBounds must run first: it sets _windowBounds, where the bounds animation
      // starts, and _minimized, which decides the starting opacity.
      SetupWindowBounds(screenToWorldTransform);
      SetupAnimators(animation);
    }

    ~ApplicationWindow() {
      Dispose(false);
    }

    /// <summary>
    /// Determines the bounds of the window in screen and world space.
    /// </summary>
    /// <param name="screenToWorldTransform">
    /// A transformation from screen space to world space.
    /// </param>
    private void SetupWindowBounds(Matrix screenToWorldTransform) {
      RectangleF bounds;
      // The desktop takes the primary screen's location. Other windows take their restored
      // location, so a minimized window sits where it would reappear; this call also records
      // _minimized.
      if (IsDesktopWindow) {
        bounds = ScreenManager.PrimaryScreen.Bounds;
      } else {
        bounds = new RectangleF(Utility.GetRestoredWindowLocation(_thumbnail.SourceWindowHandle, out _minimized),
            SizeF.Empty);
      }
      // In both cases the size comes from the thumbnail source, replacing the empty size and the
      // screen size.
      bounds.Size = _thumbnail.GetSourceSize();
      _screenBounds = bounds;
      // _screenBounds keeps the screen-space size for the source rectangle in ShowStartingState.
      // _windowBounds is the world-space rectangle that the animations run in.
      _windowBounds = Utility.Transform(screenToWorldTransform, bounds);
    }

    /// <summary>
    /// Constructs the animators.
    /// </summary>
    /// <param name="animation">The animation to add this to.</param>
    private void SetupAnimators(AnimationGroup animation) {
      // This window's own group sits under the shared group, so the shared group drives it while
      // AnimationFinished watches only this window.
      animation.AddChild(_animation);

      _boundsAnimation = new ValueAnimation<RectangleF>(_windowBounds, LogisticInterpolator.Method);
      _boundsAnimation.ValueUpdated += delegate(RectangleF value) {
        _thumbnail.DestinationRectangle = Rectangle.Round(value);
        // While the opacity really changes, its handler calls Apply and picks up the rectangle set
        // here. Otherwise, including an opacity animation that holds a constant value, this
        // handler must apply the rectangle itself.
        if (!_opacityAnimation.IsAnimating ||
            (_opacityAnimation.From == _opacityAnimation.To && _opacityAnimation.CurrentValue == _opacityAnimation.To)) {
          _thumbnail.Apply();
        }
      };
      _animation.AddChild(_boundsAnimation);

      // A minimized window, or a desktop not shown outside a session, starts fully transparent so
      // that it can fade in.
      _opacityAnimation = new ValueAnimation<double>(IsVisibleOutsideSession ? 1.0 : 0.0, LinearInterpolator.Method);
      _opacityAnimation.ValueUpdated += delegate(double value) {
        _thumbnail.Opacity = value;
        _thumbnail.Apply();
      };
      _animation.AddChild(_opacityAnimation);

      // These values are set without Apply; ShowStartingState applies them only for windows
      // already visible outside a session.
      _thumbnail.DestinationRectangle = Rectangle.Round(_boundsAnimation.CurrentValue);
      _thumbnail.Opacity = _opacityAnimation.CurrentValue;
    }

    /// <summary>
    /// Occurs when all animations on the window finish.
    /// </summary>
    public event Action AnimationFinished {
      add {
        // The group's event is subscribed only while at least one handler is attached, and
        // released when the last one is removed.
        if (_animationFinished == null) {
          _animation.ChildrenAnimationFinished += _animation_ChildrenAnimationFinished;
        }
        _animationFinished += value;
      }
      remove {
        _animationFinished -= value;
        if (_animationFinished == null) {
          _animation.ChildrenAnimationFinished -= _animation_ChildrenAnimationFinished;
        }
      }
    }

    /// <summary>
    /// Called when the animations of the group have finished.
    /// </summary>
    private void _animation_ChildrenAnimationFinished() {
      if (_animationFinished != null) {
        _animationFinished();
      }
    }

    #region Public Methods

    /// <summary>
    /// Shows the starting state.
    /// </summary>
    public void ShowStartingState() {
      VerifyNotDisposed();
      if (IsDesktopWindow) {
        // The source rectangle is in the shell window's client coordinates, so the primary
        // screen's origin is converted first.
        Rectangle screenBounds = ScreenManager.PrimaryScreen.Bounds;
        Point location = screenBounds.Location;
        NativeMethods.ScreenToClient(Handle, ref location);
        _thumbnail.SourceRectangle = new Rectangle(location, screenBounds.Size);
      } else {
        // Other windows show their whole area, rounded from the float size: 1280.4 x 720.6 becomes
        // 1280 x 721.
        _thumbnail.SourceRectangle = new Rectangle(0, 0, (int)Math.Round(_screenBounds.Width),
            (int)Math.Round(_screenBounds.Height));
      }
      // Only windows that were visible before the session are shown now, in place and fully
      // opaque, so the overlay opens looking like the desktop. The others wait for an enter
      // animation.
      if (IsVisibleOutsideSession) {
        _thumbnail.DestinationRectangle = Rectangle.Round(_windowBounds);
        _thumbnail.Opacity = 1.0;
        _thumbnail.Apply();
      }
    }

    /// <summary>
    /// Asks the window to close.
    /// </summary>
    /// <returns>Whether a close request was sent.</returns>
    public bool AttemptClose() {
      VerifyNotDisposed();
      // The desktop is never closed; false tells the caller that nothing was posted.
      if (IsDesktopWindow) {
        return false;
      }
      // The close request is posted rather than sent, so the switcher doesn't wait while the
      // target handles it. It goes to the enabled owner when there is one.
      NativeMethods.PostMessage(GetWindowOperationTarget(), NativeMethods.WindowMessages.Close, IntPtr.Zero,
          IntPtr.Zero);
      return true;
    }

    /// <summary>
    /// Animates the window from its current state to the given state.
    /// </summary>
    /// <param name="duration">The number of seconds the animation should take.</param>
    /// <param name="toRectangle">When the animation's done, the window bounds.</param>
    /// <param name="toOpacity">When the animation's done, the window opacity.</param>
    public void AnimateFromCurrent(double duration, RectangleF toRectangle, double toOpacity) {
      VerifyNotDisposed();
      _boundsAnimation.BeginFromCurrent(duration, toRectangle);
      _opacityAnimation.BeginFromCurrent(duration, toOpacity);
    }

    /// <summary>
    /// Animates the window becoming visible.
    /// </summary>
    /// <param name="toRectangle">The bounds to end up at.</param>
    /// <param name="opacity">The opacity to end up at.</param>
    public void AnimateVisibleEnter(RectangleF toRectangle, double opacity) {
      VerifyNotDisposed();
      double duration = RuntimeSettings.Application.AnimationTransitionDuration;
      // A window that is already partly visible continues from where it is, so an interrupted exit
      // reverses smoothly.
      if (_opacityAnimation.CurrentValue > 0.0) {
        AnimateFromCurrent(duration, toRectangle, opacity);
        return;
      }
      // The desktop grows from its full-screen world bounds instead of the shifted, shrunk
      // rectangle.
      if (IsDesktopWindow) {
        _boundsAnimation.Begin(duration, _windowBounds, toRectangle);
        _opacityAnimation.BeginFromCurrent(duration, opacity);
        return;
      }
      // Other windows rise from slightly below and smaller. The opacity starts from its current
      // value, which is 0 here.
      _boundsAnimation.Begin(duration, GetInvisibleRectangle(toRectangle), toRectangle);
      _opacityAnimation.BeginFromCurrent(duration, opacity);
    }

    /// <summary>
    /// Animates the window becoming visible at the normal thumbnail opacity.
    /// </summary>
    /// <param name="toRectangle">The bounds to end up at.</param>
    public void AnimateVisibleEnter(RectangleF toRectangle) {
      double opacity = RuntimeSettings.Visual.Window[SwitcherWindowVisualState.Normal].ThumbnailOpacity;
      AnimateVisibleEnter(toRectangle, opacity);
    }

    /// <summary>
    /// Animates the window becoming invisible.
    /// </summary>
    public void AnimateVisibleExit() {
      VerifyNotDisposed();
      double duration = RuntimeSettings.Application.AnimationTransitionDuration;
      // The window sinks and shrinks relative to where it is now, mirroring the enter.
      AnimateFromCurrent(duration, GetInvisibleRectangle(_boundsAnimation.CurrentValue), 0.0);
    }

    /// <summary>
    /// Animates the window becoming selected.
    /// </summary>
    /// <param name="baseRect">The unselected bounds of the window.</param>
    public void AnimateSelectionEnter(RectangleF baseRect) {
      VerifyNotDisposed();
      double duration = RuntimeSettings.Application.AnimationSelectionDuration;
      double opacity = RuntimeSettings.Visual.Window[SwitcherWindowVisualState.Selected].ThumbnailOpacity;
      AnimateFromCurrent(duration, Utility.Scale(baseRect, (float)RuntimeSettings.Application.WindowSelectedZoom),
          opacity);
    }

    /// <summary>
    /// Animates the window becoming unselected.
    /// </summary>
    /// <param name="baseRect">The unselected bounds of the window.</param>
    public void AnimateSelectionExit(RectangleF baseRect) {
      VerifyNotDisposed();
      double duration = RuntimeSettings.Application.AnimationSelectionDuration;
      double opacity = RuntimeSettings.Visual.Window[SwitcherWindowVisualState.Normal].ThumbnailOpacity;
      AnimateFromCurrent(duration, baseRect, opacity);
    }

    /// <summary>
    /// Animates the window moving into the background.
    /// </summary>
    /// <param name="baseRect">The bounds to end up at, or empty to keep the current bounds.</param>
    public void AnimateBackgroundEnter(RectangleF baseRect) {
      VerifyNotDisposed();
      double duration = RuntimeSettings.Application.AnimationTransitionDuration;
      double opacity = RuntimeSettings.Application.DesktopOpacity;
      // An empty baseRect keeps the window where it currently is.
      RectangleF toRectangle = baseRect.IsEmpty ? _boundsAnimation.CurrentValue : baseRect;
      if (_opacityAnimation.CurrentValue > 0.0) {
        AnimateFromCurrent(duration, toRectangle, opacity);
        return;
      }
      _boundsAnimation.Begin(duration, GetInvisibleRectangle(toRectangle), toRectangle);
      _opacityAnimation.BeginFromCurrent(duration, opacity);
    }

    /// <summary>
    /// Animates the window to the state it has once the session ends.
    /// </summary>
    public void AnimateSessionExit() {
      VerifyNotDisposed();
      double duration = RuntimeSettings.Application.AnimationTransitionDuration;
      if (IsDesktopWindow) {
        // The desktop returns to its full bounds. It stays opaque only when DesktopMode is Window.
        AnimateFromCurrent(duration, _windowBounds, IsDesktopVisibleOutsideSession ? 1.0 : 0.0);
        return;
      }
      bool visible;
      // An activated window stays visible only if it still exists. A minimized window fades out. A
      // window with no end mode returns to how it was before the session.
      switch (_endMode) {
        case ApplicationWindowEndMode.Activate:
          visible = IsAlive;
          break;
        case ApplicationWindowEndMode.Minimize:
          visible = false;
          break;
        case ApplicationWindowEndMode.None:
          visible = !_minimized && IsAlive;
          break;
        default:
          throw new InvalidOperationException();
      }
      if (visible) {
        // A window that stays visible returns to its initial world bounds at full opacity.
        AnimateVisibleEnter(_windowBounds, 1.0);
        return;
      }
      AnimateVisibleExit();
    }

    /// <summary>
    /// Applies the end mode to the real window.
    /// </summary>
    /// <param name="state">The stage the session is in.</param>
    public void ApplyEndMode(SessionCloseState state) {
      VerifyNotDisposed();
      IntPtr target = GetWindowOperationTarget();
      switch (state) {
        // Closing comes before the overlay is gone. The activated thumbnail is raised above the
        // others. Minimizing uses ShowMinNoActive, so no window is activated by it.
        case SessionCloseState.Closing:
          switch (_endMode) {
            case ApplicationWindowEndMode.Activate:
              _thumbnail.BringToFront();
              return;
            case ApplicationWindowEndMode.Minimize:
              if (!IsDesktopWindow) {
                NativeMethods.WindowPlacement placement = new NativeMethods.WindowPlacement();
                // Length must hold the structure size before GetWindowPlacement, or the call
                // fails.
                placement.Length = (uint)Marshal.SizeOf(typeof(NativeMethods.WindowPlacement));
                NativeMethods.GetWindowPlacement(target, ref placement);
                placement.ShowCommand = NativeMethods.ShowWindowCommand.ShowMinNoActive;
                NativeMethods.SetWindowPlacement(target, ref placement);
              }
              return;
            default:
              return;
          }
        case SessionCloseState.Closed:
          // Only once the overlay is closed is the activated window restored and brought to the
          // foreground.
          if (_endMode == ApplicationWindowEndMode.Activate) {
            if (_minimized) {
              NativeMethods.WindowPlacement placement = new NativeMethods.WindowPlacement();
              placement.Length = (uint)Marshal.SizeOf(typeof(NativeMethods.WindowPlacement));
              NativeMethods.GetWindowPlacement(target, ref placement);
              // RestoreToMaximized marks a window that was maximized before it was minimized, so
              // it comes back maximized.
              if ((placement.Flags & NativeMethods.WindowPlacementFlags.RestoreToMaximized) == 0) {
                placement.ShowCommand = NativeMethods.ShowWindowCommand.Restore;
              } else {
                placement.ShowCommand = NativeMethods.ShowWindowCommand.ShowMaximized;
              }
              NativeMethods.SetWindowPlacement(target, ref placement);
            }
            NativeMethods.SetForegroundWindow(target);
          }
          return;
        default:
          throw new ArgumentException("Invalid SessionCloseState value", "state");
      }
    }

    /// <summary>
    /// Gets the title of the window.
    /// </summary>
    /// <returns>The window title.</returns>
    public string GetWindowTitle() {
      VerifyNotDisposed();
      // The title is looked up once, so later title changes are not seen.
      if (_title == null) {
        if (IsDesktopWindow) {
          _title = "Desktop";
        } else {
          _title = Utility.GetWindowTitle(Handle);
        }
      }
      return _title;
    }

    /// <summary>
    /// Gets the icon of the window.
    /// </summary>
    /// <param name="size">The size of icon to look up.</param>
    /// <returns>The window icon, or null if it has none.</returns>
    public Icon GetWindowIcon(WindowIconSize size) {
      // The cache ignores size: whichever size is requested first is returned on every later call.
      if (_iconValid) {
        return _icon;
      }
      IntPtr iconHandle = IntPtr.Zero;

      NativeMethods.GetIconSize iconSize;
      switch (size) {
        case WindowIconSize.Large:
          iconSize = NativeMethods.GetIconSize.Big;
          break;
        case WindowIconSize.Small:
          iconSize = NativeMethods.GetIconSize.Small;
          break;
        default:
          throw new ArgumentException("Invalid WindowIconSize value", "size");
      }
      // WM_GETICON is sent with AbortIfHung and a 500 ms timeout, so a hung window can't stall the
      // UI. A zero result means failure or timeout, and the output is discarded.
      if (NativeMethods.SendMessageTimeout(Handle, NativeMethods.WindowMessages.GetIcon, (IntPtr)(uint)iconSize,
          IntPtr.Zero, NativeMethods.SendMessageTimeoutFlags.Block | NativeMethods.SendMessageTimeoutFlags.AbortIfHung,
          500, out iconHandle) == IntPtr.Zero) {
        iconHandle = IntPtr.Zero;
      }

      // When the window reports no icon, the class icon is used instead.
      if (iconHandle == IntPtr.Zero) {
        NativeMethods.ClassLong classLong;
        switch (size) {
          case WindowIconSize.Large:
            classLong = NativeMethods.ClassLong.Icon;
            break;
          case WindowIconSize.Small:
            classLong = NativeMethods.ClassLong.IconSmall;
            break;
          default:
            throw new ArgumentException("Invalid WindowIconSize value", "size");
        }
        iconHandle = NativeMethods.GetClassLongPtr(Handle, classLong);
      }

      // A missing icon is cached too; the lookup is not retried and null is returned.
      _iconValid = true;
      if (iconHandle != IntPtr.Zero) {
        _icon = Icon.FromHandle(iconHandle);
      }
      return _icon;
    }

    #endregion Public Methods

    #region Public Properties

    /// <summary>
    /// Gets the handle of the window.
    /// </summary>
    public IntPtr Handle {
      get {
        VerifyNotDisposed();
        return _thumbnail.SourceWindowHandle;
      }
    }

    /// <summary>
    /// Gets the bounds of the window in world space at the start of the session.
    /// </summary>
    public RectangleF InitialBounds {
      get {
        VerifyNotDisposed();
        return _windowBounds;
      }
    }

    /// <summary>
    /// Gets whether the window was minimized at the start of the session.
    /// </summary>
    public bool IsMinimized {
      get {
        VerifyNotDisposed();
        return _minimized;
      }
    }

    /// <summary>
    /// Gets whether the window still exists.
    /// </summary>
    public bool IsAlive {
      get {
        VerifyNotDisposed();
        // This tests the operation target, so for a window with an enabled owner it is the owner
        // that must exist.
        return NativeMethods.IsWindow(GetWindowOperationTarget());
      }
    }

    /// <summary>
    /// Gets or sets what happens to the window when the session ends. Minimizing is ignored for
    /// windows that can't be minimized.
    /// </summary>
    public ApplicationWindowEndMode EndMode {
      get {
        VerifyNotDisposed();
        return _endMode;
      }
      set {
        VerifyNotDisposed();
        bool accept = true;
        // Minimize is accepted only for a non-desktop window whose target has a minimize box.
        // Otherwise the value is dropped and the previous mode stays.
        if (value == ApplicationWindowEndMode.Minimize) {
          if (IsDesktopWindow) {
            accept = false;
          }
          if (accept) {
            IntPtr target = GetWindowOperationTarget();
            // The style is 32 bits: casting to int and then to uint keeps the low 32 bits of the
            // pointer-sized value.
            NativeMethods.WindowStyles styles = (NativeMethods.WindowStyles)(uint)(int)NativeMethods.GetWindowLongPtr(
                target, NativeMethods.WindowLong.Style);
            if ((styles & NativeMethods.WindowStyles.MinimizeBox) == 0) {
              accept = false;
            }
          }
        }
        if (accept) {
          _endMode = value;
        }
      }
    }

    /// <summary>
    /// Gets the animation controlling the bounds of the window.
    /// </summary>
    public ValueAnimation<RectangleF> BoundsAnimation {
      get {
        VerifyNotDisposed();
        return _boundsAnimation;
      }
    }

    /// <summary>
    /// Gets the animation controlling the opacity of the window.
    /// </summary>
    public ValueAnimation<double> OpacityAnimation {
      get {
        VerifyNotDisposed();
        return _opacityAnimation;
      }
    }

    /// <summary>
    /// Gets whether the window is being animated.
    /// </summary>
    public bool IsAnimating {
      get {
        VerifyNotDisposed();
        return _boundsAnimation.IsAnimating || _opacityAnimation.IsAnimating;
      }
    }

    /// <summary>
    /// Gets whether the window is the desktop.
    /// </summary>
    public bool IsDesktopWindow {
      get {
        VerifyNotDisposed();
        // The desktop is identified by comparison with the shell window, and this is checked on
        // every call.
        return _thumbnail.SourceWindowHandle == NativeMethods.GetShellWindow();
      }
    }

    /// <summary>
    /// Gets the process owning the window, or null if it can't be determined.
    /// </summary>
    public ProcessInfo Process {
      get {
        VerifyNotDisposed();
        if (!_processValid) {
          // The flag is set before the lookup, so a process id of 0 caches null and is never
          // retried.
          _processValid = true;
          uint processId;
          NativeMethods.GetWindowThreadProcessId(Handle, out processId);
          if (processId > 0) {
            _process = new ProcessInfo(processId);
          }
        }
        return _process;
      }
    }

    #endregion Public Properties

    /// <summary>
    /// Checks whether the object has been disposed and raises an exception if it has.
    /// </summary>
    /// <exception cref="ObjectDisposedException">When Dispose has been called.</exception>
    private void VerifyNotDisposed() {
      // A null _thumbnail marks the object as disposed.
      if (_thumbnail == null) {
        throw new ObjectDisposedException("Window");
      }
    }

    /// <summary>
    /// Disposes the class.
    /// </summary>
    /// <param name="disposing">Whether the call is from Dispose.</param>
    private void Dispose(bool disposing) {
      if (disposing) {
        _boundsAnimation = null;
        _opacityAnimation = null;
      }
      if (_thumbnail != null) {
        _thumbnail.Dispose();
        _thumbnail = null;
      }
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Gets the window that operations should act on: the owner, unless it is disabled.
    /// </summary>
    /// <returns>The handle of the window to operate on.</returns>
    private IntPtr GetWindowOperationTarget() {
      // Operations go to the owner window when it exists and is enabled, otherwise to this window.
      IntPtr target = Handle;
      IntPtr owner = NativeMethods.GetWindow(target, NativeMethods.GetWindowMode.Owner);
      if (owner != IntPtr.Zero) {
        NativeMethods.WindowStyles styles = (NativeMethods.WindowStyles)(uint)(int)NativeMethods.GetWindowLongPtr(
            owner, NativeMethods.WindowLong.Style);
        if ((styles & NativeMethods.WindowStyles.Disabled) == 0) {
          target = owner;
        }
      }
      return target;
    }

    /// <summary>
    /// Gets whether the window is visible when no session is running.
    /// </summary>
    private bool IsVisibleOutsideSession {
      get {
        // A minimized window is hidden outside a session. The desktop is shown only in Window
        // desktop mode.
        if (_minimized) {
          return false;
        }
        return !IsDesktopWindow || IsDesktopVisibleOutsideSession;
      }
    }

    /// <summary>
    /// Gets whether the desktop is visible when no session is running.
    /// </summary>
    private bool IsDesktopVisibleOutsideSession {
      get {
        // This is valid only for the desktop; callers check IsDesktopWindow first.
        if (!IsDesktopWindow) {
          throw new InvalidOperationException();
        }
        return RuntimeSettings.Application.DesktopMode == DesktopMode.Window;
      }
    }

    #region IDisposable Members

    public void Dispose() {
      Dispose(true);
    }

    #endregion IDisposable Members

    /// <summary>
    /// Gets the rectangle an invisible window animates from or to.
    /// </summary>
    /// <param name="rect">The visible rectangle.</param>
    /// <returns>The shifted and shrunk rectangle.</returns>
    private static RectangleF GetInvisibleRectangle(RectangleF rect) {
      // The offset uses the visible height before scaling: a rectangle 100 high moves down 10,
      // then is scaled by 0.9.
      rect.Offset(0, rect.Height * InvisibleWindowBeginVerticalOffsetFactor);
      rect = Utility.Scale(rect, InvisibleWindowBeginAreaScale);
      return rect;
    }

    #region IRectangleWindowText Members

    string RectangleLayout.IRectangleWindowText.Text {
      get {
        return GetWindowTitle();
      }
    }

    #endregion IRectangleWindowText Members
  }
}
