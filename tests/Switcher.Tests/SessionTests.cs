using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Switcher.Configuration;
using Switcher.Input;
using Switcher.Windowing;
using Xunit;

namespace Switcher.Tests
{
    public class SessionTests
    {
        // A session on the Windows stand-in's desktop, begun as the tray's Switch item begins it,
        // driven by the commands that the key bindings run, and ended by a window number, then by
        // the mouse. One manager only: the commands keep the handlers of every manager made.
        [Fact]
        public void SessionShowsTheDesktopsWindowsChangesViewAndFiltersAndEndsWithTheNumberedOrAimedOneInFront()
        {
            using (WindowManager manager = new WindowManager())
            {
                manager.AddView(new WindowViewType(typeof(TileWindowView)));
                manager.AddView(new WindowViewType(typeof(DockWindowView)));
                manager.AddView(new WindowViewType(typeof(GridWindowView)));
                manager.BeginSession();
                WindowSession session = manager.GetCurrentSession();

                Assert.Equal(new[] { "Untitled - Notepad", "untitled.png - Paint.NET", "Example Domain - Mozilla Firefox", "Calculator" },
                    session.Windows.Select(w => Utility.GetWindowTitle(w.Handle)).ToArray());

                // The choice is made once the windows have moved into the view.
                Pump(() => true, 1000);
                Assert.IsType<TileWindowView>(session.View);
                Run("View.BeginDock");
                Assert.IsType<DockWindowView>(session.View);
                Run("View.Next");
                Assert.IsType<GridWindowView>(session.View);

                // Calculator, the minimized one, goes to the background, where its number does not
                // choose it, and comes back.
                Run("Filter.ToggleExcludeMinimized");
                Assert.Equal(WindowInteractionMode.Background, session.WindowInteraction[3]);
                manager.ProcessSessionKey(new KeyInputHookEventArgs(KeyEventType.Down, Keys.D4));
                Assert.NotEqual(3, session.SelectedWindowIndex);
                Run("Filter.Clear");
                Assert.Equal(WindowInteractionMode.Active, session.WindowInteraction[3]);

                // The number key 2 chooses the second window and ends the session.
                Pump(() => true, 1000);
                IntPtr chosen = session.Windows[1].Handle;
                manager.ProcessSessionKey(new KeyInputHookEventArgs(KeyEventType.Down, Keys.D2));
                Pump(() => manager.SessionActive, 5000);

                Assert.False(manager.SessionActive);
                Assert.Equal(chosen, NativeMethods.GetForegroundWindow());

                // In the Dock view's "Click selects" mode, End and Minimize Others aimed by the
                // mouse at a docked window that is not the shown one keeps that window and
                // minimizes the others.
                SwitcherSettings settings = RuntimeSettings.Application;
                DockViewSelectMode mode = settings.DockViewSelectMode;
                settings.SetValue(SwitcherSettingKey.DockViewSelectMode, DockViewSelectMode.ClickSelect, SettingSaveMode.Dirty);
                try
                {
                    manager.BeginSession();
                    session = manager.GetCurrentSession();
                    Run("View.BeginDock");
                    Pump(() => true, 1000);
                    int aimed = session.SelectedWindowIndex == 0 ? 1 : 0;
                    IntPtr[] handles = session.Windows.Select(w => w.Handle).ToArray();
                    RectangleF docked = session.Windows[aimed].BoundsAnimation.CurrentValue;
                    session.View.HandleMouseMove(new MouseEventArgs(MouseButtons.None, 0, (int)(docked.X + docked.Width / 2), (int)(docked.Y + docked.Height / 2), 0));
                    SwitcherCommands.GetCommand("Session.EndMinimizeOthers").Execute(InputCommandSources.Mouse);
                    Pump(() => manager.SessionActive, 5000);

                    Assert.Equal(handles[aimed], NativeMethods.GetForegroundWindow());
                    Assert.Equal(Enumerable.Range(0, handles.Length).Select(i => i != aimed).ToArray(),
                        handles.Select(Minimized).ToArray());
                }
                finally
                {
                    settings.SetValue(SwitcherSettingKey.DockViewSelectMode, mode, SettingSaveMode.Dirty);
                }
            }
        }

        private static bool Minimized(IntPtr window)
        {
            bool minimized;
            Utility.GetRestoredWindowLocation(window, out minimized);
            return minimized;
        }

        private static void Run(string command)
        {
            SwitcherCommands.GetCommand(command).Execute(InputCommandSources.Key);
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
