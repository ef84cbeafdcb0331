/*
 * Draws the overlay through OnPaint into an offscreen bitmap and pushes it to a layered window
 * with UpdateLayeredWindow, applying Bounds as position and size and Opacity as a constant alpha.
 * Content is repainted only when flagged dirty, which UpdateContent, UpdateLayer or a size change
 * does. A move or opacity change alone re-sends position and alpha with no source surface.
 * _layerBounds and _layerOpacity record what was last sent, so calls that change nothing do no
 * work. OnLoad marks the window layered, and Update returns early until the form handle exists.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Switcher.Windowing
{
    public class GraphicsOverlayWindow : OverlayWindow
    {
        private Rectangle _layerBounds = Rectangle.Empty;
        /// <summary>
        /// Starts at 255 so that a first Update at Opacity 0 still makes one call, which sends
        /// alpha 0 to the window.
        /// </summary>
        private byte _layerOpacity = 255;
        /// <summary>
        /// Set by content changes and by size changes; cleared only once a paint has completed.
        /// </summary>
        private bool _dirtyContent;

        protected void UpdateContent()
        {
            _dirtyContent = true;
            Update();
        }

        /// <summary>
        /// On success the caller owns all three handles and must select the old bitmap back, then
        /// delete the DC and the bitmap, as Update does. On failure they are released and zeroed
        /// and the exception is rethrown. The screen DC is released either way.
        /// </summary>
        private void PaintToDC(out IntPtr hdc, out IntPtr hBitmap, out IntPtr hOldBitmap)
        {
            hdc = IntPtr.Zero;
            hBitmap = IntPtr.Zero;
            hOldBitmap = IntPtr.Zero;

            Size size = Size.Round(Bounds.Size);
            IntPtr screenDC = NativeMethods.GetDC(IntPtr.Zero);
            try
            {
                hBitmap = NativeMethods.CreateCompatibleBitmap(screenDC, size.Width, size.Height);
                hdc = NativeMethods.CreateCompatibleDC(screenDC);
                hOldBitmap = NativeMethods.SelectObject(hdc, hBitmap);

                using (Graphics graphics = Graphics.FromHdc(hdc))
                {
                    graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    using (PaintEventArgs args = new PaintEventArgs(graphics, new Rectangle(0, 0, size.Width, size.Height)))
                    {
                        OnPaint(args);
                    }
                }
            }
            catch
            {
                if (hOldBitmap != IntPtr.Zero)
                {
                    NativeMethods.SelectObject(hdc, hOldBitmap);
                }
                if (hdc != IntPtr.Zero)
                {
                    NativeMethods.DeleteDC(hdc);
                }
                if (hBitmap != IntPtr.Zero)
                {
                    NativeMethods.DeleteObject(hBitmap);
                }
                hdc = IntPtr.Zero;
                hBitmap = IntPtr.Zero;
                hOldBitmap = IntPtr.Zero;
                throw;
            }
            finally
            {
                NativeMethods.ReleaseDC(IntPtr.Zero, screenDC);
            }
        }

        private void Update()
        {
            if (!Form.IsHandleCreated)
            {
                return;
            }

            Rectangle bounds = Rectangle.Round(Bounds);
            // Scales 0..1 to a byte with rounding: 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives
            // 255.5, truncated to 255.
            byte opacity = (byte)(Opacity * 255 + 0.5);

            if (bounds.Size != _layerBounds.Size)
            {
                // force graphics content to be flushed to the window
                _dirtyContent = true;
            }

            // Proceeds when something changed and the window is, or was, visible. For example,
            // going from 200 to 0 sends one last update with alpha 0, and later updates at 0 are
            // skipped.
            if ((opacity > 0 || _layerOpacity > 0) &&
                ((bounds != _layerBounds) || (opacity != _layerOpacity) || _dirtyContent))
            {
                IntPtr hdcSource = IntPtr.Zero;
                // Default handles report IsAllocated as false, so size and source point go out as
                // null pointers and the existing window surface is only moved or re-blended.
                GCHandle handleSourceSize = new GCHandle();
                GCHandle handleSourceLocation = new GCHandle();
                IntPtr hBitmap = IntPtr.Zero;
                IntPtr hOldBitmap = IntPtr.Zero;

                Point pt = bounds.Location;
                NativeMethods.BlendFunction blend = new NativeMethods.BlendFunction();
                blend.BlendOperation = NativeMethods.BlendOperation.SourceOver;
                blend.AlphaFormat = NativeMethods.BlendAlphaFormat.SourceAlpha;
                blend.SourceConstantAlpha = opacity;

                // At opacity 0 no paint happens, and the flag stays set so the next visible update
                // repaints.
                if (_dirtyContent && (opacity > 0))
                {
                    // Painted first: a paint that throws leaves the flag set and pins nothing.
                    PaintToDC(out hdcSource, out hBitmap, out hOldBitmap);

                    _dirtyContent = false;

                    // Pinned so their addresses can be passed as the native size and point. The
                    // source point is (0,0) because the bitmap is exactly the window's size.
                    handleSourceSize = GCHandle.Alloc(bounds.Size, GCHandleType.Pinned);
                    handleSourceLocation = GCHandle.Alloc(new Point(0, 0), GCHandleType.Pinned);
                }

                try
                {
                    // With the Alpha flag, the colour key argument of 0 is not used. SourceAlpha
                    // blends the bitmap's per-pixel alpha together with SourceConstantAlpha.
                    NativeMethods.UpdateLayeredWindow(Form.Handle, IntPtr.Zero, ref pt,
                        handleSourceSize.IsAllocated ? handleSourceSize.AddrOfPinnedObject() : IntPtr.Zero,
                        hdcSource, handleSourceLocation.IsAllocated ? handleSourceLocation.AddrOfPinnedObject() : IntPtr.Zero,
                        0, ref blend, NativeMethods.LayeredWindowFlags.Alpha);
                }
                finally
                {
                    // The old bitmap is selected back before the DC and bitmap are deleted, since
                    // GDI should not delete a bitmap while it is selected into a DC.
                    if (hdcSource != IntPtr.Zero)
                    {
                        NativeMethods.SelectObject(hdcSource, hOldBitmap);
                        NativeMethods.DeleteDC(hdcSource);
                        NativeMethods.DeleteObject(hBitmap);
                    }
                    if (handleSourceLocation.IsAllocated == true)
                    {
                        handleSourceLocation.Free();
                    }
                    if (handleSourceSize.IsAllocated == true)
                    {
                        handleSourceSize.Free();
                    }
                }

                // Recorded only after the call returns, so if painting throws, the same change is
                // retried next time.
                _layerBounds = bounds;
                _layerOpacity = opacity;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // set the window layered now that the handle's been created
            Utility.UpdateWindowExStyles(Form.Handle, NativeMethods.WindowExStyles.Layered, true);
        }

        protected override void UpdateLayer()
        {
            // Marks the content dirty so the window repaints even when bounds and opacity are
            // unchanged.
            _dirtyContent = true;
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
