/*
 * A single-line text box that records a keyboard shortcut instead of taking typed text. While the
 * box has focus, a KeyInputHook reports each key press and release. Every event is marked handled
 * and passed to ProcessKey, which builds a pending combination of modifiers plus one key, shows it
 * as text, and on release commits it to Key, which raises KeyChanged. Losing focus commits any
 * pending combination and stops the hook, and Dispose releases the hook.
 */
namespace Switcher.Input {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using Switcher.Native;

    public class HotKey : TextBox {
        public HotKey() {
            BackColor = SystemColors.Window;
            // Set through base because the overrides below ignore any value given to them.
            base.Multiline = false;
            base.ShortcutsEnabled = false;

            _hook.KeyEvent += delegate(Object sender, KeyInputHookEventArgs e) {
                e.Handled = true;

                this.ProcessKey(e.EventType, e.Key);
            };
        }

        public event EventHandler KeyChanged;

        protected virtual void OnKeyChanged(EventArgs e) {
            if (this.KeyChanged != null)
                this.KeyChanged(this, e);
        }

        [Category("Appearance")]
        [DefaultValue(Keys.None)]
        public Keys Key {
            get {
                return _key;
            }

            set {
                // Setting the same value again neither rewrites the text nor raises KeyChanged.
                if (this._key != value) {
                    this._key = value;
                    UpdateText();

                    this.OnKeyChanged(EventArgs.Empty);
                }
            }
        }

        private void BeginEditing() {
            // A new edit may only start from the idle state that EndEditing leaves, with nothing
            // pending.
            if (_editing || _editingModifiers != Keys.None || _editingKey != Keys.None)
                throw new InvalidOperationException();

            _editing = true;
        }

        private void EndEditing() {
            if (!_editing)
                throw new InvalidOperationException();

            // Commits through the Key setter, so KeyChanged fires only when the combination
            // differs. Ending with nothing pending sets Key to None.
            Key               = _editingKey | _editingModifiers;
            _editing          = false;
            _editingKey       = _editingModifiers = Keys.None;
        }

        private void ProcessKey(KeyEventType eventType, Keys key) {
            Boolean       extended = ((key & Utility.ExtendedKey) == Utility.ExtendedKey);
            Boolean       isModifier = Utility.IsModifierKey(key);

            switch (eventType) {
                case KeyEventType.Down:
                {
                    if (!_editing)
                        BeginEditing();

                    // Modifiers are read again on every press, so a modifier released before this
                    // press drops out of the pending combination.
                    _editingModifiers = (key & (Keys.Shift | Keys.Control | Keys.Alt | Utility.WindowsModifier));

                    if (!isModifier)
                        _editingKey     = Utility.NormalizeKeyCode(key & Keys.KeyCode, extended);

                    break;
                }

                case KeyEventType.Up:
                {
                    if (_editing) {
                        // Once a key is pending, a modifier released before it stays in the
                        // combination.
                        if (_editingKey == Keys.None)
                            _editingModifiers = (key & (Keys.Shift | Keys.Control | Keys.Alt | Utility.WindowsModifier));

                        // Releasing every modifier with no key pressed ends the edit with an empty
                        // combination, which clears Key.
                        if (_editingKey == Keys.None && _editingModifiers == Keys.None) {
                            EndEditing();
                        }
                        else if (!isModifier) {
                            Keys  keyCode = key & Keys.KeyCode;

                            // The first release of Back or Delete commits it as the hot key. A
                            // second release of either in a row, even across separate edits,
                            // empties the combination so Key becomes None, and any other key
                            // resets the count. For example, Ctrl+Delete commits Ctrl+Delete, and
                            // a following Delete clears it.
                            if (keyCode == Keys.Back || keyCode == Keys.Delete) {
                                if (++_deleteCount >= 2) {
                                    _editingModifiers = _editingKey = Keys.None;
                                    _deleteCount = 0;
                                }
                            }
                            else {
                                _deleteCount = 0;
                            }

                            EndEditing();
                        }
                    }

                    break;
                }
            }

            UpdateText();
        }

        private void UpdateText() {
            String  text;

            // While editing, the pending parts are shown. Otherwise the text comes from the
            // committed Key, whose modifier bits and key code share one value.
            if (_editing)
                text = Utility.GetModifierText(_editingModifiers) + Utility.GetKeyText(_editingKey, false);
            else
                text = Utility.GetModifierText(_key) + Utility.GetKeyText(_key, false);

            this.Text = text;
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Window")]
        public override Color BackColor {
            get {
                return base.BackColor;
            }

            set {
                base.BackColor = value;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override String Text {
            get {
                return base.Text;
            }

            set {
                base.Text = value;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Boolean Multiline {
            get {
                return false;
            }

            set {
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override Boolean ShortcutsEnabled {
            get {
                return false;
            }

            set {
            }
        }

        protected override void OnCreateControl() {
            base.OnCreateControl();

            // The cue text is copied to unmanaged memory as UTF-16 for the edit control's cue
            // banner message. It is freed once SendMessage has returned, since the control handles
            // the message before the call returns.
            IntPtr    cueBanner = Marshal.StringToHGlobalUni("Press keys to assign hot key");

            try {
                NativeMethods.SendMessage(this.Handle, NativeMethods.WindowMessages.EditSetCueBanner, IntPtr.Zero, cueBanner);
            }
            finally {
                Marshal.FreeHGlobal(cueBanner);
            }
        }

        protected override void Dispose(Boolean disposing) {
            if (_hook != null) {
                _hook.Dispose();
                _hook = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);

            // Keeps the caret after the last character each time the shown combination changes.
            this.Select(this.TextLength, 0);
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);

            // Key capture runs only while the box has focus.
            _hook.Start();
        }

        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);

            // Commits whatever is pending, so a half-finished combination is kept rather than
            // dropped.
            if (_editing)
                EndEditing();

            // Dispose releases the hook before the window goes, and focus is lost after that.
            if (_hook != null)
                _hook.Stop();
        }

        private KeyInputHook _hook = new KeyInputHook();
        private Keys         _key;
        private Boolean      _editing;
        private Keys         _editingKey;
        private Keys         _editingModifiers;
        private Int32        _deleteCount;
    }
}
