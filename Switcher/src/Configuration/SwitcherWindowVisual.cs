/*
 * Groups the three child visuals and the thumbnail opacity for one window state. Render draws the
 * children into the same bounds, and cloning and disposal handle all three together.
 */
using System;
using System.Drawing;
using Switcher.Visuals;

namespace Switcher.Configuration
{
	/// <summary>
	/// Everything drawn over one window thumbnail in one state: the frame, the number and the
	/// label, drawn in that order, and the opacity of the thumbnail itself.
	/// </summary>
	public class SwitcherWindowVisual :
		Visual
	{
		/// <summary>
		/// The setters below replace a part without disposing the old one; Dispose disposes
		/// whatever part is set at that time.
		/// </summary>
		private SwitcherWindowLabelVisual _label;
		private SwitcherWindowNumberVisual _number;
		private SwitcherWindowFrameVisual _frame;
		/// <summary>
		/// Starts fully opaque; Render does not read it, it is only stored and copied.
		/// </summary>
		private double _thumbnailOpacity = 1.0;

		public SwitcherWindowVisual()
		{
			_label = new SwitcherWindowLabelVisual();
			_number = new SwitcherWindowNumberVisual();
			_frame = new SwitcherWindowFrameVisual();
		}

		protected SwitcherWindowVisual(SwitcherWindowVisual source)
			:
			base(source)
		{
			// The base constructor has already run with source by this point.
			if (source == null) throw new ArgumentNullException("source");

			// Each part is cloned so the copy owns its own children; a null part in source makes
			// this throw.
			_label = (SwitcherWindowLabelVisual)source._label.Clone();
			_number = (SwitcherWindowNumberVisual)source._number.Clone();
			_frame = (SwitcherWindowFrameVisual)source._frame.Clone();
			_thumbnailOpacity = source._thumbnailOpacity;
		}

		public SwitcherWindowLabelVisual Label
		{
			get { return _label; }
			set { _label = value; }
		}

		public SwitcherWindowNumberVisual Number
		{
			get { return _number; }
			set { _number = value; }
		}

		public SwitcherWindowFrameVisual Frame
		{
			get { return _frame; }
			set { _frame = value; }
		}

		/// <summary>
		/// Opacity of the window thumbnail, from 0 to 1.
		/// </summary>
		public double ThumbnailOpacity
		{
			get { return _thumbnailOpacity; }
			set { _thumbnailOpacity = value; }
		}

		public override void Render(RenderContext context, RectangleF bounds)
		{
			// Each part receives the full bounds, not a subdivided area.
			_frame.Render(context, bounds);
			_number.Render(context, bounds);
			_label.Render(context, bounds);
		}

		public override Visual Clone()
		{
			return new SwitcherWindowVisual(this);
		}

		protected override void Dispose(bool disposing)
		{
			// Each part is set to null once disposed, so a second Dispose skips it; this runs
			// whether disposing is true or false.
			if (_label != null) {
				_label.Dispose();
				_label = null;
			}
			if (_number != null) {
				_number.Dispose();
				_number = null;
			}
			if (_frame != null) {
				_frame.Dispose();
				_frame = null;
			}

			base.Dispose(disposing);
		}
	}
}
