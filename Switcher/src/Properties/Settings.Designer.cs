// The settings class in the shape that the Visual Studio settings designer generates, written by
// hand (there is no Settings.settings file). KeyedSettings maps every setting by name, so the
// names are exactly the members of Switcher.Configuration.SwitcherSettingKey, and the types are
// those that SwitcherSettings reads. Descriptions have the "Category=...: text" form that
// Switcher.Configuration.SettingsTypeDescriptionProvider reads.

namespace Switcher.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Animation: Time in seconds that a window takes to grow or shrink when it is selected or deselected.")]
        [global::System.Configuration.DefaultSettingValueAttribute("0.15")]
        public double AnimationSelectionDuration {
            get {
                return ((double)(this["AnimationSelectionDuration"]));
            }
            set {
                this["AnimationSelectionDuration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Animation: Time in seconds that windows take to move when a session begins or ends or the view changes.")]
        [global::System.Configuration.DefaultSettingValueAttribute("0.3")]
        public double AnimationTransitionDuration {
            get {
                return ((double)(this["AnimationTransitionDuration"]));
            }
            set {
                this["AnimationTransitionDuration"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=General: Start Switcher when you log on.")]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoStart {
            get {
                return ((bool)(this["AutoStart"]));
            }
            set {
                this["AutoStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Debug: Copy a picture of each tile layout to the clipboard.")]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DebugCopyRectanglesToClipboard {
            get {
                return ((bool)(this["DebugCopyRectanglesToClipboard"]));
            }
            set {
                this["DebugCopyRectanglesToClipboard"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Debug: Keep the session window above all other windows.")]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool DebugPresentationTopMost {
            get {
                return ((bool)(this["DebugPresentationTopMost"]));
            }
            set {
                this["DebugPresentationTopMost"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Desktop: How the desktop appears in a session: None, Background, Window or BackgroundAndWindow.")]
        [global::System.Configuration.DefaultSettingValueAttribute("Background")]
        public global::Switcher.DesktopMode DesktopMode {
            get {
                return ((global::Switcher.DesktopMode)(this["DesktopMode"]));
            }
            set {
                this["DesktopMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Desktop: Opacity of the windows behind a session, from 0 to 1.")]
        [global::System.Configuration.DefaultSettingValueAttribute("0.5")]
        public double DesktopOpacity {
            get {
                return ((double)(this["DesktopOpacity"]));
            }
            set {
                this["DesktopOpacity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Dock View: Screen edge that the dock is placed on.")]
        [global::System.Configuration.DefaultSettingValueAttribute("Top")]
        public global::Switcher.ScreenEdge DockViewDockEdge {
            get {
                return ((global::Switcher.ScreenEdge)(this["DockViewDockEdge"]));
            }
            set {
                this["DockViewDockEdge"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Dock View: Space between docked windows, as a fraction of the screen.")]
        [global::System.Configuration.DefaultSettingValueAttribute("0.02")]
        public double DockViewDockPadding {
            get {
                return ((double)(this["DockViewDockPadding"]));
            }
            set {
                this["DockViewDockPadding"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Dock View: Size of the dock, as a fraction of the screen.")]
        [global::System.Configuration.DefaultSettingValueAttribute("0.2")]
        public double DockViewDockSize {
            get {
                return ((double)(this["DockViewDockSize"]));
            }
            set {
                this["DockViewDockSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Dock View: How the mouse selects a docked window: ClickSelect, ClickEnd or HoverSelect.")]
        [global::System.Configuration.DefaultSettingValueAttribute("ClickEnd")]
        public global::Switcher.DockViewSelectMode DockViewSelectMode {
            get {
                return ((global::Switcher.DockViewSelectMode)(this["DockViewSelectMode"]));
            }
            set {
                this["DockViewSelectMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Filter: Begin each session with the filters of the last one.")]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FilterRememberLastSession {
            get {
                return ((bool)(this["FilterRememberLastSession"]));
            }
            set {
                this["FilterRememberLastSession"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Filter: Window filters (XML).")]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FilterSettings {
            get {
                return ((string)(this["FilterSettings"]));
            }
            set {
                this["FilterSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=General: Switcher has not been started since it was installed or upgraded.")]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FirstStart {
            get {
                return ((bool)(this["FirstStart"]));
            }
            set {
                this["FirstStart"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Input: Width in pixels of the screen edges and corners that mouse shortcuts react to.")]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int InputScreenMouseTriggerRegionSize {
            get {
                return ((int)(this["InputScreenMouseTriggerRegionSize"]));
            }
            set {
                this["InputScreenMouseTriggerRegionSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Input: Keyboard and mouse shortcuts (XML).")]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InputSettings {
            get {
                return ((string)(this["InputSettings"]));
            }
            set {
                this["InputSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Search: Typing in a session begins a search.")]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SearchBeginUponTyping {
            get {
                return ((bool)(this["SearchBeginUponTyping"]));
            }
            set {
                this["SearchBeginUponTyping"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Search: Position of the search box on the screen.")]
        [global::System.Configuration.DefaultSettingValueAttribute("TopCenter")]
        public global::System.Drawing.ContentAlignment SearchWindowAlignment {
            get {
                return ((global::System.Drawing.ContentAlignment)(this["SearchWindowAlignment"]));
            }
            set {
                this["SearchWindowAlignment"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Search: When the search box is shown: Always, or Editing (only while there is search text).")]
        [global::System.Configuration.DefaultSettingValueAttribute("Editing")]
        public global::Switcher.SearchWindowVisibilityMode SearchWindowVisibilityMode {
            get {
                return ((global::Switcher.SearchWindowVisibilityMode)(this["SearchWindowVisibilityMode"]));
            }
            set {
                this["SearchWindowVisibilityMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=General: Show the Switcher icon in the notification area.")]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTrayIcon {
            get {
                return ((bool)(this["ShowTrayIcon"]));
            }
            set {
                this["ShowTrayIcon"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Tile View: Space between tiles, as a fraction of the screen width.")]
        [global::System.Configuration.DefaultSettingValueAttribute("0.02")]
        public double TileViewPadding {
            get {
                return ((double)(this["TileViewPadding"]));
            }
            set {
                this["TileViewPadding"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=View: Name of the view that was used last.")]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ViewLastUsed {
            get {
                return ((string)(this["ViewLastUsed"]));
            }
            set {
                this["ViewLastUsed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=View: Begin each session in the view that was used last.")]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ViewRememberLastUsed {
            get {
                return ((bool)(this["ViewRememberLastUsed"]));
            }
            set {
                this["ViewRememberLastUsed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Visual: Custom colors of the color picker.")]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VisualCustomColors {
            get {
                return ((string)(this["VisualCustomColors"]));
            }
            set {
                this["VisualCustomColors"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Visual: Window appearance (XML).")]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VisualSettings {
            get {
                return ((string)(this["VisualSettings"]));
            }
            set {
                this["VisualSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Window: Number the windows so that keys 1 to 9 select them.")]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WindowEnableNumbers {
            get {
                return ((bool)(this["WindowEnableNumbers"]));
            }
            set {
                this["WindowEnableNumbers"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsDescriptionAttribute("Category=Window: How much the selected window grows; 1 keeps its size.")]
        [global::System.Configuration.DefaultSettingValueAttribute("1.1")]
        public double WindowSelectedZoom {
            get {
                return ((double)(this["WindowSelectedZoom"]));
            }
            set {
                this["WindowSelectedZoom"] = value;
            }
        }
    }
}
