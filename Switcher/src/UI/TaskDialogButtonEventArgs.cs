using System;

namespace Switcher.UI {

    /// <summary>
    /// Event object that is dispatched when a command button, radio button, or
    /// button in the button area of the dialog is clicked.
    /// </summary>
    public class TaskDialogButtonEventArgs : EventArgs {
        /// <summary>
        /// The ID is fixed at construction, while Cancel can be set by handlers to report back to
        /// the dialog.
        /// </summary>
        private readonly int _id;
        private bool _cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogButtonEventArgs"/> class.
        /// </summary>
        /// <param name="id">The identifier of the button that was clicked.</param>
        public TaskDialogButtonEventArgs(int id) {
            _id = id;
        }

        /// <summary>
        /// Gets the identifier of the button that was clicked.
        /// </summary>
        /// <value>The button identifier.</value>
        public int ID {
            get {
                return _id;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel the closing of the
        /// dialog.
        /// </summary>
        /// <value><c>true</c> if the close operation should be cancelled;
        /// otherwise, <c>false</c>.</value>
        public bool Cancel {
            get {
                return _cancel;
            }
            // Handlers set this to true to keep the dialog open after the button is clicked; it
            // starts as false.
            set {
                _cancel = value;
            }
        }
    }

}
