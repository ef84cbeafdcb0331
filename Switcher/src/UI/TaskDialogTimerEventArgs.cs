using System;

namespace Switcher.UI {

    /// <summary>
    /// Event object that is dispatched repeatedly at approximately 200ms
    /// intervals when a timer is enabled.
    /// </summary>
    public class TaskDialogTimerEventArgs : EventArgs {
        private readonly int _time;
        private bool _reset;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogTimerEventArgs"/> class.
        /// </summary>
        /// <param name="time">The number of milliseconds that have elapsed since the dialog was shown.</param>
        public TaskDialogTimerEventArgs(int time) {
            // The elapsed time is fixed per event; Reset is the only value a handler sends back.
            _time = time;
        }

        /// <summary>
        /// Gets the number of milliseconds that have elapsed since the dialog was
        /// shown.
        /// </summary>
        /// <value>The elapsed time.</value>
        public int ElapsedTime {
            get {
                return _time;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the elapsed time should be reset
        /// to 0, causing a timeout condition, if the timer tick handler is called
        /// for this event.
        /// </summary>
        /// <value><c>true</c> to reset the timer to 0; otherwise, <c>false</c>.</value>
        public bool Reset {
            get {
                return _reset;
            }
            // Starts as false, so the elapsed time keeps growing across ticks unless a handler
            // sets this to true.
            set {
                _reset = value;
            }
        }
    }

}
