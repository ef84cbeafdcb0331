using System;
using System.Windows.Forms;

namespace Switcher.UI {

    /// <summary>
    /// Wrapper for standard Windows system cursors.
    /// </summary>
    public static class SystemCursors {
        private static Cursor _hand;

        /// <summary>
        /// Gets the standard arrow cursor.
        /// </summary>
        /// <value>The default cursor.</value>
        public static Cursor Default {
            get {
                return Cursors.Default;
            }
        }

        /// <summary>
        /// Gets the hand cursor.
        /// </summary>
        /// <value>The hand cursor.</value>
        public static Cursor Hand {
            get {
                // The cursor is loaded once and cached; later calls return the same instance.
                if (_hand == null) {
                    // Loads the system hand cursor from the shared resources with no module
                    // handle. On failure the call returns zero and the Windows Forms hand cursor
                    // is used instead.
                    var cursor = NativeMethods.LoadCursor(IntPtr.Zero, (IntPtr) NativeConstants.IDC_HAND);
                    _hand = (cursor != IntPtr.Zero) ? new Cursor(cursor) : Cursors.Hand;
                }

                return _hand;
            }
        }

        /// <summary>
        /// Gets the wait cursor.
        /// </summary>
        /// <value>The wait cursor.</value>
        public static Cursor Wait {
            get {
                return Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Gets the working cursor.
        /// </summary>
        /// <value>The working cursor.</value>
        public static Cursor Working {
            get {
                return Cursors.AppStarting;
            }
        }
    }

}
