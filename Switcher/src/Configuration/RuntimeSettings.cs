using System.Configuration;
using System.Windows.Forms;

namespace Switcher.Configuration {
    /// <summary>Provides access to settings throughout the application.</summary>
    public static class RuntimeSettings {
        #region Members
        /// <summary>The application's configuration settings.</summary>
        public static readonly SwitcherSettings Application;

        /// <summary>The application's filter configuration settings.</summary>
        public static readonly SwitcherFilterSettings Filter;

        /// <summary>The application's input configuration settings.</summary>
        public static readonly SwitcherInputSettings Input;

        /// <summary>The application's visual configuration settings.</summary>
        public static readonly SwitcherVisualSettings Visual;
        #endregion
        #region Constructors
        /// <summary>Initializes the <see cref="RuntimeSettings" /> class.</summary>
        static RuntimeSettings() {
            // Application is created first because each section takes it as a constructor
            // argument.
            Application = new SwitcherSettings();
            Filter = new SwitcherFilterSettings(Application);
            Input = new SwitcherInputSettings(Application);
            Visual = new SwitcherVisualSettings(Application);
        }
        #endregion
        #region Methods
        /// <summary>Update runtime settings with values from Framework settings. This will reset runtime to its saved settings.</summary>
        public static void ReloadFromFrameworkSettings() {
            // Updated events are held until every section has reloaded, so listeners fire at most
            // once and see a consistent state, not a half-reloaded one.
            Application.SuspendUpdates();
            try {
                Application.UpdateCache();
                Filter.Load();
                Input.Load();
                Visual.Load();
            }
            finally {
                // ResumeUpdates sits in finally so an exception in a section does not leave events
                // suspended for good.
                Application.ResumeUpdates();
            }
        }
        /// <summary>Update runtime settings with defaults for the entire application.</summary>
        public static void LoadDefaults() {
            // Suspension here covers only events raised by Application; the sections' own Updated
            // events are not held.
            Application.SuspendUpdates();
            try {
                Application.LoadDefaults();
                Filter.Reset();
                Input.Reset();
                Visual.Reset();
            }
            finally {
                Application.ResumeUpdates();
            }
        }
        /// <summary>Commits all runtime settings to the Framework settings.</summary>
        public static void Save() {
            // Application is saved last, after the sections, possibly because the sections write
            // their values into it. This is inferred from the order alone.
            Visual.Save();
            Input.Save();
            Filter.Save();
            Application.Save();
        }
        /// <summary>Sets the parent form for all RuntimeSettings value updated events (i.e. for error report dialogs).</summary>
        public static void SetUIParent(IWin32Window window) {
            // The parent is set after the static constructor has run, so any error dialog from the
            // first-start upgrade has no owner window.
            Application.ParentWindow = window;
            Filter.ParentWindow = window;
            Input.ParentWindow = window;
            Visual.ParentWindow = window;
        }
        #endregion
        #region Properties
        /// <summary>Determines if any runtime settings are dirty (i.e. require saving).</summary>
        public static bool IsDirty {
            // The check short-circuits, so later sections are not read once an earlier one is
            // dirty.
            get { return
                Application.IsDirty ||
                Filter.IsDirty ||
                Input.IsDirty ||
                Visual.IsDirty; }
        }
        #endregion
    }
}
