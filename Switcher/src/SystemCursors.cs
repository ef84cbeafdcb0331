/*
 * Supplies the cursors the UI uses. Hand is loaded from the system once and cached, and the other
 * three pass through WinForms cursors.
 */
using System;
using System.Windows.Forms;

namespace Switcher {
  public static class SystemCursors {
    private static Cursor _hand;

    public static Cursor Default {
      get {
        return Cursors.Default;
      }
    }

    public static Cursor Hand {
      get {
        if (_hand == null) {
          IntPtr cursor = NativeMethods.LoadCursor(IntPtr.Zero, (IntPtr)NativeConstants.IDC_HAND);
          // If the native load returns a null handle, the WinForms hand cursor is used and cached
          // instead.
          _hand = cursor == IntPtr.Zero ? Cursors.Hand : new Cursor(cursor);
        }
        return _hand;
      }
    }

    public static Cursor Wait {
      get {
        return Cursors.WaitCursor;
      }
    }

    public static Cursor Working {
      get {
        return Cursors.AppStarting;
      }
    }
  }
}
