using System;
using System.Drawing;
using System.Windows.Forms;
using Switcher.Input;

namespace Switcher
{
    /// <summary>
    /// Represents a view of the backing data of a <see cref="WindowSession"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class and its derivatives handle painting and user input.
    /// </para>
    /// </remarks>
    public abstract class WindowView : IDisposable
    {
        /// <summary>
        /// A null _session marks the view as disposed. VerifyNotDisposed and every guarded accessor
        /// depend on this, so there is no separate flag.
        /// </summary>
        private WindowSession _session;
        private AnimationGroup _animation;

        protected WindowView(WindowSession session, AnimationGroup animation)
        {
            // A null session is rejected here because it would otherwise look like an already
            // disposed view.
            if (session == null)
                throw new ArgumentNullException("session");
            if (animation == null)
                throw new ArgumentNullException("animation");

            _session = session;
            _animation = animation;
        }

        // Implement a deterministic Dispose pattern
        ~WindowView()
        {
            Dispose(false);
        }
        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Begins the transition animation from <see cref="WindowSession.Stage.Start"/> to
        /// <see cref="WindowSession.Stage.Run"/>.
        /// </summary>
        public void BeginTransition()
        {
            BeginTransitionCore();
        }

        /// <summary>
        /// Closes the view and releases resources immediately upon return.
        /// </summary>
        public void Close()
        {
            // we could support view transitions, but right now the windows model
            // about their lifetimes and having the view need the windows in some
            // cases to close.  it would have to be refactored to avoid this
            // dependency.
            Dispose(true);
        }

        /// <summary>
        /// Selects the next or previous window.
        /// </summary>
        /// <param name="nextWindow">True to select the next window.</param>
        public virtual void SelectNextWindow(bool nextWindow)
        {
            VerifyNotDisposed();

            // With no windows there is nothing to select, and the index is left unchanged.
            if (Session.Windows.Count > 0)
            {
                // Both directions wrap around. With three windows, next from index 2 gives 0, and
                // previous from index 0 gives 2.
                int selectedWindowIndex = Session.SelectedWindowIndex;
                if (nextWindow)
                {
                    selectedWindowIndex++;
                    if (selectedWindowIndex >= Session.Windows.Count)
                        selectedWindowIndex = 0;
                }
                else
                {
                    selectedWindowIndex--;
                    if (selectedWindowIndex < 0)
                        selectedWindowIndex = Session.Windows.Count - 1;
                }

                Session.SelectedWindowIndex = selectedWindowIndex;
            }
        }

        /// <summary>
        /// Asserts that the object has not been disposed.
        /// </summary>
        protected void VerifyNotDisposed()
        {
            // This works only because Dispose clears _session.
            if (_session == null)
                throw new ObjectDisposedException("WindowView");
        }

        /// <summary>
        /// Updates the cursor to be a hand over window buttons.
        /// </summary>
        /// <param name="point">The point to inspect, in client coordinates.</param>
        protected void UpdateHandCursor(PointF point)
        {
            int windowIndex;
            ApplicationWindow window;
            // Only whether a window was hit matters here. The returned index and window are
            // ignored.
            if (Session.HitTest(point, out windowIndex, out window))
                Session.SetCursor(SystemCursors.Hand);
            else
                Session.SetCursor(SystemCursors.Default);
        }

        /// <summary>
        /// Gets the session.
        /// </summary>
        protected WindowSession Session
        {
            get { VerifyNotDisposed(); return _session; }
        }

        /// <summary>
        /// Gets the animation list for this session, which animations should be added to
        /// (or should be a descendant of).
        /// </summary>
        protected AnimationGroup Animation
        {
            get { VerifyNotDisposed(); return _animation; }
        }

        /// <summary>
        /// Gets the target duration for the transition animation.
        /// </summary>
        protected double TransitionDuration
        {
            get { VerifyNotDisposed(); return RuntimeSettings.TransitionDuration; }
        }

        /// <summary>
        /// Disposes internal state.
        /// </summary>
        /// <param name="disposing">True if disposing.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Clearing the session first makes every later use of Session, Animation or
            // TransitionDuration throw ObjectDisposedException.
            _session = null;

            if (_animation != null)
            {
                // Animations that derived views added to the group are removed, so the group no
                // longer drives them once the view is gone.
                _animation.ClearChildren();
                _animation = null;
            }

            // This is reached from both Dispose and the finalizer.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs hit testing and changes the currently selected window in the session
        /// as appropriate.
        /// </summary>
        /// <param name="point">The point to inspect, in client coordinates.</param>
        /// <returns>True if the window was selected.</returns>
        protected virtual bool SelectWindowAtPoint(PointF point)
        {
            int windowIndex;
            ApplicationWindow window;
            // Hitting the window that is already selected counts as no change and returns false.
            // Callers can therefore react only to real selection changes.
            if (Session.HitTest(point, out windowIndex, out window)
                && windowIndex != Session.SelectedWindowIndex)
            {
                Session.SelectedWindowIndex = windowIndex;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Initiates the transition from <see cref="WindowSession.Stage.Start"/>
        /// to <see cref="WindowSession.Stage.Run"/>.
        /// </summary>
        protected abstract void BeginTransitionCore();


        /// <summary>
        /// Paints the background behind the desktop but below all windows.
        /// </summary>
        /// <param name="graphics">The graphics interface.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleBackgroundPaint(Graphics graphics)
        {
            VerifyNotDisposed();

            // The base view paints nothing and never inhibits input from paint hooks. The input
            // handlers below return true instead.
            return false;
        }

        /// <summary>
        /// Paints the foreground on top of all windows.
        /// </summary>
        /// <param name="graphics">The graphics interface.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleForegroundPaint(Graphics graphics)
        {
            VerifyNotDisposed();

            return false;
        }

        /// <summary>
        /// Handles mouse button down events.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleMouseDown(MouseEventArgs e)
        {
            VerifyNotDisposed();

            // Mouse input is always reported as handled, whether or not a binding matched.
            ExecuteMouseBinding(MouseEventType.Down, e);
            return true;
        }

        /// <summary>
        /// Handles mouse button up events.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleMouseUp(MouseEventArgs e)
        {
            VerifyNotDisposed();

            ExecuteMouseBinding(MouseEventType.Up, e);
            return true;
        }

        /// <summary>
        /// Handles mouse movement events.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleMouseMove(MouseEventArgs e)
        {
            VerifyNotDisposed();

            ExecuteMouseBinding(MouseEventType.Move, e);
            return true;
        }

        /// <summary>
        /// Handles mouse wheel up events.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleMouseWheelUp(MouseEventArgs e)
        {
            VerifyNotDisposed();

            ExecuteMouseBinding(MouseEventType.WheelUp, e);
            return true;
        }

        /// <summary>
        /// Handles mouse wheel down events.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleMouseWheelDown(MouseEventArgs e)
        {
            VerifyNotDisposed();

            ExecuteMouseBinding(MouseEventType.WheelDown, e);
            return true;
        }

        /// <summary>
        /// Handles key down events.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleKeyDown(KeyEventArgs e)
        {
            VerifyNotDisposed();

            // Key input is reported as handled even when no binding matches.
            ExecuteKeyBinding(KeyEventType.Down, e);
            return true;
        }

        /// <summary>
        /// Handles key up events.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleKeyUp(KeyEventArgs e)
        {
            VerifyNotDisposed();

            switch (e.KeyCode)
            {
                // Escape ends the session on key-up and is never passed to the configured
                // bindings, whatever they map it to.
                case Keys.Escape:
                    Session.End();
                    break;

                default:
                    ExecuteKeyBinding(KeyEventType.Up, e);
                    break;
            }

            return true;
        }

        /// <summary>
        /// Handles changes to the selected window index.
        /// The index has already been changed when this method is called.
        /// </summary>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleSelectedWindowChanged()
        {
            VerifyNotDisposed();

            return false;
        }

        /// <summary>
        /// Handles an input command.
        /// </summary>
        /// <param name="command">The command to handle.</param>
        /// <returns>True if input processing should be inhibited for this phase of the session.</returns>
        public virtual bool HandleCommand(Command command)
        {
            VerifyNotDisposed();

            return false;
        }

        /// <summary>
        /// Executes a matching key binding if any.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="e">The event arguments.</param>
        protected static void ExecuteKeyBinding(KeyEventType type, KeyEventArgs e)
        {
            InputBinding binding;
            InputTriggerMatch match = RuntimeSettings.Input.Bindings.GetKeyBinding(
                InputTriggerScope.Local, type, e.KeyData, out binding);
            // Only a full Execute match runs a command. Any other match result leaves the binding
            // unused.
            if (match == InputTriggerMatch.Execute)
                binding.Command.Execute(e);
        }

        /// <summary>
        /// Executes a matching mouse binding if any.
        /// </summary>
        /// <param name="type">The event type.</param>
        /// <param name="e">The event arguments.</param>
        protected void ExecuteMouseBinding(MouseEventType type, MouseEventArgs e)
        {
            // _session is read directly. Every handler that calls this has already passed
            // VerifyNotDisposed.
            InputBinding binding;
            InputTriggerMatch match = RuntimeSettings.Input.Bindings.GetWindowMouseBinding(
                InputTriggerScope.Local, type, e.Button, e.Location, _session, out binding);
            // Window bindings take precedence. Screen bindings are tried only when no window
            // binding executes, so a single event runs at most one command.
            if (match == InputTriggerMatch.Execute)
            {
                binding.Command.Execute(e);
            }
            else
            {
                // Screen bindings are matched in screen coordinates. The client point is mapped
                // through WorldToScreenTransform and rounded to whole pixels before lookup.
                match = RuntimeSettings.Input.Bindings.GetScreenMouseBinding(
                    InputTriggerScope.Local, type, e.Button, Point.Round(Utility.Transform(_session.WorldToScreenTransform, e.Location)),
                    _session.Screens, out binding);
                if (match == InputTriggerMatch.Execute)
                    binding.Command.Execute(e);
            }
        }
    }
}
