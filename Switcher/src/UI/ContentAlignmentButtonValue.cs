using System.Drawing;
using Switcher.UI.Controls;

namespace Switcher.UI
{
	/// <summary>
	/// Allows controlling the specified RectangleRegionButton for use with a <see cref="ContentAlignment"/>.
	/// </summary>
	public class ContentAlignmentButtonValue : ObservableValue<ContentAlignment>
	{
		private RectangleRegionButton _control;

		/// <summary>
		/// Initializes a new instance of the <see cref="ContentAlignmentButtonValue"/> class.
		/// </summary>
		/// <param name="control">The RectangleRegionButton.</param>
		public ContentAlignmentButtonValue(RectangleRegionButton control)
			: base((ContentAlignment)control.Value)
		{
			this._control = control;
			this._control.ValueChanged +=
				(a, b) => this.Value = (ContentAlignment)_control.Value;
		}

		/// <summary>
		/// Called when <see cref="ObservableValue{T}.Changed"/> is raised.
		/// </summary>
		/// <param name="e">The <see cref="ObservableValueEventArgs{T}"/> instance containing the event data.</param>
		protected override void OnChanged(ObservableValueEventArgs<ContentAlignment> e)
		{
			// Casts back to the control's enum for display; relies on the same numeric match.
			this._control.Value = (RectangleRegion)e.NewValue;
			base.OnChanged(e);
		}
	}
}
