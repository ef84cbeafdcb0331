using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace Switcher.Windowing {
  /// <summary>
  /// Determines which of the selectable windows is the activated window.
  /// </summary>
  public class ApplicationWindowActivator : ObservableValue<int> {
    /// <summary>
    /// The list of selectable windows.
    /// </summary>
    private IList<ApplicationWindow> _windows;

    /// <summary>
    /// Whether to accept NewValue being -1 (as opposed to >= 0 and lt _windows.Count).
    /// </summary>
    private bool _allowNone;

    /// <summary>
    /// Initializes a new instance of the ApplicationWindowActivator class.
    /// </summary>
    /// <param name="windows">The list of activatable windows.</param>
    /// <param name="allowNone">
    /// Whether the selected window can be -1 (no current window).
    /// </param>
    public ApplicationWindowActivator(IList<ApplicationWindow> windows, bool allowNone)
      : base(-1) {
        // The value starts at -1 even when allowNone is false; that rule is checked only on later
        // changes.
        if (windows == null) {
          throw new ArgumentNullException("windows");
        }
        _windows = windows;
        _allowNone = allowNone;
      }

    #region ObservableValue<int> Members

    /// <summary>
    /// Gets the Window this activator currently refers to.
    /// </summary>
    public ApplicationWindow Window {
      get {
        // -1 means no window. Any other value indexes _windows, kept in range by OnChanging.
        if (Value != -1) {
          return _windows[Value];
        } else {
          return null;
        }
      }
    }

    protected override void OnChanging(CancelObservableValueEventArgs<int> e) {
      // Checks run before the base call, so an invalid value throws before observers see it. The
      // valid range is -1 to _windows.Count - 1.
      if (!_allowNone && (e.NewValue == -1)) {
        throw new ArgumentException("AllowNone is false, but NewValue is -1", "e");
      }
      if ((e.NewValue < -1) || (e.NewValue >= _windows.Count)) {
        throw new ArgumentOutOfRangeException("e", "NewValue is out of range");
      }
      base.OnChanging(e);
    }

    #endregion ObservableValue<int> Members
  }
}
