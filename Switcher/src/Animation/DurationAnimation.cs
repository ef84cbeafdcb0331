using System;

namespace Switcher.Animation
{
    /// <summary>
    /// Represents a type of animation that can have a duration.
    /// </summary>
    public abstract class DurationAnimation : Animatable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DurationAnimation"/> class.
        /// </summary>
        protected DurationAnimation()
        {
        }

        /// <summary>
        /// Gets or sets the duration of this animation.
        /// </summary>
        /// <value>
        /// The duration, in seconds.
        /// </value>
        public abstract double Duration
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the direction of this animation.
        /// </summary>
        /// <value>The <see cref="DurationDirection"/> of this animation.</value>
        public DurationDirection Direction
        {
            get { return _direction; }

            set
            {
                // Recalculate begin time if the direction is going to change and the animation
                // is in process
                if ((_direction != value) && IsAnimating)
                {
                    // Reversing mid-flight keeps the position. Example: duration 2, begun at 10,
                    // now 10.5. Then 1.5 seconds remain and the begin time becomes 9. Normalized
                    // time is now 0.75, and flipped it gives the 0.25 shown before.
                    double durationLeft = BeginTime + Duration - CurrentTime;
                    BeginTime = CurrentTime - durationLeft;
                }

                _direction = value;
            }
        }

        /// <summary>
        /// Updates the normalized time of this animation.
        /// </summary>
        /// <param name="x">The normalized time of this animation. Between <c>0</c> and <c>1</c>.</param>
        protected abstract void UpdateNormalizedTime(double x);

        /// <summary>
        /// Handles updates to this animation.
        /// </summary>
        protected override void UpdateCore()
        {
            base.UpdateCore();

            // Figure out where we are in the animation
            double normalizedTime;

            double duration = Duration;

            // To handle zero duration, set the normalized time to 1 if the duration is zero
            if (duration == 0)
            {
                // A zero duration jumps straight to the end value and ends on the first tick.
                normalizedTime = 1;
            }
            else
            {
                // Clamped so a late tick never overshoots the end value.
                normalizedTime = Math.Min(1,
                    Math.Max(0, (CurrentTime - BeginTime) / Duration));
            }

            // Update its value
            UpdateNormalizedTime(_direction == DurationDirection.Forward ?
                normalizedTime : 1 - normalizedTime);

            // End if it's done
            if (normalizedTime >= 1)
            {
                // Ends only after the final value is set, so AnimationFinished handlers see the
                // end value.
                End();
            }
        }

        DurationDirection _direction;
    }
}
