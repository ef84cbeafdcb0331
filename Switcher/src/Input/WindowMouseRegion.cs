/*
 * Enum of two mouse regions over a window: Window and Background.
 */
namespace Switcher.Input
{
    public enum WindowMouseRegion
    {
        Window,
        Background
    }
}
