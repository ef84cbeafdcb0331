using System.Windows.Forms;

namespace Switcher.UI
{
	/// <summary>
	/// Allows controlling the specified ComboBox using its SelectedValue property.
	/// </summary>
	public class ComboBoxValue<T> : ObservableValue<T>
	{
		private ComboBox _control;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxValue{T}"/> class.
		/// </summary>
		/// <param name="control">The ComboBox.</param>
		public ComboBoxValue(ComboBox control)
			: base((T)control.SelectedValue)
		{
			// SelectedValue is cast to T, so the items' value member must hold T values.
			this._control = control;
			this._control.SelectedIndexChanged +=
				(a, b) => Value = (T)_control.SelectedValue;
		}

		/// <summary>
		/// Called when <see cref="ObservableValue{T}.Changed"/> is raised.
		/// </summary>
		/// <param name="e">The <see cref="ObservableValueEventArgs{T}"/> instance containing the event data.</param>
		protected override void OnChanged(ObservableValueEventArgs<T> e)
		{
			// Selects the matching item in the combo box.
			this._control.SelectedValue = e.NewValue;
			base.OnChanged(e);
		}
	}
}
