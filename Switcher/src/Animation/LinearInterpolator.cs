using System;

namespace Switcher.Animation
{
    /// <summary>
    /// Provides linear interpolation functions for common types.
    /// </summary>
    public static class LinearInterpolator
    {
        /// <summary>
        /// Interpolates between a source and destination <see cref="System.Single"/> value using
        /// linear interpolation.
        /// </summary>
        /// <param name="x">A normalized time value.</param>
        /// <param name="source">The source value.</param>
        /// <param name="dest">The destination value.</param>
        /// <returns>An interpolated value.</returns>
        public static float Method(double x, float source, float dest)
        {
            // Computed in double and narrowed back to float.
            return (float)(source * (1.0 - x) + dest * x);
        }

        /// <summary>
        /// Interpolates between a source and destination <see cref="System.Double"/> value using
        /// linear interpolation.
        /// </summary>
        /// <param name="x">A normalized time value.</param>
        /// <param name="source">The source value.</param>
        /// <param name="dest">The destination value.</param>
        /// <returns>An interpolated value.</returns>
        public static double Method(double x, double source, double dest)
        {
            // The weighted form gives exactly source at x = 0 and dest at x = 1. Example: x 0.25,
            // source 10, dest 30 gives 15.
            return source * (1.0 - x) + dest * x;
        }

        /// <summary>
        /// Interpolates between a source and destination <see cref="System.Drawing.RectangleF"/>
        /// value using linear interpolation.
        /// </summary>
        /// <param name="x">A normalized time value.</param>
        /// <param name="source">The source value.</param>
        /// <param name="dest">The destination value.</param>
        /// <returns>An interpolated value.</returns>
        public static System.Drawing.RectangleF Method(double x, System.Drawing.RectangleF source, System.Drawing.RectangleF dest)
        {
            // Each of the four components is interpolated separately through the float overload.
            return new System.Drawing.RectangleF
            {
                X = Method(x, source.X, dest.X),
                Y = Method(x, source.Y, dest.Y),
                Width = Method(x, source.Width, dest.Width),
                Height = Method(x, source.Height, dest.Height)
            };
        }
    }
}
