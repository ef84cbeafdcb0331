using System;
using Switcher.Input;
using Switcher.Windowing;
using Switcher.Configuration;
using System.Windows.Forms;

namespace Switcher.UI
{
    /// <summary>
    /// Watches system-wide keyboard and mouse input. It starts a session when a global binding
    /// fires, forwards keys to the open session and can end the session when the modifiers are
    /// released.
    /// </summary>
    public class SwitcherInputHook : IDisposable
    {
        private WindowManager _manager;
        private bool _endSessionOnUp;
        private bool _eatMouseUp;

        private InputBindingCollection _globalKeyBindings = new InputBindingCollection();
        private InputBindingCollection _globalMouseBindings = new InputBindingCollection();
        private KeyInputHook _keyHook = new KeyInputHook();
        private MouseInputHook _mouseHook = new MouseInputHook();

        public SwitcherInputHook(WindowManager manager)
        {
            if (manager == null) {
                throw new ArgumentNullException("manager");
            }
            _manager = manager;

            _keyHook.KeyEvent += _keyHook_KeyEvent;
            _mouseHook.MouseEvent += _mouseHook_MouseEvent;
            // A session begun by the mouse or the tray does not end on a key release; a key
            // trigger that asks for it sets this after the session has begun.
            _manager.SessionBegin += () => _endSessionOnUp = false;

            UpdateBindings();
        }

        /// <summary>
        /// Runs only if Dispose was never called, so the system hooks are still stopped.
        /// </summary>
        ~SwitcherInputHook()
        {
            Dispose(false);
        }

        /// <summary>
        /// Update the internal lists of global bindings from the application settings.
        /// </summary>
        public void UpdateBindings()
        {
            // The lists are snapshots; later changes to RuntimeSettings take effect only when this
            // is called again.
            GetGlobalTriggers<KeyTrigger>(_globalKeyBindings);
            GetGlobalTriggers<ScreenMouseTrigger>(_globalMouseBindings);

            // Each hook runs only while at least one global binding of its trigger type exists.
            // With none, it is stopped and receives no system-wide events.
            if (_globalKeyBindings.Count == 0) {
                _keyHook.Stop();
            } else if (_globalKeyBindings.Count > 0) {
                _keyHook.Start();
            }

            if (_globalMouseBindings.Count == 0) {
                _mouseHook.Stop();
            } else if (_globalMouseBindings.Count > 0) {
                _mouseHook.Start();
            }
        }

        /// <summary>
        /// Get all input bindings that have a specified type of input trigger AND a global scope.
        /// </summary>
        private static void GetGlobalTriggers<T>(InputBindingCollection bindings) where T : InputTrigger
        {
            bindings.Clear();
            T casted;
            foreach (InputBinding binding in RuntimeSettings.Input.Bindings) {
                // Unlike the settings editor, this matches any command and also subclasses of T.
                if ((casted = (binding.Trigger as T)) != null && casted.Scope == InputTriggerScope.Global) {
                    bindings.Add(binding);
                }
            }
        }

        /// <summary>
        /// Begin a switcher session for the given command.
        /// </summary>
        private bool StartSwitcher(Command command)
        {
            this._manager.BeginSession();
            // BeginSession may leave no session active. The caller then skips executing the
            // command.
            if (this._manager.SessionActive) {
                if (command.Name == "Session.BeginNext") {
                    WindowSession session = this._manager.GetCurrentSession();
                    // Preselects the second entry, but only when there are at least two windows.
                    if (session.Windows.Count > 1) {
                        session.SelectedWindowIndex = 1;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stop the input hooks and release their resources.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_keyHook != null) {
                _keyHook.Stop();
                _keyHook.Dispose();
                _keyHook = null;
            }
            if (_mouseHook != null) {
                _mouseHook.Stop();
                _mouseHook.Dispose();
                _mouseHook = null;
            }
            // Both hooks are nulled above, so repeated calls do nothing. This also stops the
            // finalizer from running a second time.
            GC.SuppressFinalize(this);
        }

        void _keyHook_KeyEvent(object sender, KeyInputHookEventArgs e)
        {
            // Do not process the PrtScn (screenshot) key.
            const Keys prtScnMask = Keys.KeyCode | Keys.Snapshot;
            // Snapshot lies inside the KeyCode bits, so the mask strips the modifiers. PrtScn with
            // any modifier also passes through untouched.
            bool prtScn = ((e.Key & prtScnMask) == Keys.Snapshot);
            if (prtScn) {
                return;
            }

            if (_manager.SessionActive) {
                //==================================================================================
                // Process key messages during session (keys are forwarded to the WindowSession)
                //==================================================================================

                const Keys modifierMask = Keys.Shift | Keys.Control | Keys.Alt | Utility.WindowsModifier;
                // The key reaches the session before the end check, so the releasing key-up is
                // forwarded too.
                _manager.ProcessSessionKey(e);
                // Ends the session on the first key-up with none of the modifier bits set, but
                // only if the starting key trigger asked for it. That key-up is swallowed.
                if (_endSessionOnUp &&
                    e.EventType == KeyEventType.Up && ((e.Key & modifierMask) == 0)) {
                    e.Handled = true;
                    _manager.EndSession();
                }
            } else {
                //==================================================================================
                // Process key messages outside of session (keys are used to determined if a session
                // should be activated or not).
                //==================================================================================

                KeyTriggerEventArgs triggerKeyEvent = new KeyTriggerEventArgs(e.EventType, e.Key);
                InputBinding binding;

                // Consume swallows the key without starting a session. Any other result lets the
                // key pass through to the system.
                switch (_globalKeyBindings.GetKeyBinding(InputTriggerScope.Global, triggerKeyEvent, out binding)) {
                    case InputTriggerEventResult.Consume:
                        e.Handled = true;
                        break;
                    case InputTriggerEventResult.Execute:
                        e.Handled = true;
                        if (StartSwitcher(binding.Command)) {
                            // The session's begin has cleared the flag, which stays clear when
                            // the trigger is not a KeyTrigger.
                            KeyTrigger keyTrigger = binding.Trigger as KeyTrigger;
                            if (keyTrigger != null) {
                                _endSessionOnUp = keyTrigger.EndSessionOnUp;
                            }
                            binding.Command.Execute(InputCommandSources.Key);
                        }
                        break;
                }
            }
        }

        void _mouseHook_MouseEvent(object sender, MouseInputHookEventArgs e)
        {
            // Checked before the session test, so it also applies during a session. One key-up is
            // swallowed, then the flag clears.
            if (e.EventType == MouseEventType.Up && _eatMouseUp) {
                _eatMouseUp = false;
                e.Handled = true;
                return;
            }

            // During a session, mouse events are not examined here and pass through.
            if (!_manager.SessionActive) {
                //==================================================================================
                // Process mouse messages outside of session (mouse events are used to determine if
                // a session should be activated or not).
                //==================================================================================

                ScreenMouseTriggerEventArgs triggerEvent = new ScreenMouseTriggerEventArgs(e.EventType, e.Button, KeyInputHook.GetCurrentModifiers(), e.ScreenPoint);
                InputBinding binding;
                
                switch (_globalMouseBindings.GetScreenMouseBinding(InputTriggerScope.Global, triggerEvent, out binding)) {
                    case InputTriggerEventResult.Consume:
                        e.Handled = true;
                        break;
                    case InputTriggerEventResult.Execute:
                        // Move events are never marked handled, so the pointer keeps moving even
                        // when a move starts a session.
                        if (e.EventType != MouseEventType.Move) {
                            e.Handled = true;
                        }
                        if (StartSwitcher(binding.Command)) {
                            // The release of the button whose press started the session is eaten.
                            ScreenMouseTrigger screenMouseTrigger = binding.Trigger as ScreenMouseTrigger;
                            if ((screenMouseTrigger != null) && (screenMouseTrigger.EventType == MouseEventType.Down)) {
                                _eatMouseUp = true;
                            }
                            binding.Command.Execute(InputCommandSources.Mouse);
                        }
                        break;
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
