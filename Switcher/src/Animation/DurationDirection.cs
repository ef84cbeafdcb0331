namespace Switcher.Animation
{
    /// <summary>
    /// Forward and Backward select which way a duration is applied.
    /// </summary>
    public enum DurationDirection
    {
        /// <summary>
        /// Apply an animation forward.
        /// </summary>
        Forward,
        /// <summary>
        /// Apply an animation in reverse.
        /// </summary>
        Backward
    }
}
