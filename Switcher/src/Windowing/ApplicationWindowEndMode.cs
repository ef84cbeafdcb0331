namespace Switcher.Windowing
{
    /// <summary>
    /// None is 0, so by default no window is switched to.
    /// </summary>
    public enum ApplicationWindowEndMode
    {
        /// <summary>
        /// Do not switch to a window.
        /// </summary>
        None,
        /// <summary>
        /// Activate a window.
        /// </summary>
        Activate,
        /// <summary>
        /// Close (minimize) a window.
        /// </summary>
        Minimize
    }
}
