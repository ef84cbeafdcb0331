using System;
using System.Collections.Generic;

namespace Switcher.Animation
{
    /// <summary>
    /// Represents an <see cref="Animatable"/> that changes a value over time.
    /// </summary>
    /// <typeparam name="T">The type of value to animate.</typeparam>
    public class ValueAnimation<T> : DurationAnimation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueAnimation&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="interpolator">An interpolator function.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="interpolator"/> is <see langword="null"/>.</para>
        /// </exception>
        public ValueAnimation(Interpolator<T> interpolator)
            : this(0, default(T), default(T), interpolator)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueAnimation&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="currentValue">The current value.</param>
        /// <param name="interpolator">An interpolator function.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="interpolator"/> is <see langword="null"/>.</para>
        /// </exception>
        public ValueAnimation(T currentValue, Interpolator<T> interpolator)
            : this(0, currentValue, currentValue, interpolator)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueAnimation&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="duration">The duration of the animation.</param>
        /// <param name="from">The starting value.</param>
        /// <param name="to">The ending value.</param>
        /// <param name="interpolator">An interpolator function.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="interpolator"/> is <see langword="null"/>.</para>
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para><paramref name="duration"/> is less than <c>0</c>.</para>
        /// </exception>
        public ValueAnimation(double duration, T from, T to, Interpolator<T> interpolator)
        {
            if (interpolator == null)
            {
                throw new ArgumentNullException("interpolator");
            }

            // Goes through the Duration setter, so a negative duration throws here too.
            Duration = duration;
            _from = from;
            _to = to;
            // The current value starts at From without raising ValueUpdated.
            _current = from;
            _interpolator = interpolator;
        }

        /// <summary>
        /// Occurs when <see cref="CurrentValue"/> is set to a different
        /// value.
        /// </summary>
        public event Action<T> ValueUpdated;

        /// <summary>
        /// Begins this animation with the specified duration.
        /// </summary>
        /// <param name="duration">The duration of the animation.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="duration"/> is less than <c>0</c>.
        /// </exception>
        public void Begin(double duration)
        {
            Duration = duration;
            Begin();
        }

        /// <summary>
        /// Begins this animation with the specified duration, from value, and to value.
        /// </summary>
        /// <param name="duration">The duration of the animation.</param>
        /// <param name="from">The starting value.</param>
        /// <param name="to">The ending value.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="duration"/> is less than <c>0</c>.
        /// </exception>
        public void Begin(double duration, T from, T to)
        {
            // The values are set before Begin. If the animation is already running, Begin ends it
            // first and restarts with these values.
            From = from;
            To = to;
            Duration = duration;
            Begin();
        }

        /// <summary>
        /// Begins this animation from the current value and ends at
        /// the <see cref="To"/> value.
        /// </summary>
        /// <param name="duration">The duration of the animation.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="duration"/> is less than <c>0</c>.
        /// </exception>
        public void BeginFromCurrent(double duration)
        {
            // Captures the value shown right now, so a restart mid-animation continues from there
            // instead of jumping back to the old From.
            From = CurrentValue;
            Duration = duration;
            Begin();
        }

        /// <summary>
        /// Begins this animation from the current value and ends at
        /// the <paramref name="to"/> value.
        /// </summary>
        /// <param name="duration">The duration of the animation.</param>
        /// <param name="to">The ending value.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="duration"/> is less than <c>0</c>.
        /// </exception>
        public void BeginFromCurrent(double duration, T to)
        {
            From = CurrentValue;
            To = to;
            Duration = duration;
            Begin();
        }

        /// <summary>
        /// Gets or sets the starting value of this animation.
        /// </summary>
        public T From
        {
            get { return _from; }
            set { _from = value; }
        }

        /// <summary>
        /// Gets or sets the ending value of this animation.
        /// </summary>
        public T To
        {
            get { return _to; }
            set { _to = value; }
        }

        /// <summary>
        /// Gets or sets the currently animated value. If it differs then the value previously set,
        /// the <see cref="ValueUpdated"/> event will be raised.
        /// </summary>
        public T CurrentValue
        {
            get { return _current; }

            set
            {
                // Only a change according to the comparer for T raises ValueUpdated, so repeated
                // identical values stay silent.
                if (!(s_comparer.Equals(_current, value)))
                {
                    _current = value;
                    OnUpdated(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the interpolator of this animation.
        /// </summary>
        /// <value>An interpolator function.</value>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="value"/> is <see langword="null"/>.</para>
        /// </exception>
        public Interpolator<T> Interpolator
        {
            get { return _interpolator; }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _interpolator = value;
            }
        }

        /// <summary>
        /// Raises the <see cref="ValueUpdated"/> event.
        /// </summary>
        /// <param name="value">The value that was updated.</param>
        protected virtual void OnUpdated(T value)
        {
            if (ValueUpdated != null)
            {
                ValueUpdated(value);
            }
        }

        /// <summary>
        /// Gets or sets the duration of this animation.
        /// </summary>
        /// <value>
        /// The duration, in seconds.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para><paramref name="value"/> is less than <c>0</c>.</para>
        /// </exception>
        public override double Duration
        {
            get { return _duration; }
            
            set
            {
                // Zero is allowed and means an instant jump to the end value.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _duration = value;
            }
        }

        /// <summary>
        /// Handles updates to this animation.
        /// </summary>
        /// <param name="x">The normalized time of this animation. Between <c>0</c> and <c>1</c>.</param>
        protected override void UpdateNormalizedTime(double x)
        {
            // x is already flipped for the Backward direction and clamped to 0 through 1.
            CurrentValue = _interpolator(x, _from, _to);
        }

        /// <summary>
        /// Used when T = RectangleF.
        /// </summary>
        private class RectangleFEqualityComparer : IEqualityComparer<System.Drawing.RectangleF>
        {
            public bool Equals(System.Drawing.RectangleF x, System.Drawing.RectangleF y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(System.Drawing.RectangleF obj)
            {
                return obj.GetHashCode();
            }
        }

        static ValueAnimation()
        {
            // Runs once per closed type T. RectangleF gets its own comparer and every other type
            // gets the default one.
            if (typeof(T) == typeof(System.Drawing.RectangleF))
            {
                // The cast goes through object because the compiler cannot convert to
                // IEqualityComparer<T> for an unknown T.
                s_comparer = (IEqualityComparer<T>)(object)new RectangleFEqualityComparer();
            }
            else
            {
                s_comparer = EqualityComparer<T>.Default;
            }
        }

        double _duration;
        T _from;
        T _to;
        T _current;
        Interpolator<T> _interpolator;

        /// <summary>
        /// Static fields in a generic class are separate for each closed type, so each T keeps its
        /// own comparer.
        /// </summary>
        private static IEqualityComparer<T> s_comparer;
    }
}
