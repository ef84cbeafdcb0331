/*
 * Runs one window-switching session: it wraps the given thumbnails into ApplicationWindow objects
 * and a DesktopWindows set, tracks the selected window, and hosts one active WindowView at a time
 * on the manager's form. Views are created through the manager's Views callbacks, and starting a
 * view first closes the current one, clears the per-view animation group and raises ViewEnd, then
 * raises ViewBegin. End raises Closing and switches to the exit view, after which no other view
 * can be started. Disposal, through Close, IDisposable or the finalizer, raises Closed, may save
 * the last view index, and disposes views and windows. Most members throw ObjectDisposedException
 * once the manager reference is cleared.
 */
#region 'using' directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace Switcher
{
	public sealed class WindowSession : IDisposable 
	{
		#region Constructor and destructor

		public WindowSession(WindowManager manager, AnimationGroup animation, Thumbnail[] thumbnails, Thumbnail[] desktopThumbnails)
		{
			if (manager == null)
			{
				throw new ArgumentNullException("manager");
			}

			if (thumbnails == null)
			{
				throw new ArgumentNullException("thumbnails");
			}

			if (desktopThumbnails == null)
			{
				throw new ArgumentNullException("desktopThumbnails");
			}

			// _manager must be set before SetupWindows and SetupDesktopWindows, which read its
			// ScreenToWorldTransform; ShowStartingState comes last because it walks both
			// collections.
			_manager = manager;
			_sessionAnimationGroup = animation;
			_screens = Screen.AllScreens;
			_exitView = new EndSessionWindowView(this, _viewAnimationGroup);

			this.SetupAnimation();
			this.SetupWindows(thumbnails);
			this.SetupDesktopWindows(desktopThumbnails);
			this.ShowStartingState();
		}

		~WindowSession()
		{
			this.Dispose(false);
		}

		#endregion

		#region Event members

		public event EventHandler ViewBegin;
		public event EventHandler ViewEnd;
		public event EventHandler Closing;
		public event EventHandler Closed;

		private void OnViewBegin(EventArgs e)
		{
			if (this.ViewBegin != null)
			{
				this.ViewBegin(this, e);
			}
		}

		private void OnViewEnd(EventArgs e)
		{
			if (this.ViewEnd != null)
			{
				this.ViewEnd(this, e);
			}
		}

		private void OnClosing(EventArgs e)
		{
			if (this.Closing != null)
			{
				this.Closing(this, e);
			}
		}

		private void OnClosed(EventArgs e)
		{
			if (this.Closed != null)
			{
				this.Closed(this, e);
			}
		}

		#endregion

		#region Public members

		public WindowView View
		{
			get
			{
				this.VerifyNotDisposed();

				return _view;
			}
		}

		public void Close()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Falls back from the last index to the stored starting index, then to 0 when out of
		/// range. Example: three views, _lastViewIndex -1, StartingViewIndex 5, so 0 is used. With
		/// no views, 0 still fails the range check in BeginView(int) and throws.
		/// </summary>
		public void BeginView()
		{
			this.VerifyNotDisposed();

			int index = _lastViewIndex;

			if (index == -1)
			{
				index = RuntimeSettings.StartingViewIndex;
			}

			if (index < 0 || index >= _manager.Views.Count)
			{
				index = 0;
			}

			this.BeginView(index);
		}

		public void BeginView(int index)
		{
			this.VerifyNotDisposed();

			if (index < 0 || index >= _manager.Views.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			if (_view != _exitView)
			{
				WindowView view = _manager.Views[index](this, _viewAnimationGroup);

				// Choosing a view of the same type as the current one discards the newly created
				// view and keeps the running one, so it is not restarted and _lastViewIndex stays
				// unchanged.
				if (_view != null && _view.GetType() == view.GetType())
				{
					view.Close();
				}
				else
				{
					this.BeginView(view);
					_lastViewIndex = index;
				}
			}
		}

		public void BeginView(WindowView view)
		{
			this.VerifyNotDisposed();

			if (view == null)
			{
				throw new ArgumentNullException("view");
			}

			// Once the exit view is current, every later request is ignored, including another
			// request for the exit view.
			if (_view != _exitView)
			{
				// Closing first raises ViewEnd and clears leftover view animations before the new
				// view starts its transition.
				this.CloseView();
				this.SetCursor(SystemCursors.Default);

				_view = view;
				_view.BeginTransition();

				if (_manager.Form.Visible)
				{
					_manager.Form.Refresh();
				}

				this.OnViewBegin(EventArgs.Empty);
			}
		}

		public void End()
		{
			this.VerifyNotDisposed();
			this.OnClosing(EventArgs.Empty);
			this.BeginView(_exitView);
		}

		public void SetCursor(Cursor cursor)
		{
			if (cursor == null)
			{
				throw new ArgumentNullException("cursor");
			}

			this.VerifyNotDisposed();

			// Comparing handles avoids reassigning the form's cursor when the same cursor is
			// requested again.
			if (cursor.Handle != _currentCursorHandle)
			{
				_manager.Form.Cursor = cursor;
				_currentCursorHandle = cursor.Handle;
			}
		}

		public Graphics CreateBackgroundGraphics()
		{
			this.VerifyNotDisposed();

			return _manager.Form.CreateGraphics();
		}

		/// <summary>
		/// Steps through the views with wraparound. Example: three views and a last index of 2
		/// moving forward gives 0. A last index of -1 moving back is first treated as 0, then
		/// becomes 2.
		/// </summary>
		public void SelectNextView(bool next)
		{
			this.VerifyNotDisposed();

			IList<CreateViewCallback> views = _manager.Views;

			if (views.Count > 0)
			{
				int index = _lastViewIndex;

				if (index < 0 || index >= views.Count)
				{
					index = 0;
				}

				if (next == true)
				{
					index++;

					if (index >= views.Count)
					{
						index = 0;
					}
				}
				else
				{
					index--;

					if (index < 0)
					{
						index = views.Count - 1;
					}
				}

				this.BeginView(index);
			}
		}

		/// <summary>
		/// The first paint always clears. After that, clearing happens only when the view's
		/// previous HandleBackgroundPaint returned true. There is no disposed check here, and _view
		/// must be set.
		/// </summary>
		public void Redraw(Graphics graphics)
		{
			if (_needClearBackground == true)
			{
				graphics.Clear(Color.Black);
			}

			_needClearBackground = _view.HandleBackgroundPaint(graphics);
		}

		/// <summary>
		/// Returns the first window, in list order, whose current animated bounds contain the
		/// point. The point is compared without any transform.
		/// </summary>
		public bool HitTest(System.Drawing.PointF point, out int index, out ApplicationWindow window)
		{
			this.VerifyNotDisposed();
			index = 0;

			while (index < _windows.Count)
			{
				window = _windows[index];

				if (window.BoundsAnimation.CurrentValue.Contains(point) == true)
				{
					return true;
				}

				index++;
			}

			window = null;
			index = -1;
			return false;
		}

		public Form Form
		{
			get
			{
				this.VerifyNotDisposed();

				return _manager.Form;
			}
		}

		public DesktopWindows Desktop
		{
			get
			{
				this.VerifyNotDisposed();

				return _desktopWindows;
			}
		}

		public IList<ApplicationWindow> Windows
		{
			get
			{
				this.VerifyNotDisposed();

				return _windows;
			}
		}

		public int SelectedWindowIndex 
		{
			get
			{
				this.VerifyNotDisposed();

				return _selectedIndex;
			}

			set
			{
				// The range check runs before the disposed check. The view is notified only when
				// the index actually changes.
				if (value < 0 || value >= _windows.Count)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				this.VerifyNotDisposed();

				if (_selectedIndex != value)
				{
					_selectedIndex = value;

					if	(_view != null)
					{
						_view.HandleSelectedWindowChanged();
					}
				}
			}
		}

		public ApplicationWindow SelectedWindow
		{
			get
			{
				this.VerifyNotDisposed();

				if (_selectedIndex == -1)
				{
					return null;
				}

				return _windows[_selectedIndex];
			}
		}

		public System.Drawing.PointF MousePosition
		{
			get
			{
				this.VerifyNotDisposed();

				System.Drawing.Point screenPoint = Cursor.Position;
				System.Drawing.Point windowPoint = _manager.Form.Location;

				// Converts to form-relative coordinates. Example: cursor at (500,300) and form at
				// (100,50) give (400,250).
				return new PointF( screenPoint.X - windowPoint.X, screenPoint.Y - windowPoint.Y );
			}
		}

		public System.Drawing.Drawing2D.Matrix ScreenToWorldTransform
		{
			get
			{
				this.VerifyNotDisposed();

				return _manager.ScreenToWorldTransform;
			}
		}

		public System.Drawing.Drawing2D.Matrix WorldToScreenTransform
		{
			get
			{
				this.VerifyNotDisposed();

				return _manager.WorldToScreenTransform;
			}
		}

		public RectangleF PrimaryBounds
		{
			get
			{
				this.VerifyNotDisposed();

				return _manager.PrimaryBounds;
			}
		}

		public RectangleF WorkingBounds
		{
			get
			{
				this.VerifyNotDisposed();

				return _manager.WorkingBounds;
			}
		}

		public Screen[] Screens
		{
			get
			{
				this.VerifyNotDisposed();

				return _screens;
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// Handle of the cursor last applied to the form, used by SetCursor to skip redundant
		/// assignments.
		/// </summary>
		private IntPtr _currentCursorHandle = IntPtr.Zero;
		private EndSessionWindowView _exitView = null;
		private AnimationGroup _sessionAnimationGroup = null;
		private AnimationGroup _viewAnimationGroup = new AnimationGroup();
		private DesktopWindows _desktopWindows = null;
		private List<ApplicationWindow> _windows = null;
		private WindowManager _manager = null;
		private WindowView _view = null;
		/// <summary>
		/// Stays -1 when there are no windows; SelectedWindow then returns null.
		/// </summary>
		private int _selectedIndex = -1;
		private bool _needClearBackground = true;

		/// <summary>
		/// Stays -1 until a view is started by index; it is read by BeginView(), SelectNextView and
		/// Dispose.
		/// </summary>
		private int _lastViewIndex = -1;
		private bool _closing = false;
		private Screen[] _screens = null;

		private void Dispose(bool disposing)
		{
			// _closing makes the teardown run only once, even if Close, Dispose and the finalizer
			// are all reached.
			if (!_closing)
			{
				_closing = true;

				if (_manager != null)
				{
					// The index is saved and Closed raised while _manager is still set, since both
					// the Views count check and the handlers may need a live session.
					if (RuntimeSettings.RememberLastView &&
						_lastViewIndex >= 0 &&
						_lastViewIndex < _manager.Views.Count
						)
					{
						RuntimeSettings.StartingViewIndex = _lastViewIndex;
					}

					this.OnClosed(EventArgs.Empty);
				}

				// When the exit view is current, CloseView closes it, so the reference is dropped
				// to avoid closing it a second time below.
				if (_view == _exitView)
				{
					_exitView = null;
				}

				this.CloseView();

				if (_exitView != null)
				{
					_exitView.Close();
					_exitView = null;
				}

				// Clearing _manager is what VerifyNotDisposed checks, so from here on public
				// members throw.
				_manager = null;
				_viewAnimationGroup = null;

				if (_sessionAnimationGroup != null)
				{
					_sessionAnimationGroup.ClearChildren();
					_sessionAnimationGroup = null;
				}

				if (_windows != null)
				{
					for (int i = 0; i < _windows.Count; i++)
					{
						_windows[i].Dispose();
					}

					_windows.Clear();
					_windows = null;
				}

				if (_desktopWindows != null)
				{
					_desktopWindows.Dispose();
					_desktopWindows = null;
				}

				GC.SuppressFinalize(this);
			}
		}

		private void VerifyNotDisposed()
		{
			if (_manager == null)
			{
				throw new ObjectDisposedException("WindowSession");
			}
		}

		private void CloseView()
		{
			if (_view != null)
			{
				this.OnViewEnd(EventArgs.Empty);
				_view.Close();
				_view = null;
			}

			// NOTE We clear the children after the view has closed and sent
			// out fire-and-forget animations to its children animation group.
			_viewAnimationGroup.ClearChildren();
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			this.Dispose(true);
		}

		#endregion

		#region Setup members

		private void SetupAnimation()
		{
			// Nesting the per-view group under the session group lets ClearChildren on the session
			// group during disposal reach view animations too.
			_sessionAnimationGroup.AddChild(_viewAnimationGroup);
		}

		private void SetupWindows(Thumbnail[] thumbnails)
		{
			_windows = new List<ApplicationWindow>(thumbnails.Length);

			if (thumbnails.Length > 0)
			{
				for (int t = 0; t < thumbnails.Length; t++)
				{
					_windows.Add(new ApplicationWindow(thumbnails[t], _sessionAnimationGroup, _manager.ScreenToWorldTransform));
				}

				// Selection starts at the first window only when at least one thumbnail was given.
				_selectedIndex = 0;
			}
		}

		private void SetupDesktopWindows(Thumbnail[] thumbnails)
		{
			_desktopWindows = new DesktopWindows(thumbnails, _sessionAnimationGroup, _manager.ScreenToWorldTransform);
		}

		private void ShowStartingState()
		{
			for (int i = 0; i < _windows.Count; i++)
			{
				_windows[i].ShowStartingState();
			}

			_desktopWindows.ShowStartingState();
		}

		#endregion

		#endregion
	}
}
