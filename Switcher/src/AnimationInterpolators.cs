/*
 * Blends a source and a destination value by a progress fraction x, and can reshape that fraction
 * with a timing curve first. GetTimeInterpolator wraps any base interpolator so the chosen curve
 * is applied to x before the base blend runs. The ValueInterpolator overloads are such base
 * blends, for numbers and rectangles.
 */
using System;
using System.Drawing;

namespace Switcher
{
    /// <summary>
    /// Designates a timing curve.
    /// </summary>
    public enum AnimationInterpolationTime
    {
        Linear,
        Sine,
        SinePow
    }

    public static class AnimationInterpolators
    {
        delegate double TimeInterpolator(double x);

        public static Interpolator<T> GetTimeInterpolator<T>(AnimationInterpolationTime time, Interpolator<T> baseInterpolator)
        {
            TimeInterpolator linear = null;
            TimeInterpolator sine = null;
            TimeInterpolator sinepow = null;

            switch (time)
            {
                // Linear, and any value not listed below, lands here and passes x through
                // unchanged.
                default:
                    if (linear == null)
                        linear = delegate(double x) { return x; };
                    TimeInterpolator linearFn = linear;
                    return delegate(double x, T source, T dest) { return baseInterpolator(linearFn(x), source, dest); };

                case AnimationInterpolationTime.Sine:
                    if (sine == null)
                        sine = delegate(double x) { return .5 * Math.Sin(Math.PI * (x - .5)) + .5; };
                    TimeInterpolator sineFn = sine;
                    return delegate(double x, T source, T dest) { return baseInterpolator(sineFn(x), source, dest); };

                case AnimationInterpolationTime.SinePow:
                    if (sinepow == null)
                        sinepow = delegate(double x) { return Math.Pow(.5 * Math.Sin(Math.PI * (x - .5)) + .5, 2.25); };
                    TimeInterpolator sinepowFn = sinepow;
                    return delegate(double x, T source, T dest) { return baseInterpolator(sinepowFn(x), source, dest); };
            }
        }

        public static int ValueInterpolator(double x, int source, int dest)
        {
            // Rounded to the nearest integer, halves to even by default: x=0.5 between 0 and 3
            // gives 1.5, which rounds to 2.
            return (int)Math.Round(source * (1 - x) + dest * x);
        }

        public static float ValueInterpolator(double x, float source, float dest)
        {
            // Blends in double precision, then narrows the result to float.
            return (float)(source * (1 - x) + dest * x);
        }

        public static double ValueInterpolator(double x, double source, double dest)
        {
            return source * (1 - x) + dest * x;
        }

        public static RectangleF ValueInterpolator(double x, RectangleF source, RectangleF dest)
        {
            // Each field is blended on its own, so at x=0.5 a width going from 100 to 200 is 150,
            // and X, Y and Height move the same way.
            return new RectangleF()
            {
                X = ValueInterpolator(x, source.X, dest.X),
                Y = ValueInterpolator(x, source.Y, dest.Y),
                Width = ValueInterpolator(x, source.Width, dest.Width),
                Height = ValueInterpolator(x, source.Height, dest.Height)
            };
        }
    }
}
