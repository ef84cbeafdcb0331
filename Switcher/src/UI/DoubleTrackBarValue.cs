using System;
using System.Windows.Forms;
using Switcher.Visuals;

namespace Switcher.UI
{
	/// <summary>
	/// Allows controlling the specified double TrackBar using its Value property.
	/// </summary>
	public class DoubleTrackBarValue : ObservableValue<double>
	{
		private TrackBar _control;
		private double _transformToControlScale;
		private double _transformToControlOffset;

		/// <summary>
		/// Initializes a new instance of the <see cref="DoubleTrackBarValue"/> class.
		/// </summary>
		/// <param name="control">The TrackBar.</param>
		public DoubleTrackBarValue(TrackBar control) : this(control, 1, 0) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="DoubleTrackBarValue"/> class.
		/// </summary>
		/// <param name="control">The TrackBar.</param>
		public DoubleTrackBarValue(TrackBar control,
			double transformToControlScale, double transformToControlOffset)
			: base((control.Value - transformToControlOffset) / transformToControlScale)
		{
			this._control = control;
			this._transformToControlScale = transformToControlScale;
			this._transformToControlOffset = transformToControlOffset;
			// The control stores scaled integers; the handler maps back, so with scale 10 and
			// offset 0 a slider position of 25 gives 2.5.
			this._control.ValueChanged +=
				(a, b) => this.Value = (_control.Value - _transformToControlOffset) / _transformToControlScale;
		}

		/// <summary>
		/// Called when <see cref="ObservableValue{T}.Changed"/> is raised.
		/// </summary>
		/// <param name="e">The <see cref="ObservableValueEventArgs{T}"/> instance containing the event data.</param>
		protected override void OnChanged(ObservableValueEventArgs<double> e)
		{
			// Rounds to the nearest slider step; 2.46 with scale 10 becomes 25, so values finer
			// than one step are lost.
			this._control.Value = (int)Math.Round(e.NewValue * _transformToControlScale + _transformToControlOffset);
			base.OnChanged(e);
		}
	}
}
