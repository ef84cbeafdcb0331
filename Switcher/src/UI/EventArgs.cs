using System;

namespace Switcher.UI {

    /// <summary>
    /// Convenience class for event objects that store a value, avoiding the need
    /// to create a custom event args class for each usage.
    /// </summary>
    /// <typeparam name="T">The type of the value that is stored.</typeparam>
    public class EventArgs<T> : EventArgs {
        private readonly T _value;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="value">The value that is stored.</param>
        public EventArgs(T value) {
            // The value is stored once and can only be read afterwards; for a reference type, the
            // object itself can still be changed by whoever shares it.
            _value = value;
        }

        /// <summary>
        /// Gets the value that is stored by this event object.
        /// </summary>
        /// <value>The event value.</value>
        public T Value {
            get {
                return _value;
            }
        }
    }

}
