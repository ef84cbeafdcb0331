/*
 * Enum of two session close stages: Closing and Closed.
 */
namespace Switcher.Windowing
{
    public enum SessionCloseState
    {
        Closing,
        Closed
    }
}
