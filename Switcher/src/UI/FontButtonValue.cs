using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

namespace Switcher.UI
{
	/// <summary>
	/// Allows controlling the specified Button for choosing a font, shown in its Text property.
	/// </summary>
	public class FontButtonValue : ObservableValue<Font>
	{
		private Button _control;

		/// <summary>
		/// Treats every pair as unequal, so assigning a font always raises Changed even when it
		/// matches the current one.
		/// </summary>
		private class FalseComparer<T> : IEqualityComparer<T>
		{
			public bool Equals(T x, T y)
			{
				return false;
			}

			public int GetHashCode(T obj)
			{
				if (obj != null)
				{
					return obj.GetHashCode();
				}
				return 0;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FontButtonValue"/> class.
		/// </summary>
		/// <param name="control">The Button.</param>
		public FontButtonValue(Button control)
			: base(SystemFonts.DefaultFont, new FalseComparer<Font>())
		{
			this._control = control;
			this._control.Click += (a, b) =>
			{
				using (FontDialog dialog = new FontDialog())
				{
					// Opens the dialog on the current font; Value is only replaced when the user
					// confirms with OK.
					dialog.Font = Value;
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						Value = dialog.Font;
					}
				}
			};
		}

		/// <summary>
		/// Called when <see cref="ObservableValue{T}.Changed"/> is raised.
		/// </summary>
		/// <param name="e">The <see cref="ObservableValueEventArgs{T}"/> instance containing the event data.</param>
		protected override void OnChanged(ObservableValueEventArgs<Font> e)
		{
			TypeConverter fontConverter =
				TypeDescriptor.GetConverter(typeof(Font));
			// Shows the font as text through the standard Font type converter.
			this._control.Text = fontConverter.ConvertToString(e.NewValue);
			base.OnChanged(e);
		}
	}
}
