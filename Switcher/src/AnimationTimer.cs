/*
 * Counts connected nodes and animating nodes, and runs the underlying clock only while the
 * animating count is above zero. Subclasses supply StartTimerCore and StopTimerCore and call Tick
 * on each tick. Tick converts elapsed time to seconds and updates UpdateRoot, which is set
 * separately from the root's SetRootTimer.
 */
namespace Switcher
{
	using System;

	public abstract class AnimationTimer
	{
		// Fields
		Animation _root;
		int _totalCount;
		int _animatingCount;
		long _startTime;
		long _timeFrequency;

		// Methods
		protected AnimationTimer()
		{
			if (!NativeMethods.QueryPerformanceFrequency(out _timeFrequency))
			{
				// A zero frequency selects the Environment.TickCount fallback in CalculateTime.
				_timeFrequency = 0;
			}
		}

		public void NotifyConnected(Animation animation)
		{
			if (animation == null)
			{
				throw new ArgumentNullException("animation");
			}

			_totalCount++;
			if (animation.IsAnimating)
			{
				NotifyBeginAnimation(animation);
			}

			for (int i = 0; i < animation.ChildrenCount; i++)
			{
				NotifyConnected(animation.GetChild(i));
			}
		}

		public void NotifyDisconnected(Animation animation)
		{
			if (animation == null)
			{
				throw new ArgumentNullException("animation");
			}

			_totalCount--;
			if (animation.IsAnimating)
			{
				NotifyEndAnimation(animation);
			}
			for (int i = 0; i < animation.ChildrenCount; i++)
			{
				NotifyDisconnected(animation.GetChild(i));
			}

			if (_totalCount < 0)
			{
				// The check runs after the whole subtree is walked, so the counts have already
				// changed when it throws.
				throw new InvalidOperationException();
			}
		}

		public void NotifyBeginAnimation(Animation animation)
		{
			if (animation == null)
			{
				throw new ArgumentNullException("animation");
			}

			_animatingCount++;
			// Only the change from zero to one starts the clock; NotifyEndAnimation stops it on
			// the change back to zero.
			if (_animatingCount == 1)
			{
				StartTimer();
			}
		}

		public void NotifyEndAnimation(Animation animation)
		{
			if (animation == null)
			{
				throw new ArgumentNullException("animation");
			}

			_animatingCount--;
			if (_animatingCount < 0)
			{
				throw new InvalidOperationException();
			}
			if (_animatingCount == 0)
			{
				StopTimer();
			}
		}

		protected void Tick()
		{
			double time = CalculateTime();
			if (_root != null)
			{
				_root.Update(time);
			}
		}


		// Properties
		public Animation UpdateRoot
		{
			get { return _root; }
			set { _root = value; }
		}


		// Protecteds 
		protected abstract void StartTimerCore();
		protected abstract void StopTimerCore();


		// Privates
		private void StartTimer()
		{
			_startTime = 0;
			StartTimerCore();
		}

		private void StopTimer()
		{
			_startTime = 0;
			StopTimerCore();
		}

		private double CalculateTime()
		{
			// A zero start time means the clock has just started, so the first tick records the
			// start and reports about zero seconds.
			if (_startTime == 0)
			{
				// Start the timer
				if (_timeFrequency == 0)
				{
					_startTime = Environment.TickCount;
				}
				else
				{
					NativeMethods.QueryPerformanceCounter(out _startTime);
				}
			}

			// Calculate time
			double result;
			long query;
			if (_timeFrequency != 0 &&
				NativeMethods.QueryPerformanceCounter(out query))
			{
				// Counter ticks divided by ticks per second give seconds: with a frequency of
				// 10,000,000, a difference of 5,000,000 gives 0.5.
				result = (double)(query - _startTime) / _timeFrequency;
			}
			else
			{
				result = (Environment.TickCount - _startTime) / 1000.0;
			}
			return result;
		}
	}
}
