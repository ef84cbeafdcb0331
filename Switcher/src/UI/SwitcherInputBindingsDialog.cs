using System;
using Switcher.Configuration;
using Switcher.Input;
using Switcher.Properties;

namespace Switcher.UI {
    /// <summary>
    /// Input bindings editor dialog.
    /// </summary>
    public class SwitcherInputBindingsDialog : InputBindingsDialog {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwitcherInputBindingsDialog"/> class.
        /// </summary>
        public SwitcherInputBindingsDialog() {
            // The Reset button is shown so OnResetPressed can reload the defaults; without it the
            // override below is never reached.
            ResetVisible = true;
            AddTriggerType(typeof(KeyTrigger), "&Keyboard", Resources.Keyboard);
            AddTriggerType(typeof(ScreenMouseTrigger), "&Mouse over screen", Resources.ScreenMouse);
            AddTriggerType(typeof(WindowMouseTrigger), "Mouse over thumbnail &window", Resources.WindowMouse);
        }

        /// <summary>
        /// Loads the runtime input bindings into the editor.
        /// </summary>
        /// <param name="selectedIndex">The index of the binding to select.</param>
        public void LoadInputBindings(int selectedIndex) {
            LoadBindings(RuntimeSettings.Input.Bindings, selectedIndex);
        }

        /// <summary>
        /// Loads the default input bindings into the editor.
        /// </summary>
        public void LoadDefaultInputBindings() {
            // A new collection is built each time, so the defaults shown are independent of the
            // runtime settings.
            var bindings = new InputBindingCollection();
            SwitcherInputSettings.AddDefaultBindings(bindings);
            LoadBindings(bindings, GetFirstSessionBeginBindingIndex(bindings));
        }

        /// <summary>
        /// Returns -1 when no default binding runs "Session.Begin", so the caller selects nothing
        /// in that case.
        /// </summary>
        private static int GetFirstSessionBeginBindingIndex(InputBindingCollection bindings) {
            for (var i = 0; i < bindings.Count; i++) {
                if (bindings[i].Command.Name == "Session.Begin") {
                    return i;
                }
            }

            return -1;
        }

        private void LoadBindings(InputBindingCollection bindings, int selectedIndex) {
            // The editor is emptied before commands and bindings are added, so reloading, for
            // example on reset, does not stack a second set of entries.
            Clear();
            // Commands are added before bindings, with "Session.Begin" as the initially current
            // command.
            var currentCommand = SwitcherCommands.GetCommand("Session.Begin");
            AddCommands(SwitcherCommands.GetCommandEnumerator(), currentCommand);
            AddBindings(bindings, selectedIndex);
        }

        /// <summary>
        /// Raises the <see cref="E:ResetPressed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnResetPressed(EventArgs e) {
            base.OnResetPressed(e);
            // The base handler runs first, then the editor is refilled from a fresh default
            // collection; the runtime bindings are not touched here.
            LoadDefaultInputBindings();
        }
    }

}
