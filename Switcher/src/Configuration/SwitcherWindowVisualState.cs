/*
 * Enum of the normal and selected visual states of a window.
 */
namespace Switcher.Configuration
{
    public enum SwitcherWindowVisualState
    {
        Normal,
        Selected
    }
}
