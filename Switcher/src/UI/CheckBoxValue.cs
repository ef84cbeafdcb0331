/*
 * Mirrors a check box's state as an observable Boolean in both directions: user toggles set Value,
 * and change notifications write back.
 */
using System;
using System.Windows.Forms;

namespace Switcher.UI
{
    public class CheckBoxValue: ObservableValue<Boolean>
    {
        private CheckBox _control;
        
        public CheckBoxValue(CheckBox control):
            base(control.Checked)
        {
            _control = control;
            _control.CheckedChanged += (a, b) => Value = _control.Checked;
        }

        protected override void OnChanged(ObservableValueEventArgs<Boolean> e)
        {
            // The box is updated before the base notification runs.
            _control.Checked = e.NewValue;

            base.OnChanged(e);
        }
    }
}
