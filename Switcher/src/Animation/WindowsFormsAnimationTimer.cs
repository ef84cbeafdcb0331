using System;
using System.Windows.Forms;

namespace Switcher.Animation
{
    public class WindowsFormsAnimationTimer : AnimationTimer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsFormsAnimationTimer"/> class.
        /// </summary>
        /// <param name="timer">The Windows Forms timer that drives the animations.</param>
        public WindowsFormsAnimationTimer(Timer timer)
        {
            if (timer == null)
            {
                throw new ArgumentNullException("timer");
            }

            _timer = timer;
            // The Windows Forms timer raises Tick on the UI thread, so all animation updates and
            // events run there. The timer's Interval sets the frame rate.
            timer.Tick += delegate
            {
                Tick();
            };
        }

        /// <summary>
        /// Called when the timer is started by the system.
        /// </summary>
        protected override void StartTimerCore()
        {
            // Start the timer
            _timer.Start();
        }

        /// <summary>
        /// Called when all animations are complete and the timer is no longer needed.
        /// </summary>
        protected override void StopTimerCore()
        {
            // Stop the timer
            _timer.Stop();
        }

        Timer _timer;
    }
}
