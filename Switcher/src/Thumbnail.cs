/*
 * Wraps one DWM thumbnail registration that draws a source window inside a destination window.
 * Property setters only record changed values in a properties struct and mark the matching flags.
 * Apply sends just the flagged changes to DWM, then clears them and adds them to _appliedFlags.
 * When a registration is recreated, those recorded flags are marked again so the next Apply
 * restores every property set so far. With RecreateOnFailure, a failed DWM call triggers one
 * re-registration and retry; otherwise, or if the retry also fails, the handle is dropped until
 * BringToFront registers again.
 */
namespace Switcher
{
    using System;
    using System.Drawing;
    using System.Security.Permissions;
    using System.Windows.Forms;

    [Flags]
    public enum ThumbnailOptions
    {
        None                    = 0x00,
        /// <summary>
        /// Allows one re-registration and retry after a failed DWM call.
        /// </summary>
        RecreateOnFailure       = 0x01
    }

    /// <summary>
    /// Represents a DWM thumbnail.
    /// </summary>
    /// <remarks>
    /// At any given time, a thumbnail may be invalid if either the source
    /// or destination window are no longer valid (as determined by calling
    /// IsWindow).  In that case, method invocations may fail or return
    /// meaningless results.  Unfortunately, DWM doesn't have any suitable
    /// way of asynchronously notifying us when the source or destination
    /// windows become invalid.  It will, however, destroy the thumbnail
    /// behind the scene (which leads me to think they possibly subclass the
    /// source or dest windows).  We should always check the
    /// return code when invoking methods on this class.
    /// </remarks>
    public class Thumbnail : IDisposable
    {
        private ThumbnailOptions _options;

        /// <summary>
        /// Union of every flag already sent to DWM; it is marked again on a new registration so
        /// that registration receives all properties.
        /// </summary>
        private NativeMethods.ThumbnailFlags _appliedFlags = NativeMethods.ThumbnailFlags.None;

        public Thumbnail(IWin32Window dest, IntPtr source, ThumbnailOptions options)
            : this(dest.Handle, source, options)
        { }

        public Thumbnail(IntPtr dest, IntPtr source, ThumbnailOptions options)
        {
            _options = options;
            // Defaults are fully opaque and visible with no flags set, so Apply sends nothing
            // until a property changes.
            _properties.Opacity = byte.MaxValue;
            _properties.Visible = true;
            _destWindowHandle = dest;
            _sourceWindowHandle = source;
            // If registration fails, both window handles are cleared, so CreateHandle never
            // registers again and the thumbnail stays inert.
            if (!CreateHandle())
            {
                _destWindowHandle = IntPtr.Zero;
                _sourceWindowHandle = IntPtr.Zero;
            }
        }

        ~Thumbnail()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void Apply()
        {
            // Nothing is sent without a registration or without pending changes.
            if (_handle != IntPtr.Zero && _properties.Flags != NativeMethods.ThumbnailFlags.None)
            {
                // a hidden thumbnail is only updated when its visibility changes
                if (_properties.Visible || (_properties.Flags & NativeMethods.ThumbnailFlags.Visible) != 0)
                {
                    // Short-circuit order: the retry happens only after a failure followed by a
                    // successful re-registration, and if the retry also fails, the new
                    // registration is dropped.
                    if (NativeMethods.DwmUpdateThumbnailProperties(_handle, ref _properties) != 0 &&
                        RecreateHandleOnFailure() &&
                        NativeMethods.DwmUpdateThumbnailProperties(_handle, ref _properties) != 0)
                    {
                        DestroyHandle();
                    }
                    // Flags are recorded and cleared even when the update failed, so a failed
                    // change is not resent by the next Apply.
                    _appliedFlags |= _properties.Flags;
                    _properties.Flags = NativeMethods.ThumbnailFlags.None;
                }
            }
        }

        public void BringToFront()
        {
            // Re-registers the thumbnail; on success CreateHandle marks all previously applied
            // flags again, so Apply pushes rectangles, opacity and visibility to the new
            // registration.
            if (CreateHandle())
            {
                Apply();
            }
        }

        public Size GetSourceSize()
        {
            Size size;
            // If the size cannot be queried, even after any retry, the handle is dropped and
            // Size.Empty is returned.
            if (NativeMethods.DwmQueryThumbnailSourceSize(_handle, out size) == 0)
            {
                return size;
            }
            else if (RecreateHandleOnFailure() &&
                        NativeMethods.DwmQueryThumbnailSourceSize(_handle, out size) == 0)
            {
                return size;
            }
            // recreation failed; cache that fact so future property sets fail fast.
            DestroyHandle();
            return Size.Empty;
        }

        public Rectangle DestinationRectangle
        {
            get
            {
                return _properties.Destination.ToRectangle();
            }
            set
            {
                NativeMethods.Rect rect = new NativeMethods.Rect(value);
                if (_properties.Destination != rect)
                {
                    _properties.Flags |= NativeMethods.ThumbnailFlags.RectDestination;
                    _properties.Destination = rect;
                }
            }
        }

        public Rectangle SourceRectangle
        {
            get
            {
                return _properties.Source.ToRectangle();
            }
            set
            {
                NativeMethods.Rect rect = new NativeMethods.Rect(value);
                if (_properties.Source != rect)
                {
                    _properties.Flags |= NativeMethods.ThumbnailFlags.RectSource;
                    _properties.Source = rect;
                }
            }
        }

        public double Opacity
        {
            get
            {
                // Example: a stored 128 reads back as 128 / 255, about 0.502.
                return (double)_properties.Opacity / byte.MaxValue;
            }
            set
            {
                // The cast truncates: 0.5 gives 127.5 and becomes 127, while 1.0 gives 255.
                byte n = (byte)(value * byte.MaxValue);
                if (_properties.Opacity != n)
                {
                    _properties.Flags |= NativeMethods.ThumbnailFlags.Opacity;
                    _properties.Opacity = n;
                }
            }
        }

        public bool Visible
        {
            get
            {
                return _properties.Visible;
            }
            set
            {
                if (_properties.Visible != value)
                {
                    _properties.Flags |= NativeMethods.ThumbnailFlags.Visible;
                    _properties.Visible = value;
                }
            }
        }

        public IntPtr SourceWindowHandle
        {
            get
            {
                return _sourceWindowHandle;
            }
        }

        public IntPtr DestinationWindowHandle
        {
            get
            {
                return _destWindowHandle;
            }
        }

        /// <summary>
        /// Both paths only release the DWM registration; no managed resources are held.
        /// </summary>
        private void Dispose(bool disposing)
        {
            DestroyHandle();
            GC.SuppressFinalize(this);
        }

        private bool CreateHandle()
        {
            if (_destWindowHandle != IntPtr.Zero && _sourceWindowHandle != IntPtr.Zero)
            {
                IntPtr handle;
                // On success, previously applied flags are marked again so the next Apply sends
                // every known property to the new registration.
                if (NativeMethods.DwmRegisterThumbnail(_destWindowHandle, _sourceWindowHandle, out handle) == 0)
                {
                    _properties.Flags |= _appliedFlags;
                }
                else
                {
                    handle = IntPtr.Zero;
                }

                // The old registration is released only after the new one has been attempted, and
                // it is released even when that attempt failed.
                DestroyHandle();

                _handle = handle;
            }

            // When either window handle is zero nothing is attempted, and the current registration
            // alone decides the result.
            return _handle != IntPtr.Zero;
        }

        private void DestroyHandle()
        {
            if (_handle != IntPtr.Zero)
            {
                NativeMethods.DwmUnregisterThumbnail(_handle);
                _handle = IntPtr.Zero;
            }
        }

        private bool RecreateHandleOnFailure()
        {
            DestroyHandle();
            // The old handle is always released first, so without RecreateOnFailure the thumbnail
            // is left unregistered.
            return ((_options & ThumbnailOptions.RecreateOnFailure) != 0 && CreateHandle());
        }

        private IntPtr _handle = IntPtr.Zero;
        private IntPtr _sourceWindowHandle = IntPtr.Zero;
        private IntPtr _destWindowHandle = IntPtr.Zero;
        private NativeMethods.ThumbnailProperties _properties = new NativeMethods.ThumbnailProperties();
    }
}
