using System;

namespace Switcher.Animation
{
    /// <summary>
    /// Provides logistic interpolation functions for common types.
    /// </summary>
    public static class LogisticInterpolator
    {
        /// <summary>
        /// Steepness of the curve. Larger values make the middle move faster and the ends slower.
        /// </summary>
        private const double Power = 5;
        private static readonly double Raw0;
        private static readonly double RawRange;

        static LogisticInterpolator()
        {
            // These are the raw sigmoid values at x = 0 and x = 1, about 0.00669 and 0.99331.
            // Subtracting raw0 and dividing by the range makes the curve start at 0 and end at 1.
            double raw0 = 1 / (1 + Math.Pow(Math.E, Power));
            double raw1 = 1 / (1 + Math.Pow(Math.E, -Power));

            Raw0 = raw0;
            RawRange = raw1 - raw0;
        }

        /// <summary>
        /// Interpolates between a source and destination <see cref="System.Single"/> value using
        /// logistic interpolation.
        /// </summary>
        /// <param name="x">A normalized time value.</param>
        /// <param name="source">The source value.</param>
        /// <param name="dest">The destination value.</param>
        /// <returns>An interpolated value.</returns>
        public static float Method(double x, float source, float dest)
        {
            // Computed through the double overload and narrowed back.
            return (float)Method(x, (double)source, (double)dest);
        }

        /// <summary>
        /// Interpolates between a source and destination <see cref="System.Double"/> value using
        /// logistic interpolation.
        /// </summary>
        /// <param name="x">A normalized time value.</param>
        /// <param name="source">The source value.</param>
        /// <param name="dest">The destination value.</param>
        /// <returns>An interpolated value.</returns>
        public static double Method(double x, double source, double dest)
        {
            // Example: x 0.25 gives sigmoid(-2.5) of about 0.0759, so u is about (0.0759 - 0.0067)
            // / 0.9866, or 0.070. At x 0.5 the result is exactly halfway.
            double u = (((1 / (1 + Math.Pow(Math.E, -Power * (2 * x - 1)))) - Raw0) / RawRange);
            double v = 1 - u;
            return (v * source + u * dest);
        }

        /// <summary>
        /// Interpolates between a source and destination <see cref="System.Drawing.RectangleF"/>
        /// value using logistic interpolation.
        /// </summary>
        /// <param name="x">A normalized time value.</param>
        /// <param name="source">The source value.</param>
        /// <param name="dest">The destination value.</param>
        /// <returns>An interpolated value.</returns>
        public static System.Drawing.RectangleF Method(double x, System.Drawing.RectangleF source, System.Drawing.RectangleF dest)
        {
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
