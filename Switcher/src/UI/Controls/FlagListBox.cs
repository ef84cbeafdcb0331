using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
	/// <summary>
	/// A panel of check boxes, one for each flag, whose <see cref="P:Value"/> is the OR of the
	/// checked flags.
	/// </summary>
	public class FlagListBox : FlowLayoutPanel
	{
		private uint				_value;

		/// <summary>
		/// Occurs when the value of the <see cref="P:Value"/> property has changed.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raises the <see cref="E:ValueChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the flags. Writing the current value back raises no <see cref="E:ValueChanged"/>.
		/// </summary>
		[Category("Data")]
		public uint Value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					// The value is stored before the boxes are updated, so their CheckedChanged
					// handlers compute this same value and raise nothing more.
					_value = value;
					foreach (Control control in Controls)
					{
						CheckBox checkBox = (CheckBox)control;
						uint flag = (uint)checkBox.Tag;
						checkBox.Checked = (value & flag) == flag;
					}
					OnValueChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Adds a check box for the specified flag.
		/// </summary>
		/// <param name="text">The text of the check box.</param>
		/// <param name="flag">The flag that the check box sets.</param>
		public void AddFlag(string text, uint flag)
		{
			CheckBox checkBox = new CheckBox();
			checkBox.AutoSize = true;
			checkBox.Text = text;
			checkBox.Tag = flag;
			checkBox.Checked = (_value & flag) == flag;
			checkBox.CheckedChanged += delegate
			{
				Value = checkBox.Checked ? (_value | flag) : (_value & ~flag);
			};
			Controls.Add(checkBox);
		}
	}
}
