/*
 * Shows the session's windows as thumbnails in a strip along a configured screen edge, with the
 * selected window shown enlarged in the rest of the working area. BeginTransitionCore builds one
 * Window per session window, a Layout over them and two activators, then lays them out and starts
 * the background animation; mouse input is ignored until that animation first finishes and sets
 * _ready. Layout computes the strip and content rectangles, pushes them into each Window and then
 * resets it. Each Window runs a small state machine that starts bounds and overlay animations on
 * every allowed transition. The content activator drives Select, the hover activator drives Hot,
 * and any change in window interaction redoes the whole layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Switcher.Configuration;
using Switcher.Animation;
using Switcher.Input;

namespace Switcher.Windowing
{
    public class DockWindowView : WindowView
    {
        /// <summary>
        /// Computes dock geometry from the session's working bounds and the dock settings, which
        /// are read again on each PerformLayout call; it writes its results into the Window list it
        /// shares with the view and exposes the strip and content rectangles.
        /// </summary>
        private class Layout
        {
            public Layout(List<DockWindowView.Window> windows, WindowSession session)
            {
                if (windows == null)
                    throw new ArgumentNullException("windows");
                if (session == null)
                    throw new ArgumentNullException("session");

                _windows = windows;
                _session = session;
                // The working bounds are copied once here, so a later change to the session's
                // working area is not seen by this Layout.
                _workingBounds = session.WorkingBounds;
            }

            /// <summary>
            /// Builds the frame first, then arranges the windows in unscaled local space, then
            /// scales that arrangement into the padded frame. Window i of the list always takes
            /// entry i of each bounds array, so the arrays follow the list's order.
            /// </summary>
            public void PerformLayout()
            {
                ScreenEdge edge = RuntimeSettings.Application.DockViewDockEdge;

                float dockSize, paddingSize;
                // With a Bottom edge, 1000x800 working bounds, DockViewDockSize 0.2 and
                // DockViewDockPadding 0.01, dockSize is 160 and paddingSize is 10.
                GetDockProperties(edge, out dockSize, out paddingSize);

                RectangleF dockFrameBounds, dockContentBounds;

                // In that example the frame is (0, 640, 1000, 160), and the content area, shrunk
                // by the padding on all sides, is (10, 650, 980, 140).
                GetDockPanelBounds(edge, dockSize, paddingSize, out dockFrameBounds, out dockContentBounds);

                RectangleF collectionBounds;
                RectangleF[] windowBounds;
                // Windows are laid out at their own scale, starting at 0,0, in a box as long as
                // the working area and as thick as the dock; the result is moved onto the screen
                // afterwards.
                ArrangeConsecutively(edge, GetDockMaximumWindowSize(GetOrientation(edge), dockSize), out collectionBounds, out windowBounds);

                // This is the case when no window was arranged, for example when the session has
                // no windows or every one is Hidden; each window then loses its bounds and is only
                // reset.
                if (collectionBounds.IsEmpty)
                {
                    _contentPanelBounds = RectangleF.Empty;
                    _dockPanelBounds = RectangleF.Empty;

                    for (int i = 0; i < _windows.Count; i++)
                    {
                        _windows[i].DockedBounds = RectangleF.Empty;
                        _windows[i].ContentBounds = RectangleF.Empty;
                        _windows[i].Reset();
                    }

                    return;
                }

                RectangleF[] transformedWindowBounds;
                TransformToPanel(edge, collectionBounds, windowBounds, dockContentBounds, out transformedWindowBounds);

                // The content panel is the working area minus the full dock frame, not minus the
                // smaller painted strip.
                _contentPanelBounds = CalculateContentPanelBounds(edge, paddingSize, dockFrameBounds);
                // The painted strip is the union of the scaled thumbnails, grown by the padding,
                // so it hugs the thumbnails rather than spanning the whole frame.
                _dockPanelBounds = Utility.GetBounds(transformedWindowBounds);
                _dockPanelBounds.Inflate(paddingSize, paddingSize);

                for (int i = 0; i < _windows.Count; i++)
                {
                    _windows[i].DockedBounds = transformedWindowBounds[i];
                    // The enlarged bounds are fitted from the window's initial bounds into the
                    // content panel; the window is animated to them only while it is Selected.
                    _windows[i].ContentBounds = Utility.Center(_windows[i].InitialBounds, _contentPanelBounds, CenterScalingMode.FitNoMagnification);
                    // Reset runs after both bounds are set, because the transitions it starts
                    // animate to _dockedBounds.
                    _windows[i].Reset();
                }
            }

            public RectangleF DockPanelBounds { get { return _dockPanelBounds; } }

            public RectangleF ContentPanelBounds { get { return _contentPanelBounds; } }

            #region Layout Calculations

            /// <summary>
            /// Side edges stack the windows top to bottom; top and bottom edges place them left to
            /// right.
            /// </summary>
            private static Orientation GetOrientation(ScreenEdge edge)
            {
                switch (edge)
                {
                    case ScreenEdge.Left:
                    case ScreenEdge.Right:
                        return Orientation.Vertical;
                    case ScreenEdge.Top:
                    case ScreenEdge.Bottom:
                        return Orientation.Horizontal;
                    default:
                        throw new ArgumentException("Invalid ScreenEdge value", "edge");
                }
            }

            /// <summary>
            /// Moves rect across the dock's thickness so its outer side touches the matching side
            /// of target, and leaves its position along the dock unchanged. For Bottom, a
            /// target.Bottom of 160 and an 80-high rect give a Y of 80.
            /// </summary>
            private static void SnapToEdge(RectangleF target, ScreenEdge edge, ref RectangleF rect)
            {
                switch (edge)
                {
                    case ScreenEdge.Top:
                        rect.Y = target.Y;
                        break;
                    case ScreenEdge.Bottom:
                        rect.Y = target.Bottom - rect.Height;
                        break;
                    case ScreenEdge.Left:
                        rect.X = target.X;
                        break;
                    case ScreenEdge.Right:
                        rect.X = target.Right - rect.Width;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            /// <summary>
            /// Dock thickness scales the working area's size across the edge, and padding scales
            /// its size along the edge, so the same two settings give different pixel values for
            /// each edge.
            /// </summary>
            private void GetDockProperties(ScreenEdge edge, out float dockSize, out float paddingSize)
            {
                switch (edge)
                {
                    case ScreenEdge.Top:
                    case ScreenEdge.Bottom:
                        dockSize = (float)(_workingBounds.Height * RuntimeSettings.Application.DockViewDockSize);
                        paddingSize = (float)(_workingBounds.Width * RuntimeSettings.Application.DockViewDockPadding);
                        break;
                    case ScreenEdge.Left:
                    case ScreenEdge.Right:
                        dockSize = (float)(_workingBounds.Width * RuntimeSettings.Application.DockViewDockSize);
                        paddingSize = (float)(_workingBounds.Height * RuntimeSettings.Application.DockViewDockPadding);
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            private void GetDockPanelBounds(ScreenEdge edge, float dockSize, float paddingSize, out RectangleF frameBounds, out RectangleF contentBounds)
            {
                switch (edge)
                {
                    case ScreenEdge.Top:
                        frameBounds = new RectangleF(_workingBounds.X, _workingBounds.Y, _workingBounds.Width, dockSize);
                        break;
                    case ScreenEdge.Bottom:
                        frameBounds = new RectangleF(_workingBounds.X, _workingBounds.Bottom - dockSize, _workingBounds.Width, dockSize);
                        break;
                    case ScreenEdge.Left:
                        frameBounds = new RectangleF(_workingBounds.X, _workingBounds.Y, dockSize, _workingBounds.Height);
                        break;
                    case ScreenEdge.Right:
                        frameBounds = new RectangleF(_workingBounds.Right - dockSize, _workingBounds.Y, dockSize, _workingBounds.Height);
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                contentBounds = frameBounds;
                contentBounds.Inflate(-paddingSize, -paddingSize);
            }

            /// <summary>
            /// Places each non-Hidden window right after the previous one along the dock; a Hidden
            /// window keeps a default rectangle and takes up no space. A Background window takes
            /// half its fitted size and, through SnapToEdge, still lines up on the dock's edge. For
            /// Bottom, widths of 200 and 100 give X values of 0 and 200, with the next window at
            /// 300.
            /// </summary>
            private void ArrangeConsecutively(ScreenEdge edge, SizeF targetSize, out RectangleF totalBounds, out RectangleF[] windowBounds)
            {
                Orientation orientation = GetOrientation(edge);

                RectangleF maxBounds = new RectangleF(0, 0, targetSize.Width, targetSize.Height);

                totalBounds = RectangleF.Empty;
                windowBounds = new RectangleF[_windows.Count];

                PointF nextPosition = Point.Empty;

                for (int i = 0; i < _windows.Count; i++)
                {
                    WindowInteractionMode interaction = _session.WindowInteraction[i];

                    if (interaction == WindowInteractionMode.Hidden)
                        continue;

                    RectangleF rect = Utility.Center(_windows[i].InitialBounds, maxBounds, CenterScalingMode.FitNoMagnification);
                    if (interaction == WindowInteractionMode.Background)
                    {
                        rect = Utility.Scale(rect, 0.5f);
                    }
                    rect.Location = nextPosition;

                    SnapToEdge(maxBounds, edge, ref rect);

                    windowBounds[i] = rect;

                    if (i == 0)
                    {
                        totalBounds = rect;
                    }
                    else
                    {
                        totalBounds = RectangleF.Union(totalBounds, rect);
                    }

                    switch (orientation)
                    {
                        case Orientation.Horizontal:
                            nextPosition.X += rect.Width;
                            break;
                        case Orientation.Vertical:
                            nextPosition.Y += rect.Height;
                            break;
                        default:
                            throw new InvalidOperationException();
                    }
                }
            }

            /// <summary>
            /// Along the dock the box spans the full working length; across it, the dock thickness.
            /// </summary>
            private SizeF GetDockMaximumWindowSize(Orientation orientation, float dockSize)
            {
                return new SizeF(
                    orientation == Orientation.Horizontal ? _workingBounds.Width : dockSize,
                    orientation == Orientation.Horizontal ? dockSize : _workingBounds.Height);
            }

            /// <summary>
            /// Fits the whole arranged strip into the padded panel and snaps it to the edge. It
            /// then maps every window rectangle by the same offset and per-axis ratios, so relative
            /// positions and sizes stay as arranged. If the fitted strip is 600 wide for a
            /// 1200-wide arrangement, ratioX is 0.5, and a window at X 400 that is 200 wide lands
            /// at bx + 200 with a width of 100.
            /// </summary>
            private static void TransformToPanel(ScreenEdge edge, RectangleF totalWindowBounds, RectangleF[] windowBounds, RectangleF panelBounds, out RectangleF[] transformedBounds)
            {
                RectangleF dockedPanelBounds = Utility.Center(totalWindowBounds, panelBounds, CenterScalingMode.FitNoMagnification);

                SnapToEdge(panelBounds, edge, ref dockedPanelBounds);

                transformedBounds = new RectangleF[windowBounds.Length];

                float ratioX = dockedPanelBounds.Width / totalWindowBounds.Width;
                float ratioY = dockedPanelBounds.Height / totalWindowBounds.Height;
                float bx = dockedPanelBounds.X;
                float by = dockedPanelBounds.Y;

                for (int i = 0; i < windowBounds.Length; i++)
                {
                    RectangleF rect = windowBounds[i];

                    // Offsets are taken from the strip's origin, which snapping may move off 0,0.
                    transformedBounds[i] = new RectangleF(
                        (rect.X - totalWindowBounds.X) * ratioX + bx,
                        (rect.Y - totalWindowBounds.Y) * ratioY + by,
                        rect.Width * ratioX,
                        rect.Height * ratioY);
                }
            }

            /// <summary>
            /// The dockFrameBounds parameter receives the full dock frame.
            /// </summary>
            private RectangleF CalculateContentPanelBounds(ScreenEdge edge, float paddingSize, RectangleF dockFrameBounds)
            {
                // For Bottom, with 1000x800 working bounds and a 160-high frame, the area is (0,
                // 0, 1000, 640), which the padding of 10 shrinks to (10, 10, 980, 620); for Top, Y
                // starts at the frame's bottom instead.
                RectangleF bounds;
                switch (GetOrientation(edge))
                {
                    case Orientation.Horizontal:
                        bounds = new RectangleF(
                            _workingBounds.X,
                            edge == ScreenEdge.Top ? dockFrameBounds.Bottom : _workingBounds.Y,
                            _workingBounds.Width,
                            _workingBounds.Height - dockFrameBounds.Height);
                        break;
                    case Orientation.Vertical:
                        bounds = new RectangleF(
                            edge == ScreenEdge.Left ? dockFrameBounds.Right : _workingBounds.X,
                            _workingBounds.Y,
                            _workingBounds.Width - dockFrameBounds.Width,
                            _workingBounds.Height);
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                bounds.Inflate(-paddingSize, -paddingSize);

                return bounds;
            }

            #endregion

            #region Fields

            /// <summary>
            /// This is the same list the owning view creates and fills, so the bounds written here
            /// land on the view's Window objects.
            /// </summary>
            private List<DockWindowView.Window> _windows;
            private WindowSession _session;

            private RectangleF _workingBounds;
            /// <summary>
            /// Set by PerformLayout and read by the view to paint the dark strip.
            /// </summary>
            private RectangleF _dockPanelBounds;
            private RectangleF _contentPanelBounds;

            #endregion
        }

        /// <summary>
        /// Wraps one session window together with its overlay and a state machine. Public calls
        /// only request states, and any request not in the transition table is silently dropped.
        /// </summary>
        private class Window : IDisposable
        {
            private enum WindowState
            {
                Initial,
                Reset,
                ToDocked,
                Docked,
                DockedHot,
                Selected,
                Background
            }

            public Window(DockWindowView owner, int windowIndex)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");

                _owner = owner;
                WindowSession session = owner.Session;

                _window = session.Windows[windowIndex];
                _windowIndex = windowIndex;

                _overlay = new StandardOverlay(session, windowIndex);
                _overlay.Opacity = 0;
                _overlay.Create(session.Form);

                _overlayOpacityAnimation = new ValueAnimation<double>(LinearInterpolator.Method);
                // Each animation step writes straight into the overlay's opacity; the animation is
                // added to the owner's animation group.
                _overlayOpacityAnimation.ValueUpdated += x => _overlay.Opacity = x;
                owner.Animation.AddChild(_overlayOpacityAnimation);

                _window.AnimationFinished += _window_AnimationFinished;
            }

            ~Window()
            {
                Dispose(false);
            }

            #region Public Methods

            public void Reset()
            {
                Transition(WindowState.Reset);
            }

            public void Select(bool select)
            {
                Transition(select ? WindowState.Selected : WindowState.ToDocked);
            }

            /// <summary>
            /// Hot(true) takes effect only from Docked, so hovering over a window that is still
            /// flying into the dock is ignored until its animation finishes.
            /// </summary>
            public void Hot(bool hot)
            {
                Transition(hot ? WindowState.DockedHot : WindowState.Docked);
            }

            #endregion Public Methods

            #region Public Properties

            public ApplicationWindow ApplicationWindow
            {
                get { return _window; }
            }

            public RectangleF DockedBounds
            {
                get { return _dockedBounds; }
                set
                {
                    // The new bounds are always stored but animated to at once only while the
                    // window is docked; in other states the next transition uses them.
                    if (_dockedBounds != value)
                    {
                        _dockedBounds = value;

                        switch (_state)
                        {
                            case WindowState.Docked:
                            case WindowState.DockedHot:
                                break;
                            default:
                                return;
                        }

                        _window.BoundsAnimation.BeginFromCurrent(
                            RuntimeSettings.Application.AnimationTransitionDuration,
                            _dockedBounds);
                    }
                }
            }

            public RectangleF ContentBounds
            {
                get { return _contentBounds; }
                set
                {
                    // Likewise the value is always stored but animated to only while the window is
                    // Selected.
                    if (_contentBounds != value)
                    {
                        _contentBounds = value;

                        switch (_state)
                        {
                            case WindowState.Selected:
                                break;
                            default:
                                return;
                        }

                        _window.BoundsAnimation.BeginFromCurrent(
                            RuntimeSettings.Application.AnimationTransitionDuration,
                            _contentBounds);
                    }
                }
            }

            public RectangleF InitialBounds
            {
                get { return _window.InitialBounds; }
            }

            #endregion Public Properties

            #region Private Methods

            private void AnimateOverlayEnter()
            {
                _overlayOpacityAnimation.BeginFromCurrent(
                    RuntimeSettings.Application.AnimationSelectionDuration,
                    1.0);
            }

            /// <summary>
            /// Exit stops the fade and snaps the opacity to 0 at once, whereas enter fades in over
            /// the selection duration.
            /// </summary>
            private void AnimateOverlayExit()
            {
                _overlayOpacityAnimation.End();
                _overlayOpacityAnimation.CurrentValue = 0.0;
            }

            /// <summary>
            /// Built on first use and shared by all instances; each Add pair allows one move from
            /// the first state to the second.
            /// </summary>
            private static StateTransitionCollection<WindowState> s_transitions;

            private bool IsTransitionAllowed(WindowState newState)
            {
                if (s_transitions == null)
                {
                    s_transitions = new StateTransitionCollection<WindowState>();
                    s_transitions.Add(WindowState.Initial, WindowState.Reset);
                    s_transitions.Add(WindowState.Reset, WindowState.ToDocked);
                    s_transitions.Add(WindowState.Reset, WindowState.Background);
                    s_transitions.Add(WindowState.ToDocked, WindowState.Docked);
                    s_transitions.Add(WindowState.ToDocked, WindowState.Selected);
                    s_transitions.Add(WindowState.ToDocked, WindowState.Reset);
                    s_transitions.Add(WindowState.Docked, WindowState.DockedHot);
                    s_transitions.Add(WindowState.Docked, WindowState.Selected);
                    s_transitions.Add(WindowState.Docked, WindowState.Reset);
                    s_transitions.Add(WindowState.DockedHot, WindowState.Docked);
                    s_transitions.Add(WindowState.DockedHot, WindowState.Selected);
                    s_transitions.Add(WindowState.DockedHot, WindowState.Reset);
                    s_transitions.Add(WindowState.Selected, WindowState.ToDocked);
                    s_transitions.Add(WindowState.Selected, WindowState.Reset);
                    s_transitions.Add(WindowState.Background, WindowState.Reset);
                }

                return s_transitions.Contains(_state, newState);
            }
            
            private void Transition(WindowState newState)
            {
                if (!IsTransitionAllowed(newState))
                    return;

                WindowState oldState = _state;

                _state = newState;

                // duration is used only in the Selected case.
                double duration = RuntimeSettings.Application.AnimationTransitionDuration;
                double thumbnailOpacity = RuntimeSettings.Visual.Window[SwitcherWindowVisualState.Selected].ThumbnailOpacity;

                switch (newState)
                {
                    case WindowState.Reset:
                        AnimateOverlayExit();
                        switch (_owner.Session.WindowInteraction[_windowIndex])
                        {
                            case WindowInteractionMode.Active:
                                Transition(WindowState.ToDocked);
                                break;

                            case WindowInteractionMode.Hidden:
                            case WindowInteractionMode.Background:
                                Transition(WindowState.Background);
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                        break;

                    case WindowState.Background:
                        // Hidden windows animate out; Background windows animate to their docked
                        // bounds, which the layout has already halved.
                        switch (_owner.Session.WindowInteraction[_windowIndex])
                        {
                            case WindowInteractionMode.Hidden:
                                _window.AnimateVisibleExit();
                                break;
                            case WindowInteractionMode.Background:
                                _window.AnimateBackgroundEnter(_dockedBounds);
                                break;
                            default:
                                throw new InvalidOperationException();
                        }
                        break;

                    case WindowState.ToDocked:
                        _window.AnimateVisibleEnter(_dockedBounds);
                        break;

                    case WindowState.Docked:
                        _overlay.VisualState = SwitcherWindowVisualState.Normal;

                        switch (oldState)
                        {
                            case WindowState.ToDocked:
                                AnimateOverlayEnter();
                                break;
                            case WindowState.DockedHot:
                                _window.AnimateSelectionExit(_dockedBounds);
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                        break;

                    case WindowState.DockedHot:
                        _overlay.VisualState = SwitcherWindowVisualState.Selected;

                        _window.AnimateSelectionEnter(_dockedBounds);
                        break;

                    case WindowState.Selected:
                        // The overlay is hidden while the window is shown enlarged, and the window
                        // animates to the content bounds with the thumbnail opacity configured for
                        // the Selected visual state.
                        AnimateOverlayExit();
                        _window.AnimateFromCurrent(duration, _contentBounds, thumbnailOpacity);
                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }

            #endregion Private Methods

            #region IDisposable Members

            /// <summary>
            /// The unhooking from the application window runs whether Dispose or the finalizer
            /// calls this, and nulling _window makes a second call skip it.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (_window != null)
                {
                    _window.AnimationFinished -= _window_AnimationFinished;
                    _window = null;
                }

                // The finalizer leaves the overlay, which belongs to the UI thread.
                if (disposing && _overlay != null)
                {
                    _overlay.Dispose();
                    _overlay = null;
                }

                GC.SuppressFinalize(this);
            }

            public void Dispose()
            {
                Dispose(true);
            }

            #endregion IDisposable Members

            #region Event Handlers

            private void _window_AnimationFinished()
            {
                switch (_state)
                {
                    case WindowState.ToDocked:
                        Transition(WindowState.Docked);
                        break;
                }

                _owner.UpdateHandCursor(_owner.Session.MousePosition);
            }

            #endregion

            #region Fields

            private DockWindowView _owner;
            private ApplicationWindow _window;
            private int _windowIndex;

            private StandardOverlay _overlay;

            /// <summary>
            /// Starts at Initial because that is the enum's zero value; the only way out of Initial
            /// is Reset.
            /// </summary>
            private WindowState _state;

            private RectangleF _dockedBounds;
            private RectangleF _contentBounds;

            private ValueAnimation<double> _overlayOpacityAnimation;

            #endregion
        }

        public DockWindowView(WindowSession session, AnimationGroup animation)
            : base(session, animation)
        {
        }

        /// <summary>
        /// The hit-test index goes to the hover activator unchanged, and its Changed handler turns
        /// the old and new indices into Hot(false) and Hot(true).
        /// </summary>
        private void HoverWindowAtPoint(Point pt)
        {
            int index;
            ApplicationWindow window;
            Session.HitTest(pt, out index, out window);

            _hoverWindow.Value = index;
        }

        /// <summary>
        /// The handlers treat -1 as no window; content changes map to Select and hover changes map
        /// to Hot.
        /// </summary>
        private void SetupActivators()
        {
            _contentWindow = new ApplicationWindowActivator(Session.Windows, true);
            _contentWindow.Changed += e =>
            {
                if (e.OldValue != -1)
                {
                    _windows[e.OldValue].Select(false);
                }
                if (e.NewValue != -1)
                {
                    _windows[e.NewValue].Select(true);
                }
            };

            _hoverWindow = new ApplicationWindowActivator(Session.Windows, true);
            _hoverWindow.Changed += e =>
            {
                if (e.OldValue != -1)
                {
                    _windows[e.OldValue].Hot(false);
                }
                if (e.NewValue != -1)
                {
                    _windows[e.NewValue].Hot(true);
                }
            };
        }

        /// <summary>
        /// The layout resets every window, so the content activator is reset and given the
        /// session's selected index again, letting the selected window be put back into Selected.
        /// </summary>
        private void PerformLayout()
        {
            _layout.PerformLayout();
            _contentWindow.Reset();
            _contentWindow.Value = Session.SelectedWindowIndex;
        }

        /// <summary>
        /// Only the first finish counts: it sets _ready, raises OnReady and refreshes the cursor,
        /// and later finishes do nothing.
        /// </summary>
        private void Background_AnimationFinished()
        {
            if (!_ready)
            {
                _ready = true;

                OnReady();
                UpdateHandCursor(Session.MousePosition);
            }
        }

        /// <summary>
        /// An interaction change can hide, show or background windows, so the whole layout is
        /// redone and the form is redrawn.
        /// </summary>
        private void Session_WindowInteractionChanged()
        {
            PerformLayout();
            Session.Redraw();
        }

        #region WindowView Members

        /// <summary>
        /// Mouse commands act on the hovered window when there is one; for other sources, or when
        /// nothing is hovered, the base class chooses.
        /// </summary>
        public override int GetCommandWindowIndex(CommandSource source)
        {
            if (object.ReferenceEquals(source, InputCommandSources.Mouse) && _hoverWindow.Value >= 0)
            {
                return _hoverWindow.Value;
            }

            return base.GetCommandWindowIndex(source);
        }

        /// <summary>
        /// Any running background animation is ended before the finish handler is hooked, so ending
        /// it cannot reach Background_AnimationFinished. Windows must exist before the Layout is
        /// built, and the activators before PerformLayout, which uses _contentWindow.
        /// </summary>
        protected override void BeginTransitionCore()
        {
            Session.Background.EndAnimation();
            Session.Background.AnimationFinished += Background_AnimationFinished;
            Session.WindowInteractionChanged += Session_WindowInteractionChanged;

            int count = Session.Windows.Count;
            _windows = new List<DockWindowView.Window>(count);

            for (int i = 0; i < count; i++)
            {
                _windows.Add(new DockWindowView.Window(this, i));
            }

            _layout = new DockWindowView.Layout(_windows, Session);
            SetupActivators();
            PerformLayout();

            Session.Background.BeginStartingAnimation();
        }

        /// <summary>
        /// The strip is painted only when there are windows; with none, the base class paints the
        /// background.
        /// </summary>
        public override bool HandlePaintBackground(Graphics graphics)
        {
            if (_windows.Count > 0)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(255, 16, 16, 16)))
                {
                    graphics.FillRectangle(brush, _layout.DockPanelBounds);
                }

                return true;
            }

            return base.HandlePaintBackground(graphics);
        }

        public override bool HandleMouseMove(MouseEventArgs e)
        {
            bool handled = false;

            // In ClickSelect and ClickEnd modes, moving the mouse only tracks the hovered window;
            // in HoverSelect mode it selects the window under the mouse.
            if (_ready)
            {
                handled = true;

                UpdateHandCursor(e.Location);
                switch (RuntimeSettings.Application.DockViewSelectMode)
                {
                    case DockViewSelectMode.ClickSelect:
                    case DockViewSelectMode.ClickEnd:
                        HoverWindowAtPoint(e.Location);
                        break;
                    case DockViewSelectMode.HoverSelect:
                        SelectWindowAtPoint(e.Location);
                        break;
                }
            }

            return base.HandleMouseMove(e) || handled;
        }

        public override bool HandleSelectedWindowChanged()
        {
            bool handled = false;
            // Reports the change as handled only when the content activator actually needed a new
            // value.
            if (_contentWindow.Value != Session.SelectedWindowIndex)
            {
                handled = true;
                _contentWindow.Value = Session.SelectedWindowIndex;
            }

            return base.HandleSelectedWindowChanged() || handled;
        }

        public override bool HandleCommand(Input.Command command)
        {
            // In ClickSelect mode, an end command while hovering a window other than the shown one
            // selects that window and is consumed instead of ending the session. Any command name
            // with this prefix matches.
            if (command.Name.StartsWith("Session.End") &&
                RuntimeSettings.Application.DockViewSelectMode == DockViewSelectMode.ClickSelect &&
                _hoverWindow.Value != -1 && _hoverWindow.Value != _contentWindow.Value)
            {
                Session.SelectedWindowIndex = _hoverWindow.Value;
                return true;
            }

            return base.HandleCommand(command);
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooking happens before the null check, so it runs even when BeginTransitionCore
            // never ran.
            Session.Background.AnimationFinished -= Background_AnimationFinished;
            Session.WindowInteractionChanged -= Session_WindowInteractionChanged;

            // Null when BeginTransitionCore never ran. The finalizer leaves the windows, whose
            // overlays belong to the UI thread.
            if (disposing && _windows != null)
            {
                int count = _windows.Count;
                for (int i = 0; i < count; i++)
                {
                    _windows[i].Dispose();
                }
                _windows = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Set once, by the first finish of the background animation.
        /// </summary>
        private bool _ready;

        private List<DockWindowView.Window> _windows;
        private DockWindowView.Layout _layout;
        private ApplicationWindowActivator _contentWindow;
        private ApplicationWindowActivator _hoverWindow;

    }
}
