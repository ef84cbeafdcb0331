using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Switcher.Input
{
    /// <summary>
    /// Provides access to data for the <see cref="MouseInputHook.MouseEvent"/> event.
    /// </summary>
    public class MouseInputHookEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates the event type.
        /// </summary>
        public readonly MouseEventType EventType;
        /// <summary>
        /// The button of a down or up event; <see cref="MouseButtons.None"/> for other events.
        /// </summary>
        public readonly MouseButtons Button;
        /// <summary>
        /// The position of the mouse in screen coordinates.
        /// </summary>
        public readonly Point ScreenPoint;
        /// <summary>
        /// Indicates if the event has been processed. If this flag is set to <b>true</b> in
        /// an event handler, the event will be consumed and will not be sent to other applications.
        /// </summary>
        public bool Handled;

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseInputHookEventArgs"/> object.
        /// </summary>
        /// <param name="eventType">The event type.</param>
        /// <param name="button">The button of the event.</param>
        /// <param name="screenPoint">The position of the mouse in screen coordinates.</param>
        public MouseInputHookEventArgs(MouseEventType eventType, MouseButtons button, Point screenPoint)
        {
            this.EventType = eventType;
            this.Button = button;
            this.ScreenPoint = screenPoint;
        }
    }

    /// <summary>
    /// Allows an application to use a mouse hook so that it can monitor mouse input anywhere on the screen.
    /// </summary>
    public class MouseInputHook : InputHook
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MouseInputHook"/> object.
        /// </summary>
        public MouseInputHook()
            : base(NativeMethods.HookType.MouseLowLevel)
        {
        }

        #region Events

        /// <summary>
        /// Occurs when a mouse event is received.
        /// </summary>
        public event EventHandler<MouseInputHookEventArgs> MouseEvent;

        private void OnMouseEvent(MouseInputHookEventArgs e)
        {
            if (MouseEvent != null)
                MouseEvent(this, e);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Overridden to process mouse events.
        /// </summary>
        /// <param name="wparam">The mouse message of the event.</param>
        /// <param name="lparam">Additional mouse data. Contains a pointer to a <see cref="NativeMethods.MouseLowLevelHookStruct"/>.</param>
        /// <returns><b>true</b> to consume the event and prevent other applications from receiving it, <b>false</b> to
        /// pass it to other applications.</returns>
        protected override bool ProcessHookEvent(IntPtr wparam, IntPtr lparam)
        {
            NativeMethods.MouseLowLevelHookStruct data = (NativeMethods.MouseLowLevelHookStruct)Marshal.PtrToStructure(
                lparam, typeof(NativeMethods.MouseLowLevelHookStruct));
            MouseEventType eventType;
            MouseButtons button = MouseButtons.None;

            switch ((NativeMethods.WindowMessages)wparam.ToInt32())
            {
                case NativeMethods.WindowMessages.MouseMove:
                    eventType = MouseEventType.Move;
                    break;
                case NativeMethods.WindowMessages.LeftButtonDown:
                    eventType = MouseEventType.Down;
                    button = MouseButtons.Left;
                    break;
                case NativeMethods.WindowMessages.LeftButtonUp:
                    eventType = MouseEventType.Up;
                    button = MouseButtons.Left;
                    break;
                case NativeMethods.WindowMessages.RightButtonDown:
                    eventType = MouseEventType.Down;
                    button = MouseButtons.Right;
                    break;
                case NativeMethods.WindowMessages.RightButtonUp:
                    eventType = MouseEventType.Up;
                    button = MouseButtons.Right;
                    break;
                case NativeMethods.WindowMessages.MiddleButtonDown:
                    eventType = MouseEventType.Down;
                    button = MouseButtons.Middle;
                    break;
                case NativeMethods.WindowMessages.MiddleButtonUp:
                    eventType = MouseEventType.Up;
                    button = MouseButtons.Middle;
                    break;
                case NativeMethods.WindowMessages.XButtonDown:
                    eventType = MouseEventType.Down;
                    button = GetXButton(data.MouseData);
                    break;
                case NativeMethods.WindowMessages.XButtonUp:
                    eventType = MouseEventType.Up;
                    button = GetXButton(data.MouseData);
                    break;
                case NativeMethods.WindowMessages.MouseWheel:
                    // The high word of the mouse data is the signed wheel delta; positive is a turn
                    // away from the user.
                    eventType = (short)(data.MouseData >> 16) > 0 ? MouseEventType.WheelUp : MouseEventType.WheelDown;
                    break;
                default:
                    // Other hook messages are passed on without being looked at.
                    return false;
            }

            MouseInputHookEventArgs e = new MouseInputHookEventArgs(eventType, button, data.Point);
            OnMouseEvent(e);
            return e.Handled;
        }

        #endregion

        private static MouseButtons GetXButton(uint mouseData)
        {
            // The high word of the mouse data names the X button.
            return (mouseData & 0xffff0000) == NativeMethods.Mouse.XButton2 ? MouseButtons.XButton2 : MouseButtons.XButton1;
        }
    }
}
