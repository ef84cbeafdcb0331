using System;
using System.Collections.Generic;

namespace Switcher.Animation
{
    /// <summary>
    /// Represents an object that can be animated by an <see cref="AnimationTimer"/>.
    /// </summary>
    public abstract class Animatable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Animatable"/> class.
        /// </summary>
        protected Animatable()
        {
        }

        /// <summary>
        /// Occurs when this animation has finished.
        /// </summary>
        /// <remarks>
        /// The parent is notified before its children (if any) are notified.
        /// </remarks>
        public event Action AnimationFinished;

        /// <summary>
        /// Begins this animation.
        /// </summary>
        // Note: not virtual so subclasses can't bypass state checks
        public void Begin()
        {
            // If already animating, end it first
            if (_state == State.Animating)
            {
                // Restarting a running animation ends it first, so AnimationFinished fires and the
                // timer's animating count drops before it is raised again. The begin time is taken
                // again on the next tick.
                End();
            }

            // Beginning already, skip
            if (_state != State.Beginning)
            {
                // A second Begin while still Beginning does nothing, so the timer counts this node
                // only once.
                _state = State.Beginning;
                if (_timer != null)
                {
                    // The timer counts every animating node, parent and children alike. The first
                    // count starts the timer.
                    _timer.NotifyBeginAnimation(this);
                }
                BeginCore();
            }
        }

        /// <summary>
        /// Ends this animation.
        /// </summary>
        // Note: not virtual so subclasses can't bypass state checks
        public void End()
        {
            // Store animating state
            State oldState = _state;
            // State is cleared before any notification, so a nested End on this node finds
            // NotAnimating and does nothing.
            _state = State.NotAnimating;

            if (oldState != State.NotAnimating)
            {
                if (_timer != null)
                {
                    _timer.NotifyEndAnimation(this);
                }
                // Raised before EndCore, so this node's handlers run before its children are
                // ended. A handler that began this animation again has begun the children too.
                OnAnimationFinished();
                if (_state == State.NotAnimating)
                {
                    EndCore();
                }
            }
        }

        /// <summary>
        /// Updates this animation to the specified time.
        /// </summary>
        /// <param name="time">A timestamp of this update.</param>
        public void Update(double time)
        {
            if (_state == State.Beginning)
            {
                // Was beginning animation
                _state = State.Animating;
                // Elapsed time is measured from the first tick after Begin, not from the Begin
                // call itself.
                _beginTime = time;
            }

            // AlwaysUpdate nodes keep passing time to their children even while they are not
            // animating themselves.
            if (_state == State.Animating || AlwaysUpdate)
            {
                // Update current time
                _currentTime = time;
                UpdateCore();
            }
        }

        /// <summary>
        /// Gets a child of this animation at the specified index.
        /// </summary>
        /// <param name="index">The index of the child to get.</param>
        /// <returns>The child at the specified index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// The specified index is outside of the bounds of the child collection.
        /// </exception>
        public Animatable GetChild(int index)
        {
            // Without a children list every index is out of range. Otherwise the list indexer
            // throws the same exception for a bad index.
            if (_children == null)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return _children[index];
        }

        /// <summary>
        /// Removes all children from this animation.
        /// </summary>
        public void ClearChildren()
        {
            if (_children != null && _children.Count > 0)
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    Animatable child = _children[i];
                    // Each child is detached and its whole subtree is removed from the timer's
                    // counts. Children keep their animating state but no timer drives them any
                    // more.
                    child._parent = null;
                    if (_timer != null)
                    {
                        _timer.NotifyDisconnected(child);
                    }
                    child.PropagateTimer(null);
                }

                _children.Clear();
            }
        }

        /// <summary>
        /// Binds the specified timer to this root animation.
        /// </summary>
        /// <param name="timer">The timer to bind to this root animation.</param>
        /// <exception cref="InvalidOperationException">
        /// This animation is not a root animation.
        /// </exception>
        public void SetRootTimer(AnimationTimer timer)
        {
            // Only a root may own a timer. Children always inherit the timer of their parent.
            if (_parent != null)
            {
                // Already bound
                throw new InvalidOperationException();
            }

            // The whole tree leaves the old timer's counts before the switch, so the old timer can
            // stop if nothing else animates there.
            if (_timer != null)
            {
                _timer.NotifyDisconnected(this);
            }

            // The timer is set on the whole tree before NotifyConnected counts it. Passing null
            // detaches the tree.
            PropagateTimer(timer);
            if (timer != null)
            {
                timer.NotifyConnected(this);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this animation is currently animating.
        /// </summary>
        public bool IsAnimating
        {
            get { return _state != State.NotAnimating; }
        }

        /// <summary>
        /// Gets the parent of this animation, or <see langword="null"/> if this animation
        /// is not assigned a parent.
        /// </summary>
        public Animatable Parent
        {
            get { return _parent; }
        }

        /// <summary>
        /// Gets the number of children animations this animation.
        /// </summary>
        public int ChildrenCount
        {
            get { return _children == null ? 0 : _children.Count; }
        }

        /// <summary>
        /// When overridden in a derived class, performs custom logic when this animation begins.
        /// </summary>
        protected virtual void BeginCore()
        {
            // Call Begin on all of our children
            if (_children != null)
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    _children[i].Begin();
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, performs custom logic when this animation ends.
        /// </summary>
        protected virtual void EndCore()
        {
            // Call End on all of our children
            if (_children != null)
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    _children[i].End();
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, performs custom logic when a timestamp
        /// is sent to this animation.
        /// </summary>
        /// <remarks>
        /// The <see cref="BeginTime"/> and <see cref="CurrentTime"/> properties
        /// both have valid values when this method is called.
        /// </remarks>
        protected virtual void UpdateCore()
        {
            // Update all of our children. Even though children ignore updates if
            // they are not animating, it's still necessary to call Update() as
            // it keeps the children's based on times correctly set.
            if (_children != null)
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    // Uses the field rather than CurrentTime, which would throw when an
                    // AlwaysUpdate node gets here while not animating.
                    _children[i].Update(_currentTime);
                }
            }
        }

        /// <summary>
        /// Called when when this animation has finished animating.
        /// </summary>
        /// <remarks>
        /// The parent is notified before its children (if any) are notified.
        /// </remarks>
        protected virtual void OnAnimationFinished()
        {
            if (AnimationFinished != null)
            {
                AnimationFinished();
            }
        }

        /// <summary>
        /// Adds the specified child animation to this animation.
        /// </summary>
        /// <param name="animation">The animation the add as a child to this animation.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="animation"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="animation"/> is already associated with a parent or
        /// a timer.
        /// </exception>
        protected void AddChild(Animatable animation)
        {
            if (animation == null)
            {
                throw new ArgumentNullException("animation");
            }

            // A node belongs to at most one tree. A node holding its own timer is a root and
            // cannot be adopted.
            if (animation._parent != null)
            {
                // Already bound
                throw new ArgumentException("animation");
            }

            if (animation._timer != null)
            {
                // Already bound
                throw new ArgumentException("animation");
            }

            if (_children == null)
            {
                _children = new List<Animatable>();
            }

            _children.Add(animation);
            animation._parent = this;
            // The child takes this tree's timer. If there is none yet, SetRootTimer later sets it
            // for the whole tree.
            animation.PropagateTimer(_timer);
            if (_timer != null)
            {
                // NotifyConnected also counts the child's existing subtree and any of its nodes
                // that are already animating.
                _timer.NotifyConnected(animation);
            }
        }

        /// <summary>
        /// When overriden in a derived class, gets whether this animatable should always
        /// receive Update calls regardless whether this animation is animating.
        /// </summary>
        /// <remarks>
        /// Generally, animations that need to performa a custom Begin and End everytime
        /// should return <see langword="true"/> for this property as well.
        /// </remarks>
        protected virtual bool AlwaysUpdate
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the time this animation was first updated.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// This animation is not animating.
        /// </exception>
        protected double BeginTime
        {
            get
            {
                // Valid only while Animating, not during Beginning, because the value is set on
                // the first Update.
                if (_state != State.Animating)
                {
                    throw new InvalidOperationException();
                }

                return _beginTime;
            }

            set
            {
                if (_state != State.Animating)
                {
                    throw new InvalidOperationException();
                }

                // Setting it shifts the elapsed time, which lets a running animation be reversed
                // in place.
                _beginTime = value;
            }
        }

        /// <summary>
        /// Gets the current time this animation was last updated.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// This animation is not animating.
        /// </exception>
        protected double CurrentTime
        {
            get
            {
                if (_state != State.Animating)
                {
                    throw new InvalidOperationException();
                }

                return _currentTime;
            }
        }

        /// <summary>
        /// Recursive, so every node in a tree holds the same timer reference as its root.
        /// </summary>
        private void PropagateTimer(AnimationTimer timer)
        {
            _timer = timer;

            if (_children != null)
            {
                for (int i = 0; i < _children.Count; i++)
                {
                    _children[i].PropagateTimer(timer);
                }
            }
        }

        AnimationTimer _timer;

        Animatable _parent;
        List<Animatable> _children;

        /// <summary>
        /// Goes from NotAnimating to Beginning on Begin, to Animating on the first Update, and back
        /// to NotAnimating on End.
        /// </summary>
        State _state;

        double _beginTime;
        double _currentTime;

        private enum State
        {
            NotAnimating,
            Beginning,
            Animating
        };
    }
}
