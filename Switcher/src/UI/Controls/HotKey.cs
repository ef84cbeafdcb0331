using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Switcher.Input;

namespace Switcher.UI.Controls
{
	/// <summary>
	/// Provides a way for a user to input a hotkey.
	/// </summary>
	public class HotKey : TextBox
	{
		private Keys				_key;
		private bool				_editing;
		private Keys				_editingKey, _editingModifiers;
		private int					_deleteCount;

		/// <summary>
		/// The hook is owned by this control; it runs only while the control has focus and is
		/// released in Dispose.
		/// </summary>
		private KeyInputHook		_hook		= new KeyInputHook();

		/// <summary>
		/// Initialises a new <see cref="HotKey"/> instance.
		/// </summary>
		public HotKey()
		{
			base.BackColor = SystemColors.Window;
			base.Multiline = false;
			base.ShortcutsEnabled = false;

			_hook.KeyEvent += (sender, e) =>
			{
				// Every hooked key is marked handled, so while the control is focused keystrokes
				// reach neither the text box nor other handlers.
				e.Handled = true;
				ProcessKey(e.EventType, e.Key);
			};
		}

		/// <summary>
		/// Occurs when the value of the <see cref="P:Key"/> property has changed.
		/// </summary>
		public event EventHandler KeyChanged;

		/// <summary>
		/// Raises the <see cref="E:KeyChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyChanged(EventArgs e)
		{
			if (KeyChanged != null)
				KeyChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the currently selected key.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(Keys.None)]
		public Keys Key
		{
			get { return _key; }
			set
			{
				if (_key != value)
				{
					_key = value;
					UpdateText();
					OnKeyChanged(EventArgs.Empty);
				}
			}
		}

		private void BeginEditing()
		{
			// Editing must start from a cleared state; a leftover key or modifier means an earlier
			// edit never ended.
			if (_editing || _editingModifiers != Keys.None || _editingKey != Keys.None)
				throw new InvalidOperationException();

			_editing = true;
		}

		private void EndEditing()
		{
			if (!_editing)
				throw new InvalidOperationException();

			// The stored value combines the key code and modifier flags into one Keys value, e.g.
			// Control|Shift|K.
			Key = _editingKey | _editingModifiers;
			_editing = false;
			// The buffers are cleared after Key is set, so the next BeginEditing finds them empty.
			_editingKey = _editingModifiers = Keys.None;
		}

		private void ProcessKey(KeyEventType eventType, Keys key)
		{
			bool extended = ((key & Utility.ExtendedKey) == Utility.ExtendedKey);
			bool modifier = Utility.IsModifierKey(key);

			// Set the editing keys
			switch (eventType)
			{
				case KeyEventType.Down:
					if (!_editing)
						BeginEditing();

					// Modifiers are taken from the flags carried with each event, so pressing or
					// releasing Ctrl updates the preview without a key code.
					_editingModifiers = (key & Utility.ModifierKeys);
					if (!modifier)
						_editingKey = Utility.NormalizeKeyCode((key & Keys.KeyCode), extended);
					break;

				case KeyEventType.Up:
					if (_editing)
					{
						// Once a key is pending, a modifier released before it stays in the
						// combination.
						if (_editingKey == Keys.None)
							_editingModifiers = (key & Utility.ModifierKeys);

						// Releasing everything with nothing captured ends the edit with Key set to
						// None.
						if (_editingKey == Keys.None && _editingModifiers == Keys.None)
						{
							EndEditing();
						}
						else if (!modifier)
						{
							// Back or Delete released alone is first stored as the shortcut; a
							// second release in a row clears both buffers, so the edit ends with
							// no shortcut. Any other key resets the count.
							if (((key & Keys.KeyCode) == Keys.Back) || ((key & Keys.KeyCode) == Keys.Delete))
							{
								_deleteCount++;
								if (_deleteCount >= 2)
								{
									_editingKey = Keys.None;
									_editingModifiers = Keys.None;
									_deleteCount = 0;
								}
							}
							else
							{
								_deleteCount = 0;
							}
							// The first non-modifier key release commits, so later releases of
							// held modifiers fall outside editing.
							EndEditing();
						}
					}
					break;
			}

			// Set the text
			UpdateText();
		}

		private void UpdateText()
		{
			// While editing the partial combination is shown; otherwise the committed Key.
			if (_editing)
				Text = (Utility.GetModifierText(_editingModifiers) + Utility.GetKeyText(_editingKey, false));
			else
				Text = (Utility.GetModifierText(_key) + Utility.GetKeyText(_key, false));
		}

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[DefaultValue(typeof(Color), "Window")]
		[Category("Appearance")]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		/// <returns>The text associated with this control.</returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this is a multiline <see cref="T:System.Windows.Forms.TextBox"/> control.
		/// </summary>
		/// <returns>
		/// true if this is a multiline <see cref="T:System.Windows.Forms.TextBox"/> control; otherwise, false. The default is false.
		/// </returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Multiline
		{
			// Always single line and without the context menu, whatever a caller or designer sets.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the shortcut menu for the multiline text box control is enabled.
		/// </summary>
		/// <returns>true if shortcuts are enabled; otherwise, false.</returns>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool ShortcutsEnabled
		{
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets the default cursor for this control.
		/// </summary>
		protected override Cursor DefaultCursor
		{
			get { return SystemCursors.Default; }
		}

		/// <summary>
		/// Raises the <see cref="E:Control.CreateControl"/> event.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Set the cue
			Utility.SetCueText(this, "Press shortcut keys");
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Dispose may run more than once, so the hook is nulled after release; the disposing
			// flag is not checked.
			if (_hook != null)
			{
				_hook.Dispose();
				_hook = null;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.TextChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Every text change puts the caret at the end, so no selection is left to overwrite.
			this.Select(this.TextLength, 0);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			_hook.Start();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			// Losing focus in the middle of an edit commits what was captured before the hook
			// stops.
			if (_editing)
				EndEditing();

			// Dispose releases the hook before the window goes, and focus is lost after that.
			if (_hook != null)
				_hook.Stop();
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"/> to process.</param>
		protected override void WndProc(ref Message m)
		{
			switch ((NativeMethods.WindowMessages)m.Msg)
			{
				// Mouse clicks never reach the text box, so no text can be selected with the
				// mouse; they only give focus and move the caret to the end.
				case NativeMethods.WindowMessages.LeftButtonDown:
				case NativeMethods.WindowMessages.LeftButtonUp:
				case NativeMethods.WindowMessages.LeftButtonDoubleClick:
				case NativeMethods.WindowMessages.RightButtonDown:
				case NativeMethods.WindowMessages.RightButtonUp:
				case NativeMethods.WindowMessages.RightButtonDoubleClick:
				case NativeMethods.WindowMessages.MiddleButtonDown:
				case NativeMethods.WindowMessages.MiddleButtonUp:
				case NativeMethods.WindowMessages.MiddleButtonDoubleClick:
				case NativeMethods.WindowMessages.XButtonDown:
				case NativeMethods.WindowMessages.XButtonUp:
				case NativeMethods.WindowMessages.XButtonDoubleClick:
					// Put the focus in the control and move the caret to the end of the text
					Focus();
					Select(this.TextLength, 0);
					break;

				case NativeMethods.WindowMessages.MouseWheel:
				default:
					base.WndProc(ref m);
					break;
			}
		}
	}
}
