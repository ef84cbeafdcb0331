/*
 * Drives a ValueAnimation inside an AnimationGroup in two ways: by a Windows Forms timer pumped
 * through the message loop, and by direct Update calls with chosen times. Each test builds its own
 * group with one linear animation of a double, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Switcher.Animation;
using Xunit;

namespace Switcher.Tests
{
    public class AnimationTests
    {
        [Fact]
        public void FormsTimerDrivesTheGroupUntilTheAnimationFinishesThenStops()
        {
            // Joined as PresentationForm joins them.
            using (Timer formsTimer = new Timer { Interval = 1 })
            {
                AnimationTimer timer = new WindowsFormsAnimationTimer(formsTimer);
                AnimationGroup group = new AnimationGroup();
                // The group gets its root timer and the timer gets the group as its update root;
                // both links are needed for ticks to reach the animation.
                group.SetRootTimer(timer);
                timer.UpdateRoot = group;

                ValueAnimation<double> animation = new ValueAnimation<double>(LinearInterpolator.Method);
                group.AddChild(animation);
                int finished = 0, groupFinished = 0;
                animation.AnimationFinished += () => finished++;
                group.ChildrenAnimationFinished += () => groupFinished++;

                animation.Begin(0.05, 0, 10);
                // The timer is already on before any message is pumped, so Begin alone must start
                // the timer.
                Assert.True(formsTimer.Enabled);

                Stopwatch clock = Stopwatch.StartNew();
                // DoEvents lets the Forms timer tick on this thread; the 2000 ms limit ends the
                // loop if the animation never finishes, and the asserts then fail instead of
                // hanging.
                while (animation.IsAnimating && clock.ElapsedMilliseconds < 2000)
                    Application.DoEvents();

                Assert.Equal(10, animation.CurrentValue);
                Assert.Equal(1, finished);
                Assert.Equal(1, groupFinished);
                // When done, the value sits exactly on its target, each finished event fired once,
                // and the timer is off again.
                Assert.False(formsTimer.Enabled);
            }
        }

        [Fact]
        public void AGroupBegunAgainByItsFinishedHandlerRunsItsChildren()
        {
            AnimationGroup group = new AnimationGroup();
            ValueAnimation<double> animation = new ValueAnimation<double>(LinearInterpolator.Method);
            group.AddChild(animation);
            int finished = 0;
            group.AnimationFinished += () =>
            {
                // The counter restricts the restart to the first finish, or every End would begin
                // the group again.
                if (++finished == 1)
                    group.Begin();
            };

            group.Begin();
            group.Update(0);
            // End raises AnimationFinished, whose handler begins the group again from inside the
            // event.
            group.End();

            // The restart made inside the handler must survive End's own finishing, and the child
            // must be running again too.
            Assert.True(group.IsAnimating);
            Assert.True(animation.IsAnimating);
        }

        [Fact]
        public void ReversingMidwayReturnsFromTheCurrentValueInTheTimeSpent()
        {
            AnimationGroup group = new AnimationGroup();
            ValueAnimation<double> animation = new ValueAnimation<double>(LinearInterpolator.Method);
            group.AddChild(animation);
            List<double> values = new List<double>();

            animation.Begin(2, 0, 10);
            // The first Update, at time 10, fixes the start, giving 0; at 10.5, 0.5 of the 2 s has
            // passed, so 10 × 0.25 = 2.5.
            foreach (double time in new[] { 10, 10.5 })
            {
                group.Update(time);
                values.Add(animation.CurrentValue);
            }
            animation.Direction = DurationDirection.Backward;
            // Going back from 2.5 at 5 per second: 10.75 gives 1.25 and 11 gives 0, so the return
            // takes the 0.5 s spent, not the full 2 s.
            foreach (double time in new[] { 10.5, 10.75, 11 })
            {
                group.Update(time);
                values.Add(animation.CurrentValue);
            }

            Assert.Equal(new[] { 0, 2.5, 2.5, 1.25, 0 }, values);
            // Arriving back at the start value while going backward ends the animation.
            Assert.False(animation.IsAnimating);
        }
    }
}
