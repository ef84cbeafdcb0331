using System;

namespace Switcher.Animation
{
    /// <summary>
    /// Represents an animation whose children all animate concurrently.
    /// </summary>
    public class AnimationGroup : Animatable
    {
        /// <summary>
        /// Occurs when all children of this group have finished animating.
        /// </summary>
        public event Action ChildrenAnimationFinished;

        /// <summary>
        /// Adds the specified child animation to this group.
        /// </summary>
        /// <param name="animation">The animation the add as a child to this group.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="animation"/> is <see langword="null"/>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="animation"/> is already associated with a parent or
        /// a timer.
        /// </exception>
        public new void AddChild(Animatable animation)
        {
            base.AddChild(animation);
        }

        /// <summary>
        /// Raises the <see cref="ChildrenAnimationFinished"/> event.
        /// </summary>
        protected virtual void OnChildrenAnimationFinished()
        {
            if (ChildrenAnimationFinished != null)
            {
                ChildrenAnimationFinished();
            }
        }

        /// <summary>
        /// Gets whether this animatable should always recieve Update calls regardless
        /// whether this animation is animating.
        /// </summary>
        protected override bool AlwaysUpdate
        {
            // A group forwards time to its children even when only the children were begun and the
            // group itself was not.
            get { return true; }
        }

        /// <summary>
        /// Performs the update logic for this animation.
        /// </summary>
        protected override void UpdateCore()
        {
            // Set when at least one child is animating before this tick. The event is raised only
            // if none is animating after the children update.
            bool anyChildAnimating = false;

            // With no handler attached, both child scans are skipped.
            if (ChildrenAnimationFinished != null)
            {
                // Check if any children are animating
                for (int i = 0; i < ChildrenCount; i++)
                {
                    if (GetChild(i).IsAnimating)
                    {
                        anyChildAnimating = true;
                        break;
                    }
                }
            }

            base.UpdateCore();

            if (anyChildAnimating)
            {
                // Check if any children are still animating
                anyChildAnimating = false;

                for (int i = 0; i < ChildrenCount; i++)
                {
                    if (GetChild(i).IsAnimating)
                    {
                        anyChildAnimating = true;
                        break;
                    }
                }

                if (!anyChildAnimating)
                {
                    // Raised once, on the tick where the last child stops. A group with no
                    // animating children before the tick raises nothing. The group itself is not
                    // ended here.
                    OnChildrenAnimationFinished();
                }
            }
        }
    }
}
