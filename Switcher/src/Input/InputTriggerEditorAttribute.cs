using System;
using System.Windows.Forms;

namespace Switcher.Input
{
    /// <summary>
    /// Associates a <see cref="InputTrigger"/> class with an editor control that can be used
    /// to edit instances of the trigger.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class InputTriggerEditorAttribute : Attribute
    {
        private readonly string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputTriggerEditorAttribute"/> class.
        /// </summary>
        /// <param name="name">The full name of the editor class.</param>
        public InputTriggerEditorAttribute(string name)
        {
            // An empty name is rejected along with null, although the exception type says null.
            if (String.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");
            _name = name;
        }

        public IInputTriggerEditor CreateEditor()
        {
            // The true argument makes this throw when the type cannot be found, instead of
            // returning null.
            Type type = Type.GetType(_name, true);
            if (!type.IsSubclassOf(typeof(Control)))
                throw new InvalidCastException("Editor type does not derive from Control");
            // Compares the interface found by its full name with the expected type, so an
            // interface with the same name from another assembly does not pass.
            if (type.GetInterface(typeof(IInputTriggerEditor).FullName) != typeof(IInputTriggerEditor))
                throw new InvalidCastException("Editor type does not implement IInputTriggerEditor");
            // The editor needs a public parameterless constructor.
            return (IInputTriggerEditor)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Gets the full name of the editor class.
        /// </summary>
        public string Name { get { return _name; } }
    }
}
