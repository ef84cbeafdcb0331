namespace Switcher.UI.Settings
{
	using System.Windows.Forms;
	using Switcher.Configuration;

	/// <summary>
	/// General page: the on/off settings of the tray icon, window numbers, search and what a
	/// session remembers.
	/// </summary>
	public partial class GeneralSettingsEditor : UserControl
	{
		private CheckBoxValue _showTrayIconCheckBoxValue;
		private CheckBoxValue _windowEnableNumbersCheckBoxValue;
		private CheckBoxValue _searchBeginUponTypingCheckBoxValue;
		private CheckBoxValue _viewRememberLastUsedCheckBoxValue;
		private CheckBoxValue _filterRememberLastSessionCheckBoxValue;

		public GeneralSettingsEditor()
		{
			InitializeComponent();
			SetupUIValues();
			SetupSettings();
		}

		private void SetupUIValues()
		{
			_showTrayIconCheckBoxValue = new CheckBoxValue(_showTrayIconCheckBox);
			_windowEnableNumbersCheckBoxValue = new CheckBoxValue(_windowEnableNumbersCheckBox);
			_searchBeginUponTypingCheckBoxValue = new CheckBoxValue(_searchBeginUponTypingCheckBox);
			_viewRememberLastUsedCheckBoxValue = new CheckBoxValue(_viewRememberLastUsedCheckBox);
			_filterRememberLastSessionCheckBoxValue = new CheckBoxValue(_filterRememberLastSessionCheckBox);

			// SetValue ignores a value equal to the stored one, so the values LoadSettings pushes
			// in are not written back. Changes are saved when the settings window is hidden.
			_showTrayIconCheckBoxValue.Changed += e => RuntimeSettings.Application.SetValue(SwitcherSettingKey.ShowTrayIcon, e.NewValue, SettingSaveMode.Dirty);
			_windowEnableNumbersCheckBoxValue.Changed += e => RuntimeSettings.Application.SetValue(SwitcherSettingKey.WindowEnableNumbers, e.NewValue, SettingSaveMode.Dirty);
			_searchBeginUponTypingCheckBoxValue.Changed += e => RuntimeSettings.Application.SetValue(SwitcherSettingKey.SearchBeginUponTyping, e.NewValue, SettingSaveMode.Dirty);
			_viewRememberLastUsedCheckBoxValue.Changed += e => RuntimeSettings.Application.SetValue(SwitcherSettingKey.ViewRememberLastUsed, e.NewValue, SettingSaveMode.Dirty);
			_filterRememberLastSessionCheckBoxValue.Changed += e => RuntimeSettings.Application.SetValue(SwitcherSettingKey.FilterRememberLastSession, e.NewValue, SettingSaveMode.Dirty);
		}

		private void SetupSettings()
		{
			// Also reloads after a change made elsewhere, such as "Hide Icon" in the tray menu or
			// a reset on the Advanced page.
			RuntimeSettings.Application.RegisterAndRunComponentUpdateHandler(this, LoadSettings);
		}

		private void LoadSettings()
		{
			SwitcherSettings settings = RuntimeSettings.Application;
			_showTrayIconCheckBoxValue.Value = settings.ShowTrayIcon;
			_windowEnableNumbersCheckBoxValue.Value = settings.WindowEnableNumbers;
			_searchBeginUponTypingCheckBoxValue.Value = settings.SearchBeginUponTyping;
			_viewRememberLastUsedCheckBoxValue.Value = settings.ViewRememberLastUsed;
			_filterRememberLastSessionCheckBoxValue.Value = settings.FilterRememberLastSession;
		}
	}
}
