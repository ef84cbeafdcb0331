using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Switcher.Configuration;
using Switcher.Input;
using Switcher.UI;
using Switcher.UI.Controls;
using Switcher.Windowing;
using Xunit;

namespace Switcher.Tests
{
    public class SessionTests : IClassFixture<SessionTests.Manager>
    {
        /// <summary>
        /// One manager for every test, as the program has one: the commands keep the handlers of
        /// every manager made.
        /// </summary>
        public class Manager : IDisposable
        {
            public readonly WindowManager Value = new WindowManager();

            public Manager()
            {
                Value.AddView(new WindowViewType(typeof(TileWindowView)));
                Value.AddView(new WindowViewType(typeof(DockWindowView)));
                Value.AddView(new WindowViewType(typeof(GridWindowView)));
            }

            public void Dispose()
            {
                Value.Dispose();
            }
        }

        private readonly WindowManager manager;

        public SessionTests(Manager fixture)
        {
            manager = fixture.Value;
        }

        // A session on the Windows stand-in's desktop, begun as the tray's Switch item begins it,
        // driven by the commands that the key bindings run, and ended by a window number, then by
        // the mouse. The other tests end their sessions in the Tile view with the first window
        // chosen, which leaves the view and the Z-order that this one starts from.
        [Fact]
        public void SessionShowsTheDesktopsWindowsChangesViewAndFiltersAndEndsWithTheNumberedOrAimedOneInFront()
        {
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

            // The four windows fill two rows of two.
            Pump(() => true, 1000);
            float middle = ScreenManager.PrimaryScreen.Bounds.Height / 2f;
            Assert.Equal(2, session.Windows.Count(w => w.BoundsAnimation.CurrentValue.Top + w.BoundsAnimation.CurrentValue.Height / 2 < middle));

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

            // In the Dock view's "Click selects" mode, an end aimed by the mouse at a docked
            // window that is not the shown one shows that window. In the "Click switches" mode,
            // End and Minimize Others aimed so keeps that window and minimizes the others.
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
                Aim(session, aimed);
                SwitcherCommands.GetCommand("Session.EndActivate").Execute(InputCommandSources.Mouse);
                Pump(() => true, 1000);
                Assert.True(manager.SessionActive);
                Assert.Equal(aimed, session.SelectedWindowIndex);

                settings.SetValue(SwitcherSettingKey.DockViewSelectMode, DockViewSelectMode.ClickEnd, SettingSaveMode.Dirty);
                aimed = session.SelectedWindowIndex == 0 ? 1 : 0;
                IntPtr[] handles = session.Windows.Select(w => w.Handle).ToArray();
                Aim(session, aimed);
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

        [Fact]
        public void ABottomDockOfWindowsThinnerThanItKeepsThemOnTheScreen()
        {
            SwitcherSettings settings = RuntimeSettings.Application;
            ScreenEdge edge = settings.DockViewDockEdge;
            double size = settings.DockViewDockSize;
            settings.SetValue(SwitcherSettingKey.DockViewDockEdge, ScreenEdge.Bottom, SettingSaveMode.Dirty);
            settings.SetValue(SwitcherSettingKey.DockViewDockSize, 0.8, SettingSaveMode.Dirty);
            manager.BeginSession();
            WindowSession session = manager.GetCurrentSession();
            try
            {
                // Firefox, maximized, is as high as the screen; the others are thinner than the
                // dock once it is hidden.
                Run("View.BeginDock");
                session.SelectedWindowIndex = session.Windows.ToList().FindIndex(w => Utility.GetWindowTitle(w.Handle).EndsWith("Firefox"));
                Run("Filter.HideWindow");
                Pump(() => true, 1000);

                float bottom = ScreenManager.PrimaryScreen.WorkingArea.Bottom;
                Assert.All(Enumerable.Range(0, session.Windows.Count).Where(i => session.WindowInteraction[i] != WindowInteractionMode.Hidden),
                    i => Assert.InRange(session.Windows[i].BoundsAnimation.CurrentValue.Bottom, 0, bottom));
            }
            finally
            {
                settings.SetValue(SwitcherSettingKey.DockViewDockEdge, edge, SettingSaveMode.Dirty);
                settings.SetValue(SwitcherSettingKey.DockViewDockSize, size, SettingSaveMode.Dirty);
                Run("Filter.Clear");
                End(session);
            }
        }

        [Fact]
        public void TheLastSessionsFiltersComeBackOnlyWhileTheyAreRemembered()
        {
            SwitcherSettings settings = RuntimeSettings.Application;
            bool remember = settings.FilterRememberLastSession;
            settings.SetValue(SwitcherSettingKey.FilterRememberLastSession, true, SettingSaveMode.Dirty);
            try
            {
                manager.BeginSession();
                Run("Filter.ToggleExcludeMinimized");
                End(manager.GetCurrentSession());
                Assert.True(NextSessionBeginsExcludingMinimized());

                settings.SetValue(SwitcherSettingKey.FilterRememberLastSession, false, SettingSaveMode.Dirty);
                Assert.False(NextSessionBeginsExcludingMinimized());
            }
            finally
            {
                // A session that ends with no filters while they are remembered clears them.
                settings.SetValue(SwitcherSettingKey.FilterRememberLastSession, true, SettingSaveMode.Dirty);
                manager.BeginSession();
                Run("Filter.Clear");
                End(manager.GetCurrentSession());
                settings.SetValue(SwitcherSettingKey.FilterRememberLastSession, remember, SettingSaveMode.Dirty);
            }
        }

        private bool NextSessionBeginsExcludingMinimized()
        {
            manager.BeginSession();
            WindowSession session = manager.GetCurrentSession();
            bool excluding = session.WindowFilters.Contains(typeof(ExcludeMinimizedFilter));
            End(session);
            return excluding;
        }

        // The hooks get the stand-in's input: keys through keybd_event, mouse lines through its
        // input FIFO (WIN32STUB_INPUT, set by the build command).
        [Fact]
        public void AKeyReleaseEndsOnlyASessionThatItsKeyBegan()
        {
            Command begin = SwitcherCommands.GetCommand(SwitcherCommands.SessionBegin);
            InputBindingCollection bindings = RuntimeSettings.Input.Bindings;
            InputBinding[] saved = bindings.ToArray();
            bindings.Clear();
            bindings.Add(begin, new KeyTrigger(KeyEventType.Down, Keys.F7), InputTriggerScope.Global).EndSessionOnUp = true;
            bindings.Add(begin, new ScreenMouseTrigger(MouseEventType.Up, MouseButtons.Middle, RectangleRegion.None), InputTriggerScope.Global);
            // The hooks hand their events to the thread that started them through its context,
            // which the program's UI thread has from its forms.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                using (new SwitcherInputHook(manager))
                {
                    // A session that F7 began ends when F7 is let go; one that a middle click or
                    // the tray's Switch item began then does not end on a key's release.
                    foreach (Action start in new Action[] { () => Input("mouse down middle 640 512\nmouse up middle 640 512\n"), manager.BeginSession })
                    {
                        Key(Keys.F7, false);
                        Pump(() => !manager.SessionActive, 5000);
                        Assert.True(manager.SessionActive);
                        Run("View.BeginTile");
                        Key(Keys.F7, true);
                        Pump(() => manager.SessionActive, 5000);
                        Assert.False(manager.SessionActive);

                        start();
                        Pump(() => !manager.SessionActive, 5000);
                        Assert.True(manager.SessionActive);
                        Key(Keys.F8, false);
                        Key(Keys.F8, true);
                        Pump(() => true, 500);
                        Assert.True(manager.SessionActive);

                        // The release of a later click is not eaten: the button is up again.
                        Input("mouse down middle 640 512\nmouse up middle 640 512\n");
                        Pump(() => true, 500);
                        Assert.Equal(0, NativeMethods.GetKeyState(Keys.MButton) & 0x8000);
                        End(manager.GetCurrentSession());
                    }
                }
            }
            finally
            {
                bindings.Clear();
                foreach (InputBinding binding in saved)
                    bindings.Add(binding);
                if (manager.SessionActive)
                    End(manager.GetCurrentSession());
            }
        }

        private void End(WindowSession session)
        {
            Run("View.BeginTile");
            session.SelectedWindowIndex = 0;
            manager.EndSession();
            Pump(() => manager.SessionActive, 5000);
        }

        private static void Aim(WindowSession session, int index)
        {
            RectangleF docked = session.Windows[index].BoundsAnimation.CurrentValue;
            session.View.HandleMouseMove(new MouseEventArgs(MouseButtons.None, 0, (int)(docked.X + docked.Width / 2), (int)(docked.Y + docked.Height / 2), 0));
        }

        private static void Key(Keys key, bool up)
        {
            NativeMethods.keybd_event((byte)key, 0, up ? NativeMethods.KeyboardInputFlags.KeyUp : NativeMethods.KeyboardInputFlags.None, IntPtr.Zero);
        }

        private static void Input(string lines)
        {
            using (StreamWriter writer = new StreamWriter(new FileStream(Environment.GetEnvironmentVariable("WIN32STUB_INPUT"), FileMode.Open, FileAccess.Write)))
                writer.Write(lines);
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
