/*
 * Shows the session's windows as rectangles laid out per screen and moves each one through a small
 * state machine. BeginTransitionCore wires session events, wraps every session window in a Window,
 * builds the Layout and the selection activator, lays out, and starts the background animation.
 * The view becomes ready only when that animation first finishes, and mouse and selection input
 * are acted on only after that. Layout gives each visible window the screen it overlaps most,
 * pushes background windows to the nearest desktop edge, and lets a subclass algorithm arrange
 * active windows, which it then scales and centres. GetWindowOrder reads the resulting bounds back
 * in rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Switcher.Animation;
using Switcher.Configuration;
using Switcher.UI;
using Switcher.Windowing.RectangleLayout;

namespace Switcher.Windowing
{
    public abstract class RectangleWindowView : WindowView
    {
        #region Window

        /// <summary>
        /// Pairs one session window with its overlay and the overlay's fade animation. Every
        /// request from the view passes through Transition, which checks a shared table of allowed
        /// state changes and then starts the matching animations.
        /// </summary>
        private class Window : IDisposable
        {
            /// <summary>
            /// Initial is the default value of _state, so every Window starts there. ToNormal and
            /// ToSelected mean the window's own animation is still running. Reset is passed through
            /// at once on the way to ToNormal or Background.
            /// </summary>
            private enum WindowState
            {
                Initial,
                Reset,
                Normal,
                Selected,
                ToNormal,
                ToSelected,
                Background,
            }

            private RectangleWindowView _owner;
            private ApplicationWindow _window;
            private int _windowIndex;
            private StandardOverlay _overlay;
            /// <summary>
            /// Built on first use by IsTransitionAllowed and shared by all Window instances,
            /// because the table depends on no single window.
            /// </summary>
            private static StateTransitionCollection<WindowState> s_transitions;
            private WindowState _state;
            /// <summary>
            /// Target bounds set by Layout. They are stored even in states that do not animate, so
            /// the next transition that moves the window uses them.
            /// </summary>
            private RectangleF _bounds;
            private ValueAnimation<double> _overlayOpacityAnimation;

            public Window(RectangleWindowView owner, int windowIndex)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");

                _owner = owner;

                WindowSession session = owner.Session;
                _window = session.Windows[windowIndex];
                _windowIndex = windowIndex;

                // The overlay starts invisible. It fades in only when the window settles in Normal
                // or Selected after moving in.
                _overlay = new StandardOverlay(session, windowIndex);
                _overlay.Opacity = 0;
                _overlay.Create(session.Form);

                _overlayOpacityAnimation = new ValueAnimation<double>(
                    LinearInterpolator.Method);
                // The opacity animation drives the overlay directly and runs as a child of the
                // view's animation group, so it advances with the rest of the view.
                _overlayOpacityAnimation.ValueUpdated +=
                    delegate(double x) { _overlay.Opacity = x; };
                owner.Animation.AddChild(_overlayOpacityAnimation);

                // Removed again in Dispose. The handler completes the ToNormal and ToSelected
                // states.
                _window.AnimationFinished +=
                    new Action(_window_AnimationFinished);
            }

            ~Window()
            {
                Dispose(false);
            }

            private void _window_AnimationFinished()
            {
                // Only the two moving states wait for this event: a pending selection completes as
                // Selected, anything else as Normal.
                switch (_state)
                {
                    case WindowState.ToNormal:
                        Transition(WindowState.Normal);
                        break;

                    case WindowState.ToSelected:
                        Transition(WindowState.Selected);
                        break;
                }

                // Rechecks the hand cursor at the current mouse position now that this window has
                // stopped moving.
                _owner.UpdateHandCursor(_owner.Session.MousePosition);
            }

            /// <summary>
            /// Reset is allowed from every state except Reset itself. It leads on at once to
            /// ToNormal or Background, chosen by the window's current interaction mode.
            /// </summary>
            public void Reset()
            {
                Transition(WindowState.Reset);
            }

            /// <summary>
            /// A selection that arrives while the tile is still moving in is held as ToSelected and
            /// applied when the animation finishes; a deselection then goes back to ToNormal.
            /// Requests the table does not allow, such as selecting a Background window, are
            /// dropped.
            /// </summary>
            public void Select(bool select)
            {
                if (select)
                {
                    Transition(_state == WindowState.ToNormal
                        ? WindowState.ToSelected
                        : WindowState.Selected);
                }
                else
                {
                    Transition(_state == WindowState.ToSelected
                        ? WindowState.ToNormal
                        : WindowState.Normal);
                }
            }

            public ApplicationWindow ApplicationWindow
            {
                get { return _window; }
            }

            public RectangleF Bounds
            {
                get { return _bounds; }
                set
                {
                    // Equal bounds are ignored, so repeating a layout does not restart animations.
                    if (_bounds != value)
                    {
                        _bounds = value;

                        // Only Normal, Selected and ToNormal animate to the new bounds, starting
                        // from wherever the window is now. In Initial, Reset, ToSelected and
                        // Background the value is only stored, and the next transition that passes
                        // _bounds picks it up.
                        switch (_state)
                        {
                            case WindowState.Normal:
                            case WindowState.Selected:
                            case WindowState.ToNormal:
                                _window.BoundsAnimation.BeginFromCurrent(
                                    RuntimeSettings.Application.
                                        AnimationTransitionDuration,
                                    _bounds);
                                break;
                        }
                    }
                }
            }

            public RectangleF InitialBounds
            {
                get { return _window.InitialBounds; }
            }

            private void AnimateOverlayEnter()
            {
                _overlayOpacityAnimation.BeginFromCurrent(
                    RuntimeSettings.Application.AnimationSelectionDuration, 1);
            }

            /// <summary>
            /// The exit is immediate: the fade is stopped and opacity is snapped to 0, unlike the
            /// timed fade in.
            /// </summary>
            private void AnimateOverlayExit()
            {
                _overlayOpacityAnimation.End();
                _overlayOpacityAnimation.CurrentValue = 0;
            }

            private bool IsTransitionAllowed(WindowState newState)
            {
                // Initial can move only to Reset and Background only back to Reset. Normal and
                // Selected swap with each other, and each moving state can finish, switch to the
                // other moving state, or be reset.
                if (s_transitions == null)
                {
                    s_transitions = new StateTransitionCollection<WindowState>();

                    s_transitions.Add(WindowState.Initial, WindowState.Reset);

                    s_transitions.Add(WindowState.Reset, WindowState.ToNormal);
                    s_transitions.Add(
                        WindowState.Reset, WindowState.Background);

                    s_transitions.Add(WindowState.Normal, WindowState.Selected);
                    s_transitions.Add(WindowState.Normal, WindowState.Reset);

                    s_transitions.Add(WindowState.Selected, WindowState.Normal);
                    s_transitions.Add(WindowState.Selected, WindowState.Reset);

                    s_transitions.Add(
                        WindowState.ToNormal, WindowState.Normal);
                    s_transitions.Add(
                        WindowState.ToNormal, WindowState.ToSelected);
                    s_transitions.Add(
                        WindowState.ToNormal, WindowState.Reset);

                    s_transitions.Add(
                        WindowState.ToSelected, WindowState.Selected);
                    s_transitions.Add(
                        WindowState.ToSelected, WindowState.ToNormal);
                    s_transitions.Add(
                        WindowState.ToSelected, WindowState.Reset);

                    s_transitions.Add(
                        WindowState.Background, WindowState.Reset);
                }

                return s_transitions.Contains(_state, newState);
            }

            private void Transition(WindowState newState)
            {
                // Disallowed changes are dropped without error. This is how Select on a Background
                // or Initial window becomes a no-op.
                if (!IsTransitionAllowed(newState))
                    return;

                WindowState oldState = _state;
                _state = newState;

                switch (newState)
                {
                    // Reset calls Transition again, so _state is already ToNormal or Background
                    // when this call returns. Active windows move in, while Hidden and Background
                    // windows go to Background. Any other interaction mode throws.
                    case WindowState.Reset:
                        AnimateOverlayExit();
                        switch (_owner.Session.WindowInteraction[_windowIndex])
                        {
                            case WindowInteractionMode.Active:
                                Transition(WindowState.ToNormal);
                                break;

                            case WindowInteractionMode.Hidden:
                            case WindowInteractionMode.Background:
                                Transition(WindowState.Background);
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                        break;

                    case WindowState.Normal:
                        _overlay.VisualState = Configuration.SwitcherWindowVisualState.Normal;
                        // The table lets only ToNormal and Selected reach Normal. From ToNormal
                        // the overlay fades in. From Selected only the selection animation is
                        // reversed, because the overlay is already shown.
                        switch (oldState)
                        {
                            case WindowState.ToNormal:
                                AnimateOverlayEnter();
                                break;

                            case WindowState.Selected:
                                _window.AnimateSelectionExit(_bounds);
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                        break;

                    case WindowState.Selected:
                        _overlay.VisualState = Configuration.SwitcherWindowVisualState.Selected;
                        // Coming from Normal, the overlay is already visible. Coming from
                        // ToSelected, it fades in because the window has just arrived. Both paths
                        // then play the selection animation at _bounds.
                        switch (oldState)
                        {
                            case WindowState.Normal:
                                break;

                            case WindowState.ToSelected:
                                AnimateOverlayEnter();
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                        _window.AnimateSelectionEnter(_bounds);
                        break;

                    case WindowState.ToNormal:
                        _window.AnimateVisibleEnter(_bounds);
                        break;

                    // Nothing starts here; _window_AnimationFinished later completes the change to
                    // Selected.
                    case WindowState.ToSelected:
                        break;

                    case WindowState.Background:
                        // Hidden windows animate out of view, and Background windows move to the
                        // edge position that Layout stored in _bounds.
                        switch (_owner.Session.
                            WindowInteraction[_windowIndex])
                        {
                            case WindowInteractionMode.Hidden:
                                _window.AnimateVisibleExit();
                                break;

                            case WindowInteractionMode.Background:
                                _window.AnimateBackgroundEnter(_bounds);
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                        break;

                    default:
                        throw new InvalidOperationException();
                }
            }

            private void Dispose(bool disposing)
            {
                // _window is cleared after unsubscribing, so a second Dispose skips this step.
                if (_window != null)
                {
                    _window.AnimationFinished -=
                        new Action(_window_AnimationFinished);
                    _window = null;
                }
                // The finalizer leaves the overlay, which belongs to the UI thread.
                if (disposing && _overlay != null)
                {
                    _overlay.Dispose();
                    _overlay = null;
                }
                // Called on both paths. After an explicit Dispose it keeps the finalizer from
                // running.
                GC.SuppressFinalize(this);
            }

            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
            }

            #endregion
        }

        #endregion

        #region Layout

        /// <summary>
        /// Computes target bounds for every Window and hands them over through Window.Bounds. It
        /// then resets each window so the new bounds take effect through its state machine.
        /// </summary>
        private class Layout
        {
            private RectangleWindowView _owner;
            private List<Window> _windows;
            private WindowSession _session;

            public Layout(RectangleWindowView view, WindowSession session)
            {
                if (view == null)
                    throw new ArgumentNullException("view");
                if (session == null)
                    throw new ArgumentNullException("session");

                _owner = view;
                // Holds the view's own list, not a copy, so the view must fill _windows before
                // building a Layout, as BeginTransitionCore does.
                _windows = view._windows;
                _session = session;
            }

            public void PerformLayout()
            {
                // Screen areas are converted to the session's world coordinates, the same space
                // the window bounds use.
                RectangleF[] screenBounds = GetScreenBounds();
                RectangleF allScreenBounds = GetAllScreenBounds();
                int[] screenAssignments = AssignWindowsToScreens(screenBounds);

                // One list is reused for every screen and each kind of window;
                // GetWindowsAssignedToScreen clears it before filling it.
                List<int> windowIndices = new List<int>(_windows.Count);
                for (int i = 0; i < screenBounds.Length; i++)
                {
                    // On each screen, background windows are pushed toward the edge of the whole
                    // desktop rather than that screen's edge, while active windows are arranged
                    // inside the screen's working area. Hidden windows are assigned to no screen
                    // and are skipped here.
                    GetWindowsAssignedToScreen(i,
                        WindowInteractionMode.Background,
                        screenAssignments, windowIndices);
                    LayoutBackgroundScreen(windowIndices, allScreenBounds);
                    GetWindowsAssignedToScreen(i,
                        WindowInteractionMode.Active,
                        screenAssignments, windowIndices);
                    LayoutScreen(windowIndices, screenBounds[i]);
                }

                // Windows are reset only after all bounds are set, so the follow-up ToNormal or
                // Background animation heads for the new target.
                for (int i = 0; i < _windows.Count; i++)
                    _windows[i].Reset();
            }

            private RectangleF[] GetScreenBounds()
            {
                Screen[] screens = ScreenManager.Screens;
                RectangleF[] screenBounds = new RectangleF[screens.Length];
                for (int i = 0; i < screens.Length; i++)
                {
                    screenBounds[i] = Utility.Transform(
                        _session.ScreenToWorldTransform,
                        screens[i].WorkingArea);
                }
                return screenBounds;
            }

            private RectangleF GetAllScreenBounds()
            {
                return Utility.Transform(_session.ScreenToWorldTransform,
                    ScreenManager.AllBounds);
            }

            private int[] AssignWindowsToScreens(RectangleF[] screenBounds)
            {
                int[] assignments = new int[_windows.Count];
                IList<WindowInteractionMode> windowInteraction =
                    _session.WindowInteraction;
                for (int i = 0; i < _windows.Count; i++)
                {
                    // -1 remains for Hidden windows and when there are no screens; no screen index
                    // matches it.
                    int index = -1;

                    if (windowInteraction[i] != WindowInteractionMode.Hidden)
                    {
                        // Compute maximum screen overlap.
                        float maxArea = float.NegativeInfinity;
                        RectangleF windowBounds = _windows[i].InitialBounds;
                        // maxArea starts at negative infinity, so the first screen is taken even
                        // with no overlap, since an empty intersection has area 0. A tie keeps the
                        // earlier screen. Example: overlaps of 100×50 on screen 0 and 200×50 on
                        // screen 1 give areas 5000 and 10000, so the window goes to screen 1.
                        for (int j = 0; j < screenBounds.Length; j++)
                        {
                            RectangleF intersection = RectangleF.Intersect(
                                screenBounds[j], windowBounds);
                            float boundsArea =
                                intersection.Width * intersection.Height;
                            if (boundsArea > maxArea)
                            {
                                index = j;
                                maxArea = boundsArea;
                            }
                        }
                    }

                    assignments[i] = index;
                }
                return assignments;
            }

            private void GetWindowsAssignedToScreen(int screenIndex,
                WindowInteractionMode interactionMode, int[] screenAssignments,
                List<int> windowIndices)
            {
                IList<WindowInteractionMode> windowInteraction =
                    _session.WindowInteraction;

                windowIndices.Clear();

                for (int i = 0; i < screenAssignments.Length; i++)
                {
                    if (screenAssignments[i] == screenIndex &&
                        windowInteraction[i] == interactionMode)
                    {
                        windowIndices.Add(i);
                    }
                }
            }

            private void LayoutBackgroundScreen(IList<int> screenIndices,
                RectangleF workingBounds)
            {
                if (screenIndices.Count == 0)
                    return;

                // Padding is a fraction of the session's working width. Doubled here, it is the
                // strip of a pushed-out window that stays inside the desktop.
                float padding = (float)(
                    RuntimeSettings.Application.TileViewPadding * 2 *
                    _session.WorkingBounds.Width);

                for (int j = 0; j < screenIndices.Count; j++)
                {
                    Window window = _windows[screenIndices[j]];

                    RectangleF bounds = window.Bounds;
                    // Current bounds are used once set, so a repeat layout starts from the earlier
                    // edge position; the initial bounds serve only on the first layout.
                    if (bounds.IsEmpty)
                        bounds = window.InitialBounds;

                    // Compute screen side closest to window.
                    float leftDelta = bounds.Left - workingBounds.Left;
                    float topDelta = bounds.Top - workingBounds.Top;
                    float rightDelta = -(bounds.Right - workingBounds.Right);
                    float bottomDelta = -(bounds.Bottom - workingBounds.Bottom);

                    // Each delta is the gap between a window edge and the matching desktop edge,
                    // positive when inside. The strict comparisons make ties fall to the later
                    // side, with bottom last. Example: a window 10 from the left and 300 from each
                    // other edge goes left, and X becomes Left + padding − width, so its right
                    // edge sits padding inside the desktop. Its left delta is then padding −
                    // width, negative when the window is wider than the padding, so it normally
                    // keeps that side on the next layout.
                    if (leftDelta < topDelta && leftDelta < rightDelta &&
                        leftDelta < bottomDelta)
                    {
                        bounds.X = workingBounds.Left + padding - bounds.Width;
                    }
                    else if (topDelta < rightDelta && topDelta < bottomDelta)
                    {
                        bounds.Y = workingBounds.Top + padding - bounds.Height;
                    }
                    else if (rightDelta < bottomDelta)
                    {
                        bounds.X = workingBounds.Right - padding;
                    }
                    else
                    {
                        bounds.Y = workingBounds.Bottom - padding;
                    }

                    window.Bounds = bounds;
                }
            }

            private void LayoutScreen(IList<int> screenIndices,
                RectangleF workingBounds)
            {
                if (screenIndices.Count == 0)
                    return;

                // The order of this list sets the Index each layout window carries, which is used
                // below to map results back through screenIndices.
                List<ApplicationWindow> windows =
                    new List<ApplicationWindow>(screenIndices.Count);
                for (int i = 0; i < screenIndices.Count; i++)
                    windows.Add(_windows[screenIndices[i]].ApplicationWindow);

                // Run algorithm until it terminates.
                float screenAspect = workingBounds.Width /
                    workingBounds.Height;
                // Passing a list selects the IList overload, which builds the properties from each
                // window's initial bounds.
                IRectangleAlgorithm algorithm =
                    _owner.CreateLayoutAlgorithm(screenAspect, windows);

                // The algorithm signals completion by returning false; 256 caps an iterative
                // algorithm that never does.
                const int maxIterations = 256;
                for (int i = 0; i < maxIterations; i++)
                {
                    if (!algorithm.NextIteration())
                        break;
                }

                // Compute the size of the bounding box.
                RectangleWindow[] layoutWindows = algorithm.Windows;

                // The empty case returned above, so element 0 exists. The union of all
                // WorkingBounds is the layout's bounding box.
                RectangleF layoutBounds = layoutWindows[0].WorkingBounds;
                for (int i = 1; i < layoutWindows.Length; i++)
                {
                    layoutBounds = RectangleF.Union(layoutBounds,
                        layoutWindows[i].WorkingBounds);
                }

                // The layout is only ever scaled down, never up. Example: a 2000×500 layout in a
                // 1000×500 area gives ratios 0.5 and 1, so 0.5. The scaled layout is 1000×250 and
                // is placed (500 − 250) / 2 = 125 below the area's top.
                double scaleRatio = Math.Min(
                    workingBounds.Width / layoutBounds.Width,
                    workingBounds.Height / layoutBounds.Height);
                scaleRatio = Math.Min(scaleRatio, 1);

                // Compute transform to fit layout bounds inside WorkingBounds.
                double basex = -layoutBounds.Left * scaleRatio;
                double basey = -layoutBounds.Top * scaleRatio;

                // basex and basey first move the scaled layout's top-left corner to the origin,
                // then shift it so the layout is centred in the working area.
                basex += workingBounds.X + (
                    workingBounds.Width - layoutBounds.Width * scaleRatio) / 2;
                basey += workingBounds.Y + (workingBounds.Height -
                    layoutBounds.Height * scaleRatio) / 2;

                // Apply transform to and set final bounds of items.
                double padding = RuntimeSettings.Application.TileViewPadding *
                    _session.WorkingBounds.Width / 2;

                for (int i = 0; i < layoutWindows.Length; i++)
                {
                    RectangleF bounds = layoutWindows[i].WorkingBounds;

                    double left = bounds.Left * scaleRatio + basex;
                    double right = bounds.Right * scaleRatio + basex;
                    double top = bounds.Top * scaleRatio + basey;
                    double bottom = bounds.Bottom * scaleRatio + basey;

                    // Each side moves inward by half the padding, so neighbouring tiles end up
                    // TileViewPadding × working width apart.
                    left += padding;
                    top += padding;
                    right -= padding;
                    bottom -= padding;

                    // Index is read as a position in screenIndices, matching the i given to each
                    // RectangleWindowProperties in CreateLayoutAlgorithm.
                    int index = layoutWindows[i].Index;
                    _windows[screenIndices[index]].Bounds =
                        RectangleF.FromLTRB((float)left, (float)top,
                        (float)right, (float)bottom);
                }
            }
        }

        #endregion

        /// <summary>
        /// Set when the background's starting animation first finishes. Until then, mouse moves and
        /// selection changes are not applied to windows.
        /// </summary>
        private bool _ready;
        private List<Window> _windows;
        private Layout _layout;
        /// <summary>
        /// Its Changed handler turns index changes into Select(false) and Select(true) calls, with
        /// -1 meaning no window.
        /// </summary>
        private ApplicationWindowActivator _selectedWindow;

        protected RectangleWindowView(WindowSession session,
            AnimationGroup animation)
            : base(session, animation)
        {
        }

        /// <summary>
        /// Subclasses supply only the arrangement; the base view runs NextIteration and then
        /// scales, centres and pads whatever WorkingBounds result.
        /// </summary>
        protected abstract IRectangleAlgorithm CreateLayoutAlgorithm(
            float screenAspect, RectangleWindowProperties[] windows);

        /// <summary>
        /// Property index i is the window's position in the list, which LayoutScreen relies on to
        /// map results back.
        /// </summary>
        protected IRectangleAlgorithm CreateLayoutAlgorithm(
            float screenAspect, IList<ApplicationWindow> windows)
        {
            RectangleWindowProperties[] properties =
                new RectangleWindowProperties[windows.Count];
            for (int i = 0; i < properties.Length; i++)
                properties[i] = new RectangleWindowProperties(windows[i].InitialBounds, Color.White, windows[i], i);

            return CreateLayoutAlgorithm(screenAspect, properties);
        }

        private void PerformLayout()
        {
            _layout.PerformLayout();

            // Selection is applied again after every window has been reset. When the activator
            // reports the change, a window sitting in ToNormal moves to ToSelected and shows as
            // selected once its entry animation ends.
            _selectedWindow.Reset();
            _selectedWindow.Value = Session.SelectedWindowIndex;
        }

        private void Background_AnimationFinished()
        {
            // Only the first finish counts; later background animations change nothing here.
            if (!_ready)
            {
                _ready = true;

                _selectedWindow.Value = Session.SelectedWindowIndex;
                OnReady();

                UpdateHandCursor(Session.MousePosition);
            }
        }

        private void Session_WindowInteractionChanged()
        {
            // A change of interaction mode can move windows between active, background and hidden,
            // so the whole layout is redone.
            PerformLayout();
        }

        protected override void BeginTransitionCore()
        {
            // The background animation is ended before the handler is attached, so readiness
            // follows the starting animation begun at the end of this method.
            Session.Background.EndAnimation();

            Session.Background.AnimationFinished +=
                new Action(Background_AnimationFinished);
            Session.WindowInteractionChanged +=
                new Action(Session_WindowInteractionChanged);

            int windowCount = Session.Windows.Count;

            // The order matters here. The windows must exist before the Layout, because it holds
            // the same list, and the activator must exist before PerformLayout, which uses it.
            _windows = new List<Window>(windowCount);
            for (int i = 0; i < windowCount; i++)
                _windows.Add(new Window(this, i));

            _layout = new Layout(this, Session);

            _selectedWindow = new ApplicationWindowActivator(
                Session.Windows, true);
            _selectedWindow.Changed +=
                delegate(ObservableValueEventArgs<int> e)
                {
                    if (e.OldValue != -1)
                        _windows[e.OldValue].Select(false);
                    if (e.NewValue != -1)
                        _windows[e.NewValue].Select(true);
                };

            PerformLayout();

            Session.Background.BeginStartingAnimation();
        }

        protected override int[] GetWindowOrder()
        {
            // Returns window indices in reading order: rows from top to bottom, and left to right
            // within a row.
            if (_windows.Count == 0)
                return new int[0];

            int groupCount = 0;
            int[] windowGroups = new int[_windows.Count];

            // Compute row/column groups
            int[] sortedIndices = new int[_windows.Count];
            for (int i = 0; i < sortedIndices.Length; i++)
                sortedIndices[i] = i;
            Array.Sort(sortedIndices, delegate(int indexA, int indexB)
            {
                return _windows[indexA].Bounds.Y.
                    CompareTo(_windows[indexB].Bounds.Y);
            });

            // Windows are visited by top edge. Each one joins the first existing group in which it
            // overlaps every earlier member vertically by at least 0.01, or else starts a new
            // group; groups are numbered in order of creation, so from the top. Example: A and B
            // both spanning y 0–100 and C at 150–250 give groups 0, 0 and 1.
            for (int i = 0; i < _windows.Count; i++)
            {
                int groupIndex = -1;
                int windowIndex = sortedIndices[i];
                RectangleF boundsA = _windows[windowIndex].Bounds;

                for (int j = 0; j < groupCount; j++)
                {
                    groupIndex = j;
                    for (int k = i - 1; k >= 0; k--)
                    {
                        int prevWindowIndex = sortedIndices[k];
                        if (windowGroups[prevWindowIndex] != j)
                            continue;

                        RectangleF boundsB =
                            _windows[prevWindowIndex].Bounds;
                        float top = Math.Max(boundsA.Top, boundsB.Top);
                        float bottom = Math.Min(
                            boundsA.Bottom, boundsB.Bottom);
                        if (bottom - top < 1e-2f)
                        {
                            groupIndex = -1;
                            break;
                        }
                    }
                    if (groupIndex != -1)
                        break;
                }

                if (groupIndex == -1)
                {
                    windowGroups[windowIndex] = groupCount++;
                }
                else
                {
                    windowGroups[windowIndex] = groupIndex;
                }
            }

            // Sort windows
            Comparison<int> comparison = delegate(int indexA, int indexB)
            {
                int groupA = windowGroups[indexA];
                int groupB = windowGroups[indexB];

                if (groupA == groupB)
                {
                    return _windows[indexA].Bounds.Left.
                        CompareTo(_windows[indexB].Bounds.Left);
                }
                return groupA.CompareTo(groupB);
            };

            // Sorts by group number first, then by left edge. If B is left of A in the example
            // above, the order is B, A, C.
            Array.Sort(sortedIndices, comparison);

            return sortedIndices;
        }

        public override bool HandleMouseMove(MouseEventArgs e)
        {
            // The cursor is updated on every move, even before the view is ready.
            UpdateHandCursor(e.Location);

            bool consumed = false;
            if (_ready)
            {
                // Once ready, every move is reported as consumed, and hovering over a window
                // selects it; a move over no window leaves the selection unchanged.
                consumed = true;
                int windowIndex;
                ApplicationWindow window;
                if (Session.HitTest(e.Location, out windowIndex, out window))
                    Session.SelectedWindowIndex = windowIndex;
            }

            return base.HandleMouseMove(e) || consumed;
        }

        public override bool HandleSelectedWindowChanged()
        {
            bool consumed = false;
            // Before ready, the session's selection is not forwarded; Background_AnimationFinished
            // applies it once.
            if (_ready)
            {
                consumed = true;
                _selectedWindow.Value = Session.SelectedWindowIndex;
            }

            return base.HandleSelectedWindowChanged() || consumed;
        }

        protected override void Dispose(bool disposing)
        {
            // Removing a handler that was never attached has no effect, and _windows is checked
            // for null. This therefore also runs when BeginTransitionCore never did. The finalizer
            // leaves the windows, whose overlays belong to the UI thread.
            Session.Background.AnimationFinished -=
                new Action(Background_AnimationFinished);
            Session.WindowInteractionChanged -=
                new Action(Session_WindowInteractionChanged);

            if (disposing && _windows != null)
            {
                for (int i = 0; i < _windows.Count; i++)
                    _windows[i].Dispose();
                _windows = null;
            }

            base.Dispose(disposing);
        }
    }
}
