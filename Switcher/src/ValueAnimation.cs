/*
 * Animates a value of any type from a start to an end value. The base duration animation supplies
 * a normalized time, the interpolator turns it into the current value, and ValueUpdated reports
 * each new value. The Begin overloads set the endpoints and duration before starting, while
 * BeginFromCurrent starts from wherever the value currently is.
 */
using System;

namespace Switcher
{
    /// <summary>
    /// Animation type that supports a source value and destination value, using the supplied interpolator to 
    /// calculate the value (possibly based on a timing curve). For example, source value could be 10.0 and dest
    /// value 20.0, with a linear interpolator, meaning CurrentValue would be 10.0 at the beginning, 15.0 in the
    /// middle and 20.0 at the end.
    /// </summary>
    public class ValueAnimation<T> : DurationAnimation
    {
        double _duration = 0.0;
        T _from;
        T _to;
        T _current;
        Interpolator<T> _interpolator;

        /// <summary>
        /// Uses a zero duration and default endpoints until a Begin overload supplies real ones.
        /// </summary>
        public ValueAnimation(Interpolator<T> interpolator) : this(0.0, default(T), default(T), interpolator)
        {
        }

        public ValueAnimation(double duration, T from, T to, Interpolator<T> interpolator)
        {
            if (interpolator == null)
                throw new ArgumentNullException("interpolator");
            
            Duration = duration;
            _from = from;
            _to = to;
            // The current value starts equal to from, so CurrentValue is meaningful before the
            // first update.
            _current = from;
            _interpolator = interpolator;
        }

        public event Action<T> ValueUpdated;

        public void Begin(double duration)
        {
            Duration = duration;
            Begin();
        }

        public void Begin(double duration, T from, T to)
        {
            From = from;
            To = to;
            Duration = duration;
            Begin();
        }

        public void BeginFromCurrent(double duration)
        {
            // Starting from the present value lets a new animation take over part-way through
            // without a jump.
            From = CurrentValue;
            Duration = duration;
            Begin();
        }

        public void BeginFromCurrent(double duration, T to)
        {
            From = CurrentValue;
            To = to;
            Duration = duration;
            Begin();
        }

        public T From
        {
            get { return _from; }
            set { _from = value; }
        }

        public T To
        {
            get { return _to; }
            set { _to = value; }
        }

        public T CurrentValue
        {
            get { return _current; }
            set { _current = value; }
        }

        public Interpolator<T> Interpolator
        {
            get { return _interpolator; }
            set
            {
                // Kept non-null both here and in the constructor, so UpdateNormalizedTime can call
                // it without a check.
                if (value == null)
                    throw new ArgumentNullException("value");
                _interpolator = value;
            }
        }

        protected virtual void OnUpdated(T value)
        {
            if (ValueUpdated != null)
                ValueUpdated(value);
        }

        public override double Duration
        {
            get { return _duration; }
            set
            {
                // Negative durations are rejected; zero is accepted.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                _duration = value;
            }
        }

        #region Animation Overrides

        protected override void UpdateNormalizedTime(double x)
        {
            // x goes to the interpolator unchanged; any timing curve lives inside the
            // interpolator, for example one built by GetTimeInterpolator.
            _current = _interpolator(x, _from, _to);
            OnUpdated(_current);
        }

        #endregion
    }
}
