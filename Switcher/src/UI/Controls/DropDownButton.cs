/*
 * Presents a drop-down button as a Panel hosting a one-item ToolStrip whose StripButton supplies
 * the drop-down behavior. Most public properties forward straight to that button, and the
 * OnXxxChanged overrides copy the panel's text, font, colors and size onto it. ButtonRenderer
 * suppresses the host strip's border and background so that only the button and its opened
 * drop-down are painted. IsDropDownMenu takes effect only when the button creates its default
 * drop-down, which happens on the first access to DropDown, for example through DropDownItems.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
	public class DropDownButton : Panel
	{
		/// <summary>
		/// Draws the border and background only for the drop-down, so the host strip looks like a
		/// bare button.
		/// </summary>
		private sealed class ButtonRenderer : ToolStripProfessionalRenderer
		{
			public ButtonRenderer()
			{
				// Square corners, so the drop-down border meets the button cleanly.
				RoundedEdges = false;
			}

			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
				if (e.ToolStrip is ToolStripDropDown)
				{
					base.OnRenderToolStripBorder(e);
				}
			}

			protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
			{
				if (e.ToolStrip is ToolStripDropDown)
				{
					base.OnRenderToolStripBackground(e);
				}
			}
		}

		private sealed class StripButton : ToolStripDropDownButton
		{
			/// <summary>
			/// Read by CreateDefaultDropDown; changing it after the drop-down exists does not
			/// replace that drop-down.
			/// </summary>
			private bool _isMenu = true;

			public bool IsMenu
			{
				get
				{
					return _isMenu;
				}
				set
				{
					_isMenu = value;
				}
			}

			public StripButton()
			{
				base.DisplayStyle = ToolStripItemDisplayStyle.Text;
				base.Image = null;
				base.Text = "Button";
			}

			protected override ToolStripDropDown CreateDefaultDropDown()
			{
				ToolStripDropDown result;
				if (_isMenu)
				{
					result = new ToolStripDropDownMenu();
				}
				else
				{
					result = new ToolStripDropDown();
				}
				// Links the drop-down back to this button so the ToolStrip machinery treats it as
				// this item's drop-down.
				result.OwnerItem = this;
				return result;
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				// With DisplayStyle None, the button is painted as a solid swatch of ForeColor
				// with 3D borders derived from that color, instead of text or an image.
				if (DisplayStyle == ToolStripItemDisplayStyle.None)
				{
					Color foreColor = ForeColor;
					Rectangle rectangle = new Rectangle(0, 0, Width, Height);
					using (SolidBrush brush = new SolidBrush(foreColor))
					{
						e.Graphics.FillRectangle(brush, rectangle);
					}
					// For colors darker than 0.25 brightness, the shadow is lightened, because
					// darkening a near-black color would leave no visible edge.
					bool isDark = foreColor.GetBrightness() < 0.25f;
					Color lightLight = ControlPaint.LightLight(foreColor);
					Color shadow = isDark ? ControlPaint.Light(foreColor) : ControlPaint.Dark(foreColor);
					Color darkShadow = isDark ? ControlPaint.Dark(foreColor) : ControlPaint.DarkDark(foreColor);
					// DrawBorder takes left, top, right and bottom in that order. Pressed draws
					// the darkest color on the left and top for a sunken look.
					if (base.Pressed)
					{
						ControlPaint.DrawBorder(e.Graphics, rectangle, darkShadow, 1, ButtonBorderStyle.Solid, darkShadow, 1, ButtonBorderStyle.Solid, shadow, 1, ButtonBorderStyle.Solid, shadow, 1, ButtonBorderStyle.Solid);
					}
					else if (base.Selected)
					{
						// Hover gives a raised look: an outer ring with the darker color on the
						// right and bottom, and an inner ring lit on the left and top.
						ControlPaint.DrawBorder(e.Graphics, rectangle, shadow, 1, ButtonBorderStyle.Solid, shadow, 1, ButtonBorderStyle.Solid, darkShadow, 1, ButtonBorderStyle.Solid, darkShadow, 1, ButtonBorderStyle.Solid);
						Rectangle bounds = rectangle;
						bounds.Inflate(-1, -1);
						ControlPaint.DrawBorder(e.Graphics, bounds, lightLight, 1, ButtonBorderStyle.Solid, lightLight, 1, ButtonBorderStyle.Solid, shadow, 1, ButtonBorderStyle.Solid, shadow, 1, ButtonBorderStyle.Solid);
					}
					else
					{
						ControlPaint.DrawBorder(e.Graphics, rectangle, darkShadow, 1, ButtonBorderStyle.Solid, darkShadow, 1, ButtonBorderStyle.Solid, darkShadow, 1, ButtonBorderStyle.Solid, darkShadow, 1, ButtonBorderStyle.Solid);
					}
					// Parent is the host ToolStrip. The focus rectangle is inset 2 pixels on each
					// side; a 20x20 button gets a 16x16 rectangle at (2,2).
					if (base.Parent.Focused)
					{
						Rectangle focusBounds = rectangle;
						focusBounds.Offset(2, 2);
						focusBounds.Width -= 4;
						focusBounds.Height -= 4;
						ControlPaint.DrawFocusRectangle(e.Graphics, focusBounds, foreColor, foreColor);
					}
				}
				else
				{
					base.OnPaint(e);
				}
			}

			protected override void OnDropDownShow(EventArgs e)
			{
				// Focuses the strip before opening the drop-down, so the swatch paints its focus
				// cue while the drop-down is shown.
				base.Parent.Focus();
				base.OnDropDownShow(e);
			}
		}

		/// <summary>
		/// The strip fills the panel and holds only _button.
		/// </summary>
		private ToolStrip _toolStrip = new ToolStrip();

		private StripButton _button = new StripButton();

		[DefaultValue(ToolStripItemDisplayStyle.Text)]
		[Category("Appearance")]
		public virtual ToolStripItemDisplayStyle DisplayStyle
		{
			get
			{
				return _button.DisplayStyle;
			}
			set
			{
				_button.DisplayStyle = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(null)]
		public Image Image
		{
			get
			{
				return _button.Image;
			}
			set
			{
				_button.Image = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(ContentAlignment.MiddleCenter)]
		public ContentAlignment ImageAlign
		{
			get
			{
				return _button.ImageAlign;
			}
			set
			{
				_button.ImageAlign = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(typeof(Color), "Transparent")]
		public Color ImageTransparentColor
		{
			get
			{
				return _button.ImageTransparentColor;
			}
			set
			{
				_button.ImageTransparentColor = value;
			}
		}

		[DefaultValue(true)]
		[Category("Appearance")]
		[Description("Indicates if the drop-down is a menu or a panel.")]
		public virtual bool IsDropDownMenu
		{
			get
			{
				return _button.IsMenu;
			}
			set
			{
				_button.IsMenu = value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(ContentAlignment.MiddleCenter)]
		public virtual ContentAlignment TextAlign
		{
			get
			{
				return _button.TextAlign;
			}
			set
			{
				_button.TextAlign = value;
			}
		}

		[DefaultValue(true)]
		[Category("Appearance")]
		public virtual bool ShowDropDownArrow
		{
			get
			{
				return _button.ShowDropDownArrow;
			}
			set
			{
				_button.ShowDropDownArrow = value;
			}
		}

		[Category("Data")]
		public ToolStripItemCollection DropDownItems => _button.DropDown.Items;

		/// <summary>
		/// Opens the drop-down or closes it through the button; reading it reports whether the
		/// drop-down is currently visible.
		/// </summary>
		protected bool DropDownVisible
		{
			get
			{
				return _button.DropDown.Visible;
			}
			set
			{
				if (value)
				{
					_button.ShowDropDown();
				}
				else
				{
					_button.DropDown.Close();
				}
			}
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		[DefaultValue("")]
		[Category("Appearance")]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		public DropDownButton()
		{
			// Sets AutoSize to true so it matches the DefaultValue attribute declared on the
			// AutoSize override.
			base.AutoSize = true;
			_toolStrip.AutoSize = true;
			_toolStrip.Dock = DockStyle.Fill;
			_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			_toolStrip.Padding = new Padding(0);
			_toolStrip.Renderer = new ButtonRenderer();
			_toolStrip.ShowItemToolTips = false;
			_toolStrip.TabStop = true;
			// Repaints the strip when it loses focus, so the swatch's focus rectangle disappears.
			_toolStrip.LostFocus += delegate
			{
				_toolStrip.Invalidate();
			};
			_button.AutoSize = true;
			_button.ImageTransparentColor = Color.Transparent;
			_button.Margin = new Padding(0);
			_button.Padding = new Padding(0);
			Controls.Add(_toolStrip);
			_toolStrip.Items.Add(_button);
		}

		protected override void OnAutoSizeChanged(EventArgs e)
		{
			if (base.AutoSize)
			{
				_toolStrip.AutoSize = true;
				_button.AutoSize = true;
			}
			else
			{
				_toolStrip.AutoSize = false;
				_button.AutoSize = false;
				// Without auto-size, the button is kept at the panel's size; OnSizeChanged
				// maintains this from then on.
				_button.Size = base.Size;
			}
			base.OnAutoSizeChanged(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			_button.BackColor = base.BackColor;
			base.OnBackColorChanged(e);
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			_button.ForeColor = base.ForeColor;
			base.OnForeColorChanged(e);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			// The base handler runs first, then the resulting font is copied to the button;
			// OnTextChanged follows the same order.
			base.OnFontChanged(e);
			_button.Font = base.Font;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			if (!_button.AutoSize)
			{
				_button.Size = base.Size;
			}
			base.OnSizeChanged(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			_button.Text = base.Text;
		}
	}
}
