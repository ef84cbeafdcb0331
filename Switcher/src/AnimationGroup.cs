/*
 * Groups child animations and reports when all of them have stopped. Because AlwaysUpdate is true,
 * the group passes ticks to its children even when the group itself was never begun.
 */
namespace Switcher
{
	using System;
	using System.Windows.Forms;

	public class AnimationGroup : Animation
    {
        // Events
        public event EventHandler ChildrenAnimationFinished;

        public new void AddChild(Animation animation)
        {
            base.AddChild(animation);
        }

        protected virtual void OnChildrenAnimationFinished(EventArgs e)
        {
            if (ChildrenAnimationFinished != null)
            {
                ChildrenAnimationFinished(this, e);
            }
        }

        protected override bool AlwaysUpdate
        {
            get { return true; }
        }


        /// <summary>
        /// ChildrenAnimationFinished fires on the tick where at least one child was animating
        /// before the children update and none is after. The scans are skipped when nothing
        /// listens. Example: if one child ended earlier and the other ends this tick, the event
        /// fires once.
        /// </summary>
        protected override void UpdateCore()
        {
            bool animating = false;
            if (ChildrenAnimationFinished != null)
            {
                // Check if something is animating.
                for (int i = 0; i < this.ChildrenCount; i++)
                {
                    if (this.GetChild(i).IsAnimating)
                    {
                        animating = true;
                        break;
                    }
                }
            }
            base.UpdateCore();
            if (animating)
            {
                animating = false;
                // Check what is still animating.
                for (int i = 0; i < this.ChildrenCount; i++)
                {
                    if (this.GetChild(i).IsAnimating)
                    {
                        animating = true;
                        break;
                    }
                }
                if (!animating)
                {
                    OnChildrenAnimationFinished(EventArgs.Empty);
                }
            }
        }
    }
}
