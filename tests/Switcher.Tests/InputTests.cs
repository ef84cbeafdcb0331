/*
 * Tests the input layer in two parts: looking up bindings for key and screen-corner triggers, and
 * the low-level keyboard hook fed with hand-built events. The binding tests check both the result
 * that GetKeyBinding or GetScreenMouseBinding returns (Execute, Consume or None) and the binding
 * they hand back through the out parameter. The hook tests call ProcessHookEvent through a
 * subclass and record each KeyEvent raised and whether the call returned true. The last test reads
 * the system's key state after a handled Windows-key release.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Switcher.Input;
using Switcher.UI;
using Switcher.UI.Controls;
using Xunit;

namespace Switcher.Tests
{
    public class InputTests
    {
        /// <summary>
        /// These are the Win32 message numbers WM_KEYDOWN, WM_KEYUP, WM_SYSKEYDOWN and
        /// WM_MOUSEMOVE; the mouse one is fed to the keyboard hook to check that a non-key message
        /// raises no event.
        /// </summary>
        private const int KeyDown = 0x100, KeyUp = 0x101, SysKeyDown = 0x104, MouseMove = 0x200;

        /// <summary>
        /// The binding tests compare only this command's binding by reference, so its name and text
        /// play no part in the matching.
        /// </summary>
        private static readonly Command Begin = new Command("Session.Begin", "Begin");

        /// <summary>
        /// Hands events to the keyboard hook as the low-level hook procedure does.
        /// </summary>
        private class FedKeyInputHook : KeyInputHook
        {
            /// <summary>
            /// The return value is what ProcessHookEvent returns; the tests read true as the event
            /// being swallowed.
            /// </summary>
            public bool Feed(int message, Keys key)
            {
                // KBDLLHOOKSTRUCT: vkCode, scanCode, flags, time, extra info.
                IntPtr data = Marshal.AllocHGlobal(24);
                try
                {
                    // AllocHGlobal does not clear memory, so every 4-byte slot is zeroed first; 24
                    // bytes covers four 32-bit fields plus a pointer-sized field on a 64-bit
                    // process.
                    for (int offset = 0; offset < 24; offset += 4)
                        Marshal.WriteInt32(data, offset, 0);
                    // Only vkCode at offset 0 is set, and casting a plain Keys value gives its
                    // virtual-key code.
                    Marshal.WriteInt32(data, 0, (int)key);
                    return ProcessHookEvent(new IntPtr(message), data);
                }
                finally
                {
                    // Runs even when a KeyEvent handler throws, so the buffer is freed on every
                    // path.
                    Marshal.FreeHGlobal(data);
                }
            }
        }

        [Fact]
        public void GlobalKeyTriggerExecutesOnItsEventAndConsumesTheOppositeOne()
        {
            InputBindingCollection bindings = new InputBindingCollection();
            // The only binding: Win+Tab on key down, in the Global scope.
            bindings.Add(Begin, new KeyTrigger(KeyEventType.Down, Keys.Tab | Utility.WindowsModifier), InputTriggerScope.Global);
            InputBinding found;

            // The exact chord and event type match, so the command runs and found is the stored
            // binding.
            Assert.Equal(InputTriggerEventResult.Execute, bindings.GetKeyBinding(InputTriggerScope.Global,
                new KeyTriggerEventArgs(KeyEventType.Down, Keys.Tab | Utility.WindowsModifier), out found));
            Assert.Same(bindings[0], found);
            // The release of the bound chord is not executed but consumed, so the up half of a
            // press that ran the command is still eaten.
            Assert.Equal(InputTriggerEventResult.Consume, bindings.GetKeyBinding(InputTriggerScope.Global,
                new KeyTriggerEventArgs(KeyEventType.Up, Keys.Tab | Utility.WindowsModifier), out found));
            // Plain Tab lacks the Windows modifier and matches nothing; found is reset to null.
            Assert.Equal(InputTriggerEventResult.None, bindings.GetKeyBinding(InputTriggerScope.Global,
                new KeyTriggerEventArgs(KeyEventType.Down, Keys.Tab), out found));
            Assert.Null(found);
            // The same chord in the Local scope finds nothing, so the scope is part of the match.
            Assert.Equal(InputTriggerEventResult.None, bindings.GetKeyBinding(InputTriggerScope.Local,
                new KeyTriggerEventArgs(KeyEventType.Down, Keys.Tab | Utility.WindowsModifier), out found));
        }

        [Fact]
        public void ScreenCornerTriggerExecutesOnlyInItsCorner()
        {
            // The first screen's Location is its top-left pixel, which is where the TopLeft region
            // is tested.
            Rectangle screen = ScreenManager.Screens[0].Bounds;
            InputBindingCollection bindings = new InputBindingCollection();
            bindings.Add(Begin, new ScreenMouseTrigger { Monitor = 0, Region = RectangleRegion.TopLeft }, InputTriggerScope.Global);
            InputBinding found;

            Assert.Equal(InputTriggerEventResult.Execute, bindings.GetScreenMouseBinding(InputTriggerScope.Global,
                new ScreenMouseTriggerEventArgs(MouseEventType.Move, MouseButtons.None, Keys.None, screen.Location), out found));
            Assert.Same(bindings[0], found);
            // The screen's centre, for example 960,540 on a 1920x1080 screen at 0,0, lies in no
            // corner.
            Assert.Equal(InputTriggerEventResult.None, bindings.GetScreenMouseBinding(InputTriggerScope.Global,
                new ScreenMouseTriggerEventArgs(MouseEventType.Move, MouseButtons.None, Keys.None,
                    new Point(screen.Left + screen.Width / 2, screen.Top + screen.Height / 2)), out found));
            Assert.Null(found);
        }

        [Fact]
        public void KeyHookReportsKeysWithTheirModifiersAndSwallowsHandledOnes()
        {
            List<KeyInputHookEventArgs> events = new List<KeyInputHookEventArgs>();
            List<bool> swallowed = new List<bool>();
            using (FedKeyInputHook hook = new FedKeyInputHook())
            {
                hook.KeyEvent += (sender, e) =>
                {
                    events.Add(e);
                    // Masking with KeyCode strips the modifier bits, so only Tab events are marked
                    // handled.
                    e.Handled = (e.Key & Keys.KeyCode) == Keys.Tab;
                };

                // The sequence is LWin down, Tab as a system key down, LWin up, and then a
                // mouse-move message carrying A.
                swallowed.Add(hook.Feed(KeyDown, Keys.LWin));
                swallowed.Add(hook.Feed(SysKeyDown, Keys.Tab));
                swallowed.Add(hook.Feed(KeyUp, Keys.LWin));
                swallowed.Add(hook.Feed(MouseMove, Keys.A));
            }

            // Lists on both sides: Mono's xunit compares an array of enums as integers.
            Assert.Equal(new List<KeyEventType> { KeyEventType.Down, KeyEventType.Down, KeyEventType.Up },
                events.ConvertAll(e => e.EventType));
            // The expected keys show LWin's own press reported with the Windows modifier added,
            // while Tab and the LWin release come through without it; the system key down is
            // reported as Down, and the mouse message adds no entry.
            Assert.Equal(new List<Keys> { Keys.LWin | Utility.WindowsModifier, Keys.Tab, Keys.LWin },
                events.ConvertAll(e => e.Key));
            // Only the handled Tab is swallowed; the mouse message returns false without raising
            // an event.
            Assert.Equal(new[] { false, true, false, false }, swallowed);
        }

        [Fact]
        public void AHandledWindowsKeyReleaseIsStillSentAsARelease()
        {
            using (FedKeyInputHook hook = new FedKeyInputHook())
            {
                hook.KeyEvent += (sender, e) => e.Handled = true;
                hook.Feed(KeyDown, Keys.LWin);
                hook.Feed(KeyUp, Keys.LWin);
            }

            // The hook hands the release on through keybd_event; the key must not stay down.
            System.Threading.Thread.Sleep(200);
            // GetKeyState sets its high bit while a key is down, so after the 200 ms wait, masking
            // with 0x8000 must give zero for LWin.
            Assert.Equal(0, NativeMethods.GetKeyState(Keys.LWin) & 0x8000);
        }
    }
}
