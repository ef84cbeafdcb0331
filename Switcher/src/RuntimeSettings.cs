/*
 * Holds checked copies of the application's user settings in static fields, so the rest of the
 * program reads them through plain getters. Update copies every value from
 * Properties.Settings.Default, clamps numbers into usable ranges and replaces unknown enum values
 * with a fallback. Until Update is first called, each setting getter returns its field's default.
 * StartingViewIndex is the only property that writes back, updating both the copy and the settings
 * object. Input returns one InputSettings instance that Update does not touch.
 */
namespace Switcher {
    using System;

    public static class RuntimeSettings {
        public static bool AutoStart {
            get {
                return _autoStart;
            }
        }

        public static bool DebugCopyRectanglesToClipboard {
            get {
                return _debugCopyRectanglesToClipboard;
            }
        }

        public static DesktopMode DesktopMode {
            get {
                return _desktopMode;
            }
        }

        public static Double DesktopOpacity {
            get {
                return _desktopOpacity;
            }
        }

        public static Double DockViewDockPadding {
            get {
                return _dockViewDockPadding;
            }
        }

        public static Double DockViewDockSize {
            get {
                return _dockViewDockSize;
            }
        }

        public static ScreenEdge DockViewDockEdge {
            get {
                return _dockViewDockEdge;
            }
        }

        public static DockViewSelectMode DockViewSelectMode {
            get {
                return _dockViewSelectMode;
            }
        }

        public static bool IncludeMinimized {
            get {
                return _includeMinimized;
            }
        }

        public static bool RememberLastView {
            get {
                return _rememberLastView;
            }
        }

        public static Int32 ScreenMouseTriggerCornerEdgeSize {
            get {
                return _screenMouseTriggerCornerEdgeSize;
            }
        }

        public static Double SelectedWindowOpacity {
            get {
                return _selectedWindowOpacity;
            }
        }

        public static Double SelectedWindowZoom {
            get {
                return _selectedWindowZoom;
            }
        }

        /// <summary>
        /// The setter writes the settings object as well, so a later Update reads the same value
        /// back instead of reverting it.
        /// </summary>
        public static Int32 StartingViewIndex {
            get {
                return _startingViewIndex;
            }

            set {
                _startingViewIndex = value;

                global::Switcher.Properties.Settings.Default.StartingViewIndex = value;
            }
        }

        public static Double TileViewPadding {
            get {
                return _tileViewPadding;
            }
        }

        public static Double TransitionDuration {
            get {
                return _transitionDuration;
            }
        }

        public static Double WindowOpacity {
            get {
                return _windowOpacity;
            }
        }

        public static Double WindowSelectionAnimationDuration {
            get {
                return _windowSelectionAnimationDuration;
            }
        }

        public static InputSettings Input {
            get {
                return _input;
            }
        }

        /// <summary>
        /// Call after the stored settings load or change. Values read before the call stay as they
        /// were, since each getter returns only the last copy made here.
        /// </summary>
        public static void Update() {
            global::Switcher.Properties.Settings p = global::Switcher.Properties.Settings.Default;

            _autoStart                          = p.AutoStart;
            _debugCopyRectanglesToClipboard     = p.DebugCopyRectanglesToClipboard;
            _desktopMode                        = p.DesktopMode;

            // Any value that is not one of the four named modes falls back to Background.
            switch (_desktopMode) {
                case Switcher.DesktopMode.None:
                case Switcher.DesktopMode.Background:
                case Switcher.DesktopMode.Window:
                case Switcher.DesktopMode.BackgroundAndWindow:
                    break;

                default:
                    _desktopMode = Switcher.DesktopMode.Background;
                    break;
            }

            // Opacities are held between 0 and 1. For example, 1.4 becomes 1.0 and -0.2 becomes
            // 0.0.
            _desktopOpacity                     = RuntimeSettings.Clamp(p.DesktopOpacity, 0.0, 1.0);
            _dockViewDockPadding                = Math.Max(p.DockViewDockPadding,                   0.0);
            // Size has a floor of 0.01 rather than 0, so it never reaches zero. Padding only has
            // negative values raised to 0.
            _dockViewDockSize                   = Math.Max(p.DockViewDockSize,                      0.01);
            _dockViewDockEdge                   = p.DockViewDockEdge;

            // Edges other than the four sides fall back to Top.
            switch (_dockViewDockEdge) {
                case Switcher.ScreenEdge.Left:
                case Switcher.ScreenEdge.Top:
                case Switcher.ScreenEdge.Right:
                case Switcher.ScreenEdge.Bottom:
                    break;

                default:
                    _dockViewDockEdge = ScreenEdge.Top;
                    break;
            }

            _dockViewSelectMode                 = p.DockViewSelectMode;

            // Unknown select modes fall back to ClickEnd.
            switch (_dockViewSelectMode) {
                case Switcher.DockViewSelectMode.ClickSelect:
                case Switcher.DockViewSelectMode.ClickEnd:
                case Switcher.DockViewSelectMode.HoverSelect:
                    break;

                default:
                    _dockViewSelectMode = DockViewSelectMode.ClickEnd;
                    break;
            }

            _includeMinimized                   = p.IncludeMinimized;
            _rememberLastView                   = p.RememberLastView;
            // A trigger size of 0 or less becomes 1. For example, -5 gives 1.
            _screenMouseTriggerCornerEdgeSize   = Math.Max(p.ScreenMouseTriggerCornerEdgeSize,  1);
            _selectedWindowOpacity              = RuntimeSettings.Clamp(p.SelectedWindowOpacity, 0.0, 1.0);
            // Zoom and the starting index are copied as stored, with no range check.
            _selectedWindowZoom                 = (p.SelectedWindowZoom);
            _startingViewIndex                  = (p.StartingViewIndex);
            _tileViewPadding                    = Math.Max(p.TileViewPadding, 0.0);
            // Durations below zero become 0.
            _transitionDuration                 = Math.Max(p.TransitionDuration, 0.0);
            _windowOpacity                      = RuntimeSettings.Clamp(p.WindowOpacity, 0.0, 1.0);
            _windowSelectionAnimationDuration   = (Math.Max(p.WindowSelectionAnimationDuration, 0.0));
        }

        /// <summary>
        /// Caps at max first, then raises to min. With min 0 and max 1, a value of 3 gives 1, and
        /// if min were above max the result would be min. A NaN value comes back as NaN, because
        /// Math.Min and Math.Max both return NaN for it.
        /// </summary>
        private static Double Clamp(Double value, Double min, Double max) {
            value = Math.Min(max, value);
            value = Math.Max(min, value);

            return value;
        }

        /// <summary>
        /// Created once by the static initializer and never replaced.
        /// </summary>
        private static InputSettings _input = new InputSettings();

        /// <summary>
        /// Filled only by Update and the StartingViewIndex setter.
        /// </summary>
        private static Boolean              _autoStart;
        private static Boolean              _debugCopyRectanglesToClipboard;
        private static Switcher.DesktopMode _desktopMode;
        private static Double               _desktopOpacity;
        private static Double               _dockViewDockPadding;
        private static Double               _dockViewDockSize;
        private static Switcher.ScreenEdge  _dockViewDockEdge;
        private static DockViewSelectMode   _dockViewSelectMode;
        private static Boolean              _includeMinimized;
        private static Boolean              _rememberLastView;
        private static Int32                _screenMouseTriggerCornerEdgeSize;
        private static Double               _selectedWindowOpacity;
        private static Double               _selectedWindowZoom;
        private static Int32                _startingViewIndex;
        private static Double               _tileViewPadding;
        private static Double               _transitionDuration;
        private static Double               _windowOpacity;
        private static Double               _windowSelectionAnimationDuration;
    }
}
