/*
 * Enum of how task dialog buttons are shown: as buttons or command links.
 */
namespace Switcher.UI
{
    public enum TaskDialogButtonMode
    {
        Buttons,
        CommandLinks,
        CommandLinksNoIcon
    }
}
