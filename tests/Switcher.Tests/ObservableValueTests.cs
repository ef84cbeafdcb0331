/*
 * Tests ObservableValue's Changing and Changed events, and the guard in
 * NonRecursiveObservableValue against a change made during its own change.
 */
using System.Collections.Generic;
using Xunit;

namespace Switcher.Tests
{
    public class ObservableValueTests
    {
        [Fact]
        public void ChangedIsRaisedOnlyForADifferentValueAndChangingCanCancel()
        {
            ObservableValue<int> value = new ObservableValue<int>(1);
            List<int> changes = new List<int>();
            value.Changed += e => changes.Add(e.NewValue);
            value.Changing += e => e.Cancel = e.NewValue < 0;

            // Setting 1 equals the current value and raises nothing, 2 raises Changed, -5 is
            // cancelled by Changing and leaves 2, and Reset goes back to the constructor's 1 and
            // raises Changed again, which gives {2, 1}.
            value.Value = 1;
            value.Value = 2;
            value.Value = -5;
            value.Reset();

            Assert.Equal(new[] { 2, 1 }, changes);
            Assert.Equal(1, value.Value);
        }

        [Fact]
        public void NonRecursiveValueRefusesAChangeMadeFromItsOwnHandler()
        {
            NonRecursiveObservableValue<int> value = new NonRecursiveObservableValue<int>(0);
            // The handler's nested set to 7 is refused, so the outer set to 3 stands.
            value.Changing += e => value.Value = 7;

            value.Value = 3;

            Assert.Equal(3, value.Value);
        }

        [Fact]
        public void NonRecursiveValueTakesChangesAgainAfterAHandlerThrew()
        {
            NonRecursiveObservableValue<int> value = new NonRecursiveObservableValue<int>(0);
            value.Changing += e =>
            {
                if (e.NewValue < 0)
                    throw new System.ArgumentOutOfRangeException("e");
            };

            // The handler's exception reaches the caller of the setter; the next set succeeding
            // shows that the guard was released anyway.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => value.Value = -1);
            value.Value = 4;

            Assert.Equal(4, value.Value);
        }
    }
}
