/*
 * Hosts a borderless, topmost, tool-style black window that spans the union of all screens and
 * serves as the destination for DWM thumbnails of other top-level windows. BeginSession does
 * nothing unless desktop composition is on. Otherwise it sizes the form, creates or reuses one
 * WindowManager holding a tile view and a dock view, and sorts top-level windows into application
 * and desktop lists. A manager session starts only when more than one application thumbnail
 * exists. The form refuses every close request and ends any running session when a
 * terminal-session change message arrives.
 */
namespace Switcher
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class SwitcherForm : Form
    {
        /// <summary>
        /// Collects EnumWindows results; it reaches the callback through a GCHandle because the
        /// native callback only receives an IntPtr parameter.
        /// </summary>
        private class EnumState
        {
            public List<IntPtr> ApplicationWindows = new List<IntPtr>();
            public List<IntPtr> DesktopWindows = new List<IntPtr>();
        }

        /// <summary>
        /// Classification for each enumerated window; Hidden windows are dropped, and Background
        /// windows are kept only in some desktop modes.
        /// </summary>
        private enum WindowType
        {
            Application,
            Background,
            Hidden
        }

        /// <summary>
        /// Shared with the WindowManager and driven by _animation, which in turn holds this group
        /// as its update root.
        /// </summary>
        private AnimationGroup _rootAnimation = new AnimationGroup();
        /// <summary>
        /// Created on the first BeginSession and reused for every later session.
        /// </summary>
        private WindowManager _manager = null;
        private AnimationTimer _animation;
        private System.ComponentModel.IContainer components;
        private Timer _animationTimer;

        public SwitcherForm()
        {
            InitializeComponent();

            // Cool flags that I learned about by accident.
            SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            // User painting confined to WM_PAINT, together with the empty OnPaintBackground
            // override, means no separate background-erase pass runs.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);

            TopMost = true;
            Visible = false;
            // The timer wraps the designer Timer, and the timer and group reference each other so
            // that ticks reach the root group.
            _animation = new WindowsFormsAnimationTimer(_animationTimer);
            _rootAnimation.SetRootTimer(_animation);
            _animation.UpdateRoot = _rootAnimation;
        }

        #region Session

        public void BeginSession()
        {
            // A call made while a session is running is ignored.
            if (!SessionActive)
            {
                bool enabled;
                // A failed query (nonzero HRESULT) or disabled composition aborts without error,
                // since the thumbnails depend on DWM.
                if (NativeMethods.DwmIsCompositionEnabled(out enabled) != 0 || !enabled)
                {
                    return;
                }
                // Order matters: the form needs a handle and its final bounds before the manager
                // reads ClientRectangle, and the thumbnails are registered against that handle.
                Rectangle allScreenBounds = GetAllScreenBounds();

                SessionInitForm(allScreenBounds);
                SessionInitManager(allScreenBounds);
                SessionInitThumbnailsAndBegin();
            }
        }

        public void EndSession()
        {
            if (SessionActive)
            {
                // Only asks the manager to end; _manager stays assigned, so SessionActive then
                // follows the manager's own state.
                _manager.EndSession();
            }
        }

        public WindowManager GetCurrentManager()
        {
            if (!SessionActive)
            {
                throw new InvalidOperationException();
            }
            return _manager;
        }
        #endregion

        public bool SessionActive
        {
            get
            {
                // False before the first session and whenever the manager reports its session is
                // over.
                return _manager != null && _manager.SessionActive;
            }
        }
        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Subscribes to session-change messages, which WndProc turns into EndSession.
            NativeMethods.WTSRegisterSessionNotification(Handle, NativeMethods.WTSFlags.NotifyForAllSessions);
        }

        //Should never end because this window persists between sessions.  So, if somebody closes this
        //window via task manager, we could continue to get into a "messed up" state.  This won't prevent
        //our own code from requesting the form to close properly.
        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancels every close request that goes through OnClosing, so the form persists
            // between sessions.
            e.Cancel = true;
            base.OnClosing(e);
        }

        //strip of background paint because we do our own painting.
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {}

        protected override void WndProc(ref Message m)
        {
            NativeMethods.WindowMessages n = (NativeMethods.WindowMessages) m.Msg;
            if (n == NativeMethods.WindowMessages.WTSSessionChange)
            {
                // Any session change, such as a lock or a user switch, ends the active session
                // before default processing continues.
                EndSession();
            }
            base.WndProc(ref m);
        }

        #endregion

        #region Private Statics

        ///
        /// <summary>Adds the tool-window extended style</summary>
        ///
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams parameters = base.CreateParams;
                // Tool windows stay out of the taskbar and the Alt+Tab list.
                parameters.ExStyle |= (int)NativeMethods.WindowExStyles.ToolWindow;
                return parameters;
            }
        }

        /// <summary>
        /// Accepts only windows whose rectangle can be read, whose left and top are not -32768, and
        /// whose width and height are both positive; for example, a window 0 pixels wide is
        /// rejected.
        /// </summary>
        private static bool FilterApplicationWindow(IntPtr hwnd)
        {
            bool accept = false;

            // Ignore invisiable screens like the Office smartart hoverboard
            NativeMethods.Rect r;
            if (NativeMethods.GetWindowRect(hwnd, out r) &&
                r.Left != -32768 && r.Top != -32768 &&
                r.Right - r.Left > 0 && r.Bottom - r.Top > 0)
            {
                accept = true;
            }

            return accept;
        }

        private static bool IsScreenVisible(IntPtr hwnd)
        {
            // DefaultToNull makes a window that overlaps no monitor return IntPtr.Zero instead of
            // the nearest monitor.
            return NativeMethods.MonitorFromWindow(hwnd, NativeMethods.MonitorFromWindowFlags.DefaultToNull) != IntPtr.Zero;
        }

        /// <summary>
        /// Order of checks: a window that is not visible, or is minimized while minimized windows
        /// are excluded, stays Hidden. AppWindow style means Application and skips every check
        /// except the final size filter. Otherwise no ToolWindow means Application and ToolWindow
        /// means Background. Then NoActivate, a visible parent (Application only), no monitor, or a
        /// layered alpha of 0 demotes the window to Hidden. Finally, an Application that fails
        /// FilterApplicationWindow becomes Hidden.
        /// </summary>
        private static WindowType GetWindowType(IntPtr hwnd)
        {
            WindowType type = WindowType.Hidden;
            // Casting through int keeps the low 32 bits, where the style flags are stored.
            NativeMethods.WindowStyles ws = (NativeMethods.WindowStyles)(int)NativeMethods.GetWindowLongPtr(hwnd, NativeMethods.WindowLong.Style);
            NativeMethods.WindowExStyles ws2 = (NativeMethods.WindowExStyles)(int)NativeMethods.GetWindowLongPtr(hwnd, NativeMethods.WindowLong.ExStyle);
            // FIRST, if marked visible and (the window is not minimized or minimized windows are included)
            if ((ws & NativeMethods.WindowStyles.Visible) == NativeMethods.WindowStyles.Visible &&((ws & NativeMethods.WindowStyles.Minimize) == 0 || RuntimeSettings.IncludeMinimized))
            {
                // SECOND, prefer AppWindow; then anything without ToolWindow; then whatever's left is considered a background window
                if ((ws2 & NativeMethods.WindowExStyles.AppWindow) == NativeMethods.WindowExStyles.AppWindow)
                {
                    type = WindowType.Application;
                }
                else
                {
                    if ((ws2 & NativeMethods.WindowExStyles.ToolWindow) == 0)
                    {
                        type = WindowType.Application;
                    }
                    else
                    {
                        type = WindowType.Background;
                    }
                    // THIRD, filter new windows like the office ones that are always visible but not "normal"
                    if ((ws2 & NativeMethods.WindowExStyles.NoActivate) == NativeMethods.WindowExStyles.NoActivate)
                    {
                        type = WindowType.Hidden;
                    }
                    // an application window with a visible parent is not an application of its own (like Office registration)
                    IntPtr parent;
                    if (type == WindowType.Application)
                    {
                        parent = NativeMethods.GetParent(hwnd);
                        if (parent != IntPtr.Zero && IsScreenVisible(parent))
                        {
                            type = WindowType.Hidden;
                        }
                    }
                    // FOURTH, look for black layered windows like Start Orb on Win7 that are visible, but not really
                    if (type != WindowType.Hidden && IsScreenVisible(hwnd) == false)
                    {
                        type = WindowType.Hidden;
                    }
                    uint crKey;
                    byte bAlpha;
                    NativeMethods.LayeredWindowFlags dwFlags;
                    // A layered window with the alpha flag set and an alpha of 0 is fully
                    // transparent, so it is hidden even though it is marked visible.
                    if (type != WindowType.Hidden && (ws2 & NativeMethods.WindowExStyles.Layered) == NativeMethods.WindowExStyles.Layered &&
                        NativeMethods.GetLayeredWindowAttributes(hwnd, out crKey, out bAlpha, out dwFlags))
                    {
                        if ((dwFlags & NativeMethods.LayeredWindowFlags.Alpha) == NativeMethods.LayeredWindowFlags.Alpha && bAlpha == 0)
                        {
                            type = WindowType.Hidden;
                        }
                    }
                }
                // FINALLY, impose additional rules based on region and dimension
                if (type == WindowType.Application && !FilterApplicationWindow(hwnd))
                {
                    type = WindowType.Hidden;
                }
            }
            return type;
        }

        private bool EnumWindowsCallback(IntPtr hwnd, IntPtr param)
        {
            // Recovers the EnumState held by EnumerateThumbnails; the handle is valid only until
            // that method frees it.
            EnumState state = (EnumState) GCHandle.FromIntPtr(param).Target;
            // Skips this form's own window so it never becomes a thumbnail of itself.
            if (hwnd != Handle)
            {
                switch (GetWindowType(hwnd))
                {
                    case WindowType.Application:
                        {
                            state.ApplicationWindows.Add(hwnd);
                            break;
                        }
                    case WindowType.Background:
                        {
                            // desktop windows occur in the Explorer
                            switch (RuntimeSettings.DesktopMode)
                            {
                                case DesktopMode.Background:
                                case DesktopMode.BackgroundAndWindow:
                                    {
                                        state.DesktopWindows.Add(hwnd);
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
            // Returning true continues enumeration through all remaining top-level windows.
            return true;
        }

        private void EnumerateThumbnails(out Thumbnail[] applicationThumbnails, out Thumbnail[] desktopThumbnails)
        {
            //-- Calculate the list of windows that we need to work with
            EnumState state = new EnumState();
            // The GCHandle keeps state reachable and converts it to an IntPtr for the native call;
            // freeing it in finally releases it even if enumeration throws.
            GCHandle gch = GCHandle.Alloc(state);
            try
            {
                NativeMethods.EnumWindows(EnumWindowsCallback, GCHandle.ToIntPtr(gch));
            }
            finally
            {
                gch.Free();
            }

            // If necessary, intorudce the desktop window itself (semi-hack):
            switch (RuntimeSettings.DesktopMode)
            {
                case DesktopMode.Window:
                case DesktopMode.BackgroundAndWindow:
                    // In Window and BackgroundAndWindow modes the shell window is appended after
                    // every enumerated application window.
                    IntPtr sw = NativeMethods.GetShellWindow();
                    if (sw != IntPtr.Zero)
                    {
                        state.ApplicationWindows.Add(sw);
                    }
                    break;
            }

            //-- Create thumbnails for these windows
            applicationThumbnails = new Thumbnail[state.ApplicationWindows.Count];
            desktopThumbnails = new Thumbnail[state.DesktopWindows.Count];
            // Arrays keep enumeration order, but thumbnails are registered from the last window
            // back to the first, desktop ones before application ones, each against this form's
            // handle.
            for (int i = desktopThumbnails.Length - 1; i >= 0; i--)
            {
                desktopThumbnails[i] = new Thumbnail(this, state.DesktopWindows[i], ThumbnailOptions.None);
            }
            for (int i = applicationThumbnails.Length - 1; i >= 0; i--)
            {
                applicationThumbnails[i] = new Thumbnail(this, state.ApplicationWindows[i], ThumbnailOptions.None);
            }
        }

        private static Rectangle GetAllScreenBounds()
        {
            Screen[] screens = Screen.AllScreens;
            Rectangle unionRect = screens[0].Bounds;
            for (int i = 1; i < screens.Length; i++)
            {
                // Example: screens (0,0,1920,1080) and (1920,0,1280,1024) give a union of
                // (0,0,3200,1080), including any area no monitor covers.
                unionRect = Rectangle.Union(unionRect, screens[i].Bounds);
            }
            return unionRect;
        }

        private void SessionInitForm(Rectangle allScreenBounds)
        {
            if (Handle == IntPtr.Zero)
            {
                CreateControl();
            }

            // set the bounds of the window:
            if (Bounds != allScreenBounds)
            {
                Bounds = allScreenBounds;
            }
        }

        /// <summary>
        /// Static factories passed to AddView; each builds a view from a session and an animation
        /// group.
        /// </summary>
        private static CreateViewCallback _tileViewCallback = delegate(WindowSession session, AnimationGroup animation)
        {
            return new TileWindowView(session, animation);
        };

        private static CreateViewCallback _dockViewCallback = delegate(WindowSession session, AnimationGroup animation)
        {
            return new DockWindowView(session, animation);
        };

        private void SessionInitManager(Rectangle allScreenBounds)
        {
            // The manager and its two views are built once; later sessions only refresh the bounds
            // below.
            if (_manager == null)
            {
                _manager = new WindowManager(this, _rootAnimation);

                _manager.AddView(_tileViewCallback);
                _manager.AddView(_dockViewCallback);
            }

            // set manager bounds
            _manager.SetBounds(ClientRectangle, allScreenBounds);

            _manager.PrimaryBounds = Utility.Transform(_manager.ScreenToWorldTransform, Screen.PrimaryScreen.Bounds);
            _manager.WorkingBounds = Utility.Transform(_manager.ScreenToWorldTransform, Screen.PrimaryScreen.WorkingArea);
        }

        private void SessionInitThumbnailsAndBegin()
        {
            Thumbnail[] applicationThumbnails, desktopThumbnails;
            EnumerateThumbnails(out applicationThumbnails, out desktopThumbnails);

            // A session starts only with two or more application thumbnails; otherwise every
            // created thumbnail is disposed, releasing its DWM registration, and no session
            // begins.
            if (applicationThumbnails.Length > 1)
            {
                // Both arrays are handed to the manager here rather than disposed.
                _manager.BeginSession(applicationThumbnails, desktopThumbnails);
            }
            else
            {
                for (int i = 0; i < applicationThumbnails.Length; i++)
                {
                    applicationThumbnails[i].Dispose();
                }

                for (int i = 0; i < desktopThumbnails.Length; i++)
                {
                    desktopThumbnails[i].Dispose();
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._animationTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _animationTimer
            // 
            this._animationTimer.Interval = 1;
            // 
            // SwitcherForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(282, 321);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "SwitcherForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Switcher";
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
