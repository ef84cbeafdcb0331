/*
 * Maps elapsed time onto a 0 to 1 progress over Duration, reversed unless Direction is Forward,
 * and ends the node once progress reaches 1.
 */
namespace Switcher
{
	using System;

	public abstract class DurationAnimation : Animation
	{
		// Fields
		DurationDirection _direction;

		protected DurationAnimation()
		{
		}

		public abstract double Duration { get; set; }

		public DurationDirection Direction
		{
			get { return _direction; }
			set
			{
				if (_direction != value && this.IsAnimating)
				{
					// Remaining time becomes elapsed time: with Duration 2, begin 0 and current
					// 0.5, begin becomes -1 and x becomes 0.75, so the output 1 - x = 0.25
					// continues the previous forward output of 0.25.
					double d = BeginTime + Duration - CurrentTime;
					BeginTime = CurrentTime - d;
				}
				_direction = value;
			}
		}

		protected abstract void UpdateNormalizedTime(double x);

		protected override void UpdateCore()
		{
			base.UpdateCore();

			double x;
			double duration = Duration;
			if (duration == 0)
			{
				x = 1;
			}
			else
			{
				x = Math.Min(1, Math.Max(0, (CurrentTime - BeginTime) / Duration));
			}
			UpdateNormalizedTime(_direction == DurationDirection.Forward ? x : 1 - x);

			if (x >= 1)
			{
				End();
			}
		}
	}
}
