using System.Drawing;

namespace Switcher.Configuration {
    /// <summary>The application's settings, read through typed properties.</summary>
    public class SwitcherSettings : KeyedSettings<SwitcherSettingKey> {
        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="SwitcherSettings"/> class over the
        /// application's default settings.</summary>
        public SwitcherSettings() : base(Properties.Settings.Default, SwitcherSettingKey.FirstStart) {
        }
        #endregion

        #region Properties
        /// <summary>Duration in seconds of the selection animation.</summary>
        public double AnimationSelectionDuration { get { return GetValue<double>(SwitcherSettingKey.AnimationSelectionDuration); } }
        /// <summary>Duration in seconds of the transition animations.</summary>
        public double AnimationTransitionDuration { get { return GetValue<double>(SwitcherSettingKey.AnimationTransitionDuration); } }
        /// <summary>Whether each tile layout is copied to the clipboard.</summary>
        public bool DebugCopyRectanglesToClipboard { get { return GetValue<bool>(SwitcherSettingKey.DebugCopyRectanglesToClipboard); } }
        /// <summary>Whether the presentation form is top-most.</summary>
        public bool DebugPresentationTopMost { get { return GetValue<bool>(SwitcherSettingKey.DebugPresentationTopMost); } }
        /// <summary>How the desktop takes part in a session.</summary>
        public DesktopMode DesktopMode { get { return GetValue<DesktopMode>(SwitcherSettingKey.DesktopMode); } }
        /// <summary>Opacity of the background windows during a session.</summary>
        public double DesktopOpacity { get { return GetValue<double>(SwitcherSettingKey.DesktopOpacity); } }
        /// <summary>The screen edge of the dock.</summary>
        public ScreenEdge DockViewDockEdge { get { return GetValue<ScreenEdge>(SwitcherSettingKey.DockViewDockEdge); } }
        /// <summary>Padding between docked windows, as a fraction of the working area.</summary>
        public double DockViewDockPadding { get { return GetValue<double>(SwitcherSettingKey.DockViewDockPadding); } }
        /// <summary>Size of the dock, as a fraction of the working area.</summary>
        public double DockViewDockSize { get { return GetValue<double>(SwitcherSettingKey.DockViewDockSize); } }
        /// <summary>How the mouse selects a docked window.</summary>
        public DockViewSelectMode DockViewSelectMode { get { return GetValue<DockViewSelectMode>(SwitcherSettingKey.DockViewSelectMode); } }
        /// <summary>Whether the filters of a session are kept for the next one.</summary>
        public bool FilterRememberLastSession { get { return GetValue<bool>(SwitcherSettingKey.FilterRememberLastSession); } }
        /// <summary>Size in pixels of the screen edge and corner regions of mouse triggers.</summary>
        public int InputScreenMouseTriggerRegionSize { get { return GetValue<int>(SwitcherSettingKey.InputScreenMouseTriggerRegionSize); } }
        /// <summary>Whether typing begins a search.</summary>
        public bool SearchBeginUponTyping { get { return GetValue<bool>(SwitcherSettingKey.SearchBeginUponTyping); } }
        /// <summary>Alignment of the search window on the primary screen.</summary>
        public ContentAlignment SearchWindowAlignment { get { return GetValue<ContentAlignment>(SwitcherSettingKey.SearchWindowAlignment); } }
        /// <summary>When the search window is shown.</summary>
        public SearchWindowVisibilityMode SearchWindowVisibilityMode { get { return GetValue<SearchWindowVisibilityMode>(SwitcherSettingKey.SearchWindowVisibilityMode); } }
        /// <summary>Whether the notification area icon is shown.</summary>
        public bool ShowTrayIcon { get { return GetValue<bool>(SwitcherSettingKey.ShowTrayIcon); } }
        /// <summary>Padding between tiles, as a fraction of the session width.</summary>
        public double TileViewPadding { get { return GetValue<double>(SwitcherSettingKey.TileViewPadding); } }
        /// <summary>Type name of the view used last.</summary>
        public string ViewLastUsed { get { return GetValue<string>(SwitcherSettingKey.ViewLastUsed); } }
        /// <summary>Whether a session begins in the view used last.</summary>
        public bool ViewRememberLastUsed { get { return GetValue<bool>(SwitcherSettingKey.ViewRememberLastUsed); } }
        /// <summary>Whether windows can be selected by number.</summary>
        public bool WindowEnableNumbers { get { return GetValue<bool>(SwitcherSettingKey.WindowEnableNumbers); } }
        /// <summary>Scale factor of the selected window.</summary>
        public double WindowSelectedZoom { get { return GetValue<double>(SwitcherSettingKey.WindowSelectedZoom); } }
        #endregion
    }
}
