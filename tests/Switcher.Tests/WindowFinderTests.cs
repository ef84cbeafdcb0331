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
        public void RefreshListsTheApplicationWindowsInZOrderWithoutOwnedOnes()
        {
            WindowFinder finder = new WindowFinder();
            finder.Refresh();

            Assert.Equal(new[] { "Untitled - Notepad", "untitled.png - Paint.NET", "Example Domain - Mozilla Firefox", "Calculator" },
                finder.ApplicationWindows.Select(Utility.GetWindowTitle).ToArray());
        }
    }
}
