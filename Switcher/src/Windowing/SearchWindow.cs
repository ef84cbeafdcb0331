/*
 * Builds a small search bar, a text box and a toggle button inside a padded overlay, that edits
 * the title filter of the current window session. The constructor must run its steps in order:
 * controls first, then handlers, then the overlay is created on the owner, then the bounds and
 * opacity animations are built from the overlay's bounds, and only then PerformLayout, which
 * writes into the bounds animation. Showing and hiding go through a two-state machine whose
 * transitions fade opacity over the configured duration. The key hook methods let the caller send
 * Escape back to the session form and decide which other keys pass through.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Switcher.Animation;
using Switcher.Configuration;
using Switcher.Input;
using Switcher.Properties;
using Switcher.UI;

namespace Switcher.Windowing
{
    public class SearchWindow : IDisposable
    {
        private WindowManager _manager;

        /// <summary>
        /// Hosts the controls; the background of its Control shows through the padding as a frame
        /// whose color follows query focus.
        /// </summary>
        private ControlOverlayWindow _overlay = new ControlOverlayWindow();
        private FlowLayoutPanel _contentPanel = new FlowLayoutPanel();
        private TextBox _queryTextBox = new TextBox();
        private Button _searchButton = new Button();

        private AnimationGroup _animation;
        private ValueAnimation<RectangleF> _boundsAnimation;
        private ValueAnimation<double> _opacityAnimation;

        /// <summary>
        /// Shared by every instance and filled lazily on the first transition check.
        /// </summary>
        private static StateTransitionCollection<State> s_transitions;
        /// <summary>
        /// Defaults to NotVisible, the first enum member, so a new window starts hidden, matching
        /// the overlay's zero opacity.
        /// </summary>
        private State _state;
        private enum State
        {
            NotVisible,
            Visible
        }

        #region ** static method **
        private static Color SearchBackgroundColor
        {
            get { return SystemColors.Window; }
        }

        private static Int32 SearchTextBoxWidth
        {
            get { return 240; }
        }

        private static Int32 SearchWindowPadding
        {
            get { return 4; }
        }
        #endregion

        #region ** contructor & destructor **
        // ------------------------------------------------------------
        //  コンストラクタ
        // ------------------------------------------------------------
        public SearchWindow(
            IWin32Window owner,
            WindowManager manager,
            AnimationGroup animation)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            _manager = manager;

            // initialize
            SetupUI();
            SetupUIHandlers();
            SetupOverlay(owner);
            SetupAnimation(animation);

            // Computes the first anchored bounds; it uses _boundsAnimation, so it has to follow
            // SetupAnimation.
            PerformLayout();
        }

        // ------------------------------------------------------------
        //  デストラクタ
        // ------------------------------------------------------------
        ~SearchWindow()
        {
            Dispose(false);
        }
        #endregion

        #region ** setup method **
        private void SetupUI()
        {
            _contentPanel.AutoSize = true;
            _contentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _contentPanel.BackColor = SearchBackgroundColor;
            _contentPanel.Dock = DockStyle.Fill;
            // Keeps the text box and button on one row, so PreferredSize gives a single-line
            // width.
            _contentPanel.WrapContents = false;

            Utility.SetCueText(_queryTextBox, "Type to search");
            _queryTextBox.Anchor = AnchorStyles.Left;
            _queryTextBox.BorderStyle = BorderStyle.None;
            // Fixes the width at 240 and keeps the font's height, so an empty field does not
            // shrink the bar.
            _queryTextBox.MinimumSize = new Size(SearchTextBoxWidth, _queryTextBox.PreferredHeight);

            SetupUIButton(_searchButton, Resources.Search);

            Control control = _overlay.Control;
            control.Padding = new Padding(SearchWindowPadding);
            control.Controls.Add(_contentPanel);
            _contentPanel.Controls.Add(_queryTextBox);
            _contentPanel.Controls.Add(_searchButton);
        }

        private static void SetupUIButton(Button button, Image image)
        {
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            button.Anchor = AnchorStyles.Left;
            button.Image = image;
            button.ImageAlign = ContentAlignment.MiddleCenter;
            button.FlatStyle = FlatStyle.Flat;
            // The border is drawn in the background color, so the flat button shows no outline.
            button.FlatAppearance.BorderColor = SearchBackgroundColor;
            button.Margin = new Padding(0);
        }

        private void SetupUIHandlers()
        {
            _manager.SessionBegin += () =>
            {
                this.UpdateQueryTextBox();

                // Auto-show is decided only while hidden; a bar that is already visible stays
                // visible.
                if (!this.Visible)
                {
                    SwitcherSettings settings = RuntimeSettings.Application;
                    Boolean visible = false;

                    // Always shows the bar; Editing shows it only when the restored query is
                    // non-empty, for example when a title filter carries over; any other mode
                    // leaves it hidden.
                    switch (settings.SearchWindowVisibilityMode)
                    {
                        case SearchWindowVisibilityMode.Always:
                            visible = true;
                            break;

                        case SearchWindowVisibilityMode.Editing:
                            if (_queryTextBox.Text.Length > 0)
                            {
                                visible = true;
                            }
                            break;
                    }

                    this.Visible = visible;
                }
                // Keeps the box in step when the filters change from elsewhere; a new handler is
                // added at every session begin.
                _manager.GetCurrentSession().FiltersChanged += () =>
                {
                    UpdateQueryTextBox();
                };
            };

            _contentPanel.Click += (a, b) =>
            {
                _queryTextBox.Focus();
            };

            _queryTextBox.TextChanged += (a, b) =>
            {
                WindowSession session = _manager.GetCurrentSession();
                WindowFilterCollection filters = session.WindowFilters;
                // Ensure supplies the session's TitleFilter, and the cast assumes that type; each
                // keystroke then reapplies all filters.
                TitleFilter filter = (TitleFilter)filters.Ensure(typeof(TitleFilter));
                filter.Title = _queryTextBox.Text;

                session.UpdateFilters();
            };

            _searchButton.Click += (a, b) =>
            {
                // Toggles the box and lays out again; focus moves to the box only when it has just
                // been shown.
                this.ShowQueryTextBox(!_queryTextBox.Visible);
                if (_queryTextBox.Visible)
                {
                    _queryTextBox.Focus();
                }
            };
        }

        private void SetupOverlay(IWin32Window owner)
        {
            Control control = _overlay.Control;
            _overlay.Opacity = 0.0;
            control.BackColor = SystemColors.ControlDark;

            _queryTextBox.GotFocus += (a, b) =>
            {
                // The overlay background shows through the 4-pixel padding, so the frame takes the
                // highlight color while the query has focus.
                _overlay.Control.BackColor = SystemColors.Highlight;
            };
            _queryTextBox.LostFocus += (a, b) =>
            {
                _overlay.Control.BackColor = SystemColors.ControlDark;
            };

            // Created after its background and focus handlers are set; SetupAnimation reads its
            // Bounds next.
            _overlay.Create(owner);
        }

        private void SetupAnimation(AnimationGroup animation)
        {
            _animation = animation;
            // Bounds use logistic easing and opacity linear; both start from the overlay's present
            // state, opacity 0, and joining the shared group lets it drive them.
            _boundsAnimation = new ValueAnimation<RectangleF>(_overlay.Bounds, LogisticInterpolator.Method);
            _boundsAnimation.ValueUpdated += (value) =>
            {
                _overlay.Bounds = value;
            };
            _opacityAnimation = new ValueAnimation<double>(0, LinearInterpolator.Method);
            _opacityAnimation.ValueUpdated += (value) =>
            {
                _overlay.Opacity = value;
            };

            _animation.AddChild(_boundsAnimation);
            _animation.AddChild(_opacityAnimation);
        }
        #endregion

        #region ** public method **
        public void FocusQuery()
        {
            // Visible is set first so the show transition runs; ShowQueryTextBox then does nothing
            // if entering already showed the box.
            this.Visible = true;
            this.ShowQueryTextBox(true);
            _queryTextBox.Focus();
        }

        public void ClearQuery()
        {
            _queryTextBox.Clear();
        }

        public void PreviewSessionKey(KeyInputHookEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            Keys key = e.Key;

            switch (key)
            {
                case Keys.Escape:
                    // Escape is consumed on both key down and key up; only the release hands
                    // activation back to the session form.
                    e.Handled = true;
                    if (e.EventType == KeyEventType.Up)
                    {
                        _manager.GetCurrentSession().Form.Activate();
                    }
                    break;
            }
        }


        public void ProcessUnboundSessionKey(KeyInputHookEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }

            Keys key = e.Key;

            // Any Alt combination returns with Handled untouched.
            if ((key & Keys.Alt) == Keys.Alt)
            {
                return;
            }

            switch (key)
            {
                // Ctrl+Escape keeps its current Handled value; every other key is marked unhandled
                // so it passes through.
                case Keys.Control | Keys.Escape:
                case Keys.Alt | Keys.Tab:
                    break;

                default:
                    e.Handled = false;
                    break;
            }
        }

        public Boolean Visible
        {
            get { return _state != State.NotVisible; }
            set { this.Transition(value ? State.Visible : State.NotVisible); }
        }

        public Boolean QueryHasFocus
        {
            get { return _queryTextBox.Focused; }
        }
        #endregion

        #region ** private method**
        private void ShowQueryTextBox(Boolean visible)
        {
            // Skips the layout pass when nothing changes.
            if (_queryTextBox.Visible == visible)
            {
                return;
            }

            _queryTextBox.Visible = visible;
            this.PerformLayout();
        }

        private void UpdateQueryTextBox()
        {
            WindowSession session = _manager.GetCurrentSession();
            WindowFilterCollection filters = session.WindowFilters;

            // Find, unlike Ensure in the TextChanged handler, adds no filter; with none present
            // the box is cleared.
            TitleFilter filter = (TitleFilter)filters.Find(typeof(TitleFilter));

            if (filter == null)
            {
                _queryTextBox.Text = String.Empty;
            }
            else
            {
                _queryTextBox.Text = filter.Title;
            }
        }

        private Boolean IsTransitionAllowed(State newState)
        {
            if (s_transitions == null)
            {
                s_transitions = new StateTransitionCollection<State>();
                s_transitions.Add(State.NotVisible, State.Visible);
                s_transitions.Add(State.Visible, State.NotVisible);
            }

            // Only the two cross pairs are registered, so a request for the current state is
            // rejected and no animation restarts.
            return s_transitions.Contains(_state, newState);
        }

        private void Transition(State newState)
        {
            if (!this.IsTransitionAllowed(newState))
            {
                return;
            }

            // The state changes before the animation starts, so Visible reports the target at once
            // while opacity is still fading.
            _state = newState;

            switch (newState)
            {
                case State.NotVisible:
                    this.AnimateVisibleExit();
                    break;

                case State.Visible:
                    this.AnimateVisibleEnter();
                    break;

                default:
                    throw new InvalidOperationException(); // never comes here
            }
        }

        private void AnimateFromCurrent(Double duration, RectangleF toRectangle, Double toOpacity)
        {
            _boundsAnimation.BeginFromCurrent(duration, toRectangle);
            _opacityAnimation.BeginFromCurrent(duration, toOpacity);
        }

        private void AnimateVisibleEnter()
        {
            SwitcherSettings settings = RuntimeSettings.Application;

            this.ShowQueryTextBox(true);
            // Lays out again even when ShowQueryTextBox returned early, so the anchored bounds
            // reflect the current alignment setting before fading in.
            this.PerformLayout();

            Double duration = settings.AnimationTransitionDuration;

            // The target bounds equal the present bounds, so the visible effect is opacity rising
            // to 1.0 over the configured duration.
            this.AnimateFromCurrent(
                duration,
                _overlay.Bounds,
                1.0);
        }

        private void AnimateVisibleExit()
        {
            SwitcherSettings settings = RuntimeSettings.Application;
            Double duration = settings.AnimationTransitionDuration;

            this.AnimateFromCurrent(
                duration,
                _overlay.Bounds,
                0.0);
        }

        private void PerformLayout()
        {
            SwitcherSettings settings = RuntimeSettings.Application;
            // Padding.Size sums both sides: with padding 4 and a 270×24 panel, the window is
            // 278×32.
            Size size = _contentPanel.PreferredSize + _overlay.Control.Padding.Size;
            RectangleF bounds = new RectangleF(0, 0, size.Width, size.Height);
            // Anchored within the primary screen by the configured alignment, and stored as the
            // animation's current value rather than set on the overlay directly.
            _boundsAnimation.CurrentValue = Utility.Anchor(bounds, ScreenManager.PrimaryScreen.Bounds, settings.SearchWindowAlignment);
        }

        private void Dispose(Boolean disposing)
        {
            // Each field is nulled after disposal, so later calls skip what is already released. The
            // finalizer leaves the controls, which belong to the UI thread.
            if (disposing && _overlay != null)
            {
                _overlay.Dispose();
                _overlay = null;
            }

            if (disposing && _queryTextBox != null)
            {
                _queryTextBox.Dispose();
                _queryTextBox = null;
            }

            if (disposing && _searchButton != null)
            {
                _searchButton.Dispose();
                _searchButton = null;
            }

            // Runs on both paths, so an explicit Dispose also stops the finalizer from running
            // later.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
