using System;
using System.Collections.Generic;

namespace Switcher
{
    /// <summary>
    /// Provides an <c>ApplicationWindow</c> index value with selection capability and an associated
    /// <c>ApplicationWindow</c> property.
    /// </summary>
    public class ApplicationWindowActivator : ObservableValue<int>
    {
        /// <summary>
        /// The index refers to positions in this list, which is held by reference rather than
        /// copied.
        /// </summary>
        private IList<ApplicationWindow> _windows;
        private bool _allowNone;

        /// <summary>
        /// Creates a new <c>ApplicationWindowActivator</c> using the given collection of windows.
        /// </summary>
        /// <param name="windows">The application windows the index is relative to.</param>
        /// <param name="allowNone">Whether the index value of -1 is allowed.</param>
        public ApplicationWindowActivator(IList<ApplicationWindow> windows, bool allowNone)
            : base(-1)
        {
            if (windows == null)
            {
                throw new ArgumentNullException("windows");
            }

            _windows = windows;
            _allowNone = allowNone;
        }

        /// <summary>
        /// Gets the <c>ApplicationWindow</c> the index is on, or null if on none.
        /// </summary>
        public ApplicationWindow Window
        {
            get
            {
                return Value == -1 ? null : _windows[Value];
            }
        }

        /// <summary>
        /// Verifies changes to Value.
        /// </summary>
        /// <param name="e">The <see cref="Switcher.CancelObservableValueEventArgs{T}"/> instance containing the event data.</param>
        protected override void OnChanging(CancelObservableValueEventArgs<int> e)
        {
            // Ensure new index is not -1 if none is not allowed
            if (!_allowNone && e.NewValue == -1)
            {
                throw new ArgumentException("AllowNone is false, but NewValue is -1", "e");
            }

            // Ensure new index is in bounds
            if (e.NewValue <= -2 || e.NewValue >= _windows.Count)
            {
                throw new ArgumentOutOfRangeException("e", "NewValue is out of range");
            }

            // The base handler runs only after both checks pass, so rejected values throw before
            // any Changing listener sees them.
            base.OnChanging(e);
        }
    }
}
