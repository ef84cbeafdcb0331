using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using Switcher.Animation;

namespace Switcher.Windowing {
  /// <summary>
  /// Represents the set of windows that are underneath the window selection UI.
  /// Provides convenience methods for dealing with them instead of exposing the thumbnails.
  /// </summary>
  /// <remarks>
  /// This class is not thread-safe. You must protect concurrent accesses yourself.
  /// </remarks>
  /// <threadsafety instance="false"/>
  public class BackgroundWindows : IDisposable {
    /// <summary>
    /// The list of thumbnails. These are in the non-stacked order they visually appear.
    /// </summary>
    private Switcher.UI.Thumbnail[] _thumbnails;

    /// <summary>
    /// A transformation from screen space to world space. Kept so we don't have to figure out what
    /// it is each time FitDesktop is called.
    /// </summary>
    private Matrix _screenToWorldTransform;

    /// <summary>
    /// Events to raise when animation finishes.
    /// </summary>
    private Action _animationFinished;
    /// <summary>
    /// Animation that occurs in response to BeginAnimation()
    /// </summary>
    private ValueAnimation<double> _opacityAnimation;

    /// <summary>
    /// Initializes a new instance of the BackgroundWindows class.
    /// </summary>
    /// <param name="thumbnails">The list of thumbnails that make up these windows.</param>
    /// <param name="animation">The animation object to add this to.</param>
    /// <param name="screenToWorldTransform">
    /// A transformation from screen space to world space.
    /// </param>
    public BackgroundWindows(Switcher.UI.Thumbnail[] thumbnails, Switcher.Animation.AnimationGroup animation,
        Matrix screenToWorldTransform) {
      if (thumbnails == null) {
        throw new ArgumentNullException("thumbnails");
      }
      if (animation == null) {
        throw new ArgumentNullException("animation");
      }
      _thumbnails = thumbnails;
      // The matrix is cloned so the caller may dispose or change its own. This copy is disposed in
      // Dispose.
      _screenToWorldTransform = screenToWorldTransform.Clone();
      SetupAnimation(animation);
    }

    ~BackgroundWindows() {
      Dispose(false);
    }

    /// <summary>
    /// Constructs the animators.
    /// </summary>
    /// <param name="animation">The animation to add this to.</param>
    private void SetupAnimation(Switcher.Animation.AnimationGroup animation) {
      // Opacity starts at 1, so the background windows stay fully opaque until
      // BeginStartingAnimation fades them to DesktopOpacity.
      _opacityAnimation = new ValueAnimation<double>(1, Switcher.Animation.LinearInterpolator.Method);
      _opacityAnimation.ValueUpdated += delegate(double value) {
        // If the animation still updates after Dispose, this throws ObjectDisposedException.
        VerifyNotDisposed();
        for (int i = 0; i < _thumbnails.Length; i++) {
          _thumbnails[i].Opacity = value;
          _thumbnails[i].Apply();
        }
      };
      _opacityAnimation.AnimationFinished += delegate {
        VerifyNotDisposed();
        OnAnimationFinished();
      };
      animation.AddChild(_opacityAnimation);
    }

    /// <summary>
    /// Occurs when an animation on the windows finishes.
    /// </summary>
    public event Action AnimationFinished {
      // Only adding and removing handlers lock on the instance; raising the event does not.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { _animationFinished += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { _animationFinished -= value; }
    }

    #region Public Methods

    /// <summary>
    /// Shows the starting state.
    /// </summary>
    public void ShowStartingState() {
      for (int i = 0; i < _thumbnails.Length; i++) {
        Switcher.UI.Thumbnail thumbnail = _thumbnails[i];
        // Show at full opacity where it currently is
        {
          NativeMethods.Rect rect;
          // GetWindowRect gives the whole window in screen coordinates. It is moved to world space
          // for the destination, and the source covers the full size from 0,0: (100,50)-(900,650)
          // gives 800 x 600.
          NativeMethods.GetWindowRect(thumbnail.SourceWindowHandle, out rect);
          RectangleF bounds = Utility.Transform(_screenToWorldTransform, rect.ToRectangleF());
          thumbnail.DestinationRectangle = Rectangle.Round(bounds);
          thumbnail.SourceRectangle = new Rectangle(0, 0, rect.Right - rect.Left, rect.Bottom - rect.Top);
          thumbnail.Apply();
        }
      }
    }

    /// <summary>
    /// Immediately ends the background animation.
    /// </summary>
    public void EndAnimation() {
      VerifyNotDisposed();
      _opacityAnimation.End();
    }

    /// <summary>
    /// Animates the background windows from their current state to the given state.
    /// </summary>
    /// <param name="duration">The number of seconds the animation should take.</param>
    /// <param name="toOpacity">When the animation's done, the window opacity.</param>
    public void BeginAnimationFromCurrent(double duration, double toOpacity) {
      VerifyNotDisposed();
      _opacityAnimation.BeginFromCurrent(duration, toOpacity);
    }

    /// <summary>
    /// Animates the background windows' initial entry into the session.
    /// </summary>
    public void BeginStartingAnimation() {
      VerifyNotDisposed();
      // The fade runs from the current opacity, 1 at first, to DesktopOpacity.
      _opacityAnimation.BeginFromCurrent(Switcher.Configuration.RuntimeSettings.Application.AnimationTransitionDuration,
          Switcher.Configuration.RuntimeSettings.Application.DesktopOpacity);
    }

    #endregion Public Methods

    #region Public Properties

    /// <summary>
    /// Gets the animation controlling the opacity of the window.
    /// </summary>
    public ValueAnimation<double> OpacityAnimation {
      get {
        VerifyNotDisposed();
        return _opacityAnimation;
      }
    }

    #endregion Public Properties

    /// <summary>
    /// Called by the opacity animation when finished.
    /// </summary>
    private void OnAnimationFinished() {
      if (_animationFinished != null) {
        _animationFinished();
      }
    }

    /// <summary>
    /// Checks whether the object has been disposed and raises + exception if it has.
    /// </summary>
    /// <exception cref="ObjectDisposedException">When Dispose has been called.</exception>
    private void VerifyNotDisposed() {
      if (_thumbnails == null) {
        throw new ObjectDisposedException("DesktopWindows");
      }
    }

    /// <summary>
    /// Disposes the class.
    /// </summary>
    /// <param name="disposing">Whether the call is from Dispose.</param>
    private void Dispose(bool disposing) {
      // The finalizer leaves the thumbnails and the matrix to their own finalizers.
      if (disposing && _thumbnails != null) {
        for (int i = 0; i < _thumbnails.Length; i++) {
          // The thumbnails belong to this object and are disposed with it.
          _thumbnails[i].Dispose();
        }
        _thumbnails = null;
      }
      if (disposing && _screenToWorldTransform != null) {
        _screenToWorldTransform.Dispose();
        _screenToWorldTransform = null;
      }
      _opacityAnimation = null;
      // The finalizer is suppressed so cleanup does not run a second time.
      GC.SuppressFinalize(this);
    }

    #region IDisposable Members

    public void Dispose() {
      Dispose(true);
    }

    #endregion IDisposable Members
  }
}
