/*
 * Keeps a RoundedCorners value and a RectangleRegionButton in step by translating between the
 * button's RectangleRegion flags and RoundedCorners flags. The constructor seeds the value from
 * the button's current region and subscribes to ValueChanged, converting each new region with
 * RegionsToCorners. OnChanged converts the other way with CornersToRegions, writes the button,
 * then runs the base handler. Only the four corner flags cross between the two enums.
 */
using Switcher.UI.Controls;
using Switcher.Visuals;

namespace Switcher.UI
{
	/// <summary>
	/// Allows controlling the specified RectangleRegionButton for use with <see cref="Switcher.Visuals.RoundedCorners"/>.
	/// </summary>
	public class RoundedCornersButtonValue : ObservableValue<RoundedCorners>
	{
		private RectangleRegionButton _control;

		/// <summary>
		/// Initializes a new instance of the <see cref="RoundedCornersButtonValue"/> class.
		/// </summary>
		/// <param name="control">The RectangleRegionButton.</param>
		public RoundedCornersButtonValue(RectangleRegionButton control)
			: base(RegionsToCorners(control.Value))
		{
			this._control = control;
			this._control.ValueChanged +=
				(a, b) => this.Value = RegionsToCorners(_control.Value);
		}

		/// <summary>
		/// Tests each corner flag on its own, so any combination maps through, and any flag other
		/// than the four corners is dropped. Example: TopLeft | BottomRight gives
		/// RoundedCorners.TopLeft | RoundedCorners.BottomRight, and None gives None.
		/// </summary>
		private static RoundedCorners RegionsToCorners(RectangleRegion value)
		{
			RoundedCorners result = RoundedCorners.None;
			if ((value & RectangleRegion.TopLeft) == RectangleRegion.TopLeft)
			{
				result |= RoundedCorners.TopLeft;
			}
			if ((value & RectangleRegion.TopRight) == RectangleRegion.TopRight)
			{
				result |= RoundedCorners.TopRight;
			}
			if ((value & RectangleRegion.BottomLeft) == RectangleRegion.BottomLeft)
			{
				result |= RoundedCorners.BottomLeft;
			}
			if ((value & RectangleRegion.BottomRight) == RectangleRegion.BottomRight)
			{
				result |= RoundedCorners.BottomRight;
			}
			return result;
		}

		/// <summary>
		/// Mirrors RegionsToCorners, so a value holding only corner flags survives a round trip
		/// through both methods unchanged.
		/// </summary>
		private static RectangleRegion CornersToRegions(RoundedCorners value)
		{
			RectangleRegion result = RectangleRegion.None;
			if ((value & RoundedCorners.TopLeft) == RoundedCorners.TopLeft)
			{
				result |= RectangleRegion.TopLeft;
			}
			if ((value & RoundedCorners.TopRight) == RoundedCorners.TopRight)
			{
				result |= RectangleRegion.TopRight;
			}
			if ((value & RoundedCorners.BottomLeft) == RoundedCorners.BottomLeft)
			{
				result |= RectangleRegion.BottomLeft;
			}
			if ((value & RoundedCorners.BottomRight) == RoundedCorners.BottomRight)
			{
				result |= RectangleRegion.BottomRight;
			}
			return result;
		}

		/// <summary>
		/// Called when <see cref="ObservableValue{T}.Changed"/> is raised.
		/// </summary>
		/// <param name="e">The <see cref="ObservableValueEventArgs{T}"/> instance containing the event data.</param>
		protected override void OnChanged(ObservableValueEventArgs<RoundedCorners> e)
		{
			// The button is written before base.OnChanged runs, so Changed handlers see the button
			// already showing the new corners.
			this._control.Value = CornersToRegions(e.NewValue);
			base.OnChanged(e);
		}
	}
}
