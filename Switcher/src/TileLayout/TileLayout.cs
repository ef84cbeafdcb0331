/*
 * Holds the shared model for tile layout algorithms. A caller describes each window with a
 * LayoutWindowProperties. The LayoutAlgorithm constructor copies each one into a WindowType
 * instance through Apply, and the window's array position becomes its index. Concrete algorithms
 * change each window's WorkingBounds through NextIteration. GetBounds reports the union of those
 * bounds. LayoutWindow uses an index of -1 to mean "not yet applied", which makes Apply a one-time
 * step that every other member needs first. The factory picks SnapRectangleLayoutAlgorithm as the
 * default.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Switcher.TileLayout {
  /// <summary>
  /// The new() constraint lets the constructor create one window object of the subclass's own type
  /// per input.
  /// </summary>
  public abstract class LayoutAlgorithm<WindowType> : ILayoutAlgorithm where WindowType : LayoutWindow, new() {
    private float _screenAspect;
    private WindowType[] _windows;

    public abstract bool NextIteration();

    protected LayoutAlgorithm(float screenAspect, LayoutWindowProperties[] windows) {
      // Zero and negative aspects are rejected, as is a null array. An empty array is accepted and
      // gives no windows.
      if (screenAspect <= 0) {
        throw new ArgumentOutOfRangeException("screenAspect");
      } else if (windows == null) {
        throw new ArgumentNullException("windows");
      }

      _screenAspect = screenAspect;
      _windows      = new WindowType[windows.Length];

      // Apply throws on a null element, so one null entry stops the whole construction.
      for (int i = 0; i < windows.Length; ++i) {
        _windows[i] = new WindowType();
        _windows[i].Apply(i, windows[i]);
      }
    }

    /// <summary>
    /// The union starts from the first window rather than from RectangleF.Empty. A union with Empty
    /// would stretch to the origin. For example, (20,5,10,10) alone would become (0,0,30,15).
    /// </summary>
    protected RectangleF GetBounds() {
      if (Windows.Length > 0) {
        RectangleF bounds = Windows[0].WorkingBounds;
        for (int i = 1; i < Windows.Length; ++i) {
          bounds = RectangleF.Union(bounds, Windows[i].WorkingBounds);
        }
        return bounds;
      } else {
        return RectangleF.Empty;
      }
    }

    public float ScreenAspect {
      get {
        return _screenAspect;
      }
    }

    /// <summary>
    /// Returns the internal array itself, so changes to its elements change the layout state.
    /// </summary>
    public WindowType[] Windows {
      get {
        return _windows;
      }
    }

    /// <summary>
    /// Array covariance lets the same WindowType[] instance be returned as LayoutWindow[] through
    /// the interface.
    /// </summary>
    LayoutWindow[] ILayoutAlgorithm.Windows {
      get {
        return _windows;
      }
    }
  }

  /// <summary>
  /// Mutable input record for one window. Defaults are empty bounds, white, sorting index -1, and
  /// no text.
  /// </summary>
  public class LayoutWindowProperties {
    private RectangleF      _bounds = RectangleF.Empty;
    private bool            _minimized;
    private Color           _color = Color.White;
    private long            _sortingIndex = -1;
    private ILayoutWindowText _textCallback;
    private string  _text;

    public LayoutWindowProperties() {
    }

    public LayoutWindowProperties(RectangleF bounds) {
      _bounds = bounds;
    }

    /// <summary>
    /// Sets the text directly. The sorting index stays at -1.
    /// </summary>
    public LayoutWindowProperties(RectangleF bounds, bool minimized, Color color, string text) {
      _bounds    = bounds;
      _minimized = minimized;
      _color     = color;
      _text      = text;
    }

    /// <summary>
    /// Supplies text through a callback and leaves _text null, so LayoutWindow fetches it only when
    /// Text is first read.
    /// </summary>
    public LayoutWindowProperties(RectangleF bounds, bool minimized, Color color, ILayoutWindowText text, long sortingIndex) {
      _bounds       = bounds;
      _minimized    = minimized;
      _color        = color;
      _sortingIndex = sortingIndex;
      _textCallback = text;
    }

    public RectangleF Bounds {
      get {
        return _bounds;
      }
      set {
        _bounds = value;
      }
    }

    public bool Minimized {
      get {
        return _minimized;
      }
      set {
        _minimized = value;
      }
    }

    public Color Color {
      get {
        return _color;
      }
      set {
        _color = value;
      }
    }

    public long SortingIndex {
      get {
        return _sortingIndex;
      }
      set {
        _sortingIndex = value;
      }
    }

    public ILayoutWindowText TextCallback {
      get {
        return _textCallback;
      }
      set {
        _textCallback = value;
      }
    }

    public string Text {
      get {
        return _text;
      }
      set {
        _text = value;
      }
    }
  }
  public class LayoutWindow {
    private int     _index;
    private RectangleF _bounds;
    private bool    _minimized;
    private Color   _color;
    private long _sortingIndex;
    private ILayoutWindowText _textCallback;
    private string  _text;
    private RectangleF _workingBounds;

    /// <summary>
    /// An index of -1 marks an instance that has not been applied. The color is Color.Empty until
    /// Apply runs.
    /// </summary>
    public LayoutWindow() {
      _index         = -1;
      _bounds        = RectangleF.Empty;
      _color         = Color.Empty;
      _sortingIndex  = -1;
      _workingBounds = RectangleF.Empty;
    }

    public void Apply(int index, LayoutWindowProperties definition) {
      if (index < 0) {
        throw new ArgumentOutOfRangeException("index");
      } else if (definition == null) {
        throw new ArgumentNullException("definition");
      }
      // Makes Apply one-shot: a second call on the same instance throws.
      VerifyNotSet();
      _index        = index;
      _bounds       = definition.Bounds;
      _minimized    = definition.Minimized;
      _color        = definition.Color;
      _sortingIndex = definition.SortingIndex;
      _textCallback = definition.TextCallback;
      _text         = definition.Text;
      // Working bounds start at the window's current bounds, so an algorithm begins from the
      // existing placement.
      _workingBounds = _bounds;
    }

    /// Render a simulation of the outcome of layout.
    public void RenderSimulation(Graphics graphics, Matrix transform) {
      VerifySet();
      RectangleF bounds = Utility.Transform(transform, _workingBounds);
      // The fill uses the window color at alpha 128 of 255, so it is half transparent. A fully
      // opaque 2-wide outline in the same color is drawn over it.
      using (Brush brush = new SolidBrush(Color.FromArgb(128, _color))) {
        graphics.FillRectangle(brush, bounds);
      }
      using (Pen pen = new Pen(_color, 2)) {
        graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
      }
      // Reading Text can call the text callback the first time.
      if (Text != null) {
        using (StringFormat format = new StringFormat()) {
          format.Alignment     = StringAlignment.Near;
          format.LineAlignment = StringAlignment.Near;
          graphics.DrawString(Text, SystemFonts.DialogFont, Brushes.Black, bounds, format);
        }
      }
    }

    /// Index of the window.
    public int Index {
      get {
        VerifySet();
        return _index;
      }
    }

    /// Bounds of the window prior to layout.
    public RectangleF Bounds {
      get {
        VerifySet();
        return _bounds;
      }
    }

    /// Whether the window is minimized.
    public bool Minimized {
      get {
        VerifySet();
        return _minimized;
      }
    }

    /// Color of the window in the simulation.
    public Color Color {
      get {
        VerifySet();
        return _color;
      }
    }

    public long SortingIndex {
      get {
        VerifySet();
        return _sortingIndex;
      }
    }
    public string Text {
      get {
        VerifySet();
        // The callback is queried once and then dropped. If it returns null, later reads return
        // null without asking again.
        if (_text == null && _textCallback != null) {
          _text         = _textCallback.Text;
          _textCallback = null;
        }
        return _text;
      }
    }

    /// Bounds of the window after layout.
    public RectangleF WorkingBounds {
      get {
        VerifySet();
        return _workingBounds;
      }
      set {
        VerifySet();
        _workingBounds = value;
      }
    }

    private void VerifyNotSet() {
      // Any index other than -1 means Apply has already run.
      if (_index != -1) {
        throw new InvalidOperationException("Apply must not have been called yet");
      }
    }

    private void VerifySet() {
      if (_index == -1) {
        throw new InvalidOperationException("Must call Apply before performing this operation");
      }
    }
  }
  
  public static class LayoutAlgorithmFactory {
    public static ILayoutAlgorithm CreateDefaultAlgorithm(float screenAspect, LayoutWindowProperties[] windows) {
      return new SnapRectangleLayoutAlgorithm(screenAspect, windows);
    }

    public static ILayoutAlgorithm CreateDefaultAlgorithm(float screenAspect, IList<ApplicationWindow> windows) {
      // Builds one properties object per list entry, in the same order, so each window's Index
      // matches its list position.
      var properties = new LayoutWindowProperties[windows.Count];
      for (int i = 0; i < properties.Length; ++i) {
        properties[i] = new LayoutWindowProperties(windows[i]);
      }
      return CreateDefaultAlgorithm(screenAspect, properties);
    }
   }
}
