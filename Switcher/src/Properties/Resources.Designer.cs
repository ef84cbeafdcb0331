namespace Switcher.Properties {
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// The program's images and icon. Each is a file beside this one, embedded in the assembly
    /// under the name "Switcher.Properties." followed by the file name. Every read returns a new
    /// object, as the resource designer's properties do.
    /// </summary>
    internal class Resources {

        internal static Icon AppIcon {
            get { return new Icon(GetStream("AppIcon.ico")); }
        }

        internal static Bitmap AppLogo {
            get { return GetBitmap("AppLogo.png"); }
        }

        internal static Bitmap AddMacro {
            get { return GetBitmap("AddMacro.png"); }
        }

        internal static Bitmap Keyboard {
            get { return GetBitmap("Keyboard.png"); }
        }

        internal static Bitmap ScreenMouse {
            get { return GetBitmap("ScreenMouse.png"); }
        }

        internal static Bitmap WindowMouse {
            get { return GetBitmap("WindowMouse.png"); }
        }

        internal static Bitmap Search {
            get { return GetBitmap("Search.png"); }
        }

        internal static Bitmap PreviewWindow_TopLeft {
            get { return GetBitmap("PreviewWindow_TopLeft.png"); }
        }

        internal static Bitmap PreviewWindow_Top {
            get { return GetBitmap("PreviewWindow_Top.png"); }
        }

        internal static Bitmap PreviewWindow_TopRight {
            get { return GetBitmap("PreviewWindow_TopRight.png"); }
        }

        internal static Bitmap PreviewWindow_Left {
            get { return GetBitmap("PreviewWindow_Left.png"); }
        }

        internal static Bitmap PreviewWindow_Center {
            get { return GetBitmap("PreviewWindow_Center.png"); }
        }

        internal static Bitmap PreviewWindow_Right {
            get { return GetBitmap("PreviewWindow_Right.png"); }
        }

        internal static Bitmap PreviewWindow_BottomLeft {
            get { return GetBitmap("PreviewWindow_BottomLeft.png"); }
        }

        internal static Bitmap PreviewWindow_Bottom {
            get { return GetBitmap("PreviewWindow_Bottom.png"); }
        }

        internal static Bitmap PreviewWindow_BottomRight {
            get { return GetBitmap("PreviewWindow_BottomRight.png"); }
        }

        private static Bitmap GetBitmap(string fileName) {
            // The stream is left open: a Bitmap reads from its stream for as long as it lives.
            return new Bitmap(GetStream(fileName));
        }

        private static Stream GetStream(string fileName) {
            return typeof(Resources).Assembly.GetManifestResourceStream("Switcher.Properties." + fileName);
        }
    }
}
