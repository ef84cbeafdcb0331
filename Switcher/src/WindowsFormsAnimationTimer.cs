/*
 * Drives the animation clock from a Windows Forms timer. Each Tick event of that timer calls the
 * base Tick, and starting or stopping the clock starts or stops the timer.
 */
namespace Switcher
{
	using System.Windows.Forms;

	public class WindowsFormsAnimationTimer : AnimationTimer
	{
		// Fields
		Timer _timer;

		// Constructors
		public WindowsFormsAnimationTimer(Timer timer)
		{
			if (timer == null)
			{
				throw new System.ArgumentNullException("timer");
			}

			_timer = timer;
			_timer.Tick += (sender, e) => this.Tick();
		}

		// Protecteds
		protected override void StartTimerCore()
		{
			_timer.Start();
		}

		protected override void StopTimerCore()
		{
			_timer.Stop();
		}
	}
}
