using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Switcher.Visuals;

namespace Switcher.UI.Settings
{
    /// <summary>
    /// Provides a preview box for <see cref="Visual"/> objects.
    /// </summary>
    public class VisualPreviewBox : Control
    {
        private Visual _visual;
        private int _number;
        private int _memory;
        private Bitmap[,] _previewWindowBitmaps;
        private ContextMenuStrip _contextMenu;

        public VisualPreviewBox()
        {
            Random random = new Random(Environment.TickCount);
            // The upper bound of Random.Next is exclusive, so the sample number is 1 to 7 and the
            // memory 0 to 18. Both are drawn once, so every repaint shows the same values.
            _number = random.Next(1, 8);
            _memory = random.Next(0, 19);

            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // Indexed [column, row]: [0, 0] is top-left, [2, 0] top-right and [0, 2] bottom-left.
            // The loops below walk all nine cells, so the order of their loop variables does not
            // matter.
            _previewWindowBitmaps = new Bitmap[3, 3];
            _previewWindowBitmaps[0, 0] = Properties.Resources.PreviewWindow_TopLeft;
            _previewWindowBitmaps[1, 0] = Properties.Resources.PreviewWindow_Top;
            _previewWindowBitmaps[2, 0] = Properties.Resources.PreviewWindow_TopRight;
            _previewWindowBitmaps[0, 1] = Properties.Resources.PreviewWindow_Left;
            _previewWindowBitmaps[1, 1] = Properties.Resources.PreviewWindow_Center;
            _previewWindowBitmaps[2, 1] = Properties.Resources.PreviewWindow_Right;
            _previewWindowBitmaps[0, 2] = Properties.Resources.PreviewWindow_BottomLeft;
            _previewWindowBitmaps[1, 2] = Properties.Resources.PreviewWindow_Bottom;
            _previewWindowBitmaps[2, 2] = Properties.Resources.PreviewWindow_BottomRight;

            _contextMenu = new ContextMenuStrip();

            ToolStripItem copyItem = _contextMenu.Items.Add("&Copy");
            copyItem.Click += delegate(Object o, EventArgs e)
            {
                // The copied image always has this fixed size, whatever the size of the control.
                using (Bitmap bitmap = new Bitmap(480, 360))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        this.DrawPreview(graphics, new RectangleF(PointF.Empty, bitmap.Size));
                    }

                    Clipboard.SetImage(bitmap);
                }
            };

            ContextMenuStrip = _contextMenu;

            this.Disposed += delegate(Object o, EventArgs e)
            {
                _contextMenu.Dispose();
                for (int y = 0; y < _previewWindowBitmaps.GetLength(0); y++)
                {
                    for (int x = 0; x < _previewWindowBitmaps.GetLength(1); x++)
                    {
                        _previewWindowBitmaps[y, x].Dispose();
                    }
                }
            };
        }

        public Visual Visual
        {
            get
            {
                return _visual;
            }

            set
            {
                // Only a new reference triggers a repaint. Changes made inside the same Visual
                // need an explicit Refresh.
                if (_visual != value)
                {
                    _visual = value;
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Nine-slice drawing: corners keep their bitmap size, edges stretch along one axis and the
        /// center fills the rest. For example, with 10-pixel corners in 480-pixel bounds, the top
        /// edge spans 10 to 470.
        /// </summary>
        private void DrawPreviewWindow(Graphics graphics, RectangleF bounds)
        {
            Bitmap[,] previewBitmaps = _previewWindowBitmaps;
            RectangleF[,] boundses = new RectangleF[3, 3];

            for (int y = 0; y < boundses.GetLength(0); y++)
            {
                for (int x = 0; x < boundses.GetLength(1); x++)
                {
                    boundses[y, x] = new RectangleF(Point.Empty, previewBitmaps[y, x].Size);
                }
            }

            boundses[0, 0] = Utility.Anchor(boundses[0, 0], bounds, ContentAlignment.TopLeft);
            boundses[2, 0] = Utility.Anchor(boundses[2, 0], bounds, ContentAlignment.TopRight);
            boundses[0, 2] = Utility.Anchor(boundses[0, 2], bounds, ContentAlignment.BottomLeft);
            boundses[2, 2] = Utility.Anchor(boundses[2, 2], bounds, ContentAlignment.BottomRight);

            boundses[1, 0] = RectangleF.FromLTRB(boundses[0, 0].Right, bounds.Top, boundses[2, 0].Left, bounds.Top + previewBitmaps[1, 0].Height);
            boundses[0, 1] = RectangleF.FromLTRB(bounds.Left, boundses[0, 0].Bottom, bounds.Left + previewBitmaps[0, 1].Width, boundses[0, 2].Top);
            boundses[2, 1] = RectangleF.FromLTRB(bounds.Right - previewBitmaps[2, 1].Width, boundses[2, 0].Bottom, bounds.Right, boundses[2, 2].Top);
            boundses[1, 2] = RectangleF.FromLTRB(boundses[0, 2].Right, bounds.Bottom - previewBitmaps[1, 2].Height, boundses[2, 2].Left, bounds.Bottom);
            boundses[1, 1] = RectangleF.FromLTRB(boundses[0, 1].Right, boundses[0, 1].Top, boundses[2, 1].Left, boundses[2, 1].Bottom);

            for (int y = 0; y < boundses.GetLength(0); y++)
            {
                for (int x = 0; x < boundses.GetLength(1); x++)
                {
                    // When the bounds are smaller than the corners, edge and center rectangles get
                    // zero or negative size. Those count as empty and are not drawn.
                    if (!boundses[y, x].IsEmpty)
                    {
                        graphics.DrawImage(previewBitmaps[y, x], boundses[y, x]);
                    }
                }
            }
        }


        private void DrawPreview(Graphics graphics, RectangleF bounds)
        {
            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            graphics.PixelOffsetMode = PixelOffsetMode.Half;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            this.DrawPreviewWindow(graphics, bounds);

            if (_visual != null)
            {
                // These keys match the macros offered by the window visual editor, so each macro
                // shows a sample value in the preview.
                RenderContext context = new RenderContext(graphics);
                context.Resources["title"] = "Untitled - Notepad";
                context.Resources["icon"] = Switcher.Configuration.ResourceCache.AppIcon;
                context.Resources["number"] = _number;
                context.Resources["filename"] = "Notepad.exe";
                context.Resources["process"] = "Notepad";
                context.Resources["memory"] = _memory;

                _visual.Render(context, bounds);
            }
        }

        protected override Padding DefaultPadding
        {
            get
            {
                return new Padding(0);
            }
        }

        /// <summary>
        /// Left empty because the control is Opaque and OnPaint covers the whole client area, so
        /// erasing first would only add flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        { }

        protected override void OnPaint(PaintEventArgs e)
        {
            DrawPreview(e.Graphics, new Rectangle(Point.Empty, ClientSize));
        }
    }
}
