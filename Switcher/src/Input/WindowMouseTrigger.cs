namespace Switcher.Input
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;
  using Switcher.Windowing;

  /// <summary>Event data for <see cref="WindowMouseTrigger"/>.</summary>
  public class WindowMouseTriggerEventArgs : MouseTriggerEventArgs
  {
    /// <summary>
    /// Location in the thumbnail window.
    /// This is relative to the thumbnail window's client area, 
    /// not the thumbnail itself. i.e. Padding is included. 
    /// </summary>
    public readonly Point Point;

    /// <summary>Thumbnail window in which the activity occurred.</summary>
    public readonly WindowSession Session;

    /// <summary>Initializes a new instance of <see cref="WindowMouseTriggerEventArgs"/>.</summary>
    /// <exception cref="ArgumentNullException">
    /// session is <see langword="null"/>.
    /// </exception>
    public WindowMouseTriggerEventArgs(MouseEventType eventType, MouseButtons button, Keys keyModifiers, Point point, WindowSession session)
      : base(eventType, button, keyModifiers)
    {
      if (session == null)
      {
        throw new ArgumentNullException("session");
      }

      Point = point;
      Session = session;
    }
  }

  /// <summary>Mouse activity over thumbnail window, in a given location i.e. Window or Background.</summary>
  [Description("Mouse activity over thumbnail window")]
  [InputTriggerEditor("Switcher.Input.WindowMouseTriggerEditor")]
  public class WindowMouseTrigger : MouseTrigger
  {
    private WindowMouseRegion _region;

    /// <summary>Initializes a new instance of <see cref="WindowMouseTrigger"/>.</summary>
    public WindowMouseTrigger()
    {
    }

    /// <summary>Initializes a new instance of <see cref="WindowMouseTrigger"/>.</summary>
    public WindowMouseTrigger(MouseEventType eventType, MouseButtons button, WindowMouseRegion region)
      : base(eventType, button)
    {
      Region = region;
    }

    /// <summary>
    /// Applies the base trigger first, then suppresses a match unless the hit test agrees with the
    /// configured region; None from the base is returned without hit testing.
    /// </summary>
    public InputTriggerEventResult ProcessEvent(WindowMouseTriggerEventArgs e)
    {
      InputTriggerEventResult result = base.ProcessEvent(e);
      if (result != InputTriggerEventResult.None)
      {
        int windowIndex;
        ApplicationWindow app;
        // The point is relative to the thumbnail window's client area including padding, so the
        // hit test must work in those coordinates.
        bool winHit = e.Session.HitTest(e.Point, out windowIndex, out app);

        switch (_region)
        {
          case WindowMouseRegion.Window:
            // ignore if not on window
            if (!winHit)
            {
              result = InputTriggerEventResult.None;
            }
            break;

          case WindowMouseRegion.Background:
            // ignore if on window
            if (winHit)
            {
              result = InputTriggerEventResult.None;
            }
            break;

          // Any region value other than Window or Background is rejected rather than silently
          // matching.
          default:
            throw new InvalidOperationException();
        }
      }
      return result;
    }

    /// <summary>Where the mouse activity occurred.</summary>
    public WindowMouseRegion Region
    {
      get { return _region; }
      set { _region = value; }
    }

    protected override InputTrigger CreateInstance()
    {
      return new WindowMouseTrigger();
    }

    /// <summary>
    /// Copies the region after the base state; the cast throws if other is not a
    /// WindowMouseTrigger.
    /// </summary>
    protected override void CloneFrom(InputTrigger other)
    {
      base.CloneFrom(other);
      WindowMouseTrigger src = (WindowMouseTrigger)other;
      _region = src._region;
    }

    /// <summary>
    /// Appends the region after the base text, e.g. the base description followed by " on
    /// background".
    /// </summary>
    protected override void BuildDescription(InputTriggerTextOptions flags, StringBuilder text)
    {
      base.BuildDescription(flags, text);

      switch (_region)
      {
        case WindowMouseRegion.Window:
          text.Append(" on window");
          break;

        case WindowMouseRegion.Background:
          text.Append(" on background");
          break;

        // Only the two known regions have text; another value throws instead of producing a
        // partial description.
        default:
          throw new InvalidOperationException();
      }
    }
  }
}
