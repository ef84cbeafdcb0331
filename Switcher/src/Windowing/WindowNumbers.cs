using System.Windows.Forms;
using System.Globalization;
using Switcher.Input;

namespace Switcher.Windowing
{
    /// <summary>
    /// Provides information about window numbers.
    /// </summary>
    public static class WindowNumbers
    {
        /// <summary>
        /// Returns the label to display beside a window with the given index.
        /// </summary>
        public static string IndexToLabel(int index)
        {
            // Only indexes 0 to 8 get labels, matching keys 1 to 9: index 0 gives "1", index 9
            // gives null.
            if (index < 0 || index > 8)
                return null;

            return (index + 1).ToString(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Processes an input event and executes a numeric key binding if one
        /// matches the event and the associated window can be activated.
        /// </summary>
        /// <param name="session">The window session.</param>
        /// <param name="type">The type of input event being processed.</param>
        /// <param name="e">The key event args.</param>
        /// <returns>True if an action was performed.</returns>
        public static bool ExecuteKeyBinding(WindowSession session, KeyEventType type, KeyEventArgs e)
        {
            bool result = false;

            // Only key-down can trigger a binding; key-up always returns false.
            if (type == KeyEventType.Down)
            {
                int index = -1;
                // Top-row digits map 1→0 through 9→8. KeyValue carries no modifiers, so a modified
                // digit matches too.
                if (e.KeyValue >= (int)Keys.D1 && e.KeyValue <= (int)Keys.D9)
                {
                    index = e.KeyValue - (int)Keys.D1;
                }
                else
                {
                    // Number-pad keys are matched against the full KeyData after NormalizeKeyCode,
                    // so modifiers count here.
                    for (int i = (int)Keys.NumPad1; i <= (int)Keys.NumPad9; i++)
                    {
                        if (Utility.NormalizeKeyCode((Keys)i, false) == e.KeyData)
                        {
                            index = i - (int)Keys.NumPad1;
                            break;
                        }
                    }
                }

                // Indexes past the window count, or windows that are not active, do nothing and return
                // false.
                if (index >= 0 && index < session.Windows.Count &&
                    session.WindowInteraction[index] == WindowInteractionMode.Active)
                {
                    session.SelectedWindowIndex = index;
                    // Routed through the command so the view still gets first refusal, as with any
                    // other command.
                    SwitcherCommands.GetCommand("Session.EndActivate").Execute(InputCommandSources.Key);
                    result = true;
                }
            }

            return result;
        }
    }
}
