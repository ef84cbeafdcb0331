/*
 * Fades a fixed set of desktop thumbnails together. A single double-valued animation is attached
 * to a caller-supplied animation group; each value it produces is written into every thumbnail's
 * opacity and applied, and its completion is re-raised as AnimationFinished. ShowStartingState
 * places each thumbnail over its source window's current screen rectangle, mapped through a
 * private copy of the screen-to-world matrix. The instance owns the thumbnails and that matrix,
 * and disposing it releases both. Every guarded member then treats the nulled thumbnail array as
 * the disposed marker.
 */
namespace Switcher
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class DesktopWindows : IDisposable
    {
        /// <summary>
        /// Owned by this instance and set to null on dispose, which VerifyNotDisposed uses as its
        /// disposed flag.
        /// </summary>
        private Thumbnail[] _thumbnails;
        /// <summary>
        /// Cloned in the constructor, so disposing it here leaves the caller's matrix untouched.
        /// </summary>
        private Matrix _screenToWorldTransform;

        private ValueAnimation<double> _opacityAnimation;

        public DesktopWindows(Thumbnail[] thumbnails, AnimationGroup animation, Matrix screenToWorldTransform)
        {
            if (thumbnails == null)
            {
                throw new ArgumentNullException("thumbnails");
            }

            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            _thumbnails = thumbnails;
            _screenToWorldTransform = screenToWorldTransform.Clone();
            
            SetupAnimation(animation);
        }

        ~DesktopWindows()
        {
            Dispose(false);
        }

        private void SetupAnimation(AnimationGroup animation)
        {
            _opacityAnimation = new ValueAnimation<double>(AnimationInterpolators.GetTimeInterpolator<double>(AnimationInterpolationTime.Sine, AnimationInterpolators.ValueInterpolator));
            // Each update writes the same opacity to all thumbnails and applies it immediately, so
            // they fade in lockstep; an update arriving after disposal throws
            // ObjectDisposedException.
            _opacityAnimation.ValueUpdated += delegate(double value)
            {
                VerifyNotDisposed();
                for (int i = 0; i < _thumbnails.Length; i++)
                {
                    _thumbnails[i].Opacity = value;
                    _thumbnails[i].Apply();
                }
            };
            _opacityAnimation.AnimationFinished += delegate(object sender, EventArgs e)
            {
                VerifyNotDisposed();
                OnAnimationFinished(EventArgs.Empty);
            };
            animation.AddChild(_opacityAnimation);
            // Starts at full opacity, so a later BeginAnimationFromCurrent fades from 1.0 unless
            // the value was changed in between.
            _opacityAnimation.CurrentValue = 1.0;
        }

        public event EventHandler AnimationFinished;

        /// <summary>
        /// Example: a window at screen (100,50)-(900,650) gets source rectangle (0,0,800,600), its
        /// whole area, and a destination equal to that screen rectangle transformed into world
        /// space and rounded to integers.
        /// </summary>
        public void ShowStartingState()
        {
            for (int i = 0; i < _thumbnails.Length; i++)
            {
                Thumbnail thumbnail = _thumbnails[i];
                NativeMethods.Rect rect;
                NativeMethods.GetWindowRect(thumbnail.SourceWindowHandle, out rect);
                RectangleF rectangle = Utility.Transform(_screenToWorldTransform, rect.ToRectangleF());
                thumbnail.DestinationRectangle = Rectangle.Round(rectangle);
                thumbnail.SourceRectangle = new Rectangle(0, 0, rect.Right - rect.Left, rect.Bottom - rect.Top);
                thumbnail.Apply();
            }
        }

        public void EndAnimation()
        {
            VerifyNotDisposed();
            _opacityAnimation.End();
        }

        /// <summary>
        /// Fades every thumbnail from whatever opacity is current to toOpacity over duration;
        /// AnimationFinished is raised when the animation reports completion.
        /// </summary>
        public void BeginAnimationFromCurrent(double duration, double toOpacity)
        {
            VerifyNotDisposed();
            _opacityAnimation.BeginFromCurrent(duration, toOpacity);
        }

        public ValueAnimation<double> OpacityAnimation
        {
            get
            {
                VerifyNotDisposed();
                return _opacityAnimation;
            }
        }

        private void OnAnimationFinished(EventArgs e)
        {
            if (AnimationFinished != null)
            {
                AnimationFinished(this, e);
            }
        }

        private void VerifyNotDisposed()
        {
            if (_thumbnails == null)
            {
                throw new ObjectDisposedException("DesktopWindows");
            }
        }

        /// <summary>
        /// Both paths run the same cleanup, releasing each thumbnail's DWM registration and the
        /// matrix; repeated calls do nothing further because each field is nulled after release.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_thumbnails != null)
            {
                for (int i = 0; i < _thumbnails.Length; i++)
                {
                    _thumbnails[i].Dispose();
                }
                _thumbnails = null;
            }
            if (_screenToWorldTransform != null)
            {
                _screenToWorldTransform.Dispose();
                _screenToWorldTransform = null;
            }
            _opacityAnimation = null;
            GC.SuppressFinalize(this);
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
