/*
 * Lazily loads the application icon and logo from the project resources into static fields on
 * first access; later reads return the same cached object.
 */
using System.Drawing;
using Switcher.Properties;

namespace Switcher.Configuration
{
    public static class ResourceCache
    {
        public static Icon AppIcon
        {
            get
            {
                // A null field means not loaded yet, so every caller after the first load shares
                // one instance.
                if (_appIcon == null)
                {
                    // Assign image
                    _appIcon = Resources.AppIcon;
                }

                return _appIcon;
            }
        }

        public static Bitmap AppLogo
        {
            get
            {
                if (_appLogo == null)
                {
                    // Assign image
                    _appLogo = Resources.AppLogo;
                }

                return _appLogo;
            }
        }

        private static Icon _appIcon;
        private static Bitmap _appLogo;
    }
}
