/*
 * Keeps a form's bounds and opacity in step with the overlay's fractional Bounds and Opacity,
 * writing to the form only when the rounded rectangle or the opacity differs from what was last
 * written. The layer, bounds and opacity hooks all route to the one Update method, so any change
 * re-syncs both values.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.Windowing
{
    public class ControlOverlayWindow : OverlayWindow
    {
        private Rectangle _formBounds = Rectangle.Empty;
        private double _formOpacity = 1;

        public Control Control
        {
            get { return Form; }
        }

        public Color ColorKey
        {
            get { return Form.TransparencyKey; }
            set { Form.TransparencyKey = value; }
        }

        private void Update()
        {
            double opacity = Opacity;
            // Does nothing while the window is fully transparent and was last written fully
            // transparent. A bounds change made at opacity 0 is applied by the first later call
            // where opacity rises above 0.
            if (opacity > 0 ||
                _formOpacity > 0)
            {
                Rectangle bounds = Rectangle.Round(Bounds);
                if (bounds != _formBounds)
                {
                    Form.Bounds = bounds;
                    _formBounds = bounds;
                }

                if (opacity != _formOpacity)
                {
                    Form.Opacity = opacity;
                    _formOpacity = opacity;
                }
            }
        }

        protected override void UpdateLayer()
        {
            Update();
        }

        protected override void UpdateBounds()
        {
            Update();
        }

        protected override void UpdateOpacity()
        {
            Update();
        }
    }
}
