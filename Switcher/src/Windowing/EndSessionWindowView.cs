/*
 * Ends the switcher session. On transition it stops any running background animation, fades the
 * background's opacity to 1 over the transition duration while every window plays its session-exit
 * animation, and closes the session when the background animation finishes; Dispose unhooks that
 * finish handler.
 */
using Switcher.Animation;

namespace Switcher.Windowing
{
    public class EndSessionWindowView : WindowView
    {
        public EndSessionWindowView(WindowSession session, AnimationGroup animation)
            : base(session, animation)
        {
        }

        private void Background_AnimationFinished()
        {
            Session.Close();
        }

        #region WindowView Members

        protected override void BeginTransitionCore()
        {
            Session.Background.EndAnimation();
            Session.Background.AnimationFinished += Background_AnimationFinished;

            double duration = TransitionDuration;
            Session.Background.OpacityAnimation.BeginFromCurrent(duration, 1.0);

            foreach (var window in Session.Windows)
            {
                window.AnimateSessionExit();
            }
        }

        protected override void Dispose(bool disposing)
        {
            Session.Background.AnimationFinished -= Background_AnimationFinished;
            base.Dispose(disposing);
        }

        #endregion
    }
}
