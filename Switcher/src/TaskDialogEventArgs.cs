/*
 * Defines event-argument types for task dialog events, plus a generic wrapper that carries a
 * single read-only value to handlers.
 */
#region Using Directives
using System;
#endregion

namespace Switcher
{
    public class TaskDialogButtonEventArgs : EventArgs
    {
        private readonly int _id;
        /// <summary>
        /// Defaults to false; it is writable, so a handler can set it and the code that raised the
        /// event can read it afterwards.
        /// </summary>
        private bool _cancel;

        public TaskDialogButtonEventArgs(int id)
        {
            _id = id;
        }

        public int ID
        {
            get { return _id; }
        }

        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }

    public class TaskDialogHyperlinkEventArgs : EventArgs
    {
        private readonly string _uri;

        public TaskDialogHyperlinkEventArgs(string uri)
        {
            _uri = uri;
        }

        public string Uri
        {
            get { return _uri; }
        }
    }

    public class TaskDialogTimerEventArgs : EventArgs
    {
        private readonly int _time;
        /// <summary>
        /// False until a handler sets it; it is read back by whatever raised the event.
        /// </summary>
        private bool _reset;

        public TaskDialogTimerEventArgs(int time)
        {
            _time = time;
        }

        public int ElapsedTime
        {
            get { return _time; }
        }

        public bool Reset
        {
            get { return _reset; }
            set { _reset = value; }
        }
    }

    /// <summary>
    /// The value is fixed at construction, so one instance can carry any payload type.
    /// </summary>
    public class EventArgs<T> : EventArgs
    {
        private readonly T _value;

        public EventArgs(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
        }
    }
}
