/*
 * Enum of progress bar kinds for a task dialog: none, regular or marquee.
 */
namespace Switcher.UI
{
    public enum TaskDialogProgressBarType
    {
        None,
        Regular,
        Marquee
    }
}
