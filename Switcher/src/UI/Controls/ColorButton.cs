using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
	/// <summary>
	/// A button that shows a color and lets the user pick another one from a <see cref="ColorDialog"/>.
	/// </summary>
	public class ColorButton : Button
	{
		private Color				_color		= Color.Black;

		/// <summary>
		/// Occurs when the value of the <see cref="P:Color"/> property has changed.
		/// </summary>
		public event EventHandler ColorChanged;

		/// <summary>
		/// Raises the <see cref="E:ColorChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnColorChanged(EventArgs e)
		{
			if (ColorChanged != null)
				ColorChanged(this, e);
		}

		/// <summary>
		/// Gets or sets the color shown by the button.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Black")]
		public Color Color
		{
			get { return _color; }
			set
			{
				if (_color != value)
				{
					_color = value;
					Invalidate();
					OnColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Click"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = _color;
				// Cancel leaves the color as it was.
				if (dialog.ShowDialog(this) == DialogResult.OK)
					Color = dialog.Color;
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
		/// </summary>
		/// <param name="pevent">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);

			// The color fills the face inside a 6-pixel border, so the button edge stays visible.
			Rectangle r = ClientRectangle;
			r.Inflate(-6, -6);
			if (r.Width > 0 && r.Height > 0)
			{
				using (Brush brush = new SolidBrush(_color))
					pevent.Graphics.FillRectangle(brush, r);
				pevent.Graphics.DrawRectangle(SystemPens.ControlDark, r);
			}
		}
	}
}
