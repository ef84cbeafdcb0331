using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Switcher.Animation;
using Switcher.Input;
using Switcher.UI;
using System.Drawing;
using System.Text;
using System.Globalization;
using Switcher.Configuration;

namespace Switcher.Windowing
{
    /// <summary>
    /// Owns the presentation form, the search window and at most one session at a time. _session is
    /// non-null only from CreateSession until the session's Closed handler runs.
    /// </summary>
    public class WindowManager : IDisposable
    {
        #region Construction / Destruction

        /// <summary>
        /// Creates an instance of the window manager.
        /// </summary>
        public WindowManager()
        {
            // SetupUI must run first, because the handler setup subscribes to _form and uses
            // _searchWindow.
            this.SetupUI();
            this.SetupFormHandlers();
            this.SetupCommandHandlers();
        }

        /// <summary>
        /// Destructs an instance of the window manager.
        /// </summary>
        ~WindowManager()
        {
            this.Dispose(false);
        }

        #endregion

        #region Setup

        /// <summary>
        /// Creates the user-interface elements for the window manager.
        /// </summary>
        private void SetupUI()
        {
            _form = new PresentationForm();
            _sessionAnimationGroup = new AnimationGroup();
            _managerAnimationGroup = _form.Animation;
            // The session group hangs under the form's group, so session animations run with the
            // form's. Its children are cleared after each session.
            _managerAnimationGroup.AddChild(_sessionAnimationGroup);

            _searchWindow = new SearchWindow(_form, this, _managerAnimationGroup);
        }

        /// <summary>
        /// Registers for notifications on the form.
        /// </summary>
        private void SetupFormHandlers()
        {
            // Any active switching session is ended when the form reports a Windows session
            // change.
            _form.WindowsSessionChange += (a, b) =>
            {
                if (this.SessionActive)
                    EndSession();
            };
            _form.MouseDown += new MouseEventHandler(this._form_MouseDown);
            _form.MouseUp += new MouseEventHandler(this._form_MouseUp);
            _form.MouseMove += new MouseEventHandler(this._form_MouseMove);
            _form.MouseWheel += new MouseEventHandler(this._form_MouseWheel);
            _form.Paint += new PaintEventHandler(_form_Paint);
        }

        /// <summary>
        /// A generalized method for adding command handlers.
        /// </summary>
        private void AddCommandHandler(string name, Action<CommandSource> defaultHandler)
        {
            Command command = SwitcherCommands.GetCommand(name);
            command.Executed += source =>
            {
                // The current view gets the first chance at every command, and the default handler
                // runs only if the view declines. Commands fired with no active session do
                // nothing.
                if (this.SessionActive && !_session.View.HandleCommand(command))
                    defaultHandler(source);
            };
        }

        /// <summary>
        /// Wires up the command handlers.
        /// </summary>
        private void SetupCommandHandlers()
        {
            AddCommandHandler("Session.EndActivate", source =>
            {
                // The end mode must be set before End, because the Closing handler reads it to
                // choose what happens to each window.
                _sessionEndMode = SessionEndMode.Activate;
                _session.End(source);
            });

            AddCommandHandler("Session.EndMinimizeOthers", source =>
            {
                _sessionEndMode = SessionEndMode.MinimizeOthers;
                _session.End(source);
            });

            AddCommandHandler("Session.EndMinimizeAll", source =>
            {
                _sessionEndMode = SessionEndMode.MinimizeAll;
                _session.End(source);
            });

            AddCommandHandler("View.BeginTile", a =>
            {
                _session.BeginView(typeof(TileWindowView));
            });

            AddCommandHandler("View.BeginDock", a =>
            {
                _session.BeginView(typeof(DockWindowView));
            });

            AddCommandHandler("View.BeginGrid", a =>
            {
                _session.BeginView(typeof(GridWindowView));
            });

            AddCommandHandler("View.Previous", a =>
            {
                _session.SelectNextView(false);
            });

            AddCommandHandler("View.Next", a =>
            {
                _session.SelectNextView(true);
            });

            AddCommandHandler("Window.Previous", a =>
            {
                _session.View.SelectNextWindow(false);
            });

            AddCommandHandler("Window.Next", a =>
            {
                _session.View.SelectNextWindow(true);
            });

            AddCommandHandler("Window.Close", source =>
            {
                ApplicationWindow window = _session.View.GetCommandWindow(source);
                // The window is hidden from the session only when AttemptClose reports success;
                // otherwise it stays listed.
                if (window != null && window.AttemptClose())
                {
                    HideFilter filter = new HideFilter();
                    filter.Window = window;
                    _session.WindowFilters.Add(filter);
                    _session.UpdateFilters();
                }
            });

            AddCommandHandler("Filter.Clear", a =>
            {
                _session.WindowFilters.Clear();
                _session.UpdateFilters();
            });

            AddCommandHandler("Filter.ToggleExcludeMinimized", a =>
            {
                _session.WindowFilters.Toggle(typeof(ExcludeMinimizedFilter));
                _session.UpdateFilters();
            });

            AddCommandHandler("Filter.HideWindow", source =>
            {
                ApplicationWindow window = _session.View.GetCommandWindow(source);
                if (window != null)
                {
                    HideFilter filter = new HideFilter();
                    filter.Window = window;
                    _session.WindowFilters.Add(filter);
                    _session.UpdateFilters();
                }
            });

            AddCommandHandler("Filter.Application", source =>
            {
                ApplicationWindow window = _session.View.GetCommandWindow(source);
                if (window != null)
                {
                    ProcessFilter filter = ProcessFilter.GetFilterForProcess(window.Process);
                    _session.WindowFilters.Add(filter);
                    _session.UpdateFilters();
                }
            });

            AddCommandHandler("Filter.SearchClear", source =>
            {
                _searchWindow.ClearQuery();
            });

            AddCommandHandler("Filter.SearchBegin", source =>
            {
                _searchWindow.FocusQuery();
            });
        }
        #endregion

        #region Public API

        /// <summary>
        /// Fires when the session begins.
        /// </summary>
        /// <remarks>
        /// The visual state of the session is undefined.  The client should not rely on the visual state
        /// to be prepared for the session.  Any preparation should occur on SessionEnd instead.
        /// </remarks>
        public event Action SessionBegin
        {
            add { _sessionBegin += value; }
            remove { _sessionBegin -= value; }
        }

        /// <summary>
        /// Fires when the session ends.
        /// </summary>
        public event Action SessionEnd
        {
            add { _sessionEnd += value; }
            remove { _sessionEnd -= value; }
        }

        private void OnSessionBegin()
        {
            if (_sessionBegin != null)
                _sessionBegin();
        }

        private void OnSessionEnd()
        {
            if (_sessionEnd != null)
                _sessionEnd();
        }

        /// <summary>
        /// Runs the main loop.  Must be called once from the main thread.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Thrown if the manager is disposed.</exception>
        public void Run()
        {
            this.VerifyNotDisposed();

            Application.Run();
        }

        /// <summary>
        /// Starts a window switching session.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Thrown if the manager is disposed.</exception>
        /// <exception cref="InvalidOperationException">Thrown if already initiated.</exception>
        public void BeginSession()
        {
            this.VerifyNotDisposed();
            this.VerifyNotSession();

            // Require AeroGlass
            bool enabled;
            // A non-zero HRESULT or disabled composition returns silently: no session, no
            // exception.
            if (NativeMethods.DwmIsCompositionEnabled(out enabled) != 0
                || !enabled)
            {
                return;
            }

            // Capture a snapshot of the window state.
            Thumbnail[] applicationThumbnails, backgroundThumbnails;
            this.GetThumbnails(out applicationThumbnails, out backgroundThumbnails);
            // With fewer than two application windows there is nothing to switch to. The
            // thumbnails are disposed here because no session will take them.
            if (applicationThumbnails.Length <= 1)
            {
                DisposeAll(applicationThumbnails);
                DisposeAll(backgroundThumbnails);
                return;
            }

            // Create and run a new session.
            this.CreateSession(applicationThumbnails, backgroundThumbnails);

            if (RuntimeSettings.Application.DebugCopyRectanglesToClipboard)
                this.CopyRectanglesToClipboard(_session.Windows);

            // Cursor position made relative to the form, so a MouseMove reporting the same point
            // is not forwarded as movement.
            _mousePos = Cursor.Position;
            _mousePos.Offset(-_form.Left, -_form.Top);

            // SessionBegin fires before the first view begins, so the visuals may not be ready
            // yet, as the event's remarks say.
            OnSessionBegin();

            _session.BeginView();
        }

        /// <summary>
        /// Terminates a window switching session.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Thrown if the manager is disposed.</exception>
        /// <exception cref="InvalidOperationException">Thrown if not in a session.</exception>
        public void EndSession()
        {
            this.VerifyNotDisposed();
            this.VerifySession();

            _session.End();
        }

        /// <summary>
        /// Returns the current session.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Thrown if the manager is disposed.</exception>
        /// <exception cref="InvalidOperationException">Thrown if not in a session.</exception>
        public WindowSession GetCurrentSession()
        {
            this.VerifyNotDisposed();
            this.VerifySession();

            return _session;
        }

        /// <summary>
        /// Adds a view type for the presentation.
        /// </summary>
        /// <param name="viewType">The window view type, must not be null.</param>
        /// <returns>The index of the view type.</returns>
        /// <exception cref="ObjectDisposedException">Thrown if the manager is disposed.</exception>
        public int AddView(WindowViewType viewType)
        {
            // The argument is checked before disposal, so a null view type reports
            // ArgumentNullException even on a disposed manager.
            if (viewType == null)
                throw new ArgumentNullException("viewType");

            this.VerifyNotDisposed();
            _viewTypes.Add(viewType);
            // Views are indexed by insertion order: the first added is 0.
            return _viewTypes.Count - 1;
        }

        /// <summary>
        /// Processes a key event.
        /// </summary>
        /// <param name="e">The key event args.</param>
        public void ProcessSessionKey(KeyInputHookEventArgs e)
        {
            this.VerifyNotDisposed();
            this.VerifySession();

            // The session is verified before the argument, so calling with no session throws
            // InvalidOperationException even for a null e.
            if (e == null)
                throw new ArgumentNullException("e");

            // Handle search query key presses first before giving the keyboard back to the view.
            if (_searchWindow.QueryHasFocus)
                _searchWindow.PreviewSessionKey(e);

            if (!e.Handled)
            {
                // Forward key presses to the window view.
                WindowView view = _session.View;
                KeyEventArgs ke = new KeyEventArgs(e.Key);
                switch (e.EventType)
                {
                    case KeyEventType.Down:
                        e.Handled = view.HandleKeyDown(ke);
                        break;

                    case KeyEventType.Up:
                        e.Handled = view.HandleKeyUp(ke);
                        break;

                    default:
                        throw new InvalidOperationException();
                }

                // Try numeric key bindings next.
                if (!e.Handled
                    && !_searchWindow.QueryHasFocus
                    && RuntimeSettings.Application.WindowEnableNumbers)
                    e.Handled = WindowNumbers.ExecuteKeyBinding(_session, e.EventType, ke);

                // Try jumpstart key bindings next.
                if (!e.Handled
                    && (e.Key & (Keys.Shift | Keys.Control | Keys.Alt | WindowsKeyModifier)) == 0
                    && !_searchWindow.QueryHasFocus
                    && RuntimeSettings.Application.SearchBeginUponTyping)
                {
                    char ch = Utility.KeyToChar(ke.KeyCode);
                    if (Char.IsLetter(ch))
                        _searchWindow.FocusQuery();
                }
            }

            if (!e.Handled)
            {
                // Nobody handled the key press but the search query still keeps focus.
                // Give the query a chance to handle the key press.
                e.Handled = true;

                if (_searchWindow.QueryHasFocus)
                    _searchWindow.ProcessUnboundSessionKey(e);
            }
        }

        /// <summary>
        /// Returns true if a session is active.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Thrown if the manager is disposed.</exception>
        public bool SessionActive
        {
            get { this.VerifyNotDisposed(); return _session != null; }
        }

        /// <summary>
        /// Gets the window views, in order of start index.
        /// </summary>
        /// <exception cref="ObjectDisposedException">Thrown if the manager is disposed.</exception>
        public IList<WindowViewType> Views
        {
            get
            {
                this.VerifyNotDisposed();
                // The wrapper is created once and reflects later AddView calls, since AsReadOnly
                // wraps the list without copying.
                if (_readOnlyViewTypes == null)
                    _readOnlyViewTypes = _viewTypes.AsReadOnly();

                return _readOnlyViewTypes;
            }
        }
        #endregion

        #region Disposal

        /// <summary>
        /// Destroys the window manager.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            // Perform cleanup.
            if (_session != null)
            {
                this.EndSession();
                // EndSession must have cleared _session by the time it returns; otherwise disposal
                // stops with InvalidOperationException.
                if (_session != null) // but not closed!
                    throw new InvalidOperationException();
            }

            if (_searchWindow != null)
            {
                _searchWindow.Dispose();
                _searchWindow = null;
            }

            if (_form != null)
            {
                // The form is closed before it is disposed; nulling it marks the manager disposed.
                _form.Close();
                _form.Dispose();
                _form = null;
            }

            // Ignore finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This verifies that we haven't been disposed
        /// </summary>
        private void VerifyNotDisposed()
        {
            // A null _form is the disposed state; Dispose nulls it last.
            if (_form == null)
                throw new ObjectDisposedException("WindowManager");
        }

        /// <summary>
        /// Verifies that we are in a session.
        /// </summary>
        private void VerifySession()
        {
            if (_session == null)
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Verifies that we are not in a session.
        /// </summary>
        private void VerifyNotSession()
        {
            if (_session != null)
                throw new InvalidOperationException();
        }
        #endregion

        #region Private API

        /// <summary>
        /// Copies the window rectangles to the clipboard as text to help diagnose transition jumping problems.
        /// </summary>
        private void CopyRectanglesToClipboard(IList<ApplicationWindow> windows)
        {
            StringBuilder buffer = new StringBuilder();
            buffer.AppendFormat("# Version: {0}", Utility.GetFileVersion());
            buffer.AppendLine();
            // Invariant culture keeps the separators fixed so the text can be parsed back.
            buffer.AppendFormat(CultureInfo.InvariantCulture, "WorkingBounds: {0},{1},{2},{3}",
                _session.WorkingBounds.X, _session.WorkingBounds.Y, _session.WorkingBounds.Width, _session.WorkingBounds.Height);
            buffer.AppendLine();
            foreach (ApplicationWindow window in windows)
            {
                // One line per window, e.g. "10,20,800,600,65552: Title" is x, y, width, height,
                // handle, then title.
                buffer.AppendFormat(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}: {5}",
                    window.InitialBounds.X, window.InitialBounds.Y, window.InitialBounds.Width, window.InitialBounds.Height, window.Handle.ToInt64(),
                    window.GetWindowTitle());
                buffer.AppendLine();
            }

            Clipboard.SetText(buffer.ToString(), TextDataFormat.Text);
        }

        /// <summary>
        /// Gets the thumbnails for the app windows and background windows.
        /// </summary>
        private void GetThumbnails(out Thumbnail[] applicationThumbnails, out Thumbnail[] backgroundThumbnails)
        {
            WindowFinder finder = new WindowFinder();
            finder.Refresh();
            
            IList<IntPtr> applicationWindows = finder.ApplicationWindows;
            IList<IntPtr> backgroundWindows = finder.BackgroundWindows;

            applicationThumbnails = new Thumbnail[applicationWindows.Count];
            backgroundThumbnails = new Thumbnail[backgroundWindows.Count];

            // Each thumbnail lands at the same index as its handle in the finder's list, whatever
            // the creation order.
            for (int index = backgroundWindows.Count - 1; index >= 0; index--)
                backgroundThumbnails[index] = new Thumbnail(_form, backgroundWindows[index], ThumbnailOptions.None);

            for (int index = applicationWindows.Count - 1; index >= 0; index--)
                applicationThumbnails[index] = new Thumbnail(_form, applicationWindows[index], ThumbnailOptions.None);
        }

        /// <summary>
        /// Disposes an array of objects.
        /// </summary>
        private static void DisposeAll<TDisposable>(TDisposable[] objs)
            where TDisposable : IDisposable
        {
            // Expects every element non-null, as GetThumbnails leaves them.
            for (int i = 0; i < objs.Length; i++)
                objs[i].Dispose();
        }

        /// <summary>
        /// Creates a window manager session with the given thumbnails and hooks up event handlers.
        /// </summary>
        private void CreateSession(Thumbnail[] applicationThumbnails, Thumbnail[] backgroundThumbnails)
        {
            if (_session != null)
                throw new InvalidOperationException();

            _session = new WindowSession(this, _form, _sessionAnimationGroup, applicationThumbnails, backgroundThumbnails);
            _session.ViewBegin += delegate
            {
                // Only the first view shows the form; later view switches find it already visible.
                if (!_form.Visible)
                    _form.BeginSession();
            };
            _session.Closing += delegate(int targetWindowIndex)
            {
                // The search window is hidden before end modes are applied to the windows.
                _searchWindow.Visible = false;

                // An index of -1 means the session closed with no target window.
                ApplicationWindow targetWindow = targetWindowIndex == -1 ? null : _session.Windows[targetWindowIndex];
                // Picking the desktop window overrides any requested end mode with MinimizeAll.
                if (targetWindow != null && targetWindow.IsDesktopWindow)
                    _sessionEndMode = SessionEndMode.MinimizeAll;

                switch (_sessionEndMode)
                {
                    case SessionEndMode.Activate:
                        if (targetWindow != null)
                            targetWindow.EndMode = ApplicationWindowEndMode.Activate;
                        break;

                    case SessionEndMode.MinimizeOthers:
                        if (targetWindow != null)
                            targetWindow.EndMode = ApplicationWindowEndMode.Activate;

                        // Every window except the target, the one the end was aimed at, is
                        // minimized; the target window's Activate mode is set just above.
                        for (int i = 0; i < _session.Windows.Count; i++)
                        {
                            if (i != targetWindowIndex)
                                _session.Windows[i].EndMode = ApplicationWindowEndMode.Minimize;
                        }
                        break;

                    case SessionEndMode.MinimizeAll:
                        for (int i = 0; i < _session.Windows.Count; i++)
                            _session.Windows[i].EndMode = ApplicationWindowEndMode.Minimize;
                        break;
                }

                // Every window gets the Closing phase, including ones whose EndMode was never set
                // above.
                for (int i = 0; i < _session.Windows.Count; i++)
                    _session.Windows[i].ApplyEndMode(SessionCloseState.Closing);
            };
            _session.Closed += delegate
            {
                for (int i = 0; i < _session.Windows.Count; i++)
                    _session.Windows[i].ApplyEndMode(SessionCloseState.Closed);

                _form.EndSession();

                // SessionEnd fires while _session is still set, so handlers can still call
                // GetCurrentSession.
                OnSessionEnd();

                _session.Close();
                // Clearing _session here is what ends SessionActive. Until this runs, BeginSession
                // throws.
                _session = null;
                _sessionAnimationGroup.ClearChildren();
                // The next session starts in Activate mode unless a command changes it; Activate
                // is also the field's default, being the enum's first member.
                _sessionEndMode = SessionEndMode.Activate;
            };
        }
        #endregion

        #region Send User Interface Events To The Window View

        private void _form_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.SessionActive)
            {
                // A move is sent before the press so the view's pointer position matches the click
                // point.
                _session.View.HandleMouseMove(e);
                _session.View.HandleMouseDown(e);
            }
        }
        private void _form_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.SessionActive)
            {
                _session.View.HandleMouseMove(e);
                _session.View.HandleMouseUp(e);
            }
        }

        private void _form_MouseMove(object sender, MouseEventArgs e)
        {
            // The _form.MouseMove event may get called even if the mouse
            // never moved so we keep track of the location before firing
            // the view's idea of a mouse move.
            if (this.SessionActive && _mousePos != e.Location)
            {
                _mousePos = e.Location;
                _session.View.HandleMouseMove(e);
            }
        }

        private void _form_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.SessionActive)
            {
                // A zero delta counts as wheel down.
                if (e.Delta > 0)
                    _session.View.HandleMouseWheelUp(e);
                else
                    _session.View.HandleMouseWheelDown(e);
            }
        }

        private void _form_Paint(object sender, PaintEventArgs e)
        {
            if (this.SessionActive)
                _session.PaintBackground(e.Graphics);
        }
        #endregion

        #region Fields

        private const Keys WindowsKeyModifier = Utility.WindowsModifier;

        private Action _sessionBegin;
        private Action _sessionEnd;

        private PresentationForm _form;

        private List<WindowViewType> _viewTypes = new List<WindowViewType>();
        private IList<WindowViewType> _readOnlyViewTypes;

        private AnimationGroup _managerAnimationGroup;
        private SearchWindow _searchWindow;

        private WindowSession _session;
        private AnimationGroup _sessionAnimationGroup;

        private Point _mousePos;

        private SessionEndMode _sessionEndMode;
        private enum SessionEndMode
        {
            Activate,
            MinimizeOthers,
            MinimizeAll,
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Destroys the manager and all of its resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
        #endregion
    }
}
