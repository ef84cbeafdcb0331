using System;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI
{
    /// <summary>
    /// Provides methods and properties to track changes in the screens
    /// available on the current system.
    /// </summary>
    public static class ScreenManager
    {
        private static Screen[] _screens;
        private static Screen _primaryScreen;
        private static Rectangle _allBounds;

        static ScreenManager()
        {
            Update();
        }

        /// <summary>
        /// A method is called after the screens are updated.
        /// </summary>
        public static event Action Updated;

        private static void OnUpdated()
        {
            if (Updated != null)
                Updated();
        }

        public static void Update()
        {
            _screens = Screen.AllScreens;
            _allBounds = _screens[0].Bounds;
            _primaryScreen = null;

            for (int i = 0; i < _screens.Length; i++)
            {
                _allBounds = Rectangle.Union(_allBounds, _screens[i].Bounds);

                if (_screens[i].Primary)
                {
                    _primaryScreen = _screens[i];
                }
            }

            if (_primaryScreen == null)
            {
                throw new InvalidOperationException();
            }

            OnUpdated();
        }

        /// <summary>
        /// Returns the index of the screen that contains the specified point.
        /// </summary>
        public static int GetScreenIndex(Point point)
        {
            for (int i = 0; i < _screens.Length; i++)
            {
                if (_screens[i].Bounds.Contains(point))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets an array of screens which contains all of the displays available
        /// on the current system.
        /// </summary>
        public static Screen[] Screens
        {
            get
            {
                return _screens;
            }
        }

        /// <summary>
        /// Gets the primary screen for the current system.
        /// </summary>
        public static Screen PrimaryScreen
        {
            get
            {
                return _primaryScreen;
            }
        }

        /// <summary>
        /// Gets a rectangle that encompasses all screens in the system.
        /// </summary>
        public static Rectangle AllBounds
        {
            get
            {
                return _allBounds;
            }
        }
    }
}
