using System;
using System.Windows.Forms;
using System.Text;

namespace Switcher.Input
{
    /// <summary>
    /// Contains event data for a <see cref="KeyTrigger"/>.
    /// </summary>
    public class KeyTriggerEventArgs : InputTriggerEventArgs
    {
        /// <summary>
        /// A <see cref="KeyEventType"/> value indicating the type of event.
        /// </summary>
        public readonly KeyEventType EventType;
        /// <summary>
        /// A <see cref="Keys"/> value containing the key code and modifier keys.
        /// </summary>
        public readonly Keys Key;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyTriggerEventArgs"/> class.
        /// </summary>
        /// <param name="eventType">A <see cref="KeyEventType"/> value indicating the type of the event.</param>
        /// <param name="key">A <see cref="Keys"/> value containing the key code and modifier keys.</param>
        public KeyTriggerEventArgs(KeyEventType eventType, Keys key)
        {
            this.EventType = eventType;
            this.Key = key;
        }
    }

    /// <summary>
    /// An input behavior that uses keyboard input.
    /// Keyboard triggers can be either local or global.
    /// </summary>
    /// <remarks>
    /// The <see cref="KeyTriggerEditor"/> editor class will be used for this class, unless this
    /// class is inherited by another one that provides its own editor.
    /// </remarks>
    [InputTriggerEditor("Switcher.Input.KeyTriggerEditor"),
     System.ComponentModel.Description("Keyboard shortcut")]
    public class KeyTrigger : InputTrigger
    {
        #region KeyTrigger fields

        private KeyEventType _eventType;
        private Keys _key;
        private bool _endSessionOnUp;

        #endregion

        #region KeyTrigger constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyTrigger"/> class.
        /// </summary>
        public KeyTrigger()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyTrigger"/> class.
        /// </summary>
        /// <param name="eventType">A <see cref="KeyEventType"/> value specifying the type of key event.</param>
        /// <param name="key">A <see cref="Keys"/> value containing the key code and modifier keys.</param>
        public KeyTrigger(KeyEventType eventType, Keys key)
        {
            // Adds the extended flag (0x800000) so the stored key matches the normalized codes
            // that the hook reports for extended keys; without it those keys would never compare
            // equal.
            if (Utility.IsKnownExtendedKey(key))
                key |= Utility.ExtendedKey;
            this.Key = key;
            this.EventType = eventType;
        }

        #endregion

        #region KeyTrigger methods

        /// <summary>
        /// Processes low-level keyboard input data.
        /// </summary>
        /// <param name="e">A <see cref="KeyTriggerEventArgs"/> containing the input data.</param>
        /// <returns>A <see cref="InputTriggerEventResult"/> value that gives the action to take regarding the input event.</returns>
        public InputTriggerEventResult ProcessEvent(KeyTriggerEventArgs e)
        {
            if (Scope == InputTriggerScope.Global)
            {
                // The comparison is an exact match on the whole value, key code and modifiers
                // together, so extra held modifiers stop a match.
                if (_key != e.Key)
                    return InputTriggerEventResult.None;
                if (_eventType == e.EventType)
                    return InputTriggerEventResult.Execute;
                // For a global trigger, the opposite event of the same key is consumed, so that
                // other applications do not see an unmatched key down or key up.
                return InputTriggerEventResult.Consume;
            }

            if (_eventType == e.EventType && _key == e.Key)
                return InputTriggerEventResult.Execute;

            return InputTriggerEventResult.None;
        }

        #endregion

        #region KeyTrigger properties

        /// <summary>
        /// Gets or sets a <see cref="KeyEventType"/> value indicating the type of key event that causes the
        /// input trigger to fire.
        /// </summary>
        public KeyEventType EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="Keys"/> value containing the key code and modifier keys that
        /// cause the input trigger to fire.
        /// </summary>
        public Keys Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the session that triggers is currently active
        /// should end after this event has been handled.
        /// </summary>
        public bool EndSessionOnUp
        {
            get { return _endSessionOnUp; }
            set { _endSessionOnUp = value; }
        }

        #endregion

        #region InputTrigger overrides

        /// <include file='..\CommentsBase.xml' path='MethodCreateInstance'/>
        protected override InputTrigger CreateInstance()
        {
            return new KeyTrigger();
        }

        /// <inheritdoc />
        protected override void CloneFrom(InputTrigger other)
        {
            base.CloneFrom(other);

            KeyTrigger trigger = (KeyTrigger)other;
            _eventType = trigger._eventType;
            _key = trigger._key;
            _endSessionOnUp = trigger._endSessionOnUp;
        }

        /// <inheritdoc/>
        public override bool IsEmpty
        {
            // Only the key decides emptiness; the event type is ignored.
            get { return _key == Keys.None; }
        }

        /// <inheritdoc />
        protected override void BuildDescription(InputTriggerTextOptions flags, StringBuilder text)
        {
            base.BuildDescription(flags, text);

            switch (_eventType)
            {
                case KeyEventType.Down:
                    text.Append("Press ");
                    break;
                case KeyEventType.Up:
                    text.Append("Release ");
                    break;
                default:
                    // Only Down and Up can be described; any other value throws.
                    throw new InvalidOperationException();
            }
            text.Append(Utility.GetModifierText(_key));
            text.Append(Utility.GetKeyText(_key, false));
        }

        #endregion
    }
}
