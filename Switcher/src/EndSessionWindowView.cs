/*
 * Ends a session visually: the transition fades the desktop overlay to full opacity while every
 * session window runs its end animation over the same duration, and the session closes once the
 * desktop animation finishes.
 */
using System;
using System.Windows.Forms;
using Switcher.Input;

namespace Switcher
{
    /// <summary>
    /// Animates the end of a session, sends to the back, apply desktop overlay.
    /// Specialized view interface.
    /// </summary>
    public class EndSessionWindowView : WindowView
    {
        public EndSessionWindowView(WindowSession session, AnimationGroup animation)
            : base(session, animation)
        {
        }

        private void Desktop_AnimationFinished(object sender, EventArgs e)
        {
            Session.Close();
        }

        protected override void BeginTransitionCore()
        {
            Session.Desktop.EndAnimation();
            Session.Desktop.AnimationFinished += Desktop_AnimationFinished;

            double duration = TransitionDuration;
            Session.Desktop.OpacityAnimation.BeginFromCurrent(duration, 1);

            foreach (ApplicationWindow window in Session.Windows)
                window.BeginEndAnimation(duration);
        }

        protected override void Dispose(bool disposing)
        {
            // This has to run before base.Dispose, because the base nulls the session and the
            // Session property then throws ObjectDisposedException.
            Session.Desktop.AnimationFinished -= Desktop_AnimationFinished;
            base.Dispose(disposing);
        }
    }
}
