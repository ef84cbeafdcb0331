using System;

namespace Switcher.UI {

    /// <summary>
    /// Event object that is dispatched when a hyperlink is clicked.
    /// </summary>
    public class TaskDialogHyperlinkEventArgs : EventArgs {
        private readonly string _uri;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogHyperlinkEventArgs"/> class.
        /// </summary>
        /// <param name="uri">The URI of the item to which the hyperlink points.</param>
        public TaskDialogHyperlinkEventArgs(string uri) {
            // The value is stored as given, with no null check or format check, so handlers should
            // validate it before opening it.
            _uri = uri;
        }

        /// <summary>
        /// Gets the URI of the item to which the hyperlink points.
        /// </summary>
        /// <value>The URI of the hyperlink target.</value>
        public string Uri {
            get {
                return _uri;
            }
        }
    }

}
