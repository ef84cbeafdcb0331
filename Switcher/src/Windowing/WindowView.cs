using Switcher.Configuration;
using Switcher.Input;
using Switcher.Animation;

namespace Switcher.Windowing
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.ObjectModel;
    using Switcher.UI;

    /// <summary>
    /// A view of <see cref="Windowing.WindowSession"/>.
    /// </summary>
    /// <remarks>
    /// Use <see cref="WindowViewType.CreateView"/> to create a new instance.
    /// </remarks>
    public abstract class WindowView : IDisposable
    {
        #region Fields

        private Action _ready;
        private WindowSession _session;
        private AnimationGroup _animation;
        private OverlayWindowCollection _overlays = new OverlayWindowCollection();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of WindowView class.
        /// </summary>
        /// <exception cref="ArgumentNullException" />
        /// <param name="session">A <see cref="WindowSession"/> to create view from.</param>
        protected WindowView(WindowSession session, AnimationGroup animation)
        {
            // Both are required because most members use them without further null checks until
            // Dispose.
            if (session == null) throw new ArgumentNullException("session");
            if (animation == null) throw new ArgumentNullException("animation");
            _session = session;
            _animation = animation;
        }

        /// <summary>
        /// Finalizes a WindowView.
        /// </summary>
        ~WindowView()
        {
            Dispose(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs after a WindowView is created.
        /// </summary>
        /// <seealso cref="BeginTransition"/>
        public event Action Ready
        {
            // Synchronized accessors lock on this instance while the handler list is changed.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _ready += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _ready -= value; }
        }

        /// <summary>
        /// Raises the <see cref="Ready"/> event.
        /// </summary>
        protected virtual void OnReady()
        {
            if (this._ready != null) this._ready();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the application window layout transition.
        /// </summary>
        public void BeginTransition()
        {
            BeginTransitionCore();
        }

        /// <summary>
        /// Closes a WindowView.
        /// </summary>
        public void Close()
        {
            Dispose(true);
        }

        /// <summary>
        /// Moves the <see cref="WindowSession.SelectedWindowIndex"/> to the next or previous interactive
        /// window relative to the current one, if possible. 
        /// </summary>
        /// <param name="nextWindow">If true moves the selection to the next window, otherwise
        /// selects the previous one. </param>
        public void SelectNextWindow(bool nextWindow)
        {
            VerifyNotDisposed();
            // The current window is skipped, so this moves away from it even when it is Active. If
            // no other window is Active, the loop comes back to the current one after a full
            // cycle.
            _session.SelectedWindowIndex =
                GetNextInteractiveWindowIndex(_session.SelectedWindowIndex, GetWindowOrder(), nextWindow, true);
        }

        /// <summary>
        /// Moves the <see cref="WindowSession.SelectedWindowIndex"/> to the next visible
        /// window from the current one, if possible. 
        /// </summary>
        public void SelectVisibleWindow()
        {
            VerifyNotDisposed();
            // The current window is not skipped, so it stays selected if it is Active, and
            // otherwise the next Active window forward is chosen.
            _session.SelectedWindowIndex =
                GetNextInteractiveWindowIndex(_session.SelectedWindowIndex, GetWindowOrder(), true, false);
        }

        /// <summary>
        /// Gets the command window for the specified command source.
        /// </summary>
        /// <param name="source">Each source triggers a command. Each command operates on
        /// an <see cref="ApplicationWindow" /> instance.</param>
        /// <returns>An application window or null reference.</returns>
        public ApplicationWindow GetCommandWindow(CommandSource source)
        {
            this.VerifyNotDisposed();
            if (source == null) throw new ArgumentNullException("source");
            int index = this.GetCommandWindowIndex(source);
            // -1 means no command window, which is returned as null instead of being used as an
            // index.
            return index == -1 ? null : _session.Windows[index];
        }

        /// <summary>
        /// Gets the index of the command window for the specified command source.
        /// </summary>
        /// <param name="source">Each source triggers a command. Each
        /// command operates on an <see cref="ApplicationWindow" /> instance.</param>
        /// <returns>An application window index.</returns>
        public virtual int GetCommandWindowIndex(CommandSource source)
        {
            VerifyNotDisposed();
            if (source == null) throw new ArgumentNullException("source");
            // By default commands act on the selected window, which may be -1 when nothing is
            // selected.
            return _session.SelectedWindowIndex;
        }

        /// <summary>
        /// Verifies that object state is valid for member functions, otherwise throws
        /// an exception.
        /// </summary>
        protected void VerifyNotDisposed()
        {
            // Dispose sets _session to null, so a null session is the disposed flag for every
            // member that checks it.
            if (_session == null) throw new ObjectDisposedException("WindowView");
        }

        /// <summary>
        /// Updates the cursor based upon whether or not the mouse if over an active
        /// window.
        /// </summary>
        /// <param name="point">Mouse position.</param>
        protected void UpdateHandCursor(PointF point)
        {
            int index; ApplicationWindow window;
            if (_session.HitTest(point, out index, out window))
                _session.SetCursor(SystemCursors.Hand);
            else
                _session.SetCursor(SystemCursors.Default);
        }

        /// <summary>
        /// Executes the binding corresponding with the specified key event type and the associates
        /// its specified command.
        /// </summary>
        /// <param name="type">Key event type to validate binding.</param>
        /// <param name="e">Key event argument corresponding with event type.</param>
        /// <returns>If an action is executed true is returned; otherwise
        /// false is returned.</returns>
        protected static bool ExecuteKeyBinding(KeyEventType type, KeyEventArgs e)
        {
            var keyArgs = new KeyTriggerEventArgs(type, e.KeyData);
            InputBinding binding;
            switch (RuntimeSettings.Input.Bindings.GetKeyBinding(
                InputTriggerScope.Local, keyArgs, out binding))
            {
                // A consumed trigger reports the event as handled without running any command.
                case InputTriggerEventResult.Consume:
                    return true;

                case InputTriggerEventResult.Execute:
                    // binding is used only when the result is Execute.
                    binding.Command.Execute(InputCommandSources.Key);
                    return true;

                case InputTriggerEventResult.None:
                    return false;

                // Any result value not listed here is treated as an error instead of being
                // ignored.
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Executes the binding corresponding with the specified mouse event type and the associates
        /// its specified command.
        /// </summary>
        /// <param name="type">Mouse event type to validate binding.</param>
        /// <param name="e">Mouse event argument corresponding with event type.</param>
        /// <returns>If an action is executed true is returned; otherwise
        /// false is returned.</returns>
        protected bool ExecuteMouseBinding(MouseEventType type, MouseEventArgs e)
        {
            var scope = InputTriggerScope.Local;
            var result = InputTriggerEventResult.None;
            InputBinding binding;
            var windowMouseArgs = new WindowMouseTriggerEventArgs(type, e.Button,
                KeyInputHook.GetCurrentModifiers(), e.Location, _session);
            // Window-space bindings are checked first, and screen-space bindings are looked up
            // only when no window binding matched, so a window binding wins when both match.
            result = RuntimeSettings.Input.Bindings.GetWindowMouseBinding(scope, windowMouseArgs, out binding);

            if (result == InputTriggerEventResult.None)
            {
                // e.Location is in world space. It is mapped to screen space and rounded to whole
                // pixels, so (10.4, 20.6) becomes (10, 21).
                var screenMouseArgs = new ScreenMouseTriggerEventArgs(type, e.Button,
                    KeyInputHook.GetCurrentModifiers(), Point.Round(
                    Utility.Transform(_session.WorldToScreenTransform, e.Location)));
                result = RuntimeSettings.Input.Bindings.GetScreenMouseBinding(scope, screenMouseArgs, out binding);
            }

            switch (result)
            {
                case InputTriggerEventResult.Consume:
                    return true;

                case InputTriggerEventResult.Execute:
                    binding.Command.Execute(InputCommandSources.Mouse);
                    return true;

                case InputTriggerEventResult.None:
                    return false;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Selects the window at the specified point and notifies the
        /// window with focus, if any, that the selection did change.
        /// </summary>
        /// <param name="point">Point in world space.</param>
        /// <returns>True if the current window changed; otherwise false.</returns>
        protected bool SelectWindowAtPoint(PointF point)
        {
            int selectedIndex; ApplicationWindow selectedWindow;
            if (_session.HitTest(point, out selectedIndex, out selectedWindow))
            {
                // Returns false both when the point misses every window and when the hit window is
                // already selected. The setter runs only on an actual change.
                if (selectedIndex != _session.SelectedWindowIndex)
                {
                    _session.SelectedWindowIndex = selectedIndex;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the wrapped session property value.
        /// </summary>
        protected WindowSession Session
        {
            get { VerifyNotDisposed(); return _session; }
        }

        /// <summary>
        /// Gets the wrapped animation property value.
        /// </summary>
        protected AnimationGroup Animation
        {
            get { VerifyNotDisposed(); return _animation; }
        }

        /// <summary>
        /// Gets the animation transition duration property value.
        /// </summary>
        protected double TransitionDuration
        {
            // Read from runtime settings on each access, so a changed setting affects the next
            // transition.
            get { VerifyNotDisposed(); return RuntimeSettings.Application.AnimationTransitionDuration; }
        }

        /// <summary>
        /// Gets the overlays property value.
        /// </summary>
        protected OverlayWindowCollection Overlays
        {
            get { VerifyNotDisposed(); return _overlays; }
        }

        /// <summary>
        /// When called in a derived class, allows overriding the window order, (subset of) which
        /// could be used to explicitly adjust the windows selection, paining, and behavior. The array
        /// values cannot be a negative value or exceed the maximum bounds <see cref="WindowSession.Windows"/>
        /// minus 1.
        /// </summary>
        /// <returns>An array of application window indices.</returns>
        protected virtual int[] GetWindowOrder()
        {
            // null means the natural window order. An override must return one entry per window,
            // because GetNextInteractiveWindowIndex throws for any other length.
            return null;
        }

        #endregion

        #region Protected Abstract Methods

        /// <summary>
        /// Starts the application window layout transition.
        /// </summary>
        protected abstract void BeginTransitionCore();

        #endregion

        protected virtual void Dispose(bool disposing)
        {
            // Clear goes through the collection's ClearItems override, which disposes each overlay
            // before the list is emptied. The finalizer leaves the overlays and animations alone:
            // they belong to the UI thread.
            if (disposing && _overlays != null)
            {
                _overlays.Clear();
                _overlays = null;
            }
            _session = null;
            // The null checks make a second Dispose or Close call do nothing here.
            if (disposing && _animation != null)
            {
                _animation.ClearChildren();
                _animation = null;
            }
            // Suppressing finalization after cleanup keeps the finalizer from running
            // Dispose(false) again on this instance.
            System.GC.SuppressFinalize(this);
        }

        /// <exception cref="ArgumentOutOfRangeException" />
        /// <exception cref="ArgumentException" />
        private int GetNextInteractiveWindowIndex(int startingIndex, int[] windowOrder, bool nextWindow, bool skipCurrent)
        {
            // The window count is read from the session on each call, so the order array and
            // starting index are checked against the current window list. An empty list accepts
            // only -1 as the start, skips the loop and returns -1.
            int count = _session.Windows.Count;
            // -1 is accepted as "no current selection"; anything below it or at or past the count
            // is rejected.
            if (startingIndex < -1 || startingIndex >= count) throw new ArgumentOutOfRangeException("startingIndex");
            // The windowOrder array should reference each window exactly once.
            if (windowOrder != null && windowOrder.Length != count) throw new ArgumentException("windowOrder");

            // With no custom order, positions are window indices. With one, the search starts from
            // the position where the current window appears in the order.
            int index = windowOrder == null ? startingIndex : Array.IndexOf(windowOrder, startingIndex);
            // A -1 here covers both "no selection" and "selection missing from the order", and
            // either way the search begins at the first position. For example, with skipCurrent
            // false and a start of -1, the first window is tested first.
            index = index == -1 ? 0 : index;  // In case the initial selection is not active.
            // Stepping past the current position first keeps the current window from being chosen
            // again. With skipCurrent false, the current window stays selected if it is still
            // Active.
            if (skipCurrent) index += nextWindow ? 1 : -1;

            // Exactly count steps, so every position is tried once and the search stops even when
            // no window is Active.
            for (int i = 0; i < count; i++)
            {
                // Stepping forward or back can move the position to -1 or to count, and Wrap is
                // used to bring it back within 0..count-1 before it is used as an index. For
                // example, with 4 windows, starting at 3 and moving next, position 4 is tested as
                // 0.
                index = Utility.Wrap(0, (count - 1), index);
                // The order array maps a position to a window index, and the returned value is
                // always a window index, not a position.
                int activeIndex = windowOrder == null ? index : windowOrder[index];
                if (_session.WindowInteraction[activeIndex] == WindowInteractionMode.Active)
                    return activeIndex;
                index += nextWindow ? 1 : -1;
            }
            // No Active window was found. Callers store this straight into SelectedWindowIndex,
            // which clears the selection.
            return -1;
        }

        #region IInputHooks Implementation

        /// <summary>
        /// Handles paint background event and paints overlay window visuals.
        /// </summary>
        /// <param name="graphics">Graphic interface device context of the overlay.</param>
        /// <returns>True to consume event; otherwise false</returns>
        public virtual bool HandlePaintBackground(Graphics graphics)
        {
            VerifyNotDisposed();
            return false;
        }

        /// <summary>
        /// Handles mouse down event and executes the corresponding command window
        /// key bindings.
        /// </summary>
        /// <param name="e">Provides mouse event information.</param>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleMouseDown(MouseEventArgs e)
        {
            VerifyNotDisposed();
            // The binding result is ignored and true is always returned, so the overlay takes
            // every mouse event whether or not a binding matched.
            ExecuteMouseBinding(MouseEventType.Down, e);
            return true;
        }

        /// <summary>
        /// Handles mouse up event and executes the corresponding referenced by session command
        /// window command.
        /// </summary>
        /// <param name="e">Provides mouse event information.</param>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleMouseUp(MouseEventArgs e)
        {
            VerifyNotDisposed();
            ExecuteMouseBinding(MouseEventType.Up, e);
            return true;
        }

        /// <summary>
        /// Handles mouse move event updates cursor position for selected application window.
        /// </summary>
        /// <param name="e">Provides mouse event information.</param>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleMouseMove(MouseEventArgs e)
        {
            VerifyNotDisposed();
            ExecuteMouseBinding(MouseEventType.Move, e);
            return true;
        }

        /// <summary>
        /// Handles mouse wheel event for instructing visible (in time compositor sense)
        /// application window to respectively take the corresponding actions.
        /// </summary>
        /// <param name="e">Provides mouse event information.</param>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleMouseWheelUp(MouseEventArgs e)
        {
            VerifyNotDisposed();
            ExecuteMouseBinding(MouseEventType.WheelUp, e);
            return true;
        }

        /// <summary>
        /// Handles mouse wheel event for instructing visible (in time compositor sense)
        /// application window to respectively take the corresponding actions.
        /// </summary>
        /// <param name="e">Provides mouse event information.</param>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleMouseWheelDown(MouseEventArgs e)
        {
            VerifyNotDisposed();
            ExecuteMouseBinding(MouseEventType.WheelDown, e);
            return true;
        }

        /// <summary>
        /// Handles key down event and selects the corresponding application window
        /// or handles layout changes.
        /// </summary>
        /// <param name="e">Provides key event information.</param>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleKeyDown(KeyEventArgs e)
        {
            VerifyNotDisposed();
            return ExecuteKeyBinding(KeyEventType.Down, e);
        }

        /// <summary>
        /// Handles key up event and executes the corresponding referenced by session command
        /// window command.
        /// </summary>
        /// <param name="e">Provides key event information.</param>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleKeyUp(KeyEventArgs e)
        {
            VerifyNotDisposed();
            switch (e.KeyCode)
            {
                // Escape is checked before the bindings, so a key-up binding for Escape is never
                // consulted and the session always ends with 0.
                case Keys.Escape:
                    _session.End(0);
                    return true;

                default:
                    return ExecuteKeyBinding(KeyEventType.Up, e);
            }
        }

        /// <summary>
        /// Handles selected window change event specifying that low-level
        /// mouse and keyboard traps are not required for this state.
        /// </summary>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleSelectedWindowChanged()
        {
            VerifyNotDisposed();
            return false;
        }

        /// <summary>
        /// Handles command events for the request of retrieving information
        /// from the consumer's GUI.
        /// </summary>
        /// <returns>True to consume the event; otherwise false</returns>
        public virtual bool HandleCommand(Command command)
        {
            VerifyNotDisposed();
            return false;
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting
        /// unmanaged resources.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region Sub Types

        /// <summary>
        /// Stores a collection of consumer defined overlay windows.
        /// </summary>
        protected class OverlayWindowCollection : Collection<OverlayWindow>
        {
            #region Constructors

            /// <summary>
            /// Internal, so instances are created only inside this assembly, such as by the field
            /// initializer above.
            /// </summary>
            internal OverlayWindowCollection()
            {
            }

            #endregion

            #region Methods

            protected override void ClearItems()
            {
                // Every overlay is disposed before the list is emptied, so clearing also releases
                // the overlays.
                for (int i = 0; i < this.Count; i++)
                    this[i].Dispose();
                base.ClearItems();
            }

            protected override void RemoveItem(int index)
            {
                // The outgoing overlay is closed before it leaves the collection.
                this[index].Close();
                base.RemoveItem(index);
            }

            protected override void SetItem(int index, OverlayWindow item)
            {
                // The overlay being replaced is closed before the new item takes its slot.
                this[index].Close();
                base.SetItem(index, item);
            }

            #endregion
        }

        #endregion
    }
}
