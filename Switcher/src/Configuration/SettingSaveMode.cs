/*
 * Enum of the three modes for saving settings.
 */
namespace Switcher.Configuration
{
    public enum SettingSaveMode
    {
        None,
        Dirty,
        Immediate
    }
}
