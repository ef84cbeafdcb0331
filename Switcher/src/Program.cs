using System;
using System.Diagnostics;
using System.Windows.Forms;
using Switcher.Configuration;
using Switcher.UI;
using Switcher.Windowing;

namespace Switcher
{
	/// <summary>
	/// Starts Switcher: one copy a user, living in the tray until Exit.
	/// </summary>
	internal static class Program
	{
		private static SettingsForm _settingsForm;

		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			using (SingleInstanceManager instance = new SingleInstanceManager(Application.ProductName))
			{
				// A running copy is told to show itself, and this one leaves.
				if (instance.ExistingVersion != ExistingVersionType.None)
				{
					instance.ActivateExistingInstance();
					return;
				}

				using (WindowManager manager = new WindowManager())
				using (SwitcherInputHook inputHook = new SwitcherInputHook(manager))
				using (SwitcherNotifyIcon notifyIcon = new SwitcherNotifyIcon(manager))
				{
					// The order of the views is the order of View.Next and View.Previous.
					manager.AddView(new WindowViewType(typeof(TileWindowView)));
					manager.AddView(new WindowViewType(typeof(DockWindowView)));
					manager.AddView(new WindowViewType(typeof(GridWindowView)));

					notifyIcon.SettingsClick += (a, b) => ShowSettings();
					instance.Activated += ShowSettings;
					// Bindings saved by the Shortcuts page take effect at once.
					RuntimeSettings.Application.ValueUpdated += e =>
					{
						if (e.Key == SwitcherSettingKey.InputSettings)
						{
							inputHook.UpdateBindings();
						}
					};

					manager.Run();

					// Values saved with SettingSaveMode.Dirty are written here at the latest.
					RuntimeSettings.Save();
				}
			}
		}

		/// <summary>
		/// Opens the settings dialog, or brings the open one to the front.
		/// </summary>
		private static void ShowSettings()
		{
			if (_settingsForm != null)
			{
				_settingsForm.Activate();
				return;
			}

			_settingsForm = new SettingsForm();
			_settingsForm.ExitClicked += (a, b) => Application.Exit();
			_settingsForm.LogoClicked += (a, b) => Process.Start("http://switcher-home.example");
			_settingsForm.FormClosed += (a, b) =>
			{
				RuntimeSettings.SetUIParent(null);
				_settingsForm.Dispose();
				_settingsForm = null;
			};
			// Error dialogs of the settings belong to the dialog while it is open.
			RuntimeSettings.SetUIParent(_settingsForm);
			_settingsForm.Show();
		}
	}
}
