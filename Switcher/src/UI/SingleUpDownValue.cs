/*
 * Binds NumericUpDown controls to observable Single and Int32 values, converting between the
 * control's decimal and the numeric type whenever either side changes.
 */
using System;
using System.Windows.Forms;

namespace Switcher.UI
{
    public class SingleUpDownValue: ObservableValue<Single>
    {
        private NumericUpDown _control;

        public SingleUpDownValue(NumericUpDown control):
            base((Single)control.Value)
        {
            _control = control;
            _control.ValueChanged += (a, b) => Value = (Single)_control.Value;
        }

        protected override void OnChanged(ObservableValueEventArgs<Single> e)
        {

            // The NumericUpDown setter throws ArgumentOutOfRangeException when the value lies
            // outside Minimum and Maximum.
            _control.Value = (decimal)e.NewValue;

            base.OnChanged(e);
        }
    }

    public class Int32UpDownValue : ObservableValue<Int32>
    {
        private NumericUpDown _control;

        public Int32UpDownValue(NumericUpDown control) :
            base((int)control.Value)
        {
            _control = control;
            // The int cast truncates toward zero, so a control showing 2.7 yields 2.
            _control.ValueChanged += (a, b) => Value = (int)_control.Value;
        }

        protected override void OnChanged(ObservableValueEventArgs<int> e)
        {
            _control.Value = e.NewValue;

            base.OnChanged(e);
        }
    }
}
