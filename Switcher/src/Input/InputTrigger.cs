using System;
using System.Text;

namespace Switcher.Input
{
    /// <summary>
    /// Base class of the event data that input triggers process.
    /// </summary>
    public class InputTriggerEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Provides the base implementation for the input that fires the command of an <see cref="InputBinding"/>.
    /// </summary>
    /// <remarks>
    /// Triggers are saved and loaded by <see cref="Configuration.XmlLoader"/> through their public
    /// read/write properties, so each derived class needs a public parameterless constructor.
    /// </remarks>
    public abstract class InputTrigger
    {
        #region InputTrigger fields

        private InputTriggerScope _scope;

        #endregion

        #region InputTrigger properties

        /// <summary>
        /// Gets or sets a <see cref="InputTriggerScope"/> value indicating if the trigger fires only
        /// in the switcher's own windows or system-wide.
        /// </summary>
        public InputTriggerScope Scope
        {
            get { return _scope; }
            set { _scope = value; }
        }

        /// <summary>
        /// Gets a value indicating if the trigger holds no input that could fire it.
        /// </summary>
        public abstract bool IsEmpty
        {
            get;
        }

        #endregion

        #region InputTrigger methods

        /// <summary>
        /// Creates a copy of the trigger.
        /// </summary>
        /// <returns>A new trigger of the same type with the same settings.</returns>
        public InputTrigger Clone()
        {
            InputTrigger trigger = CreateInstance();
            trigger.CloneFrom(this);
            return trigger;
        }

        /// <summary>
        /// Returns a text that describes the trigger.
        /// </summary>
        /// <param name="flags">A <see cref="InputTriggerTextOptions"/> value that selects what the text includes.</param>
        /// <returns>The description, or "None" for an empty trigger when <see cref="InputTriggerTextOptions.EmptyAsNone"/> is set.</returns>
        public string ToString(InputTriggerTextOptions flags)
        {
            if ((flags & InputTriggerTextOptions.EmptyAsNone) == InputTriggerTextOptions.EmptyAsNone && IsEmpty)
                return "None";

            StringBuilder text = new StringBuilder();
            BuildDescription(flags, text);
            return text.ToString();
        }

        /// <summary>
        /// Creates a new instance of the derived trigger class, used by <see cref="Clone"/>.
        /// </summary>
        /// <returns>A new trigger of the same type as this one.</returns>
        protected abstract InputTrigger CreateInstance();

        /// <summary>
        /// Copies the settings of another trigger into this one. Derived classes copy their own
        /// settings after calling the base method.
        /// </summary>
        /// <param name="other">The trigger to copy, of the same type as this one.</param>
        protected virtual void CloneFrom(InputTrigger other)
        {
            _scope = other._scope;
        }

        /// <summary>
        /// Appends the description of the trigger. Derived classes append their own text after
        /// calling the base method, which writes the scope unless it is excluded.
        /// </summary>
        /// <param name="flags">A <see cref="InputTriggerTextOptions"/> value that selects what the text includes.</param>
        /// <param name="text">The <see cref="StringBuilder"/> that receives the text.</param>
        protected virtual void BuildDescription(InputTriggerTextOptions flags, StringBuilder text)
        {
            if ((flags & InputTriggerTextOptions.ExcludeScope) != InputTriggerTextOptions.ExcludeScope)
                text.Append(_scope == InputTriggerScope.Global ? "Global: " : "Local: ");
        }

        #endregion
    }
}
