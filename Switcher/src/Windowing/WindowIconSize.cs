/*
 * Enum of the two window icon sizes, Large and Small.
 */
namespace Switcher.Windowing
{
    public enum WindowIconSize
    {
        Large,
        Small
    }
}
