/*
 * Tests the settings controls: the key editor under synthesized keystrokes, row heights in the
 * tile list, the task dialog's clipboard text, the bindings dialog, and a round trip through each
 * trigger editor. State turns a trigger into text that can be compared. All walks a control tree.
 * Pump runs the message loop for a set time, so focus changes, timers and keyboard hooks can act
 * before the asserts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Switcher.Input;
using Switcher.UI;
using Switcher.UI.Controls;
using Xunit;

namespace Switcher.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Triggers are saved through their public properties, so two triggers with the same
        /// properties are equal.
        /// </summary>
        private static string State(InputTrigger trigger)
        {
            // Gives the type name, a colon, then Name=value for each public property, joined by ";
            // ". Both sides of a comparison have the same type, so reflection lists the properties
            // in the same order.
            return trigger.GetType().Name + ": " + string.Join("; ",
                trigger.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(trigger, null)));
        }

        /// <summary>
        /// Yields each child and then that child's descendants, depth first; the parent itself is
        /// not included.
        /// </summary>
        private static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Spins on DoEvents until the given number of milliseconds has passed.
        /// </summary>
        private static void Pump(int milliseconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < milliseconds)
                Application.DoEvents();
        }

        [Fact]
        public void KeyEditorKeepsAModifierLetGoBeforeItsKey()
        {
            using (Form form = new Form())
            {
                KeyTriggerEditor editor = new KeyTriggerEditor();
                form.Controls.Add(editor);
                KeyTrigger trigger = new KeyTrigger(KeyEventType.Down, Keys.F1);
                // The editor writes into this KeyTrigger object, which the final assert reads
                // directly.
                editor.Trigger = trigger;
                form.Show();
                // The editor holds exactly one HotKey box; it must have focus to receive the
                // keystrokes, and Pump(200) gives the focus change time to happen.
                All(editor).OfType<HotKey>().Single().Focus();
                Pump(200);

                // Control, K, then Control let go before K; the stand-in hands keybd_event
                // input to the box's keyboard hook.
                foreach (var key in new[] { new { Code = Keys.ControlKey, Up = false }, new { Code = Keys.K, Up = false },
                    new { Code = Keys.ControlKey, Up = true }, new { Code = Keys.K, Up = true } })
                    NativeMethods.keybd_event((byte)key.Code, 0, key.Up ? NativeMethods.KeyboardInputFlags.KeyUp : NativeMethods.KeyboardInputFlags.None, IntPtr.Zero);
                // Gives the keyboard hook time to handle all four keystrokes before the trigger is
                // checked.
                Pump(500);

                // Control was let go first, yet the stored key still carries Control together with
                // K.
                Assert.Equal(Keys.K | Keys.Control, trigger.Key);
            }
        }

        [Fact]
        public void CategoryListMeasuresARowAgainWhenItsItemIsReplaced()
        {
            using (Form form = new Form())
            {
                // The settings dialog's category list holds categories and separators.
                TileListBox list = new TileListBox();
                form.Controls.Add(list);
                form.Show();
                list.Items.Add(new CategoryListItem { Text = "General", Description = "General settings" });
                list.Items.Add(new CategoryListItem { Text = "Appearance", Description = "Appearance" });
                ListBox rows = All(list).OfType<ListBox>().Single();
                // Height of row 1 while it still holds a category item.
                int categoryHeight = rows.GetItemHeight(1);

                // Replacing an item through the indexer must measure that row again, because a
                // separator row's height differs from a category row's.
                list.Items[1] = new SeparatorListItem();

                Assert.NotEqual(categoryHeight, rows.GetItemHeight(1));
            }
        }

        [Fact]
        public void ErrorDialogTextForTheClipboardHoldsItsContent()
        {
            TaskDialog dialog = new TaskDialog { Title = "Switcher", MainInstruction = "Unable to load", Content = "The defaults are used." };

            // The clipboard text puts a "[Content]" heading on its own line, with the content on
            // the next line.
            Assert.Contains("[Content]" + Environment.NewLine + "The defaults are used.", dialog.GetText());
        }

        [Fact]
        public void BindingsDialogGivesBackItsBindingsPlusOneAddedAndEditedThroughIt()
        {
            Command begin = SwitcherCommands.GetCommand(SwitcherCommands.SessionBegin);
            InputBindingCollection bindings = new InputBindingCollection();
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndActivate), new ScreenMouseTrigger(MouseEventType.Up, MouseButtons.Left, RectangleRegion.None));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndMinimizeAll), new WindowMouseTrigger(MouseEventType.Up, MouseButtons.Left, WindowMouseRegion.Background));
            // The third binding is global in scope and points at begin, the command the dialog is
            // given next.
            bindings.Add(begin, new ScreenMouseTrigger { Monitor = 0, Region = RectangleRegion.TopLeft }, InputTriggerScope.Global);
            // The trigger states are recorded before the dialog sees the bindings, so the end of
            // the test can show the originals were left as they were.
            string[] given = bindings.Select(b => State(b.Trigger)).ToArray();

            using (SwitcherInputBindingsDialog dialog = new SwitcherInputBindingsDialog())
            {
                dialog.Clear();
                dialog.AddCommands(SwitcherCommands.GetCommandEnumerator(), begin);
                dialog.AddBindings(bindings, 2);

                // The Add button's item for a trigger type adds a binding to the selected command,
                // and the editor then shown edits that binding's trigger.
                All(dialog).OfType<DropDownButton>().Single().DropDownItems.Cast<ToolStripItem>()
                    .Single(item => item.Text == "Mouse over thumbnail &window").PerformClick();
                // Clicking the item opens this editor for the new binding; it is the only
                // WindowMouseTriggerEditor in the dialog.
                WindowMouseTriggerEditor editor = All(dialog).OfType<WindowMouseTriggerEditor>().Single();
                // Ticking Shift in the editor writes Keys.Shift into the new trigger's modifiers,
                // as the last assert in this block checks.
                All(editor).OfType<CheckBox>().Single(c => c.Text == "Shift").Checked = true;

                InputBindingCollection result = dialog.GetBindings();
                // The three bindings given plus the one added.
                Assert.Equal(4, result.Count);
                // The given bindings come back first, in their order, with their commands and
                // trigger states unchanged.
                Assert.Equal(bindings.Select(b => b.Command), result.Take(3).Select(b => b.Command));
                Assert.Equal(given, result.Take(3).Select(b => State(b.Trigger)));
                // The added binding belongs to begin, so the command selected when Add was clicked
                // is begin.
                Assert.Same(begin, result[3].Command);
                Assert.Equal(Keys.Shift, ((WindowMouseTrigger)result[3].Trigger).KeyModifiers);
            }
            // The dialog edits copies.
            Assert.Equal(given, bindings.Select(b => State(b.Trigger)));
        }

        [Fact]
        public void TriggerEditorsGiveBackTheTriggersTheyWereGiven()
        {
            KeyTrigger globalKey = new KeyTrigger(KeyEventType.Down, Keys.Tab | Keys.Control) { Scope = InputTriggerScope.Global, EndSessionOnUp = true };
            ScreenMouseTrigger corner = new ScreenMouseTrigger(MouseEventType.Down, MouseButtons.Left | MouseButtons.XButton2, RectangleRegion.TopLeft | RectangleRegion.BottomCenter) { Scope = InputTriggerScope.Global, KeyModifiers = Keys.Control | Utility.WindowsModifier };
            WindowMouseTrigger background = new WindowMouseTrigger(MouseEventType.Up, MouseButtons.Middle, WindowMouseRegion.Background) { KeyModifiers = Keys.Alt };
            // Each case pairs an editor with two triggers of its own type whose settings differ in
            // almost every property.
            var cases = new[]
            {
                new { Editor = (IInputTriggerEditor)new KeyTriggerEditor(), First = (InputTrigger)globalKey, Second = (InputTrigger)new KeyTrigger(KeyEventType.Up, Keys.F1) },
                new { Editor = (IInputTriggerEditor)new ScreenMouseTriggerEditor(), First = (InputTrigger)corner, Second = (InputTrigger)new ScreenMouseTrigger(MouseEventType.WheelUp, MouseButtons.None, RectangleRegion.MiddleRight) { Monitor = 0 } },
                new { Editor = (IInputTriggerEditor)new WindowMouseTriggerEditor(), First = (InputTrigger)background, Second = (InputTrigger)new WindowMouseTrigger(MouseEventType.Move, MouseButtons.Right, WindowMouseRegion.Window) }
            };

            foreach (var c in cases)
            {
                // Each editor is disposed through its Control cast once its case is done.
                using ((Control)c.Editor)
                {
                    // Each trigger is loaded into an editor that showed another one before.
                    InputTrigger first = c.First.Clone(), second = c.Second.Clone();
                    c.Editor.Trigger = first;
                    // The editor hands back the same object it was given, not a copy, and loading
                    // it does not change its state.
                    Assert.Same(first, c.Editor.Trigger);
                    Assert.Equal(State(c.First), State(first));
                    // Loading a second trigger must not carry over any setting from the first.
                    c.Editor.Trigger = second;
                    Assert.Equal(State(c.Second), State(c.Editor.Trigger));
                    // Going back to a fresh copy of the first trigger must reset every setting
                    // that the second one changed.
                    c.Editor.Trigger = c.First.Clone();
                    Assert.Equal(State(c.First), State(c.Editor.Trigger));
                    // The replaced trigger keeps its own state after the editor moves on to
                    // another one.
                    Assert.Equal(State(c.Second), State(second));
                }
            }
        }
    }
}
