using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Switcher.Input;
using Switcher.Windowing;
using Xunit;

namespace Switcher.Tests
{
    public class SessionTests
    {
        // A session on the Windows stand-in's desktop, begun as the tray's Switch item begins it
        // and ended as the Enter key's binding ends it.
        [Fact]
        public void SessionShowsTheDesktopsWindowsAndEndsWithTheChosenOneInFront()
        {
            using (WindowManager manager = new WindowManager())
            {
                manager.AddView(new WindowViewType(typeof(TileWindowView)));
                manager.BeginSession();
                WindowSession session = manager.GetCurrentSession();

                Assert.Equal(new[] { "Untitled - Notepad", "untitled.png - Paint.NET", "Example Domain - Mozilla Firefox", "Calculator" },
                    session.Windows.Select(w => Utility.GetWindowTitle(w.Handle)).ToArray());

                // The choice is made once the windows have moved into the view.
                Pump(() => true, 1000);
                IntPtr chosen = session.Windows[1].Handle;
                session.SelectedWindowIndex = 1;
                SwitcherCommands.GetCommand("Session.EndActivate").Execute(InputCommandSources.Key);
                Pump(() => manager.SessionActive, 5000);

                Assert.False(manager.SessionActive);
                Assert.Equal(chosen, NativeMethods.GetForegroundWindow());
            }
        }

        private static void Pump(Func<bool> busy, int milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (busy() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
            }
        }
    }
}
