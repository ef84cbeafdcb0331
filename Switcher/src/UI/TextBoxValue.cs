/*
 * Mirrors a text box's text as an observable String: each TextChanged sets Value, and change
 * notifications write the new text back.
 */
using System;
using System.Windows.Forms;

namespace Switcher.UI
{
    public class TextBoxValue: ObservableValue<String>
    {
        private TextBox _control;

        public TextBoxValue(TextBox control):
            base(control.Text)
        {
            _control = control;
            _control.TextChanged += (a,b) => Value = _control.Text;
        }

        protected override void OnChanged(ObservableValueEventArgs<String> e)
        {
            _control.Text = e.NewValue;

            base.OnChanged(e);
        }
    }
}
