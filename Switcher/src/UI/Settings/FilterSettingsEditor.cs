namespace Switcher.UI.Settings
{
	using System.Windows.Forms;
	using Switcher.Configuration;
	using Switcher.Windowing;

	/// <summary>
	/// Filters page: the global filters, which every session starts with.
	/// </summary>
	public partial class FilterSettingsEditor : UserControl
	{
		private CheckBoxValue _excludeMinimizedCheckBoxValue;

		public FilterSettingsEditor()
		{
			InitializeComponent();
			SetupUIValues();
			SetupSettings();
		}

		private void SetupUIValues()
		{
			_excludeMinimizedCheckBoxValue = new CheckBoxValue(_excludeMinimizedCheckBox);

			_excludeMinimizedCheckBoxValue.Changed += e =>
			{
				// Global is looked up on every change, because a reload replaces the collection.
				// Only a real change is saved, so the values LoadSettings pushes in save nothing.
				WindowFilterCollection filters = RuntimeSettings.Filter.Global;
				if (filters.Contains(typeof(ExcludeMinimizedFilter)) != e.NewValue)
				{
					filters.Enable(typeof(ExcludeMinimizedFilter), e.NewValue);
					RuntimeSettings.Filter.Save();
				}
			};
		}

		private void SetupSettings()
		{
			// Filter.Save and a reload or reset of the filters all end in an update of the
			// application settings, which holds the filter XML.
			RuntimeSettings.Application.RegisterAndRunComponentUpdateHandler(this, LoadSettings);
		}

		private void LoadSettings()
		{
			_excludeMinimizedCheckBoxValue.Value = RuntimeSettings.Filter.Global.Contains(typeof(ExcludeMinimizedFilter));
		}
	}
}
