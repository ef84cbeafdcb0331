using System;
using System.Threading;

namespace Switcher.Input
{
    /// <summary>
    /// Provides the base implementation for a low-level system input hook.
    /// </summary>
    /// <remarks>Each event is handed to <see cref="ProcessHookEvent"/> on the thread that called
    /// <see cref="Start"/>, as Windows does for low-level hooks. When the hook procedure is called
    /// from another thread, the event is sent to the synchronization context of that thread.</remarks>
    public abstract class InputHook : IDisposable
    {
        #region InputHook fields

        private readonly NativeMethods.HookType _hookType;
        // Held for the lifetime of the hook, so the delegate that Windows calls is not collected.
        private readonly NativeMethods.HookProc _hookProc;
        private IntPtr _hook;
        private SynchronizationContext _context;
        private int _threadId;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="InputHook"/> class.
        /// </summary>
        /// <param name="hookType">The type of low-level hook to install.</param>
        internal InputHook(NativeMethods.HookType hookType)
        {
            _hookType = hookType;
            _hookProc = HookProc;
        }

        #region Public members

        /// <summary>
        /// Installs the hook. Does nothing if the hook is already installed.
        /// </summary>
        public void Start()
        {
            if (_hook != IntPtr.Zero)
                return;

            _context = SynchronizationContext.Current;
            _threadId = Thread.CurrentThread.ManagedThreadId;
            _hook = NativeMethods.SetWindowsHookEx(_hookType, _hookProc, NativeMethods.GetModuleHandle(null), 0);
        }

        /// <summary>
        /// Removes the hook. Does nothing if the hook is not installed.
        /// </summary>
        public virtual void Stop()
        {
            if (_hook == IntPtr.Zero)
                return;

            NativeMethods.UnhookWindowsHookEx(_hook);
            _hook = IntPtr.Zero;
        }

        /// <summary>
        /// Removes the hook.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        #endregion

        /// <summary>
        /// Processes one hook event.
        /// </summary>
        /// <param name="wparam">The message identifier of the event.</param>
        /// <param name="lparam">A pointer to the hook data of the event.</param>
        /// <returns><b>true</b> to consume the event and prevent other applications from receiving it, <b>false</b> to
        /// pass it to other applications.</returns>
        protected abstract bool ProcessHookEvent(IntPtr wparam, IntPtr lparam);

        private IntPtr HookProc(int code, IntPtr wparam, IntPtr lparam)
        {
            bool handled = false;

            // A negative code must be passed on without being processed.
            if (code >= 0)
            {
                if (_context == null || Thread.CurrentThread.ManagedThreadId == _threadId)
                    handled = ProcessHookEvent(wparam, lparam);
                else
                    _context.Send(delegate { handled = ProcessHookEvent(wparam, lparam); }, null);
            }

            if (handled)
                return new IntPtr(1);
            return NativeMethods.CallNextHookEx(_hook, code, wparam, lparam);
        }
    }
}
