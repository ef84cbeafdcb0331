namespace Switcher.Windowing {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Switcher;
    using Switcher.Configuration;
    using Switcher.Input;
    
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Switcher.UI;
    using Switcher.Animation;

    /// <summary>
    /// Represents a window session.
    /// </summary>
    /// <remarks>
    /// This class is not thread-safe.
    /// </remarks>
    public sealed class WindowSession : IDisposable {
        private Action _viewBeginEvent;
        private Action _viewEndEvent;
        private Action<int> _closingEvent;
        private Action _closedEvent;
        private Action _filtersChangedEvent;
        private Action<ObservableIndexedValueEventArgs<WindowInteractionMode>> _windowInteractionItemChangedEvent;
        private Action _windowInteractionChangedEvent;

        private WindowManager _manager;

        private Form _form;
        private IntPtr _currentCursorHandle = IntPtr.Zero;

        private AnimationGroup _sessionAnimationGroup;

        private bool _needClearBackground = true;
        private bool _closing;

        private EndSessionWindowView _exitView;

        private Matrix _worldToScreenTransform;
        private Matrix _screenToWorldTransform;

        private RectangleF _primaryBounds;
        private RectangleF _workingBounds;

        private BackgroundWindows _backgroundWindows;

        private List<ApplicationWindow> _windows;
        private List<WindowInteractionMode> _windowInteraction;
        private IList<ApplicationWindow> _readOnlyWindows;
        private int _selectedWindowIndex = -1;

        private WindowFilterCollection _filters = new WindowFilterCollection();

        private AnimationGroup _viewAnimationGroup = new AnimationGroup();

        private WindowView _view;
        private int _lastViewIndex = -1;

        /// <summary>
        /// Initializes a new instance of the WindowSession class.
        /// </summary>
        /// <param name="manager">The WindowManager that created this WindowSession.</param>
        /// <param name="presentationForm">The Form that provides the presentation canvas.</param>
        /// <param name="animation">The AnimationGroup that provides the animations.</param>
        /// <param name="thumbnails">An array of Thumbnail objects that contain window thumbnails.</param>
        /// <param name="backgroundThumbnails">An array of Thumbnail objects that contain background window thumbnails.</param>
        public WindowSession(WindowManager manager, Form presentationForm, AnimationGroup animation, Thumbnail[] thumbnails, Thumbnail[] backgroundThumbnails) {
            if(manager == null) {
                throw new ArgumentNullException("manager");
            }
            if(presentationForm == null) {
                throw new ArgumentNullException("presentationForm");
            }
            if(thumbnails == null) {
                throw new ArgumentNullException("thumbnails");
            }
            if(backgroundThumbnails == null) {
                throw new ArgumentNullException("backgroundThumbnails");
            }

            _manager = manager;
            
            _form = presentationForm;
            
            _sessionAnimationGroup = animation;
            
            _exitView = new EndSessionWindowView(this, _viewAnimationGroup);
            
            // Order matters here: SetupScreen builds _screenToWorldTransform, which SetupWindows
            // and SetupBackgroundWindows both receive. SetupFilters walks the lists that
            // SetupWindows creates. _view is still null at this point, so any interaction change
            // raised here does not reselect a window.
            this.SetupAnimation();
            this.SetupScreen();
            this.SetupWindows(thumbnails);
            this.SetupBackgroundWindows(backgroundThumbnails);
            this.SetupFilters();

            this.ShowStartingState();
        }

        /// <summary>
        /// Finalizes an instance of the WindowSession class.
        /// </summary>
        ~WindowSession() {
            // Does nothing: raising Closed, saving settings and closing views belong to the UI
            // thread, and the managed objects have finalizers of their own.
            this.Dispose(false);
        }

        private void SetupAnimation() {
            _sessionAnimationGroup.AddChild(_viewAnimationGroup);
        }

        private void SetupScreen() {
            Screen primaryScreen = ScreenManager.PrimaryScreen;
            Rectangle allBounds = ScreenManager.AllBounds;
            Rectangle worldBounds = new Rectangle(0, 0, allBounds.Width, allBounds.Height);

            _worldToScreenTransform = new Matrix();
            _worldToScreenTransform.Translate(-worldBounds.X, -worldBounds.Y, MatrixOrder.Append);
            // worldBounds is allBounds moved to the origin, so each factor is a size divided by
            // itself in integer division, which is always 1. A zero-width or zero-height desktop
            // throws DivideByZeroException here.
            _worldToScreenTransform.Scale(allBounds.Width / worldBounds.Width, allBounds.Height / worldBounds.Height, MatrixOrder.Append);
            // The net effect is a plain offset by the desktop origin. Example: a 3840x1080 desktop
            // at X=-1920, Y=0, with the primary screen at (0,0,1920,1080), gives a primary world
            // rectangle of (1920,0,1920,1080).
            _worldToScreenTransform.Translate(allBounds.X, allBounds.Y, MatrixOrder.Append);

            _screenToWorldTransform = _worldToScreenTransform.Clone();
            _screenToWorldTransform.Invert();

            _primaryBounds = Utility.Transform(_screenToWorldTransform, primaryScreen.Bounds);
            _workingBounds = Utility.Transform(_screenToWorldTransform, primaryScreen.WorkingArea);
        }

        private void SetupWindows(Thumbnail[] thumbnails) {
            _windows = new List<ApplicationWindow>(thumbnails.Length);
            // Parallel to _windows: entry i holds the interaction mode of window i.
            _windowInteraction = new List<WindowInteractionMode>(thumbnails.Length);

            // With no thumbnails, _readOnlyWindows stays null, so Windows returns null, and the
            // selected index stays -1.
            if(thumbnails.Length > 0) {
                for(int i = 0; i < thumbnails.Length; i++) {
                    _windows.Add(new ApplicationWindow(thumbnails[i], _sessionAnimationGroup, _screenToWorldTransform));
                    // Every window starts Active, so the UpdateFilters call in SetupFilters raises
                    // item events only for windows that a filter moves away from Active.
                    _windowInteraction.Add(WindowInteractionMode.Active);
                }

                _readOnlyWindows = _windows.AsReadOnly();
                _selectedWindowIndex = 0;
            }
        }

        private void SetupBackgroundWindows(Thumbnail[] thumbnails) {
            _backgroundWindows = new BackgroundWindows(thumbnails, _sessionAnimationGroup, _screenToWorldTransform);
        }

        private void SetupFilters() {
            // Global filters go in first, then the session filters stored by SaveSessionSettings
            // while the last session's filters are remembered.
            RuntimeSettings.Filter.Global.CopyTo(_filters);
            if(RuntimeSettings.Application.FilterRememberLastSession == true)
                RuntimeSettings.Filter.Session.CopyTo(_filters);

            UpdateFilters();
        }

        private void ShowStartingState() {
            for(int i = 0; i < _windows.Count; i++) {
                _windows[i].ShowStartingState();
            }
            _backgroundWindows.ShowStartingState();
        }

#region Events

        /// <summary>
        /// Occurs when the current view has begun transitioning into the visible state.
        /// </summary>
        public event Action ViewBegin {
            // The accessors lock on this instance; raising the events does not take that lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
            	_viewBeginEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
            	_viewBeginEvent -= value;
            }
        }

        /// <summary>
        /// Occurs when the current view has begun transitioning into the invisible state.
        /// </summary>
        public event Action ViewEnd {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
            	_viewEndEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
            	_viewEndEvent -= value;
            }
        }

        /// <summary>
        /// Occurs just before the window session has finished invoking all animations and is about to close.
        /// </summary>
        public event Action<int> Closing {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
            	_closingEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
            	_closingEvent -= value;
            }
        }

        /// <summary>
        /// Occurs after the window session has closed.
        /// </summary>
        public event Action Closed {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
            	_closedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
            	_closedEvent -= value;
            }
        }

        /// <summary>
        /// Occurs after the application window filters have been changed.
        /// </summary>
        public event Action FiltersChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
            	_filtersChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
            	_filtersChangedEvent -= value;
            }
        }

        /// <summary>
        /// Occurs just before an application window interaction mode has changed.
        /// </summary>
        public event Action<ObservableIndexedValueEventArgs<WindowInteractionMode>> WindowInteractionItemChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
            	_windowInteractionItemChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
            	_windowInteractionItemChangedEvent -= value;
            }
        }

        /// <summary>
        /// Occurs just after an application window interaction mode has changed.
        /// </summary>
        public event Action WindowInteractionChanged {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
            	_windowInteractionChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
            	_windowInteractionChangedEvent -= value;
            }
        }

        private void OnViewBegin() {
            if(_viewBeginEvent != null) {
                _viewBeginEvent();
            }
        }

        private void OnViewEnd() {
            if(_viewEndEvent != null) {
                _viewEndEvent();
            }
        }

        private void OnClosing(int targetWindowIndex) {
            // -1 means no target window; any other value must be a valid index into _windows.
            if(targetWindowIndex < -1 || targetWindowIndex >= _windows.Count) {
                throw new ArgumentOutOfRangeException("targetWindowIndex");
            }

            if(_closingEvent != null) {
                _closingEvent(targetWindowIndex);
            }
        }

        private void OnClosed() {
            if(_closedEvent != null) {
                _closedEvent();
            }
        }

        private void OnFiltersChanged() {
            if(_filtersChangedEvent != null) {
                _filtersChangedEvent();
            }
        }

        private void OnWindowInteractionItemChanged(ObservableIndexedValueEventArgs<WindowInteractionMode> e) {
            if(_windowInteractionItemChangedEvent != null) {
                _windowInteractionItemChangedEvent(e);
            }
        }

        private void OnWindowInteractionChanged() {
            // The view reselects a visible window before subscribers run, so they see a selection
            // that matches the new modes.
            if(_view != null) {
                _view.SelectVisibleWindow();
            }

            if(_windowInteractionChangedEvent != null) {
                _windowInteractionChangedEvent();
            }
        }

#endregion

        /// <summary>
        /// Closes this window session.
        /// </summary>
        public void Close() {
            this.Dispose(true);
        }

#region View

        /// <summary>
        /// Begins transiting into the view that was last used.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        public void BeginView() {
            this.VerifyNotDisposed();

            // Order of preference: the view used earlier in this session, then the name saved in
            // settings, then the first view.
            int index = _lastViewIndex;
            
            if(index == -1) {
                index = this.ViewNameToIndex(RuntimeSettings.Application.ViewLastUsed);
            }

            // This covers a saved name that matches no current view. With no views at all, index 0
            // makes BeginView(int) throw ArgumentOutOfRangeException.
            if(index < 0 || index >= _manager.Views.Count) {
                index = 0;
            }

            this.BeginView(index);
        }

        /// <summary>
        /// Begins transiting into the specified view.
        /// </summary>
        /// <param name="index">The index of the view to transit into.</param>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is out of range.</exception>
        public void BeginView(int index) {
            this.VerifyNotDisposed();

            if(index < 0 || index >= _manager.Views.Count) {
                throw new ArgumentOutOfRangeException("index");
            }

            // Once End has started the exit view, no other view may replace it.
            if(_view == _exitView) {
                return;
            }

            // Choosing an entry whose view type is already showing does nothing, so the transition
            // is not restarted and _lastViewIndex keeps its value.
            if(_view == null || _view.GetType() != _manager.Views[index].ViewType) {
                WindowView tempView = _manager.Views[index].CreateView(this, _viewAnimationGroup);

                this.BeginView(tempView);

                // This is recorded only after the new view has begun, so a view whose start throws
                // never becomes the remembered one.
                _lastViewIndex = index;

                // A ViewBegin handler that switches views again replaces _view before this check,
                // which then throws after _lastViewIndex has already been updated.
                if(_view != tempView) {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Begins transiting into the view with the specified type.
        /// </summary>
        /// <param name="type">The type of the view to transit into.</param>
        /// <exception cref="ArgumentException"><paramref name="type"/> is not in the collection of views.</exception>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        public void BeginView(Type type) {
            this.VerifyNotDisposed();

            // The first entry with exactly this type wins; derived types do not match.
            for(int i = 0; i < _manager.Views.Count; i++) {
                if(_manager.Views[i].ViewType == type) {
                    this.BeginView(i);
                    return;
                }
            }

            throw new ArgumentException("type");
        }

        /// <summary>
        /// Begins transiting into the specified view.
        /// </summary>
        /// <param name="view">The view to transit into.</param>
        /// <exception cref="ArgumentNullException"><paramref name="view"/> is null.</exception>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        public void BeginView(WindowView view) {
            this.VerifyNotDisposed();

            if(view == null) {
                throw new ArgumentNullException("view");
            }

            if(_view == _exitView) {
                return;
            }

            // The old view is closed and the view animation group is cleared before the new view
            // begins its transition.
            this.CloseView();

            // Resets any cursor the previous view set.
            this.SetCursor(SystemCursors.Default);

            _view = view;
            _view.BeginTransition();
            // Refresh paints synchronously so the new view shows at once; it is skipped while the
            // form is hidden.
            if(_form.Visible) {
                _form.Refresh();
            }

            // Raised after _view is assigned, so handlers see the new view through View.
            this.OnViewBegin();
        }

#endregion

#region End

        /// <summary>
        /// Begins the process of ending this window session.
        /// </summary>
        public void End() {
            this.End(CommandSource.Default);
        }

        /// <summary>
        /// Begins the process of ending this window session.
        /// </summary>
        /// <param name="source">The command source that initiated the end.</param>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
        public void End(CommandSource source) {
            this.VerifyNotDisposed();

            if(source == null) {
                throw new ArgumentNullException("source");
            }

            // Requires a current view; _view stays null until a BeginView overload has run.
            this.End(_view.GetCommandWindowIndex(source));
        }

        /// <summary>
        /// Begins the process of ending this window session.
        /// </summary>
        /// <param name="targetWindowIndex">The window to target as the result of ending this window session.</param>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="targetWindowIndex"/> is out of range.</exception>
        public void End(int targetWindowIndex) {
            this.VerifyNotDisposed();

            // An index outside -1..Count-1 throws before the exit view starts, leaving the current
            // view running. Once the exit view is current, later calls still raise Closing, but
            // the view switch is ignored.
            this.OnClosing(targetWindowIndex);

            this.BeginView(_exitView);
        }

#endregion

        /// <summary>
        /// Sets the form cursor.
        /// </summary>
        /// <param name="cursor">The cursor to use.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="cursor"/> is null.</exception>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public void SetCursor(Cursor cursor) {
            // Null is rejected before the closed check, so a null cursor throws
            // ArgumentNullException even on a closed session.
            if(cursor == null) {
                throw new ArgumentNullException("cursor");
            }

            this.VerifyNotDisposed();
            
            // Comparing handles avoids reassigning Form.Cursor when the same cursor is set again.
            // _currentCursorHandle starts at zero, so the first cursor with a real handle is
            // always applied.
            if(cursor.Handle != _currentCursorHandle) {
                _form.Cursor = cursor;
                _currentCursorHandle = cursor.Handle;
            }
        }

        /// <summary>
        /// Creates a new Graphics for drawing on the presentation form.
        /// </summary>
        /// <returns>A new Graphics object.</returns>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public Graphics CreateBackgroundGraphics() {
            this.VerifyNotDisposed();
            
            // The caller owns the returned Graphics and must dispose it.
            return _form.CreateGraphics();
        }

        /// <summary>
        /// Wraps the view index and transits into the view at the wrapped index.
        /// </summary>
        /// <param name="next"><b>true</b> to increment the view index; otherwise, <b>false</b>.</param>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        public void SelectNextView(bool next) {
            this.VerifyNotDisposed();
            IList<WindowViewType> views = _manager.Views;

            if(views.Count > 0) {
                // With no view chosen yet in this session, counting starts from 0. With 3 views,
                // "next" opens index 1 and "previous" opens index 2.
                int index = _lastViewIndex;

                if(index < 0 || index >= views.Count) {
                    index = 0;
                }

                if(next == true) {
                    index++;
                    // Wraps around: with 3 views, next from 2 gives 0 and previous from 0 gives 2.
                    if(index >= views.Count) {
                        index = 0;
                    }
                }
                else {
                    index--;
                    if(index < 0) {
                        index = views.Count - 1;
                    }
                }

                this.BeginView(index);
            }
        }

        /// <summary>
        /// Paints the window session background.
        /// </summary>
        /// <param name="graphics">The Graphics to paint on.</param>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        public void PaintBackground(Graphics graphics) {
            this.VerifyNotDisposed();
            
            // _needClearBackground starts true, so the first paint clears. After that, the view's
            // return value decides whether the next paint clears to black.
            if(_needClearBackground) {
                graphics.Clear(Color.Black);
            }
            
            // Requires a current view.
            _needClearBackground = _view.HandlePaintBackground(graphics);
        }

        /// <summary>
        /// Redraws the window session background.
        /// </summary>
        /// <exception cref="ObjectDisposedException">The window session has been closed.</exception>
        public void Redraw() {
            this.VerifyNotDisposed();
            
            // Paints outside the form's paint cycle, using a temporary Graphics that is disposed
            // afterwards.
            using(Graphics graphics = this.CreateBackgroundGraphics()) {
                this.PaintBackground(graphics);
            }
        }

        /// <summary>
        /// Returns the application window under the specified world-coordinate point.
        /// </summary>
        /// <param name="point">The world-coordinate point to perform the hit test at.</param>
        /// <param name="index">When this method returns, contains the index of the application window if a specified point was found to inside its bounds; otherwise, -1.</param>
        /// <param name="window">When this method returns, contains the application window if a specified point was found to inside its bounds; otherwise, <b>null</b>.</param>
        /// <returns><b>true</b> if a specified point was found to be inside the bounds of an application window; otherwise, <b>false</b>.</returns>
        public bool HitTest(PointF point, out int index, out ApplicationWindow window) {
            this.VerifyNotDisposed();

            // Windows are tested in list order and the first match wins. Only Active windows
            // count, and the bounds are the current animated values, so a window in motion is hit
            // at its current position.
            for(index = 0; index < _windows.Count; index++) {
                window = _windows[index];

                if(window.BoundsAnimation.CurrentValue.Contains(point) && _windowInteraction[index] == WindowInteractionMode.Active) {
                    return true;
                }
            }

            window = null;
            index = -1;
            return false;
        }

        /// <summary>
        /// Updates the window interaction mode of each application window based on the current window filters.
        /// </summary>
        /// <remarks>This method fires the <see cref="WindowInteractionItemChanged"/> and <see cref="WindowInteractionChanged"/>
        /// events right after changing an item in the <see cref="WindowInteraction"/> collection when the interaction mode has changed,
        /// and the event args contain information about the changed item.</remarks>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public void UpdateFilters() {
            this.VerifyNotDisposed();
            
            bool eventWindowInteractionChangedWasFired = false;

            for(int i = 0; i < _windows.Count; i++) {
                WindowInteractionMode oldMode = _windowInteraction[i];
                WindowInteractionMode newMode = _filters.Filter(_windows[i]);

                // Only real changes raise WindowInteractionItemChanged. The list entry is written
                // before the event, so handlers read the new mode at that index.
                if(oldMode != newMode) {
                    eventWindowInteractionChangedWasFired = true;
                    _windowInteraction[i] = newMode;
                    this.OnWindowInteractionItemChanged(new ObservableIndexedValueEventArgs<WindowInteractionMode>(oldMode, newMode, i));
                }
            }

            // The aggregate event fires once after the loop, and only if some mode changed.
            // FiltersChanged below fires on every call.
            if(eventWindowInteractionChangedWasFired) {
                this.OnWindowInteractionChanged();
            }

            this.OnFiltersChanged();
        }

#region Private Methods

        private int ViewNameToIndex(string name) {
            for(int i = 0; i < _manager.Views.Count; i++) {
                string viewName = _manager.Views[i].ViewType.Name;

                if(name == viewName) {
                    return i;
                }
            }

            return -1;
        }

        private string ViewIndexToName(int index) {
            if(index < 0 || index >= _manager.Views.Count) {
                throw new ArgumentOutOfRangeException("index");
            }
            return _manager.Views[index].ViewType.Name;
        }

        private void SaveSessionSettings() {
            // Updates stay suspended for all writes below and are resumed in the finally block,
            // even if a write throws.
            RuntimeSettings.Application.SuspendUpdates();

            try {
                // The view name is stored only when remembering is on and a view was begun in this
                // session.
                if(RuntimeSettings.Application.ViewRememberLastUsed == true && _lastViewIndex >= 0 && _lastViewIndex < _manager.Views.Count) {
                    RuntimeSettings.Application.SetValue(
                        SwitcherSettingKey.ViewLastUsed,
                        this.ViewIndexToName(_lastViewIndex),
                        SettingSaveMode.Dirty
                        );
                }

                if(RuntimeSettings.Application.FilterRememberLastSession == true) {
                    WindowFilterCollection to = RuntimeSettings.Filter.Session;

                    // The stored session filters are replaced rather than merged.
                    to.Clear();
                    _filters.MoveTo(to);
                    // HideFilter is removed so that it is not restored into the next session.
                    to.Remove(typeof(HideFilter));

                    RuntimeSettings.Filter.SetDirty();
                }
            }
            finally {
                RuntimeSettings.Application.ResumeUpdates();
            }
        }

        private void Dispose(bool disposing) {
            if(disposing && _closing == false) {
                // This is set first so that a Closed handler calling Close or Dispose again
                // returns at once instead of tearing down twice.
                _closing = true;

                if(_manager != null) { //not always true if exception was thrown while initializing
                    // Closed is raised while _manager is still set, so handlers can still use the
                    // session. Settings are saved after the handlers run, so filter changes they
                    // make are persisted.
                    this.OnClosed();
                    this.SaveSessionSettings();
                }

                if(_view == _exitView) { //in case we've started the exit view, make sure not to use it later
                    _exitView = null;
                }

                // CloseView closes the current view, which is why the exit view is dropped above
                // when it is current: closing it again at the next step is avoided.
                this.CloseView();

                if(_exitView != null) {
                    _exitView.Close();
                    _exitView = null;
                }

                // Clearing _manager is what makes VerifyNotDisposed throw from here on. The form
                // is not disposed, since the caller supplied it.
                _manager = null;

                // CloseView has already cleared this group. It is only dropped here, because the
                // session group clears its children next.
                _viewAnimationGroup = null;

                //we only control its children, so it's okay to null
                if(_sessionAnimationGroup != null) {
                    _sessionAnimationGroup.ClearChildren();
                    _sessionAnimationGroup = null;
                }

                if(_worldToScreenTransform != null) {
                    _worldToScreenTransform.Dispose();
                    _worldToScreenTransform = null;
                }

                if(_screenToWorldTransform != null) {
                    _screenToWorldTransform.Dispose();
                    _screenToWorldTransform = null;
                }

                if(_windows != null) {
                    for(int i = 0; i < _windows.Count; i++) {
                        _windows[i].Dispose();
                    }
                    _windows.Clear();
                    _windows = null;
                }

                if(_backgroundWindows != null) {
                    _backgroundWindows.Dispose();
                    _backgroundWindows = null;
                }

                GC.SuppressFinalize(this);
            }
        }

        private void VerifyNotDisposed() {
            if(_manager == null) {
                throw new ObjectDisposedException("WindowSession");
            }
        }

        private void CloseView() {
            // ViewEnd is raised before the view closes, so handlers still see the ending view
            // through View.
            if(_view != null) {
                this.OnViewEnd();
                _view.Close();
                _view = null;
            }

            // Runs even with no current view, so the group is cleared in either case.
            _viewAnimationGroup.ClearChildren();
        }

#endregion

#region Properties

        /// <summary>
        /// Gets or sets the index of the selected application window.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public int SelectedWindowIndex {
            get {
                this.VerifyNotDisposed();
                return _selectedWindowIndex;
            }
            set {
                // -1 clears the selection. The range is checked before the closed check.
                if(value < -1 || value >= _windows.Count) {
                    throw new ArgumentOutOfRangeException("value");
                }

                this.VerifyNotDisposed();

                // The view is notified only on an actual change.
                if(_selectedWindowIndex != value) {
                    _selectedWindowIndex = value;
                    if(_view != null) {
                        _view.HandleSelectedWindowChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the application window that is currently selected.
        /// </summary>
        /// <remarks>If there is no item selected, this property returns <b>null</b>.</remarks>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public ApplicationWindow SelectedWindow {
            get {
                this.VerifyNotDisposed();
                return (_selectedWindowIndex == -1) ? null : _windows[_selectedWindowIndex];
            }
        }

        /// <summary>
        /// Gets the form that provides the presentation canvas.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public Form Form {
            get {
                this.VerifyNotDisposed();
                return _form;
            }
        }

        /// <summary>
        /// Gets the object that provides support for background windows.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public BackgroundWindows Background {
            get {
                this.VerifyNotDisposed();
                return _backgroundWindows;
            }
        }

        /// <summary>
        /// Gets the current view.
        /// </summary>
        public WindowView View {
            get {
                this.VerifyNotDisposed();
                return _view;
            }
        }

        /// <summary>
        /// Gets a collection of all application windows in this window session.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public IList<ApplicationWindow> Windows {
            get {
                this.VerifyNotDisposed();
                return _readOnlyWindows;
            }
        }

        /// <summary>
        /// Gets a collection of window interaction modes, where each item corresponds to the application window with the same index.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public IList<WindowInteractionMode> WindowInteraction {
            get {
                this.VerifyNotDisposed();
                // Returns the live list; writing to it changes a mode without raising the
                // interaction events.
                return _windowInteraction;
            }
        }

        /// <summary>
        /// Gets a collection of window filters.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public WindowFilterCollection WindowFilters {
            get {
                this.VerifyNotDisposed();
                return _filters;
            }
        }

        /// <summary>
        /// Gets the cursor position relative to the form's location.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public PointF MousePosition {
            get {
                this.VerifyNotDisposed();
                
                Point screenPosition = Cursor.Position;
                Point formPosition = _form.Location;

                // Relative to the form's outer location, not its client area. Example: the cursor
                // at (500,300) with the form at (-1920,0) gives (2420,300).
                return new PointF(screenPosition.X - formPosition.X, screenPosition.Y - formPosition.Y);
            }
        }

        /// <summary>
        /// Gets the Matrix that transforms screen point coordinates to world point coordinates.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public Matrix ScreenToWorldTransform {
            get {
                this.VerifyNotDisposed();
                // Returns the session's own instance, which is disposed when the session closes;
                // changes made by callers affect the session.
                return _screenToWorldTransform;
            }
        }

        /// <summary>
        /// Gets the Matrix that transforms world point coordinates to screen point coordinates.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public Matrix WorldToScreenTransform {
            get {
                this.VerifyNotDisposed();
                return _worldToScreenTransform;
            }
        }

        /// <summary>
        /// Gets the primary screen boundaries in world coordinates.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public RectangleF PrimaryBounds {
            get {
                this.VerifyNotDisposed();
                return _primaryBounds;
            }
        }

        /// <summary>
        /// Gets the primary screen working area in world coordinates.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this window session has been closed.</exception>
        public RectangleF WorkingBounds {
            get {
                this.VerifyNotDisposed();
                return _workingBounds;
            }
        }
        
#endregion

        void IDisposable.Dispose() {
            this.Dispose(true);
        }
    }
}
