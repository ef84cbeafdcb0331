/*
 * Builds a tree of animation nodes driven by a shared clock. Begin marks a node as beginning. The
 * next Update records its begin time and moves it to animating. End returns it to not animating
 * and raises AnimationFinished. By default each of these steps recurses into the children. A node
 * connected to an AnimationTimer, set on the root or inherited through AddChild, reports its
 * begins and ends, so the timer runs only while some node animates.
 */
namespace Switcher
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	public abstract class Animation
	{
		/// <summary>
		/// Beginning lasts from Begin until the next Update, which supplies the begin time, and
		/// IsAnimating already counts it as animating.
		/// </summary>
		enum State
		{
			NotAnimating,
			Beginning,
			Animating
		}

		// Fields
		AnimationTimer _timer;
		Animation _parent;
		List<Animation> _children;
		State _state;
		double _beginTime;
		double _currentTime;

		// Events
		public event EventHandler AnimationFinished;

		// Methods
		protected Animation()
		{
		}

		/// <summary>
		/// Calling Begin while Animating first ends the run, which raises AnimationFinished, and
		/// then restarts it; a second Begin before the next Update does nothing.
		/// </summary>
		public void Begin()
		{
			if (_state == State.Animating)
			{
				End();
			}

			if (_state != State.Beginning)
			{
				_state = State.Beginning;
				if (_timer != null)
				{
					_timer.NotifyBeginAnimation(this);
				}
				BeginCore();
			}
		}

		protected virtual void BeginCore()
		{
			if (_children != null)
			{
				for (int i = 0; i < _children.Count; i++)
				{
					_children[i].Begin();
				}
			}
		}


		public void End()
		{
			State oldState = _state;
			_state = State.NotAnimating;

			if (oldState != State.NotAnimating)
			{
				// The timer is told first: a handler may close the session, which takes this node
				// off the timer.
				if (_timer != null)
				{
					_timer.NotifyEndAnimation(this);
				}

				OnAnimationFinished(EventArgs.Empty);

				// A handler that began the animation again has begun the children too.
				if (_state == State.NotAnimating)
				{
					EndCore();
				}
			}
		}

		protected virtual void EndCore()
		{
			if (_children != null)
			{
				for (int i = 0; i < _children.Count; i++)
				{
					_children[i].End();
				}
			}
		}


		public void Update(double time)
		{
			if (_state == State.Beginning)
			{
				_state = State.Animating;
				// Elapsed time is measured from the tick that first sees the node, not from the
				// Begin call.
				_beginTime = time;
			}

			// AlwaysUpdate lets a subclass keep receiving ticks while not animating, though
			// CurrentTime and BeginTime still throw then.
			if (_state == State.Animating || AlwaysUpdate)
			{
				_currentTime = time;
				UpdateCore();
			}
		}

		protected virtual void UpdateCore()
		{
			if (_children != null)
			{
				for (int i = 0; i < _children.Count; i++)
				{
					_children[i].Update(_currentTime);
				}
			}
		}


		protected virtual void OnAnimationFinished(EventArgs e)
		{
			if (AnimationFinished != null)
			{
				AnimationFinished(this, e);
			}
		}


		// Hierarchy
		protected void AddChild(Animation animation)
		{
			if (animation == null)
			{
				throw new ArgumentNullException("animation");
			}
			// A child must have no parent and must not be a root connected to a timer, so every
			// node is counted by at most one timer.
			if (animation._parent != null)
			{
				throw new ArgumentException("animation");
			}
			if (animation._timer != null)
			{
				throw new ArgumentException("animation");
			}

			if (_children == null)
			{
				_children = new List<Animation>();
			}
			_children.Add(animation);
			animation._parent = this;
			animation.PropagateTimer(_timer);
			if (_timer != null)
			{
				// NotifyConnected walks the child's whole subtree, counting each node and any node
				// already beginning or animating.
				_timer.NotifyConnected(animation);
			}
		}

		public Animation GetChild(int index)
		{
			if (_children == null)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			return _children[index];
		}
		
		public void ClearChildren()
		{
			if (_children != null && _children.Count > 0)
			{
				for (int i = 0; i < _children.Count; i++)
				{
					Animation child = _children[i];
					child._parent = null;
					if (_timer != null)
					{
						// Disconnecting before the timer is cleared lets the timer lower its
						// counts for the child's whole subtree.
						_timer.NotifyDisconnected(child);
					}
					child.PropagateTimer(null);
				}
				_children.Clear();
			}
		}


		// Timer
		public void SetRootTimer(AnimationTimer timer)
		{
			// Only a root may take a timer; children inherit theirs from their parent.
			if (_parent != null)
			{
				throw new InvalidOperationException();
			}

			if (_timer != null)
			{
				_timer.NotifyDisconnected(this);
			}
			PropagateTimer(timer);
			if (timer != null)
			{
				timer.NotifyConnected(this);
			}
		}


		// Properties
		protected virtual bool AlwaysUpdate
		{
			get { return false; }
		}

		/// <summary>
		/// Both accessors work only in the Animating state, not while Beginning, so they are usable
		/// from UpdateCore and from setters called during a run.
		/// </summary>
		protected double BeginTime
		{
			get
			{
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

				_beginTime = value;
			}
		}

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

		public bool IsAnimating
		{
			get
			{
				return _state != State.NotAnimating;
			}
		}

		public Animation Parent
		{
			get { return _parent; }
		}

		public int ChildrenCount
		{
			get
			{
				return (_children != null) ? _children.Count : 0;
			}
		}

		// Privates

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
	}
}
