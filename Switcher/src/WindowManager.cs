/*
 * Runs the switcher: owns its form, passes form input and named commands to the active session's
 * view, and creates and tears down sessions. BeginSession builds a WindowSession and hooks three
 * of its events. ViewBegin shows the form, Closing decides how each window should end, and Closed
 * applies those endings, hides the form, raises SessionEnd and discards the session. Only one
 * session can exist at a time, and _sessionEndMode carries the end choice from a command to the
 * Closing handler. SetBounds keeps a pair of matrices that map between world and screen
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Switcher.Input;

namespace Switcher
{
    /// <summary>
    /// WindowManager is the class that does all the heavy lifting.  Handles events, sends input to control windows,
    /// and creates animations and sessions.
    /// </summary>
    public class WindowManager
    {
        SwitcherForm _form;
        List<CreateViewCallback> _createViewCallbacks = new List<CreateViewCallback>();
        Matrix _worldToScreenTransform;
        Matrix _screenToWorldTransform;

        RectangleF _primaryBounds;
        RectangleF _workingBounds;

        IList<CreateViewCallback> _readOnlyCreateViewCallbacks;

        AnimationGroup _managerAnimationGroup;
        AnimationGroup _sessionAnimationGroup = new AnimationGroup();
        
        #region Construction

        public WindowManager(SwitcherForm form, AnimationGroup animation)
        {
            if (form == null)
                throw new ArgumentNullException("form");
            if (animation == null)
                throw new ArgumentNullException("animator");

            _form = form;
            // The client rectangle is the world space and the form's outer bounds are the screen
            // space.
            SetBounds(form.ClientRectangle, form.Bounds);

            _primaryBounds = _workingBounds = form.ClientRectangle;

            _managerAnimationGroup = animation;
            // Session animations live in their own child group, so clearing it when a session
            // closes leaves the manager's other animations running.
            _managerAnimationGroup.AddChild(_sessionAnimationGroup);

            SetupFormHandlers();
            SetupCommandHandlers();
        }

        private void SetupFormHandlers()
        {
            _form.MouseDown += new MouseEventHandler(_form_MouseDown);
            _form.MouseUp += new MouseEventHandler(_form_MouseUp);
            _form.MouseMove += new MouseEventHandler(_form_MouseMove);
            _form.MouseWheel += new MouseEventHandler(_form_MouseWheel);
            _form.Paint += new PaintEventHandler(_form_Paint);
        }

        private void SetupCommandHandlers()
        {
            // Each end command records its mode before calling End, because the Closing handler
            // reads _sessionEndMode to set the window endings.
            AddCommandHandler("Session.EndActivate", delegate(object sender, EventArgs e)
            {
                _sessionEndMode = SessionEndMode.Activate;
                _session.End();
            });
            AddCommandHandler("Session.EndMinimizeOthers", delegate(object sender, EventArgs e)
            {
                _sessionEndMode = SessionEndMode.MinimizeOthers;
                _session.End();
            });
            AddCommandHandler("Session.EndMinimizeAll", delegate(object sender, EventArgs e)
            {
                _sessionEndMode = SessionEndMode.MinimizeAll;
                _session.End();
            });
            AddCommandHandler("View.BeginTile", delegate(object sender, EventArgs e) { _session.BeginView(0); });
            AddCommandHandler("View.BeginDock", delegate(object sender, EventArgs e) { _session.BeginView(1); });
            AddCommandHandler("View.Previous", delegate(object sender, EventArgs e) { _session.SelectNextView(false); });
            AddCommandHandler("View.Next", delegate(object sender, EventArgs e) { _session.SelectNextView(true); });
            AddCommandHandler("Window.Previous", delegate(object sender, EventArgs e) { _session.View.SelectNextWindow(false); });
            AddCommandHandler("Window.Next", delegate(object sender, EventArgs e) { _session.View.SelectNextWindow(true); });
        }

        private void AddCommandHandler(string name, EventHandler defaultHandler)
        {
            Command command = ApplicationCommands.GetCommand(name);
            command.Executed += delegate(object sender, EventArgs e)
            {
                // Commands are ignored when no session exists. Otherwise the current view handles
                // the command first, and the default runs only if the view declines.
                if (SessionActive && !_session.View.HandleCommand(command))
                    defaultHandler(sender, e);
            };
        }

        #endregion

        #region Events

        public event EventHandler SessionBegin;
        public event EventHandler SessionEnd;

        private void OnSessionBegin(EventArgs e)
        {
            if (SessionBegin != null)
                SessionBegin(this, e);
        }

        private void OnSessionEnd(EventArgs e)
        {
            if (SessionEnd != null)
                SessionEnd(this, e);
        }

        #endregion

        #region Session Events

        /// <summary>
        /// Last mouse position passed to the view, in form coordinates; it lets repeated move
        /// events at the same point be dropped.
        /// </summary>
        private Point _mousePos;

        private void _form_MouseDown(object sender, MouseEventArgs e)
        {
            if (SessionActive)
            {
                // A move is sent before the press so the view's hover state matches where the
                // button went down.
                _session.View.HandleMouseMove(e);
                _session.View.HandleMouseDown(e);
            }
        }

        private void _form_MouseUp(object sender, MouseEventArgs e)
        {
            if (SessionActive)
            {
                _session.View.HandleMouseMove(e);
                _session.View.HandleMouseUp(e);
            }
        }

        private void _form_MouseMove(object sender, MouseEventArgs e)
        {
            if (SessionActive)
            {
                // Moves to an unchanged point are ignored.
                if (_mousePos != e.Location)
                {
                    _mousePos = e.Location;
                    _session.View.HandleMouseMove(e);
                }
            }
        }

        private void _form_MouseWheel(object sender, MouseEventArgs e)
        {
            if (SessionActive)
            {
                // Positive deltas scroll up; zero and negative deltas count as down.
                if (e.Delta > 0)
                    _session.View.HandleMouseWheelUp(e);
                else
                    _session.View.HandleMouseWheelDown(e);
            }
        }

        private void _form_Paint(object sender, PaintEventArgs e)
        {
            if (SessionActive)
                _session.Redraw(e.Graphics);
        }

        #endregion

        #region Sessions

        enum SessionEndMode
        {
            Activate,
            MinimizeOthers,
            MinimizeAll
        }

        WindowSession _session;
        SessionEndMode _sessionEndMode;

        /// <summary>
        /// Begin a new session according to the windows passed in (all that belongs to current desktop).
        /// </summary>
        public void BeginSession(Thumbnail[] thumbnails, Thumbnail[] desktopThumbnails)
        {
            if (thumbnails == null)
                throw new ArgumentNullException("windows");

            // An empty window list returns quietly without starting a session, while a session
            // already in progress makes VerifyNotSession throw.
            if (thumbnails.Length <= 0)
                return;

            VerifyNotSession();

            _session = new WindowSession(this, _sessionAnimationGroup, thumbnails, desktopThumbnails);

            _session.ViewBegin += delegate(object sender, EventArgs e)
            {
                _form.Visible = true;
                Utility.SetFormForeground(_form);
            };

            _session.Closing += delegate(object sender, EventArgs e)
            {
                ApplicationWindow selectedWindow = _session.SelectedWindow;

                // Selecting the desktop window overrides any chosen mode and minimizes everything.
                if (selectedWindow != null && selectedWindow.IsDesktopWindow)
                    _sessionEndMode = SessionEndMode.MinimizeAll;

                switch (_sessionEndMode)
                {
                    // Only the selected window is changed here; the others keep whatever ending
                    // they already had.
                    case SessionEndMode.Activate:
                        if (selectedWindow != null)
                            selectedWindow.Ending = ApplicationWindowEnding.Activate;
                        break;

                    case SessionEndMode.MinimizeOthers:
                        if (selectedWindow != null)
                            selectedWindow.Ending = ApplicationWindowEnding.Activate;

                        for (int i = 0; i < _session.Windows.Count; i++)
                        {
                            if (i != _session.SelectedWindowIndex)
                                _session.Windows[i].Ending = ApplicationWindowEnding.Minimize;
                        }
                        break;

                    case SessionEndMode.MinimizeAll:
                        for (int i = 0; i < _session.Windows.Count; i++)
                            _session.Windows[i].Ending = ApplicationWindowEnding.Minimize;
                        break;
                }

                // Runs after the endings are chosen, so each window starts its closing step with
                // its final ending.
                for (int i = 0; i < _session.Windows.Count; i++)
                    _session.Windows[i].ApplyEnding(SessionCloseState.Closing);
            };

            _session.Closed += delegate(object sender, EventArgs e)
            {
                for (int i = 0; i < _session.Windows.Count; i++)
                    _session.Windows[i].ApplyEnding(SessionCloseState.Closed);

                _form.Visible = false;

                // Raised before the session is discarded, so SessionActive is still true while
                // SessionEnd handlers run.
                OnSessionEnd(e);

                _session.Close();
                _session = null;

                _sessionAnimationGroup.ClearChildren();

                // Resets the mode so the next session ends by activating unless a command says
                // otherwise.
                _sessionEndMode = SessionEndMode.Activate;
            };

            if (RuntimeSettings.DebugCopyRectanglesToClipboard)
                CopyRectanglesToClipboard(_session.Windows);

            // Converts the screen cursor position to form coordinates by subtracting the form's
            // position.
            _mousePos = Cursor.Position;
            _mousePos.Offset(-_form.Left, -_form.Top);

            OnSessionBegin(EventArgs.Empty);
            // The event handlers are attached before the view starts, so the first ViewBegin is
            // caught and shows the form.
            _session.BeginView();
        }

        public void EndSession()
        {
            VerifySession();

            _session.End();
        }

        public WindowSession GetCurrentSession()
        {
            VerifySession();

            return _session;
        }

        #endregion

        #region Views

        public int AddView(CreateViewCallback createViewCallback)
        {
            _createViewCallbacks.Add(createViewCallback);
            // The returned value is the callback's position in the list.
            return _createViewCallbacks.Count - 1;
        }

        #endregion

        #region Geometry
       
        public void SetBounds(RectangleF worldBounds, RectangleF screenBounds)
        {
            // A zero width or height would make the scale factor infinite or zero and leave the
            // matrix impossible to invert.
            if (worldBounds.Width == 0.0f || worldBounds.Height == 0.0f)
                throw new ArgumentException("Bounds must not be empty", "worldBounds");

            if (screenBounds.Width == 0.0f || screenBounds.Height == 0.0f)
                throw new ArgumentException("Bounds must not be empty", "screenBounds");

            // World to screen transform.
            _worldToScreenTransform = new Matrix();
            // Maps world to screen by moving the world origin to zero, scaling, then moving to the
            // screen origin. For a world of 0,0,800x600 and a screen of 100,50,1600x1200, the
            // point (400,300) maps to (900,650).
            _worldToScreenTransform.Translate(-worldBounds.Left, -worldBounds.Top, MatrixOrder.Append);
            _worldToScreenTransform.Scale(screenBounds.Width / worldBounds.Width,
                screenBounds.Height / worldBounds.Height, MatrixOrder.Append);
            _worldToScreenTransform.Translate(screenBounds.Left, screenBounds.Top, MatrixOrder.Append);

            // Screen to world transform.
            _screenToWorldTransform = _worldToScreenTransform.Clone();
            // The inverse of the same matrix turns screen points back into world points.
            _screenToWorldTransform.Invert();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns whether a session is defined or in-progress.
        /// </summary>
        public bool SessionActive
        {
            get { return _session != null; }
        }

        /// <summary>
        /// Gets a list of views.
        /// </summary>
        public IList<CreateViewCallback> Views
        {
            get
            {
                if (_readOnlyCreateViewCallbacks == null)
                    _readOnlyCreateViewCallbacks = _createViewCallbacks.AsReadOnly();
                return _readOnlyCreateViewCallbacks;
            }
        }

        /// <summary>
        /// Retrieve switcher form that is loaded.
        /// </summary>
        public Form Form
        {
            get { return _form; }
        }

        /// <summary>
        /// Screen-to-world transform.
        /// </summary>
        public Matrix ScreenToWorldTransform
        {
            get { return _screenToWorldTransform; }
        }

        /// <summary>
        /// World-to-screen transform.
        /// </summary>
        public Matrix WorldToScreenTransform
        {
            get { return _worldToScreenTransform; }
        }

        /// <summary>
        /// Primary bounds of the form, in screen coordinates.  Used for window animation coming-in.
        /// </summary>
        public RectangleF PrimaryBounds
        {
            get { return _primaryBounds; }
            set { _primaryBounds = value; }
        }

        /// <summary>
        /// Working bounds of the form, in screen coordinates.  Used for window animation coming-in.
        /// </summary>
        public RectangleF WorkingBounds
        {
            get { return _workingBounds; }
            set { _workingBounds = value; }
        }

        #endregion

        #region Utility

        private void VerifySession()
        {
            // Guards operations that need a session.
            if (_session == null)
                throw new InvalidOperationException();
        }

        private void VerifyNotSession()
        {
            // Guards against starting a second session.
            if (_session != null)
                throw new InvalidOperationException();
        }

        private void CopyRectanglesToClipboard(IList<ApplicationWindow> windows)
        {
            StringBuilder builder = new StringBuilder();

            // Writes a version line and a working-bounds line, then one line per window of the
            // form x,y,width,height,handle: title.
            builder.AppendFormat("# Version: {0}", Utility.GetFileVersion());
            builder.AppendLine();
            builder.AppendFormat("WorkingBounds: {0},{1},{2},{3}",
                _workingBounds.X, _workingBounds.Y, _workingBounds.Width, _workingBounds.Height);
            builder.AppendLine();

            foreach (ApplicationWindow window in windows)
            {
                builder.AppendFormat("{0},{1},{2},{3},{4}: {5}",
                    window.Bounds.X, window.Bounds.Y, window.Bounds.Width, window.Bounds.Height, 
                    window.Handle.ToInt64(), window.GetWindowTitle());
                builder.AppendLine();
            }

            Clipboard.SetText(builder.ToString(), TextDataFormat.Text);
        }

        #endregion
    }
}
