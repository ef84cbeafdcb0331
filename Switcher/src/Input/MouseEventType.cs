/*
 * Enum of mouse event kinds: button down, up, move and wheel directions.
 */
namespace Switcher.Input
{
    public enum MouseEventType
    {
        Down,
        Up,
        Move,
        WheelDown,
        WheelUp
    }
}
