/*
 * Delegate type that computes a value of type T from x, source and dest.
 */
namespace Switcher.Animation
{
    public delegate T Interpolator<T>(double x, T source, T dest);

}
