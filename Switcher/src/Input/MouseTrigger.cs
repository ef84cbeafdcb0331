using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Switcher.Input
{
    /// <summary>
    /// Provides the base implementation for <see cref="MouseTrigger"/> objects.
    /// </summary>
    public abstract class MouseTrigger : InputTrigger
    {
        #region Fields

        /// <summary>
        /// Holds only modifier flags (Alt, Control, Shift and the 0x400000 flag); the KeyModifiers
        /// setter rejects anything else. None means modifier state is not checked.
        /// </summary>
        private Keys _keyModifiers;
        private MouseEventType _eventType = MouseEventType.Move;
        private MouseButtons _button = MouseButtons.Left;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseTrigger"/> class.
        /// </summary>
        protected MouseTrigger()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MouseTrigger"/> class.
        /// </summary>
        /// <param name="eventType">The type of mouse event that will trigger the behavior.</param>
        /// <param name="button">The button or buttons that must be pressed for the trigger to fire. This parameter has no effect
        /// when <see cref="EventType"/> is <see cref="MouseEventType.Move"/> or a wheel action.</param>
        protected MouseTrigger(MouseEventType eventType, MouseButtons button)
        {
            EventType = eventType;
            Button = button;
        }

        /// <summary>
        /// Gets or sets the type of mouse event that will trigger the behavior.
        /// </summary>
        public MouseEventType EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Gets or sets the flags containing the buttons that must be pressed for the trigger to fire.
        /// </summary>
        public MouseButtons Button
        {
            get { return _button; }
            set { _button = value; }
        }

        /// <summary>
        /// Gets or sets the modifier keys that must be held down for the
        /// trigger to fire.
        /// Mouse trigger only pays attention to modifier key state, not to other
        /// key presses.
        /// </summary>
        public Keys KeyModifiers
        {
            get { return _keyModifiers; }

            set
            {
                // Any bit outside the four modifier flags, such as a key code in the low word,
                // makes the value invalid. Keys.None passes and turns the modifier check off.
                if ((value & ~(Keys.Alt | Keys.Control | Keys.Shift | Utility.WindowsModifier)) != Keys.None)
                    throw new ArgumentException("Value must consist of only modifier keys", "value");
                _keyModifiers = value;
            }
        }

        /// <summary>
        /// Processes a mouse trigger event.
        /// </summary>
        /// <param name="e">A <see cref="MouseTriggerEventArgs"/> containing information about the mouse event.</param>
        /// <returns>A <see cref="InputTriggerEventResult"/> value that gives the action to take regarding the trigger.</returns>
        protected InputTriggerEventResult ProcessEvent(MouseTriggerEventArgs e)
        {
            InputTriggerEventResult result = InputTriggerEventResult.None;
            // A different event type never fires, whatever the buttons or modifiers;
            // ProcessAnyEvent skips this check, so callers that use it directly must check the
            // type themselves.
            if (_eventType == e.EventType)
                result = ProcessAnyEvent(e);
            return result;
        }

        /// <summary>
        /// Processes a mouse trigger event or a subclass of it.
        /// </summary>
        /// <param name="e">A <see cref="MouseTriggerEventArgs"/> or any of its subclasses that contains information about the
        /// mouse event.</param>
        /// <returns>A <see cref="InputTriggerEventResult"/> value that gives the action to take regarding the trigger.</returns>
        /// <remarks>The implementation of this method does not check the event type, only the button modifiers.</remarks>
        protected InputTriggerEventResult ProcessAnyEvent(MouseTriggerEventArgs e)
        {
            // Modifiers must match exactly, so a trigger set to Control does not fire while
            // Control+Shift is held. The button test requires every pressed button in the event to
            // be among the trigger's flags: with Left|Right configured, an event for Left alone
            // passes, but an event for Left|Middle does not.
            if ((_keyModifiers == Keys.None || _keyModifiers == e.KeyModifiers)
                && (!IsButtonApplicable(_eventType) || (_button & e.Button) == e.Button))
            {
                return InputTriggerEventResult.Execute;
            }
            return InputTriggerEventResult.None;
        }

        /// <summary>
        /// Determines if a button flag makes sense in the context of the given event type.
        /// </summary>
        /// <param name="type">A <see cref="MouseEventType"/> value containing a mouse event type.</param>
        /// <returns><b>true</b> if the button flag can be used in conjunction with the specified event type; <b>false</b>
        /// if it cannot.</returns>
        protected static bool IsButtonApplicable(MouseEventType type)
        {
            // Only Down and Up events carry a meaningful button. Move and wheel events ignore the
            // Button flags entirely, both when matching and when describing the trigger.
            switch (type)
            {
                case MouseEventType.Down:
                case MouseEventType.Up:
                    return true;
                case MouseEventType.Move:
                case MouseEventType.WheelDown:
                case MouseEventType.WheelUp:
                    return false;
                default:
                    // An undefined MouseEventType value throws here, and that also makes IsEmpty
                    // and BuildDescription throw for such a value.
                    throw new ArgumentException("Invalid MouseEventType", "type");
            }
        }

        /// <summary>
        /// Gets a string describing a mouse event.
        /// </summary>
        /// <param name="type">A <see cref="MouseEventType"/> value containing the mouse event type.</param>
        /// <returns>A string that describes the mouse event type.</returns>
        protected static string GetEventString(MouseEventType type)
        {
            switch (type)
            {
                case MouseEventType.Down:
                    return "Mouse down";
                case MouseEventType.Up:
                    return "Mouse up";
                case MouseEventType.Move:
                    return "Mouse move";
                case MouseEventType.WheelDown:
                    return "Wheel down";
                case MouseEventType.WheelUp:
                    return "Wheel up";
                default:
                    throw new ArgumentException("Invalid MouseEventType", "type");
            }
        }

        /// <inheritdoc />
        protected override void CloneFrom(InputTrigger other)
        {
            base.CloneFrom(other);
            // The cast throws InvalidCastException if other is not a MouseTrigger, so it must be
            // called with an instance of the same trigger type.
            MouseTrigger trigger = (MouseTrigger)other;
            _eventType = trigger._eventType;
            _button = trigger._button;
            _keyModifiers = trigger._keyModifiers;
        }

        #region InputTrigger overrides

        /// <inheritdoc/>
        public override bool IsEmpty
        {
            get
            {
                // A Down or Up trigger with no button could never match a real click, so it counts
                // as empty. Move and wheel triggers are never empty here.
                if (IsButtonApplicable(_eventType) && _button == MouseButtons.None)
                    return true;
                return false;
            }
        }

        /// <inheritdoc/>
        protected override void BuildDescription(InputTriggerTextOptions flags, StringBuilder text)
        {
            base.BuildDescription(flags, text);

            if (_keyModifiers != Keys.None)
                text.Append(Utility.GetModifierText(_keyModifiers));

            if (IsButtonApplicable(_eventType) && _button != MouseButtons.None)
            {
                StringBuilder sb = new StringBuilder();
                // Goes through every MouseButtons value in enum order, so the text lists buttons
                // as Left, Right, Middle, Button 1, Button 2 whatever order they were set in.
                // Values not handled by the switch, such as None, add nothing.
                MouseButtons[] buttons = (MouseButtons[])Enum.GetValues(typeof(MouseButtons));
                foreach (MouseButtons b in buttons)
                {
                    if ((_button & b) == b)
                    {
                        // The separator is written before each listed button except the first,
                        // which gives "Left, Right" rather than a trailing comma.
                        if (sb.Length > 0)
                            sb.Append(", ");
                        // When the system has swapped the primary and secondary buttons, Left and
                        // Right are named by their physical position, so a Left flag is shown as
                        // "Right".
                        bool swapped = SystemInformation.MouseButtonsSwapped;

                        switch (b)
                        {
                            case MouseButtons.Left:
                                sb.Append(swapped ? "Right" : "Left");
                                break;
                            case MouseButtons.Middle:
                                sb.Append("Middle");
                                break;
                            case MouseButtons.Right:
                                sb.Append(swapped ? "Left" : "Right");
                                break;
                            case MouseButtons.XButton1:
                                sb.Append("Button 1");
                                break;
                            case MouseButtons.XButton2:
                                sb.Append("Button 2");
                                break;
                            default:
                                break;
                        }
                    }
                }

                text.Append(sb.ToString());
                text.Append(" ");
                // Lowercased here because it follows the button names, for example "Left mouse
                // down". Without buttons the event string stands alone and keeps its capital.
                text.Append(GetEventString(_eventType).ToLowerInvariant());
            }
            else
                text.Append(GetEventString(_eventType));
        }

        #endregion
    }

    /// <summary>
    /// An input behavior that triggers upon mouse activity anywhere on the screen, or over a
    /// specific region of the screen.
    /// </summary>
    /// <remarks>
    /// The <see cref="ScreenMouseTriggerEditor"/> editor class will be used for this class, unless this
    /// class is inherited by another one that provides its own editor.
    /// </remarks>
    /// <include file='..\CommentsBase.xml' path='ClassHierarchyDescendentAutoSwitchEditor'/>
    [InputTriggerEditor("Switcher.Input.ScreenMouseTriggerEditor"),
     System.ComponentModel.Description("Mouse activity over entire screen")]
    public class ScreenMouseTrigger : MouseTrigger
    {
        #region ScreenMouseTrigger fields

        private Switcher.UI.Controls.RectangleRegion _region;
        private int _monitor = -1;

        #endregion

        #region ScreenMouseTrigger constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenMouseTrigger"/> class.
        /// </summary>
        public ScreenMouseTrigger()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenMouseTrigger"/> class.
        /// </summary>
        /// <param name="eventType">A <see cref="MouseEventType"/> value containing the mouse event type.</param>
        /// <param name="button">A <see cref="MouseButtons"/> value containing the mouse buttons.</param>
        /// <param name="region">A <see cref="UI.Controls.RectangleRegion"/> value containing the screen region.</param>
        public ScreenMouseTrigger(MouseEventType eventType, MouseButtons button, Switcher.UI.Controls.RectangleRegion region)
            : base(eventType, button)
        {
            Region = region;
        }

        #endregion

        #region event processing

        /// <summary>
        /// Processes low-level mouse input data.
        /// </summary>
        /// <param name="e">The input data.</param>
        public InputTriggerEventResult ProcessEvent(ScreenMouseTriggerEventArgs e)
        {
            // A global trigger with no region and no modifiers would otherwise fire on every mouse
            // move, or on every ordinary left click. These are refused outright so they cannot
            // take over normal mouse use.
            if (Scope == InputTriggerScope.Global && Region == Switcher.UI.Controls.RectangleRegion.None && KeyModifiers == Keys.None)
            {
                switch (EventType)
                {
                    case MouseEventType.Move:
                        return InputTriggerEventResult.None;
                    case MouseEventType.Down:
                    case MouseEventType.Up:
                        if ((Button & MouseButtons.Left) == MouseButtons.Left)
                            return InputTriggerEventResult.None;
                        break;
                }
            }

            InputTriggerEventResult result = InputTriggerEventResult.None;
            // A global Up trigger only requires the incoming event to be an Up, then checks
            // buttons and modifiers. The EventType test in the base ProcessEvent is bypassed.
            if (Scope == InputTriggerScope.Global && EventType == MouseEventType.Up)
            {
                // If the trigger represents any kind of mouse up event except a left click,
                // we disregard the button state because that state would be record before the
                // up event was recorded. Note that this only applies to global-scoped triggers,
                // since they are the only ones capable of knowing the button state outside the
                // context of that trigger being active.
                if (e.EventType == MouseEventType.Up)
                    result = ProcessAnyEvent(e);
            }
            else
                result = base.ProcessEvent(e);
            // The monitor and region filters run only after a match, and they can only turn a
            // result into None, never create one. A monitor of -1 means any monitor.
            if (result != InputTriggerEventResult.None && _monitor >= 0 && _monitor != Switcher.UI.ScreenManager.GetScreenIndex(e.ScreenPoint))
                result = InputTriggerEventResult.None;
            if (result != InputTriggerEventResult.None && Region != Switcher.UI.Controls.RectangleRegion.None && !MatchRegion(Region, e.ScreenPoint))
                result = InputTriggerEventResult.None;
            return result;
        }

        #endregion

        #region ScreenMouseTrigger properties

        /// <summary>
        /// Gets or sets the screen region in which the mouse must be for the trigger to fire.
        /// </summary>
        public Switcher.UI.Controls.RectangleRegion Region
        {
            get { return _region; }
            set { _region = value; }
        }

        /// <summary>
        /// Gets or sets the screen monitor that the cursor must be on to trigger the input behavior.
        /// </summary>
        public int Monitor
        {
            get { return _monitor; }
            set
            {
                // -1 is the only negative value allowed, meaning no monitor restriction. Values
                // above the number of screens are not checked here; such a trigger just never
                // matches.
                if (value < -1)
                    throw new ArgumentOutOfRangeException("value");
                _monitor = value;
            }
        }

        #endregion

        #region Helper methods

        private static bool MatchRegion(Switcher.UI.Controls.RectangleRegion region, Point screenPoint)
        {
            bool isValid = false;
            // size is the thickness in pixels of each edge band. With size 10 and a screen from X
            // 0 to 1920, left is X 0 to 9 and right is X 1910 to 1920.
            int size = Configuration.RuntimeSettings.Application.InputScreenMouseTriggerRegionSize;
            foreach (Screen screen in Switcher.UI.ScreenManager.Screens)
            {
                Rectangle rect = screen.Bounds;
                bool left = screenPoint.X >= rect.Left && (screenPoint.X < rect.Left + size);
                // Right and Bottom in Rectangle lie one past the last pixel, so the right and
                // bottom bands include that outer coordinate and are one pixel wider than the left
                // and top bands.
                bool right = screenPoint.X <= rect.Right && (screenPoint.X > rect.Right - size - 1);
                bool top = screenPoint.Y >= rect.Top && (screenPoint.Y < rect.Top + size);
                bool bottom = screenPoint.Y <= rect.Bottom && (screenPoint.Y > rect.Bottom - size - 1);

                // The point matches if any screen matches: the loop stops with true at the first
                // screen that does, and otherwise it resets to false and tries the next screen.
                // With no screens the result is false.
                isValid = true;

                // Corner regions need both bands, while middle and center regions need only one
                // edge band. So MiddleLeft also accepts points in the top-left and bottom-left
                // corners.
                if (((region & Switcher.UI.Controls.RectangleRegion.TopLeft) == Switcher.UI.Controls.RectangleRegion.TopLeft && top && left) ||
                    ((region & Switcher.UI.Controls.RectangleRegion.TopRight) == Switcher.UI.Controls.RectangleRegion.TopRight && top && right) ||
                    ((region & Switcher.UI.Controls.RectangleRegion.BottomLeft) == Switcher.UI.Controls.RectangleRegion.BottomLeft && bottom && left) ||
                    ((region & Switcher.UI.Controls.RectangleRegion.BottomRight) == Switcher.UI.Controls.RectangleRegion.BottomRight && bottom && right) ||
                    ((region & Switcher.UI.Controls.RectangleRegion.MiddleLeft) == Switcher.UI.Controls.RectangleRegion.MiddleLeft && left) ||
                    ((region & Switcher.UI.Controls.RectangleRegion.MiddleRight) == Switcher.UI.Controls.RectangleRegion.MiddleRight && right) ||
                    ((region & Switcher.UI.Controls.RectangleRegion.TopCenter) == Switcher.UI.Controls.RectangleRegion.TopCenter && top) ||
                    ((region & Switcher.UI.Controls.RectangleRegion.BottomCenter) == Switcher.UI.Controls.RectangleRegion.BottomCenter && bottom))
                {
                    break;
                }
                isValid = false;
            }
            return isValid;
        }

        private static string GetRegionString(Switcher.UI.Controls.RectangleRegion region)
        {
            // None has no text. BuildDescription writes "anywhere" for None and never calls this
            // with it.
            if (region == Switcher.UI.Controls.RectangleRegion.None)
                throw new ArgumentException("region must not be None", "region");
            StringBuilder sb = new StringBuilder();

            if ((region & Switcher.UI.Controls.RectangleRegion.TopLeft) == Switcher.UI.Controls.RectangleRegion.TopLeft)
                sb.Append("top-left, ");
            if ((region & Switcher.UI.Controls.RectangleRegion.TopCenter) == Switcher.UI.Controls.RectangleRegion.TopCenter)
                sb.Append("top, ");
            if ((region & Switcher.UI.Controls.RectangleRegion.TopRight) == Switcher.UI.Controls.RectangleRegion.TopRight)
                sb.Append("top-right, ");

            if ((region & Switcher.UI.Controls.RectangleRegion.MiddleLeft) == Switcher.UI.Controls.RectangleRegion.MiddleLeft)
                sb.Append("left, ");
            if ((region & Switcher.UI.Controls.RectangleRegion.MiddleRight) == Switcher.UI.Controls.RectangleRegion.MiddleRight)
                sb.Append("right, ");

            if ((region & Switcher.UI.Controls.RectangleRegion.BottomLeft) == Switcher.UI.Controls.RectangleRegion.BottomLeft)
                sb.Append("bottom-left, ");
            if ((region & Switcher.UI.Controls.RectangleRegion.BottomCenter) == Switcher.UI.Controls.RectangleRegion.BottomCenter)
                sb.Append("bottom, ");
            if ((region & Switcher.UI.Controls.RectangleRegion.BottomRight) == Switcher.UI.Controls.RectangleRegion.BottomRight)
                sb.Append("bottom-right, ");

            // Removes the trailing ", " left by the last part that was added.
            if (sb.Length > 0)
                sb.Length -= 2;
            return sb.ToString();
        }

        #endregion

        #region InputTrigger overrides

        /// <include file='..\CommentsBase.xml' path='MethodCreateInstance'/>
        protected override InputTrigger CreateInstance()
        {
            return new ScreenMouseTrigger();
        }

        /// <inheritdoc />
        protected override void CloneFrom(InputTrigger other)
        {
            base.CloneFrom(other);

            // The cast throws unless other is a ScreenMouseTrigger.
            ScreenMouseTrigger trigger = (ScreenMouseTrigger)other;
            _region = trigger._region;
            _monitor = trigger._monitor;
        }

        /// <inheritdoc />
        protected override void BuildDescription(InputTriggerTextOptions flags, StringBuilder text)
        {
            base.BuildDescription(flags, text);
            if (_region == Switcher.UI.Controls.RectangleRegion.None)
                text.Append(" anywhere");
            else
            {
                text.Append(" at ");
                text.Append(GetRegionString(_region));
            }

            if (_monitor >= 0)
            {
                text.Append(" of monitor ");
                // Monitor numbers are stored starting at 0 but shown starting at 1, so index 0
                // reads "monitor 1".
                text.Append(_monitor + 1);
            }
        }

        #endregion
    }
}
