/*
 * Holds the switcher's visual settings as an XML-backed setting object stored under the
 * VisualSettings key. The per-state window visuals are read through Window. Loading uses an XML
 * loader that also knows the namespaces of the visual and SwitcherVisuals types. A reset first
 * runs the base reset, then writes explicit defaults for the Normal and Selected window states.
 */
using System.Drawing;
using System.Xml;

namespace Switcher.Configuration
{
	public class SwitcherVisualSettings :
		XmlSettingObject<SwitcherSettingKey, SwitcherVisuals>
	{
		public SwitcherVisualSettings(KeyedSettings<SwitcherSettingKey> settings)
			:
			base(settings, SwitcherSettingKey.VisualSettings)
		{ }

		public SwitcherVisuals.SwitcherWindowVisualCollection Window
		{
			get { return Data.Window; }
		}

		/// <summary>
		/// Adds the CLR namespaces of the Visual types and the SwitcherVisuals types to the loader,
		/// along with the settings' own XML namespace.
		/// </summary>
		protected override XmlLoader CreateLoader(XmlDocument document)
		{
			var loader = new XmlLoader(document, Namespace);
			loader.AddNamespace(typeof(Switcher.Visuals.Visual).Namespace);
			loader.AddNamespace(typeof(SwitcherVisuals).Namespace);

			return loader;
		}

		/// <summary>
		/// The base reset runs first, so these assignments override whatever it produced for the
		/// two states. Other states, and the Normal frame, keep the base values.
		/// </summary>
		protected override void ResetValue()
		{
			base.ResetValue();

			{
				// The same variable is reused for the Selected state further down.
				SwitcherWindowVisual s = Window[SwitcherWindowVisualState.Normal];

				s.Label.Alignment = ContentAlignment.TopLeft;
				s.Label.BackgroundColor1 = Color.Black;
				s.Label.BackgroundColor2 = Color.FromArgb(32, 97, 176);
				s.Label.BackgroundColorAngle = 45;
				s.Label.BackgroundRadius = 10;
				s.Label.BackgroundRoundedCorners = Switcher.Visuals.RoundedCorners.BottomRight;
				s.Label.BackgroundVisible = true;
				s.Label.Color = Color.White;
				s.Label.Font = new System.Drawing.Font("Segoe UI", 11f);
				s.Label.Padding = 6;
				// In the Normal state, the label shows only the icon placeholder. The Selected
				// state adds "{title}" after it.
				s.Label.Text = "{icon:24,24} ";
				s.Label.Visible = true;

				s.Number.Alignment = ContentAlignment.MiddleCenter;
				s.Number.BackgroundVisible = false;
				s.Number.Color = Color.FromArgb(128, 0, 0, 255);
				s.Number.Font = new System.Drawing.Font("Segoe UI", 72f, System.Drawing.FontStyle.Bold);
				s.Number.Visible = true;

				// Same label and number styling as Normal, with a visible gradient frame that goes
				// from transparent to translucent blue and has no border.
				s = Window[SwitcherWindowVisualState.Selected];
				s.Label.Alignment = ContentAlignment.TopLeft;
				s.Label.BackgroundColor1 = Color.Black;
				s.Label.BackgroundColor2 = Color.FromArgb(32, 97, 176);
				s.Label.BackgroundColorAngle = 45;
				s.Label.BackgroundRadius = 10;
				s.Label.BackgroundRoundedCorners = Switcher.Visuals.RoundedCorners.BottomRight;
				s.Label.BackgroundVisible = true;
				s.Label.Color = Color.White;
				s.Label.Font = new System.Drawing.Font("Segoe UI", 11f);
				s.Label.Padding = 6;
				s.Label.Text = "{icon:24,24} {title}";
				s.Label.Visible = true;

				s.Frame.BackgroundColor1 = Color.Transparent;
				s.Frame.BackgroundColor2 = Color.FromArgb(192, 0, 0, 255);
				s.Frame.BackgroundColorAngle = 45;
				s.Frame.BackgroundVisible = true;
				s.Frame.BorderVisible = false;
				s.Frame.Visible = true;

				s.Number.Alignment = ContentAlignment.MiddleCenter;
				s.Number.BackgroundVisible = false;
				s.Number.Color = Color.FromArgb(128, 0, 0, 255);
				s.Number.Font = new System.Drawing.Font("Segoe UI", 72f, System.Drawing.FontStyle.Bold);
				s.Number.Visible = true;
			}
		}

		protected override string Namespace
		{
			get { return @"http://schemas.insentient.net/Switcher/VisualSettings/2.0"; }
		}

		protected override string Description
		{
			get { return "visual settings"; }
		}
	}
}
