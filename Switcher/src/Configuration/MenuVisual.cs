/*
 * Defines the configurable visuals drawn for each switcher window: a text visual (label or number)
 * and a frame visual. Each one wraps a lower-level visual with fill and stroke objects and turns
 * their settings into flat public properties that configuration code can set. A hidden background
 * or border is detached from the content but kept in a field, so its settings survive until it is
 * shown again. The copy constructors clone the wrapped content and then take their field
 * references from that clone, so a copy shares no fill or background objects with its source.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Switcher.Visuals;
using System.Windows.Forms;

namespace Switcher.Configuration
{
	/// <summary>
	/// Base for text visuals. It owns a rich-text content visual whose rounded-rectangle background
	/// uses a linear gradient and whose text uses a solid fill.
	/// </summary>
	public abstract class SwitcherWindowTextVisual :
		Visual
	{
		private RichTextVisual _content;
		private RectangleVisual _background;
		private SolidFill _fill;
		private LinearGradientFill _backgroundFill;
		private bool _visible = true;

		/// <summary>
		/// The parts are wired together first, so the default values set through the properties
		/// land in the objects the content actually renders. The background starts attached, so it
		/// is visible by default.
		/// </summary>
		protected SwitcherWindowTextVisual()
		{
			_content = new RichTextVisual();
			_background = new RectangleVisual();
			_fill = new SolidFill();
			_backgroundFill = new LinearGradientFill();

			_content.Background = _background;
			_content.Fill = _fill;
			_background.Fill = _backgroundFill;

			Alignment = ContentAlignment.MiddleCenter;
			Color = Color.FromArgb(255, 255, 255, 255);
			Font = new Font("Segoe UI", 9f);
			Padding = 6;

			BackgroundColorAngle = 45f;
			BackgroundColor1 = Color.FromArgb(224, 0, 0, 0);
			BackgroundColor2 = Color.FromArgb(192, 32, 64, 160);
			BackgroundRadius = 7f;
		}

		/// <summary>
		/// The fields are taken from the cloned content rather than cloned again, so later property
		/// changes reach what the clone renders. If the source's background was hidden, the clone
		/// has none attached, so the stored background is cloned on its own to keep its settings.
		/// </summary>
		protected SwitcherWindowTextVisual(SwitcherWindowTextVisual source)
			:
			base(source)
		{
			// The base constructor has already received the source, so a null source may fail
			// there before this check runs.
			if (source == null) throw new ArgumentNullException("source");

			_visible = source._visible;
			_content = (RichTextVisual)source._content.Clone();
			_background = (_content.Background == null) ? (RectangleVisual)source._background.Clone() : (RectangleVisual)_content.Background;
			_fill = (SolidFill)_content.Fill;
			_backgroundFill = (LinearGradientFill)_background.Fill;
		}

		/// <summary>
		/// Only checked in Render. Changing it keeps the content and its settings as they are.
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		/// <summary>
		/// Attaches or detaches the stored background instead of discarding it. Hiding and then
		/// showing it again keeps the gradient and radius.
		/// </summary>
		public bool BackgroundVisible
		{
			get { return _content.Background != null; }
			set
			{
				_content.Background = value ? _background : null;
			}
		}

		public ContentAlignment Alignment
		{
			get { return _content.Alignment; }
			set { _content.Alignment = value; }
		}

		public Color Color
		{
			get { return _fill.Color; }
			set { _fill.Color = value; }
		}

		public Font Font
		{
			get { return _content.Font; }
			set { _content.Font = value; }
		}

		/// <summary>
		/// Always set as a uniform padding. Because the getter reads Padding.All, it returns -1 if
		/// Content's padding was given different sides elsewhere.
		/// </summary>
		public int Padding
		{
			get { return _content.Padding.All; }
			set { _content.Padding = new Padding(value); }
		}

		public bool StretchHorizontal
		{
			get { return _content.StretchHorizontal; }
			set { _content.StretchHorizontal = value; }
		}

		public bool StretchVertical
		{
			get { return _content.StretchVertical; }
			set { _content.StretchVertical = value; }
		}

		public Color BackgroundColor1
		{
			get { return _backgroundFill.Color1; }
			set { _backgroundFill.Color1 = value; }
		}

		public Color BackgroundColor2
		{
			get { return _backgroundFill.Color2; }
			set { _backgroundFill.Color2 = value; }
		}

		public float BackgroundColorAngle
		{
			get { return _backgroundFill.Angle; }
			set { _backgroundFill.Angle = value; }
		}

		public float BackgroundRadius
		{
			get { return _background.Radius; }
			set { _background.Radius = value; }
		}

		public RoundedCorners BackgroundRoundedCorners
		{
			get { return _background.RoundedCorners; }
			set { _background.RoundedCorners = value; }
		}

		/// <summary>
		/// Exposed to subclasses so each can decide how text is set, as the label and number
		/// variants do differently.
		/// </summary>
		protected RichTextVisual Content
		{
			get { return _content; }
		}

		public override void Render(RenderContext context, RectangleF bounds)
		{
			if (_visible) {
				_content.Render(context, bounds);
			}
		}

		/// <summary>
		/// Releases the content and the stored background separately, because the background may be
		/// detached from the content when hidden.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_content != null) {
				_content.Dispose();
				_content = null;
			}
			if(_background != null) {
				_background.Dispose();
				_background = null;
			}

			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A text visual whose text can be set. It starts with the "{title}" placeholder.
	/// </summary>
	public class SwitcherWindowLabelVisual :
		SwitcherWindowTextVisual
	{
		public SwitcherWindowLabelVisual()
		{
			Text = "{title}";
		}

		protected SwitcherWindowLabelVisual(SwitcherWindowLabelVisual source)
			:
			base(source)
		{ }

		public string Text
		{
			get { return Content.Text; }
			set { Content.Text = value; }
		}

		public override Visual Clone()
		{
			return new SwitcherWindowLabelVisual(this);
		}
	}

	/// <summary>
	/// A text visual with fixed "{number}" text. It has no public Text property, so only the
	/// inherited styling can be configured.
	/// </summary>
	public class SwitcherWindowNumberVisual :
		SwitcherWindowTextVisual
	{
		public SwitcherWindowNumberVisual()
		{
			Content.Text = "{number}";
		}

		protected SwitcherWindowNumberVisual(SwitcherWindowNumberVisual source)
			:
			base(source)
		{ }

		public override Visual Clone()
		{
			return new SwitcherWindowNumberVisual(this);
		}
	}

	/// <summary>
	/// Frame drawn as a rectangle with a gradient background and a gradient-filled border stroke.
	/// </summary>
	public class SwitcherWindowFrameVisual :
		Visual
	{
		private RectangleVisual _content;
		private LinearGradientFill _fill;
		private Stroke _stroke;
		private LinearGradientFill _strokeFill;
		private bool _visible = true;

		public SwitcherWindowFrameVisual()
		{
			_content = new RectangleVisual();
			_fill = new LinearGradientFill();
			_stroke = new Stroke();
			_strokeFill = new LinearGradientFill();

			_content.Fill = _fill;
			_content.Stroke = _stroke;
			_stroke.Fill = _strokeFill;

			BackgroundColorAngle = 45f;
		}

		/// <summary>
		/// Same pattern as the text visual: use the fill and stroke attached to the cloned content
		/// when present. Otherwise clone the source's stored copies so hidden parts keep their
		/// settings.
		/// </summary>
		protected SwitcherWindowFrameVisual(SwitcherWindowFrameVisual source)
			:
			base(source)
		{
			if (source == null) throw new ArgumentNullException("source");

			_visible = source._visible;
			_content = (RectangleVisual)source._content.Clone();
			_fill = (_content.Fill == null) ? (LinearGradientFill)source._fill.Clone() : (LinearGradientFill)_content.Fill;
			_stroke = (_content.Stroke == null) ? source._stroke.Clone() : _content.Stroke;
			_strokeFill = (LinearGradientFill)_stroke.Fill;
		}

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		/// <summary>
		/// Detaches the stroke instead of discarding it, so the border settings persist while it is
		/// hidden.
		/// </summary>
		public bool BorderVisible
		{
			get { return _content.Stroke != null; }
			set {
				_content.Stroke = value ? _stroke : null;
			}
		}

		/// <summary>
		/// Detaches the fill instead of discarding it. While the background is hidden, its colours
		/// and angle can still be set and take effect when it is shown again.
		/// </summary>
		public bool BackgroundVisible
		{
			get { return _content.Fill != null; }
			set {
				_content.Fill = value ? _fill : null;
			}
		}

		public float Radius
		{
			get { return _content.Radius; }
			set { _content.Radius = value; }
		}

		public DashCap BorderDashCap
		{
			get { return _stroke.DashCap; }
			set { _stroke.DashCap = value; }
		}

		public DashStyle BorderDashStyle
		{
			get { return _stroke.DashStyle; }
			set { _stroke.DashStyle = value; }
		}

		public float BorderThickness
		{
			get { return _stroke.Thickness; }
			set { _stroke.Thickness = value; }
		}

		public Color BorderColor1
		{
			get { return _strokeFill.Color1; }
			set { _strokeFill.Color1 = value; }
		}

		public Color BorderColor2
		{
			get { return _strokeFill.Color2; }
			set { _strokeFill.Color2 = value; }
		}

		public float BorderColorAngle
		{
			get { return _strokeFill.Angle; }
			set { _strokeFill.Angle = value; }
		}

		public Color BackgroundColor1
		{
			get { return _fill.Color1; }
			set { _fill.Color1 = value; }
		}

		public Color BackgroundColor2
		{
			get { return _fill.Color2; }
			set { _fill.Color2 = value; }
		}

		public float BackgroundColorAngle
		{
			get { return _fill.Angle; }
			set { _fill.Angle = value; }
		}

		public override void Render(RenderContext context, RectangleF bounds)
		{
			if (_visible) {
				_content.Render(context, bounds);
			}
		}

		public override Visual Clone()
		{
			return new SwitcherWindowFrameVisual(this);
		}

		/// <summary>
		/// Only the content is disposed here. A fill or stroke that is currently detached is not
		/// disposed through it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_content != null) {
				_content.Dispose();
				_content = null;
			}

			base.Dispose(disposing);
		}
	}
}
