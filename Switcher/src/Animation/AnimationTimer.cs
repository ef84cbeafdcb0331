using System;
using System.Diagnostics;

namespace Switcher.Animation
{
    /// <summary>
    /// When overriden in a derived class, queries a time source and updates
    /// a root animatable with the queried times.
    /// </summary>
    public abstract class AnimationTimer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnimationTimer"/> class.
        /// </summary>
        protected AnimationTimer()
        {
            // Get the high resolution frequency
            if (!NativeMethods.QueryPerformanceFrequency(out _timeFrequency))
            {
                // A zero frequency selects the TickCount fallback in CalculateTime.
                _timeFrequency = 0;
            }
        }

        /// <summary>
        /// Called when the timer is started by the system.
        /// </summary>
        protected abstract void StartTimerCore();

        /// <summary>
        /// Called when all animations are complete and the timer is no longer needed.
        /// </summary>
        protected abstract void StopTimerCore();

        /// <summary>
        /// Gets or sets the root animation that is updated when the animation timer
        /// ticks.
        /// </summary>
        public Animatable UpdateRoot
        {
            get { return _root; }
            set { _root = value; }
        }

        /// <summary>
        /// Called when an animation is connected to an animation tree hooked up
        /// to this animation timer.
        /// </summary>
        /// <param name="animation">
        /// The animatable control that was connected.
        /// </param>
        public void NotifyConnected(Animatable animation)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            // Counts connected nodes at every depth. The animating count covers only those
            // currently animating and may never exceed this count.
            _totalCount++;
            Debug.Assert(_totalCount >= 0);

            // A node connected while already animating is counted as begun, so the timer starts
            // for it.
            if (animation.IsAnimating)
            {
                NotifyBeginAnimation(animation);
            }

            // Process any children too
            for (int i = 0; i < animation.ChildrenCount; i++)
            {
                NotifyConnected(animation.GetChild(i));
            }
        }

        /// <summary>
        /// Called when an animation is disconnected from an animation tree hooked up
        /// to this animation timer.
        /// </summary>
        /// <param name="animation">
        /// The animatable control that was disconnected.
        /// </param>
        public void NotifyDisconnected(Animatable animation)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            // The count drops before the recursive walk, so the checks at the end see the whole
            // subtree removed.
            _totalCount--;
            Debug.Assert(_totalCount >= 0);

            if (animation.IsAnimating)
            {
                NotifyEndAnimation(animation);
            }

            // Process any children too
            for (int i = 0; i < animation.ChildrenCount; i++)
            {
                NotifyDisconnected(animation.GetChild(i));
            }

            if (_totalCount < 0)
            {
                throw new InvalidOperationException();
            }

            if (_animatingCount > _totalCount)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Notifies this animation timer that an animation has begun animating. The
        /// root animation is updated by this timer until all animations hooked
        /// up to this timer are done animating.
        /// </summary>
        /// <param name="animation">
        /// The animatable control that is beginning animation.
        /// </param>
        public void NotifyBeginAnimation(Animatable animation)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            _animatingCount++;
            Debug.Assert(_animatingCount >= 0);

            // Start the timer if this is the first animation to begin
            // animating
            if (_animatingCount == 1)
            {
                // Only the step from 0 to 1 starts the timer, and only the step from 1 to 0 below
                // stops it.
                StartTimer();
            }
        }

        /// <summary>
        /// Notifies this animation timer that an animation has ended animating.
        /// </summary>
        /// <param name="animation">
        /// The animatable control that is ending animation.
        /// </param>
        public void NotifyEndAnimation(Animatable animation)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            _animatingCount--;
            Debug.Assert(_animatingCount >= 0);

            if (_animatingCount < 0)
            {
                throw new InvalidOperationException();
            }

            // Stop the timer if it was the last animation to end
            if (_animatingCount == 0)
            {
                StopTimer();
            }
            else if (_animatingCount > _totalCount)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Queries the timer for the current time and updates the
        /// <see cref="UpdateRoot"/> animation with the new time.
        /// </summary>
        protected void Tick()
        {
            double time = CalculateTime();

            if (_root != null)
            {
                // Time is computed even with no root, so the origin is still fixed on the first
                // tick.
                _root.Update(time);
            }
        }

        /// <summary>
        /// Resets this animation timer's time origin.
        /// </summary>
        private void StartTimer()
        {
            // Restart the animation clock to prevent seeing a big jump
            _startTime = 0;

            // And call the virtual
            StartTimerCore();
        }

        /// <summary>
        /// Performs cleanup when all animations are done animating.
        /// </summary>
        private void StopTimer()
        {
            // Zero marks the origin as unset. The next CalculateTime takes the current clock as
            // time 0, so each run of the timer counts again from 0 seconds.
            _startTime = 0;

            // And call the virtual
            StopTimerCore();
        }

        /// <summary>
        /// Calculates the time offset from the beginning of first
        /// animation.
        /// </summary>
        private double CalculateTime()
        {
            // If the animation time is unset, set it to the current time
            if (_startTime == 0)
            {
                // The origin is in performance-counter counts when a frequency is known, otherwise
                // in TickCount milliseconds.
                if (_timeFrequency == 0)
                {
                    // Use the low resolution timer
                    _startTime = Environment.TickCount;
                }
                else
                {
                    // Use the high resolution timer
                    NativeMethods.QueryPerformanceCounter(out _startTime);
                }
            }

            // Calculate the time from first animation
            double timeFromBegin;
            long highPerformanceTime;
            // Example: a frequency of 10,000,000 and 5,000,000 counts since the origin give 0.5
            // seconds. The fallback divides milliseconds by 1000, so 250 ms gives 0.25 seconds.
            if ((_timeFrequency != 0) && NativeMethods.QueryPerformanceCounter(out highPerformanceTime))
            {
                // High percision
                timeFromBegin = (double)(highPerformanceTime - _startTime) / _timeFrequency;
            }
            else
            {
                // Low percision
                timeFromBegin = ((double)Environment.TickCount - _startTime) / 1000;
            }

            // Return time in seconds
            return timeFromBegin;
        }

        Animatable _root;

        int _totalCount;
        int _animatingCount;

        long _startTime;
        long _timeFrequency;
    }
}
