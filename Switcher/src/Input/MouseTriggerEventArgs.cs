using System.Drawing;
using System.Windows.Forms;

namespace Switcher.Input
{
    /// <summary>
    /// Contains event data for a <see cref="MouseTrigger"/>.
    /// </summary>
    public class MouseTriggerEventArgs : InputTriggerEventArgs
    {
        /// <summary>
        /// A <see cref="MouseEventType"/> value indicating the type of event.
        /// </summary>
        public readonly MouseEventType EventType;
        /// <summary>
        /// The mouse button of the event.
        /// </summary>
        public readonly MouseButtons Button;
        /// <summary>
        /// The modifier keys held at the time of the event.
        /// </summary>
        public readonly Keys KeyModifiers;

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseTriggerEventArgs"/> class.
        /// </summary>
        /// <param name="eventType">A <see cref="MouseEventType"/> value indicating the type of the event.</param>
        /// <param name="button">The mouse button of the event.</param>
        /// <param name="keyModifiers">The modifier keys held at the time of the event.</param>
        public MouseTriggerEventArgs(MouseEventType eventType, MouseButtons button, Keys keyModifiers)
        {
            this.EventType = eventType;
            this.Button = button;
            this.KeyModifiers = keyModifiers;
        }
    }

    /// <summary>
    /// Contains event data for a <see cref="ScreenMouseTrigger"/>.
    /// </summary>
    public class ScreenMouseTriggerEventArgs : MouseTriggerEventArgs
    {
        /// <summary>
        /// The position of the mouse in screen coordinates.
        /// </summary>
        public readonly Point ScreenPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenMouseTriggerEventArgs"/> class.
        /// </summary>
        /// <param name="eventType">A <see cref="MouseEventType"/> value indicating the type of the event.</param>
        /// <param name="button">The mouse button of the event.</param>
        /// <param name="keyModifiers">The modifier keys held at the time of the event.</param>
        /// <param name="screenPoint">The position of the mouse in screen coordinates.</param>
        public ScreenMouseTriggerEventArgs(MouseEventType eventType, MouseButtons button, Keys keyModifiers, Point screenPoint)
            : base(eventType, button, keyModifiers)
        {
            this.ScreenPoint = screenPoint;
        }
    }
}
