using System.Windows.Forms;
using Switcher.UI;
using Switcher.UI.Controls;

namespace Switcher.Input
{
    /// <summary>
    /// Base class of the mouse trigger editors. It fills the controls that all of them share; the
    /// derived editor owns its designer code and Dispose.
    /// </summary>
    public class MouseTriggerEditor : UserControl
    {
        /// <summary>
        /// Tool tip text for the check box that makes a trigger global.
        /// </summary>
        protected const string GlobalCheckBoxToolTip = "A global shortcut works in any application, not only during a Switcher session.";

        /// <summary>
        /// Fills a combo box with the mouse event types. Its SelectedValue is a <see cref="MouseEventType"/>.
        /// </summary>
        /// <param name="comboBox">The combo box to fill.</param>
        protected static void InitializeMouseEventTypes(ComboBox comboBox)
        {
            comboBox.DisplayMember = "Text";
            comboBox.ValueMember = "Value";
            comboBox.DataSource = new ComboBoxValueItem<MouseEventType>[]
            {
                new ComboBoxValueItem<MouseEventType>("Mouse button is pressed", MouseEventType.Down),
                new ComboBoxValueItem<MouseEventType>("Mouse button is released", MouseEventType.Up),
                new ComboBoxValueItem<MouseEventType>("Mouse moves", MouseEventType.Move),
                new ComboBoxValueItem<MouseEventType>("Wheel turns down", MouseEventType.WheelDown),
                new ComboBoxValueItem<MouseEventType>("Wheel turns up", MouseEventType.WheelUp)
            };
        }

        /// <summary>
        /// Adds one flag for each mouse button. The value holds <see cref="MouseButtons"/> flags.
        /// </summary>
        /// <param name="listBox">The list to fill.</param>
        protected static void InitializeMouseButtons(FlagListBox listBox)
        {
            listBox.AddFlag("Left", (uint)MouseButtons.Left);
            listBox.AddFlag("Right", (uint)MouseButtons.Right);
            listBox.AddFlag("Middle", (uint)MouseButtons.Middle);
            listBox.AddFlag("Button 1", (uint)MouseButtons.XButton1);
            listBox.AddFlag("Button 2", (uint)MouseButtons.XButton2);
        }

        /// <summary>
        /// Adds one flag for each modifier key. The value holds <see cref="Keys"/> modifier flags.
        /// </summary>
        /// <param name="listBox">The list to fill.</param>
        protected static void InitializeKeyModifiers(FlagListBox listBox)
        {
            listBox.AddFlag("Control", (uint)Keys.Control);
            listBox.AddFlag("Shift", (uint)Keys.Shift);
            listBox.AddFlag("Alt", (uint)Keys.Alt);
            listBox.AddFlag("Windows", (uint)Utility.WindowsModifier);
        }
    }
}
