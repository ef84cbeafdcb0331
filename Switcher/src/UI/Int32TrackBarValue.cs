using System;
using System.Windows.Forms;
using Switcher.Visuals;

namespace Switcher.UI
{
	/// <summary>
	/// Allows controlling the specified Int32 TrackBar using its Value property.
	/// </summary>
	public class Int32TrackBarValue : ObservableValue<int>
	{
		private TrackBar _control;

		/// <summary>
		/// Initializes a new instance of the <see cref="Int32TrackBarValue"/> class.
		/// </summary>
		/// <param name="control">The TrackBar.</param>
		public Int32TrackBarValue(TrackBar control) : base(control.Value)
		{
			this._control = control;
			// Keeps the value in step when the user drags the slider.
			this._control.ValueChanged += (a, b) => Value = _control.Value;
		}

		/// <summary>
		/// Called when <see cref="ObservableValue{T}.Changed"/> is raised.
		/// </summary>
		/// <param name="e">The <see cref="ObservableValueEventArgs{T}"/> instance containing the event data.</param>
		protected override void OnChanged(ObservableValueEventArgs<int> e)
		{
			// Pushes programmatic changes back onto the slider; the control's own range limits
			// still apply.
			this._control.Value = e.NewValue;
			base.OnChanged(e);
		}
	}
}
