/*
 * Enumerates the keys for Switcher settings, grouped by name prefix such as Animation, DockView,
 * Search and Window. Members take implicit values counting up from 0 in declaration order, so
 * inserting or reordering a member changes the numeric value of every member after it.
 */
namespace Switcher.Configuration
{
    public enum SwitcherSettingKey
    {
        // General
        AnimationSelectionDuration,
        AnimationTransitionDuration,
        AutoStart,
        DebugCopyRectanglesToClipboard,
        DebugPresentationTopMost,
        
        DesktopMode,
        DesktopOpacity,
        
        DockViewDockEdge,
        DockViewDockPadding,
        DockViewDockSize,
        DockViewSelectMode,

        FilterRememberLastSession,
        FilterSettings,
        FirstStart,

        InputScreenMouseTriggerRegionSize,
        InputSettings,

        SearchBeginUponTyping,
        SearchWindowAlignment,
        SearchWindowVisibilityMode,

        ShowTrayIcon,

        TileViewPadding,

        ViewLastUsed,
        ViewRememberLastUsed,

        VisualCustomColors,
        VisualSettings,

        WindowEnableNumbers,
        WindowSelectedZoom,
    }
}
