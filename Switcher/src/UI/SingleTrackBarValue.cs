/*
 * Exposes a track bar's integer position as an observable Single through a linear scale and
 * offset, converting both ways so that moving the control and changing the value stay in step.
 */
using System;
using System.Windows.Forms;

namespace Switcher.UI
{
    public class SingleTrackBarValue: ObservableValue<Single>
    {
        private TrackBar _control;
        private Single _transformToControlScale, _transformToControlOffset; //( controlValue - offset ) / scale

        public SingleTrackBarValue(TrackBar control):
            this(control, 1f, 0f)
        {

        }

        public SingleTrackBarValue(TrackBar control, Single transformToControlScale, Single transformToControlOffset):
            base((control.Value - transformToControlOffset) / transformToControlScale)
        {
            _control = control;
            _transformToControlScale = transformToControlScale;
            _transformToControlOffset = transformToControlOffset;
            // With scale 10 and offset 0, a track value of 25 becomes 2.5.
            _control.ValueChanged += (a, b) => Value = (_control.Value - _transformToControlOffset) / _transformToControlScale;
        }

        protected override void OnChanged(ObservableValueEventArgs<Single> e)
        {
            // Reverses the mapping as value * scale + offset, rounded to an integer; with scale
            // 10, 0.25 gives 2 because Math.Round rounds halves to even.
            _control.Value = (int)Math.Round(e.NewValue * _transformToControlScale + _transformToControlOffset);

            base.OnChanged(e);
        }
    }
}
