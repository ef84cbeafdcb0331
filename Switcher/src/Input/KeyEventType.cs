/*
 * Enum telling whether a key event is a press or a release.
 */
namespace Switcher.Input
{
    public enum KeyEventType
    {
        Down,
        Up
    }
}
