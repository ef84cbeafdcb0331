/*
 * OverlayWindow wraps a borderless, non-activating tool-window Form that is shown owned by another
 * window, and re-raises the form's load, activation, paint and mouse events as its own.
 * Visibility, bounds and opacity live in fields, and subclasses push them onto the form through
 * UpdateLayer, UpdateBounds and UpdateOpacity. Create shows the form under an owner, or, while
 * hidden, stores the owner so that a later Visible = true creates it. With OwnerMouseForwarding
 * on, the nested form's WndProc posts mouse and cursor messages to the owner, translated into the
 * owner's client coordinates. Form closes with reason UserClosing are cancelled unless Close is
 * running.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.Windowing
{
    public abstract class OverlayWindow : IDisposable
    {
        public event EventHandler Load;
        public event EventHandler Activated;
        public event EventHandler Deactivated;

        public event PaintEventHandler Paint;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;

        /// <summary>
        /// Set to null by Dispose(true); every public member checks it through VerifyNotDisposed,
        /// so a null here means disposed.
        /// </summary>
        private OverlayForm _form;
        /// <summary>
        /// Starts true, so Create shows the form at once unless Visible was set to false first.
        /// </summary>
        private bool _visible = true;
        /// <summary>
        /// Bounds and opacity are only stored here; they reach the form through the abstract Update
        /// methods, and only while _visible is true.
        /// </summary>
        private RectangleF _bounds = RectangleF.Empty;
        private double _opacity = 1.0;
        private bool _ownerMouseForwarding;
        /// <summary>
        /// Owner stored by Create while hidden; while it is non-null the form must be hidden with
        /// no handle, which VerifyCreateOnVisibleState checks.
        /// </summary>
        private IWin32Window _createOnVisibleOwner;
        /// <summary>
        /// Read by OverlayForm.OnFormClosing to let a close from Close through.
        /// </summary>
        private bool _closing;

        protected OverlayWindow()
        {
            // The form gets no window handle here; that happens when Create shows it.
            _form = new OverlayForm(this);
        }

        ~OverlayWindow()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The On* methods are called from the nested form's overrides, so subscribers receive this
        /// object as sender instead of the form.
        /// </summary>
        protected virtual void OnLoad(EventArgs e)
        {
            if (this.Load != null)
            {
                this.Load(this, e);
            }
        }

        protected virtual void OnActivated(EventArgs e)
        {
            if (this.Activated != null)
            {
                this.Activated(this, e);
            }
        }

        protected virtual void OnDeactivated(EventArgs e)
        {
            if (this.Deactivated != null)
            {
                this.Deactivated(this, e);
            }
        }

        protected virtual void OnPaint(PaintEventArgs e)
        {
            if (this.Paint != null)
            {
                this.Paint(this, e);
            }
        }

        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            if (this.MouseDown != null)
            {
                this.MouseDown(this, e);
            }
        }

        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            if (this.MouseUp != null)
            {
                this.MouseUp(this, e);
            }
        }

        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            if (this.MouseMove != null)
            {
                this.MouseMove(this, e);
            }
        }

        /// <summary>
        /// Passing the owner the form already has does nothing, so repeated calls are harmless.
        /// </summary>
        public void Create(IWin32Window owner)
        {
            this.VerifyNotDisposed();

            if (_form.Owner != owner)
            {
                if (_form.Owner != null)
                {
                    // close the previous parent
                    _form.Close();
                }

                // Checked before either path, so a pending deferred owner combined with a visible
                // or created form throws instead of being overwritten.
                this.VerifyCreateOnVisibleState();

                // Example: Visible = false, then Create(w) only stores w; a later Visible = true
                // clears the stored owner and calls Create(w), which now finds _visible true and
                // shows the form.
                if (_visible)
                {
                    // create the new parent
                    _form.Show(owner);
                }
                else
                {
                    // form will be created when visibility changes
                    _createOnVisibleOwner = owner;
                }
            }
        }

        public void Close()
        {
            this.VerifyNotDisposed();

            // Marked, so the form lets this close through instead of taking it for a user's.
            _closing = true;
            _form.Close();
            // Reset at once so that later closes with reason UserClosing are cancelled again.
            _closing = false;
        }

        public bool Visible
        {
            get
            {
                this.VerifyNotDisposed();

                return _visible;
            }

            set
            {
                this.VerifyNotDisposed();

                if (_visible != value)
                {
                    // Runs before _visible changes, while the stored owner is still set, so the
                    // check sees the old state.
                    this.VerifyCreateOnVisibleState();

                    _visible = value;

                    // A deferred owner exists only while hidden, so this branch is reached only
                    // when turning visible; Create then shows the form under that owner.
                    if (_createOnVisibleOwner != null)
                    {
                        // create the form
                        IWin32Window owner = _createOnVisibleOwner;
                        _createOnVisibleOwner = null;

                        this.Create(owner);
                    }
                    else if (_form.IsHandleCreated)
                    {
                        // update form if handle has been created
                        _form.Visible = value;
                        // Bounds and opacity set while hidden were only stored.
                        if (value)
                        {
                            this.UpdateBounds();
                            this.UpdateOpacity();
                        }
                    }
                }
            }
        }

        public RectangleF Bounds
        {
            get
            {
                this.VerifyNotDisposed();

                return _bounds;
            }

            set
            {
                this.VerifyNotDisposed();

                // Equal values skip the update; while hidden the new value waits in the field
                // until Visible turns true.
                if (_bounds != value)
                {
                    _bounds = value;

                    // UpdateBounds runs whenever _visible is true, even before Create has made a
                    // handle, so overrides must cope with that.
                    if (_visible)
                    {
                        this.UpdateBounds();
                    }
                }
            }
        }

        public double Opacity
        {
            get
            {
                this.VerifyNotDisposed();

                return _opacity;
            }

            set
            {
                this.VerifyNotDisposed();

                // Exact double comparison: any change, however small, triggers UpdateOpacity.
                if (_opacity != value)
                {
                    _opacity = value;

                    if (_visible)
                    {
                        this.UpdateOpacity();
                    }
                }
            }
        }

        /// <summary>
        /// Read by the form's WndProc on every message, so a change applies from the next message
        /// on.
        /// </summary>
        public bool OwnerMouseForwarding
        {
            get
            {
                this.VerifyNotDisposed();

                return _ownerMouseForwarding;
            }

            set
            {
                this.VerifyNotDisposed();

                _ownerMouseForwarding = value;
            }
        }

        /// <summary>
        /// Gives subclasses the form so their Update methods can apply layer, bounds and opacity to
        /// it.
        /// </summary>
        protected Form Form
        {
            get
            {
                return _form;
            }
        }

        /// <summary>
        /// Called once per handle creation, from the form's OnLoad, after Load subscribers have
        /// run.
        /// </summary>
        protected abstract void UpdateLayer();

        /// <summary>
        /// Called by the Bounds setter while visible and when Visible turns true on a created form.
        /// </summary>
        protected abstract void UpdateBounds();

        protected abstract void UpdateOpacity();

        /// <summary>
        /// Setting _form to null marks the object as disposed, so a second call does nothing and
        /// every public member throws ObjectDisposedException afterwards. The finalizer leaves the
        /// form to its own thread and finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _form != null)
            {
                _form.Dispose();
                _form = null;
            }

            // Called on both paths, so after Dispose() the finalizer no longer runs.
            GC.SuppressFinalize(this);
        }

        private void VerifyNotDisposed()
        {
            if (_form == null)
            {
                throw new ObjectDisposedException("OverlayWindow");
            }
        }

        /// <summary>
        /// Throws InvalidOperationException without a message; callers get no detail on which
        /// condition failed.
        /// </summary>
        private void VerifyCreateOnVisibleState()
        {
            if (_createOnVisibleOwner != null)
            {
                // if the form is to be created when it becomes visible, the form shouldn't be visible or already be created
                if (_visible || _form.IsHandleCreated)
                {
                    throw new InvalidOperationException();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Form that forwards its events to the OverlayWindow that created it and, when asked,
        /// relays mouse input to its own owner window.
        /// </summary>
        private class OverlayForm : Form
        {
            private OverlayWindow _owner;

            public OverlayForm(OverlayWindow owner)
            {
                if (owner == null)
                {
                    throw new ArgumentNullException("owner");
                }

                _owner = owner;

                // appearance
                this.FormBorderStyle = FormBorderStyle.None;
                this.Icon = SystemIcons.Application;
                this.ShowIcon = false;

                // taskbar
                this.ShowInTaskbar = false;

                // setup
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

                // Starts hidden; Show(owner) in Create is what first makes it visible.
                this.Visible = false;
            }

            /// <summary>
            /// XButton1 and XButton2 map to the same message because the button is carried in
            /// wParam, which the forwarders pass through unchanged; any other value, such as
            /// MouseButtons.None, throws.
            /// </summary>
            private static NativeMethods.WindowMessages GetMouseMessage(MouseButtons button, bool down)
            {
                switch (button)
                {
                    case MouseButtons.Left:
                        return down ? NativeMethods.WindowMessages.LeftButtonDown : NativeMethods.WindowMessages.LeftButtonUp;

                    case MouseButtons.Middle:
                        return down ? NativeMethods.WindowMessages.MiddleButtonDown : NativeMethods.WindowMessages.MiddleButtonUp;

                    case MouseButtons.Right:
                        return down ? NativeMethods.WindowMessages.RightButtonDown : NativeMethods.WindowMessages.RightButtonUp;

                    case MouseButtons.XButton1:
                    case MouseButtons.XButton2:
                        return down ? NativeMethods.WindowMessages.XButtonDown : NativeMethods.WindowMessages.XButtonUp;

                    default:
                        throw new ArgumentException("Invalid MouseButtons value", "button");
                }
            }

            /// <summary>
            /// The high word of wParam names the X button for WM_XBUTTON* messages; the mask clears
            /// the low word of key-state flags before comparing.
            /// </summary>
            private static MouseButtons GetXButton(IntPtr wParam)
            {
                switch ((int)wParam & 0xffff0000)
                {
                    case NativeMethods.Mouse.XButton1:
                        return MouseButtons.XButton1;

                    case NativeMethods.Mouse.XButton2:
                        return MouseButtons.XButton2;

                    default:
                        throw new ArgumentException("Invalid wParam value for WM_XBUTTON* message", "wParam");
                }
            }

            /// <summary>
            /// Posted, so the owner handles it later; a result of TRUE tells Windows the cursor is
            /// set and stops further processing here.
            /// </summary>
            private static void ForwardSetCursor(IntPtr target, ref Message m)
            {
                NativeMethods.PostMessage(target, NativeMethods.WindowMessages.SetCursor, m.WParam, m.LParam);
                m.Result = (IntPtr)1; // TRUE
            }

            /// <summary>
            /// new Point(int) takes x from the low 16 bits of lParam and y from the high 16; the
            /// point goes overlay client to screen to owner client. Example: overlay at screen
            /// (100,50), owner client origin at screen (80,40): (5,7) becomes (105,57), then
            /// (25,17), posted as (17 &lt;&lt; 16) | 25.
            /// </summary>
            private void ForwardMouseMove(IntPtr target, ref Message m)
            {
                Point p = new Point((int)m.LParam);
                p = this.Owner.PointToClient(this.PointToScreen(p)); // pass coordinates on to the target form

                NativeMethods.PostMessage(
                    target,
                    NativeMethods.WindowMessages.MouseMove,
                    m.WParam,
                    (IntPtr)((p.Y << 16) | (p.X & 0xffff)));
                m.Result = IntPtr.Zero;
            }

            /// <summary>
            /// Same coordinate translation as ForwardMouseMove; the message comes from
            /// GetMouseMessage and wParam with key state and X button goes through unchanged.
            /// </summary>
            private void ForwardMousePress(IntPtr target, ref Message m, MouseButtons button, bool down)
            {
                Point p = new Point((int)m.LParam);
                p = this.Owner.PointToClient(this.PointToScreen(p)); // pass coordinates on to target form

                NativeMethods.PostMessage(
                    target,
                    GetMouseMessage(button, down),
                    m.WParam,
                    (IntPtr)((p.Y << 16) | (p.X & 0xffff))); // form to client location
                m.Result = IntPtr.Zero;
            }

            /// <summary>
            /// Returns true when the message was forwarded or answered here, telling WndProc to
            /// skip base handling.
            /// </summary>
            private bool HandleOwnerForwardedMouseMessage(ref Message m)
            {
                // Reading Owner.Handle each time keeps forwarding aimed at the current owner after
                // Create changes it.
                IntPtr target = this.Owner.Handle;

                switch ((NativeMethods.WindowMessages)(uint)m.Msg)
                {
                    case NativeMethods.WindowMessages.MouseActivate:
                        // Only when the message is for this window; NoActivateDontEat keeps the
                        // overlay from activating while still letting the click be processed and
                        // forwarded.
                        if (m.HWnd == this.Handle)
                        {
                            m.Result = (IntPtr)NativeMethods.MouseActivate.NoActivateDontEat;
                            return true;
                        }
                        break;

                    case NativeMethods.WindowMessages.SetCursor:
                        ForwardSetCursor(target, ref m);
                        return true;

                    case NativeMethods.WindowMessages.MouseMove:
                        ForwardMouseMove(target, ref m);
                        return true;

                    case NativeMethods.WindowMessages.LeftButtonDown:
                        ForwardMousePress(target, ref m, MouseButtons.Left, down: true);
                        return true;

                    case NativeMethods.WindowMessages.LeftButtonUp:
                        ForwardMousePress(target, ref m, MouseButtons.Left, down: false);
                        return true;

                    case NativeMethods.WindowMessages.RightButtonDown:
                        ForwardMousePress(target, ref m, MouseButtons.Right, down: true);
                        return true;

                    case NativeMethods.WindowMessages.RightButtonUp:
                        ForwardMousePress(target, ref m, MouseButtons.Right, down: false);
                        return true;

                    case NativeMethods.WindowMessages.MiddleButtonDown:
                        ForwardMousePress(target, ref m, MouseButtons.Middle, down: true);
                        return true;

                    case NativeMethods.WindowMessages.MiddleButtonUp:
                        ForwardMousePress(target, ref m, MouseButtons.Middle, down: false);
                        return true;

                    case NativeMethods.WindowMessages.XButtonDown:
                        ForwardMousePress(target, ref m, GetXButton(m.WParam), down: true);
                        return true;

                    case NativeMethods.WindowMessages.XButtonUp:
                        ForwardMousePress(target, ref m, GetXButton(m.WParam), down: false);
                        return true;

                    case NativeMethods.WindowMessages.LeftButtonDoubleClick:
                    case NativeMethods.WindowMessages.RightButtonDoubleClick:
                    case NativeMethods.WindowMessages.MiddleButtonDoubleClick:
                    case NativeMethods.WindowMessages.XButtonDoubleClick:
                        // no reason to send these
                        // we'll receive the button down/up messages
                        m.Result = IntPtr.Zero;
                        return true;
                }

                // Messages outside this list fall back to normal Form handling.
                return false;
            }

            protected override CreateParams CreateParams
            {
                get
                {
                    CreateParams cp = base.CreateParams;

                    // hide overlay from Alt+Tab
                    cp.ExStyle |= (int)NativeMethods.WindowExStyles.ToolWindow;

                    return cp;
                }
            }

            /// <summary>
            /// Show(owner) in Create therefore leaves focus with the owner.
            /// </summary>
            protected override bool ShowWithoutActivation
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Order: Form.Load fires in base, then OverlayWindow.Load subscribers, then
            /// UpdateLayer.
            /// </summary>
            protected override void OnLoad(EventArgs e)
            {
                base.OnLoad(e);

                // setup the overlay window
                _owner.OnLoad(e);
                _owner.UpdateLayer();
            }

            protected override void OnFormClosing(FormClosingEventArgs e)
            {
                // Only closes with reason UserClosing are cancelled, unless OverlayWindow.Close
                // asked for it. Other reasons, such as the owner closing or Windows shutting down,
                // still close the form.
                if (e.CloseReason == CloseReason.UserClosing && !_owner._closing)
                {
                    e.Cancel = true;
                }
                base.OnFormClosing(e);
            }

            protected override void OnActivated(EventArgs e)
            {
                base.OnActivated(e);
                _owner.OnActivated(e);
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                _owner.OnDeactivated(e);
            }

            /// <summary>
            /// Base is not called, so only OverlayWindow.Paint subscribers draw, receiving the
            /// form's PaintEventArgs.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                _owner.OnPaint(e);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                _owner.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                _owner.OnMouseUp(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                _owner.OnMouseMove(e);
            }

            /// <summary>
            /// Handled messages never reach base.WndProc, so while forwarding is on the form's own
            /// mouse events, and with them OverlayWindow's MouseDown, MouseUp and MouseMove, do not
            /// fire for those messages.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                bool handled = false;

                // Without an owner there is no target, so all messages take the normal path even
                // with forwarding enabled.
                if (_owner._ownerMouseForwarding && (this.Owner != null))
                {
                    handled = this.HandleOwnerForwardedMouseMessage(ref m);
                }

                if (!handled)
                {
                    base.WndProc(ref m);
                }
            }
        }
    }
}
