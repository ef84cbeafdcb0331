using System.Drawing;
using Switcher.UI.Controls;

namespace Switcher.UI
{
	/// <summary>
	/// Allows controlling the specified ColorButton using its Color property.
	/// </summary>
	public class ColorButtonValue : ObservableValue<Color>
	{
		private ColorButton _control;

		/// <summary>
		/// Initializes a new instance of the <see cref="ColorButtonValue"/> class.
		/// </summary>
		/// <param name="control">The ColorButton.</param>
		public ColorButtonValue(ColorButton control) : base(control.Color)
		{
			this._control = control;
			// Mirrors user color picks into the observable value.
			this._control.ColorChanged += (a, b) => this.Value = _control.Color;
		}

		/// <summary>
		/// Called when <see cref="ObservableValue{T}.Changed"/> is raised.
		/// </summary>
		/// <param name="e">The <see cref="ObservableValueEventArgs{T}"/> instance containing the event data.</param>
		protected override void OnChanged(ObservableValueEventArgs<Color> e)
		{
			// Keeps the button showing the current color after a programmatic change.
			_control.Color = e.NewValue;
			base.OnChanged(e);
		}
	}
}
