using System.Linq;
using Switcher.Windowing;
using Xunit;

namespace Switcher.Tests
{
    public class WindowFinderTests
    {
        // Runs on the Windows stand-in's desktop (stubs/win32/desktop.txt): the owned tool window
        // "Colors", the zero-sized "Default IME" and the shell's "Program Manager" are no
        // application windows.
        [Fact]
        public void RefreshListsTheApplicationWindowsWithoutOwnedOnes()
        {
            WindowFinder finder = new WindowFinder();
            finder.Refresh();

            // Other tests bring windows to the front, so the order is left out here.
            Assert.Equal(new[] { "Calculator", "Example Domain - Mozilla Firefox", "Untitled - Notepad", "untitled.png - Paint.NET" },
                finder.ApplicationWindows.Select(Utility.GetWindowTitle).OrderBy(t => t, System.StringComparer.Ordinal).ToArray());
        }
    }
}
