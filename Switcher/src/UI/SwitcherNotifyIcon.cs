using System;
using Switcher.Configuration;
using Switcher.Windowing;

namespace Switcher.UI {

    /// <summary>
    /// Displays a notification icon in the system tray.
    /// </summary>
    public partial class SwitcherNotifyIcon : System.ComponentModel.Component {
        private readonly WindowManager _windowManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SwitcherNotifyIcon"/> class.
        /// </summary>
        /// <param name="windowManager">The window manager.</param>
        public SwitcherNotifyIcon(WindowManager windowManager) {
            // Fails at construction rather than on the first "Switch" click, since the menu
            // handler calls the manager directly.
            if (windowManager == null) {
                throw new ArgumentNullException("windowManager");
            }

            _windowManager = windowManager;
            // Designer controls must exist before SetupUI and the handlers touch the icon and menu
            // items.
            InitializeComponent();
            SetupUI();
            SetupUIHandlers();
            // Runs last, once the icon and its menu are fully set up, because registering also
            // runs the update at once and sets visibility.
            SetupSettings();
        }

        private void SetupUI() {
            _notifyIcon.Icon = ResourceCache.AppIcon;
            // Bold marks Settings as the item that a double-click on the icon also opens.
            _settingsMenuItem.Font = new System.Drawing.Font(_settingsMenuItem.Font, System.Drawing.FontStyle.Bold);
        }

        private void SetupUIHandlers() {
            _settingsMenuItem.Click += (a, b) => OnSettingsClick(EventArgs.Empty);
            _beginSessionMenuItem.Click += (a, b) => _windowManager.BeginSession();
            // Hiding goes through the setting and is saved immediately; visibility then changes
            // only through the update handler registered in SetupSettings.
            _hideIconMenuItem.Click += (a, b) => RuntimeSettings.Application.SetValue(SwitcherSettingKey.ShowTrayIcon, false, SettingSaveMode.Immediate);
            _exitMenuItem.Click += (a, b) => System.Windows.Forms.Application.Exit();
            _notifyIcon.DoubleClick += (a, b) => OnSettingsClick(EventArgs.Empty);
        }

        private void SetupSettings() {
            // Visibility always follows the ShowTrayIcon setting, so any later change to that
            // setting shows or hides the icon.
            Action update = () => _notifyIcon.Visible = RuntimeSettings.Application.ShowTrayIcon;
            RuntimeSettings.Application.RegisterAndRunComponentUpdateHandler(this, update);
        }

        /// <summary>
        /// Occurs when the settings item is clicked.
        /// </summary>
        public event EventHandler SettingsClick;

        /// <summary>
        /// Raises the <see cref="E:SettingsClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnSettingsClick(EventArgs e) {
            // Copying the delegate first keeps a handler removed on another thread from causing a
            // null call between the check and the invoke.
            EventHandler handler = SettingsClick;

            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing) {
            // The designer container owns the icon and context menu, so disposing it removes the
            // tray icon. Mono's NotifyIcon(IContainer) does not add the icon to the container, so
            // the icon and its menu are disposed here too: a visible icon left to its finalizer
            // outlives the message loop. Disposing twice is harmless on .NET.
            if (disposing && components != null) {
                _notifyIcon.Dispose();
                _contextMenu.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
