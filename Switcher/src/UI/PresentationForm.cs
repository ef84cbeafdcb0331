using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;

using Switcher.Animation;
using Switcher.Configuration;

namespace Switcher.UI
{
    /// <summary>
    /// Provides a borderless, full-screen form for displaying UI elements that overlay the
    /// Windows desktop instead of a single application window.
    /// </summary>
    public class PresentationForm : Form
    {
        private AnimationTimer _animationTimer;
        private System.Windows.Forms.Timer _formsTimer = new System.Windows.Forms.Timer();
        private AnimationGroup _animation = new AnimationGroup();

        public PresentationForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = SystemIcons.Application;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Switcher";
            this.TopMost = RuntimeSettings.Application.DebugPresentationTopMost;
            this.Visible = false;

            RuntimeSettings.Application.ValueUpdated += delegate(KeyedSettingUpdatedEventArgs<SwitcherSettingKey> e)
            {
                if (e.Key == SwitcherSettingKey.DebugPresentationTopMost)
                {
                    bool newValue = RuntimeSettings.Application.DebugPresentationTopMost;

                    if (this.TopMost != newValue)
                    {
                        this.TopMost = newValue;
                    }
                }
            };

            this.SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            _formsTimer.Interval = 1;
            _animationTimer = new WindowsFormsAnimationTimer(_formsTimer);
            _animation.SetRootTimer(_animationTimer);
            _animationTimer.UpdateRoot = _animation;
        }

        public event EventHandler WindowsSessionChange;

        protected virtual void OnWindowsSessionChange(EventArgs e)
        {
            if (WindowsSessionChange != null)
                WindowsSessionChange(this, e);
        }

        /// <summary>
        /// Prepares this form for the beginning of the session.
        /// </summary>
        public void BeginSession()
        {
            if (Visible)
            {
                throw new InvalidOperationException("Session already started");
            }

            if (Bounds != ScreenManager.AllBounds)
            {
                Bounds = ScreenManager.AllBounds;
            }

            if (!IsHandleCreated)
            {
                CreateControl();
            }

            Visible = true;
            Utility.SetFormForeground(this);
        }

        /// <summary>
        /// Prepares this form for the end of the application's current long-running 
        /// session, which lasts as long as the switcher user interface is visible 
        /// on screen.
        /// </summary>
        public void EndSession()
        {
            Visible = false;
        }

        public AnimationGroup Animation
        {
            get
            {
                return _animation;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            NativeMethods.WTSRegisterSessionNotification(Handle, NativeMethods.WTSFlags.NotifyForAllSessions);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }

            base.OnFormClosing(e);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            
        }
        
        protected override void WndProc(ref Message m)
        {
            NativeMethods.WindowMessages msg = (NativeMethods.WindowMessages)m.Msg;

            if (msg == NativeMethods.WindowMessages.WTSSessionChange)
            {
                OnWindowsSessionChange(EventArgs.Empty);
            }

            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (_formsTimer != null)
            {
                _formsTimer.Dispose();
                _formsTimer = null;
            }

            base.Dispose(disposing);
        }
    }
}
