/*
 * Draws a divider row for a TileListBox: it fills its area with the window color, then draws a
 * light line at the top padding and a darker line one pixel below and one pixel further in, both
 * inset by the side padding. Its height is those two lines plus the vertical padding.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI.Controls
{
    public class SeparatorListItem : TileListItem
    {
        public SeparatorListItem()
        {
            Padding = new Padding(6, 1, 6, 1);
        }

        public override void Draw(Graphics graphics, Control parent, TileListDrawStates state)
        {
            SizeF size = Measure(graphics, parent);

            graphics.FillRectangle(
                SystemBrushes.Window,
                0,
                0,
                size.Width,
                size.Height);

            Padding padding = this.Padding;

            graphics.DrawLine(
                SystemPens.Control,
                padding.Left,
                padding.Top,
                parent.ClientSize.Width - padding.Right,
                padding.Top);

            graphics.DrawLine(
                SystemPens.ControlDark,
                padding.Left + 1,
                padding.Top + 1,
                parent.ClientSize.Width - padding.Right - 1,
                padding.Top + 1);
        }

        public override SizeF Measure(Graphics graphics, Control parent)
        {
            // With the padding set in the constructor (1 top, 1 bottom) this gives 2 + 2 = 4
            // pixels high and the parent's full client width.
            return new SizeF(parent.ClientSize.Width, 2 + Padding.Vertical);
        }
    }
}
