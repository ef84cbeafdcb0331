using System;
using System.Drawing;
using System.Windows.Forms;

namespace Switcher.UI
{
    /// <summary>
    /// Wraps a Desktop Window Manager thumbnail.
    /// </summary>
    public class Thumbnail : IDisposable
    {
        /// <summary>
        /// Thumbnail options.
        /// </summary>
        private ThumbnailOptions _options = default(ThumbnailOptions);

        /// <summary>
        /// Applied flags.
        /// Used to resend properties to recreated thumbnails.
        /// </summary>
        private NativeMethods.ThumbnailFlags _appliedFlags = NativeMethods.ThumbnailFlags.None;

        /// <summary>
        /// Constructor. Constructs a new <see cref="Thumbnail"/> instance from a destination <see cref="IWin32Window"/>.
        /// </summary>
        /// <param name="dest">The destination <see cref="IWin32Window"/>.</param>
        /// <param name="source">The source window handle.</param>
        /// <param name="options">Thumbnail options.</param>
        public Thumbnail(IWin32Window dest, IntPtr source, ThumbnailOptions options)
            : this(dest.Handle, source, options)
        {
        }

        /// <summary>
        /// Thumbnail handle.
        /// </summary>
        private IntPtr _handle = IntPtr.Zero;

        /// <summary>
        /// Source HWND.
        /// </summary>
        private IntPtr _sourceWindowHandle = IntPtr.Zero;

        /// <summary>
        /// Destination HWND.
        /// </summary>
        private IntPtr _destWindowHandle = IntPtr.Zero;

        /// <summary>
        /// Thumbnail properties.
        /// </summary>
        private NativeMethods.ThumbnailProperties _properties = new NativeMethods.ThumbnailProperties();

        /// <summary>
        /// Constructor. Constructs a new <see cref="Thumbnail"/> instance from a destination window handle.
        /// </summary>
        /// <param name="dest">The destination window handle.</param>
        /// <param name="source">The source window handle.</param>
        /// <param name="options">Thumbnail options.</param>
        public Thumbnail(IntPtr dest, IntPtr source, ThumbnailOptions options)
        {
            _options = options;
            // These defaults carry no flag, so they are not sent until a setter changes them or a
            // re-created thumbnail resends applied flags.
            _properties.Opacity = 255;
            _properties.Visible = true;
            _destWindowHandle = dest;
            _sourceWindowHandle = source;

            if (!CreateHandle())
            {
                // Clearing both handles keeps later CreateHandle calls from registering, and both
                // handle properties then return zero.
                _destWindowHandle = IntPtr.Zero;
                _sourceWindowHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~Thumbnail()
        {
            // The finalizer only releases the native thumbnail; disposing parameter is not used.
            Dispose(false);
        }

        /// <summary>
        /// Releases any resources held by the instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Apply properties changes.
        /// </summary>
        public void Apply()
        {
            if (_handle != IntPtr.Zero && _properties.Flags != NativeMethods.ThumbnailFlags.None)
            {
                // Update applied flags if the thumbnail is visible.
                if (_properties.Visible || 0 != (_properties.Flags & NativeMethods.ThumbnailFlags.Visible))
                {
                    // On failure the handle is re-created (only with RecreateOnFailure) and the
                    // update retried once; if the retry also fails, the new handle is released.
                    if (NativeMethods.DwmUpdateThumbnailProperties(_handle, ref _properties) != 0 &&
                        RecreateHandleOnFailure() &&
                        NativeMethods.DwmUpdateThumbnailProperties(_handle, ref _properties) != 0)
                    {
                        DestroyHandle();
                    }

                    // Flags are recorded even when the update failed, so any later re-created
                    // thumbnail still gets these properties.
                    _appliedFlags |= _properties.Flags;
                    _properties.Flags = NativeMethods.ThumbnailFlags.None;
                }
            }
        }

        /// <summary>
        /// Brings the thumbnail to front.
        /// </summary>
        public void BringToFront()
        {
            // CreateHandle always replaces the current thumbnail, and Apply then resends all
            // previously applied properties to the replacement.
            if (CreateHandle())
            {
                Apply();
            }
        }

        /// <summary>
        /// Gets the source preview size.
        /// </summary>
        /// <returns>The source preview size.</returns>
        public Size GetSourceSize()
        {
            // Check the dimensions.
            Size size;
            if (NativeMethods.DwmQueryThumbnailSourceSize(_handle, out size) == 0)
            {
                return size;
            }

            // Re-Create the thumbnail if it fails.
            if (RecreateHandleOnFailure() && 0 == NativeMethods.DwmQueryThumbnailSourceSize(_handle, out size))
            {
                return size;
            }

            // After both attempts fail the thumbnail is released and an empty size is returned.
            DestroyHandle();
            return Size.Empty;
        }

        /// <summary>
        /// Destination rectangle.
        /// </summary>
        public Rectangle DestinationRectangle
        {
            get { return _properties.Destination.ToRectangle(); }
            set
            {
                NativeMethods.Rect rect = new NativeMethods.Rect(value);
                // An unchanged value sets no flag, so Apply does not resend it.
                if (_properties.Destination == rect)
                {
                    return;
                }

                _properties.Flags |= NativeMethods.ThumbnailFlags.RectDestination;
                _properties.Destination = rect;
            }
        }

        /// <summary>
        /// Source rectangle.
        /// </summary>
        public Rectangle SourceRectangle
        {
            get { return _properties.Source.ToRectangle(); }
            set
            {
                NativeMethods.Rect rect = new NativeMethods.Rect(value);
                if (_properties.Source == rect)
                {
                    return;
                }

                _properties.Flags |= NativeMethods.ThumbnailFlags.RectSource;
                _properties.Source = rect;
            }
        }

        /// <summary>
        /// Opacity
        /// </summary>
        public double Opacity
        {
            get { return (_properties.Opacity / 255.0d); }
            set
            {
                // Values are expected in 0 to 1; the cast truncates, so 0.5 gives 127 and reads
                // back as about 0.498.
                byte opacity = (byte)(value * 255.0d);
                if (_properties.Opacity == opacity)
                {
                    return;
                }

                _properties.Flags |= NativeMethods.ThumbnailFlags.Opacity;
                _properties.Opacity = opacity;
            }
        }

        /// <summary>
        /// Visibility
        /// </summary>
        public bool Visible
        {
            get { return _properties.Visible; }
            set
            {
                if (_properties.Visible == value)
                {
                    return;
                }

                _properties.Flags |= NativeMethods.ThumbnailFlags.Visible;
                _properties.Visible = value;
            }
        }

        /// <summary>
        /// Source window handle.
        /// </summary>
        public IntPtr SourceWindowHandle { get { return _sourceWindowHandle; } }

        /// <summary>
        /// Destination window handle.
        /// </summary>
        public IntPtr DestinationWindowHandle { get { return _destWindowHandle; } }

        /// <summary>
        /// Releases unmanaged and optionally managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release unmanaged and managed resources; <c>false</c> to only release unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            DestroyHandle();
            // After explicit disposal the finalizer has nothing left to release.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Creates the thumbnail handle.
        /// </summary>
        /// <returns>True if a thumbnail handle exists, false otherwise.</returns>
        private bool CreateHandle()
        {
            if (_destWindowHandle != IntPtr.Zero && _sourceWindowHandle != IntPtr.Zero)
            {
                IntPtr handle;
                int hresult = NativeMethods.DwmRegisterThumbnail(_destWindowHandle, _sourceWindowHandle, out handle);
                if (0 == hresult)
                {
                    // A fresh thumbnail has none of the earlier settings, so every property ever
                    // applied is queued again for the next Apply.
                    _properties.Flags |= _appliedFlags;
                }
                else
                {
                    handle = IntPtr.Zero;
                }

                // The old thumbnail is released only after the new one is registered, and it is
                // released even when registration failed, leaving no handle.
                DestroyHandle();
                _handle = handle;
            }

            return _handle != IntPtr.Zero;
        }

        /// <summary>
        /// Destroys the thumbnail handle.
        /// </summary>
        private void DestroyHandle()
        {
            // Safe to call repeatedly; a zero handle means no registered thumbnail.
            if (_handle != IntPtr.Zero)
            {
                NativeMethods.DwmUnregisterThumbnail(_handle);
                _handle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Re-creates the thumbnail handle when applying fails.
        /// </summary>
        /// <returns>True if the handle was re-created, false otherwise.</returns>
        private bool RecreateHandleOnFailure()
        {
            // Recreate the thumbnail.
            DestroyHandle();
            // The old handle is always released, even when RecreateOnFailure is not set; the
            // result is then false.
            return (_options & ThumbnailOptions.RecreateOnFailure) == ThumbnailOptions.RecreateOnFailure && CreateHandle();
        }
    }
}
