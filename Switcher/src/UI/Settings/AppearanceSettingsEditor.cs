namespace Switcher.UI.Settings
{
	using System;
	using System.Windows.Forms;
	using Switcher.Configuration;

	/// <summary>
	/// Appearance page: the desktop, the Dock and Tile views, the animations and the search
	/// window.
	/// </summary>
	public partial class AppearanceSettingsEditor : UserControl
	{
		private ComboBoxValue<DesktopMode> _desktopModeComboBoxValue;
		private DoubleTrackBarValue _desktopOpacityTrackBarValue;
		private ComboBoxValue<ScreenEdge> _dockEdgeComboBoxValue;
		private DoubleTrackBarValue _dockSizeTrackBarValue;
		private DoubleTrackBarValue _dockPaddingTrackBarValue;
		private ComboBoxValue<DockViewSelectMode> _dockSelectModeComboBoxValue;
		private DoubleTrackBarValue _tilePaddingTrackBarValue;
		private Int32UpDownValue _transitionDurationUpDownValue;
		private Int32UpDownValue _selectionDurationUpDownValue;
		private SingleUpDownValue _selectedZoomUpDownValue;
		private ContentAlignmentButtonValue _searchAlignmentButtonValue;
		private ComboBoxValue<SearchWindowVisibilityMode> _searchVisibilityComboBoxValue;

		/// <summary>
		/// Set while LoadSettings pushes the settings into the controls, so that nothing is
		/// written back. Without it a value between two slider steps would be rounded and stored.
		/// </summary>
		private bool _loading;

		public AppearanceSettingsEditor()
		{
			InitializeComponent();
			// The lists must be filled before SetupUIValues, because a ComboBoxValue reads the
			// selected value when it is built.
			SetupUI();
			SetupUIValues();
			SetupSettings();
		}

		private void SetupUI()
		{
			_desktopModeComboBox.DataSource = new[] {
				new ComboBoxValueItem<DesktopMode>("Hidden", DesktopMode.None),
				new ComboBoxValueItem<DesktopMode>("Behind the windows", DesktopMode.Background),
				new ComboBoxValueItem<DesktopMode>("As a window", DesktopMode.Window),
				new ComboBoxValueItem<DesktopMode>("Behind the windows and as a window", DesktopMode.BackgroundAndWindow)
			};
			_dockEdgeComboBox.DataSource = new[] {
				new ComboBoxValueItem<ScreenEdge>("Left", ScreenEdge.Left),
				new ComboBoxValueItem<ScreenEdge>("Top", ScreenEdge.Top),
				new ComboBoxValueItem<ScreenEdge>("Right", ScreenEdge.Right),
				new ComboBoxValueItem<ScreenEdge>("Bottom", ScreenEdge.Bottom)
			};
			_dockSelectModeComboBox.DataSource = new[] {
				new ComboBoxValueItem<DockViewSelectMode>("Click selects", DockViewSelectMode.ClickSelect),
				new ComboBoxValueItem<DockViewSelectMode>("Click switches", DockViewSelectMode.ClickEnd),
				new ComboBoxValueItem<DockViewSelectMode>("Hover selects", DockViewSelectMode.HoverSelect)
			};
			_searchVisibilityComboBox.DataSource = new[] {
				new ComboBoxValueItem<SearchWindowVisibilityMode>("Always", SearchWindowVisibilityMode.Always),
				new ComboBoxValueItem<SearchWindowVisibilityMode>("While searching", SearchWindowVisibilityMode.Editing)
			};
		}

		private void SetupUIValues()
		{
			// Opacity and the dock size and padding are fractions shown in percent, the tile
			// padding in tenths of a percent. The durations are seconds shown in milliseconds.
			_desktopModeComboBoxValue = new ComboBoxValue<DesktopMode>(_desktopModeComboBox);
			_desktopOpacityTrackBarValue = new DoubleTrackBarValue(_desktopOpacityTrackBar, 100, 0);
			_dockEdgeComboBoxValue = new ComboBoxValue<ScreenEdge>(_dockEdgeComboBox);
			_dockSizeTrackBarValue = new DoubleTrackBarValue(_dockSizeTrackBar, 100, 0);
			_dockPaddingTrackBarValue = new DoubleTrackBarValue(_dockPaddingTrackBar, 100, 0);
			_dockSelectModeComboBoxValue = new ComboBoxValue<DockViewSelectMode>(_dockSelectModeComboBox);
			_tilePaddingTrackBarValue = new DoubleTrackBarValue(_tilePaddingTrackBar, 1000, 0);
			_transitionDurationUpDownValue = new Int32UpDownValue(_transitionDurationUpDown);
			_selectionDurationUpDownValue = new Int32UpDownValue(_selectionDurationUpDown);
			_selectedZoomUpDownValue = new SingleUpDownValue(_selectedZoomUpDown);
			_searchAlignmentButtonValue = new ContentAlignmentButtonValue(_searchAlignmentButton);
			_searchVisibilityComboBoxValue = new ComboBoxValue<SearchWindowVisibilityMode>(_searchVisibilityComboBox);

			// Each value must reach SetValue with the exact type of its setting.
			_desktopModeComboBoxValue.Changed += e => Save(SwitcherSettingKey.DesktopMode, e.NewValue);
			_desktopOpacityTrackBarValue.Changed += e => Save(SwitcherSettingKey.DesktopOpacity, e.NewValue);
			_dockEdgeComboBoxValue.Changed += e => Save(SwitcherSettingKey.DockViewDockEdge, e.NewValue);
			_dockSizeTrackBarValue.Changed += e => Save(SwitcherSettingKey.DockViewDockSize, e.NewValue);
			_dockPaddingTrackBarValue.Changed += e => Save(SwitcherSettingKey.DockViewDockPadding, e.NewValue);
			_dockSelectModeComboBoxValue.Changed += e => Save(SwitcherSettingKey.DockViewSelectMode, e.NewValue);
			_tilePaddingTrackBarValue.Changed += e => Save(SwitcherSettingKey.TileViewPadding, e.NewValue);
			_transitionDurationUpDownValue.Changed += e => Save(SwitcherSettingKey.AnimationTransitionDuration, e.NewValue / 1000.0);
			_selectionDurationUpDownValue.Changed += e => Save(SwitcherSettingKey.AnimationSelectionDuration, e.NewValue / 1000.0);
			// Going through decimal stores 1.1 rather than the float's 1.10000002384.
			_selectedZoomUpDownValue.Changed += e => Save(SwitcherSettingKey.WindowSelectedZoom, (double)(decimal)e.NewValue);
			_searchAlignmentButtonValue.Changed += e => Save(SwitcherSettingKey.SearchWindowAlignment, e.NewValue);
			_searchVisibilityComboBoxValue.Changed += e => Save(SwitcherSettingKey.SearchWindowVisibilityMode, e.NewValue);
		}

		private void SetupSettings()
		{
			RuntimeSettings.Application.RegisterAndRunComponentUpdateHandler(this, LoadSettings);
		}

		/// <summary>
		/// The numbers are clamped to the ranges of their controls, which throw on a value
		/// outside them. The Advanced page accepts any number.
		/// </summary>
		private void LoadSettings()
		{
			SwitcherSettings settings = RuntimeSettings.Application;
			_loading = true;
			try
			{
				_desktopModeComboBoxValue.Value = settings.DesktopMode;
				_desktopOpacityTrackBarValue.Value = Clamp(settings.DesktopOpacity, 0.0, 1.0);
				_dockEdgeComboBoxValue.Value = settings.DockViewDockEdge;
				_dockSizeTrackBarValue.Value = Clamp(settings.DockViewDockSize, 0.01, 1.0);
				_dockPaddingTrackBarValue.Value = Clamp(settings.DockViewDockPadding, 0.0, 0.5);
				_dockSelectModeComboBoxValue.Value = settings.DockViewSelectMode;
				_tilePaddingTrackBarValue.Value = Clamp(settings.TileViewPadding, 0.0, 0.1);
				_transitionDurationUpDownValue.Value = (int)Math.Round(Clamp(settings.AnimationTransitionDuration, 0.0, 5.0) * 1000);
				_selectionDurationUpDownValue.Value = (int)Math.Round(Clamp(settings.AnimationSelectionDuration, 0.0, 5.0) * 1000);
				_selectedZoomUpDownValue.Value = (float)Clamp(settings.WindowSelectedZoom, 0.5, 2.0);
				_searchAlignmentButtonValue.Value = settings.SearchWindowAlignment;
				_searchVisibilityComboBoxValue.Value = settings.SearchWindowVisibilityMode;
			}
			finally
			{
				_loading = false;
			}
		}

		/// <summary>
		/// Changes are saved when the settings window is hidden.
		/// </summary>
		private void Save<T>(SwitcherSettingKey key, T value)
		{
			if (!_loading)
			{
				RuntimeSettings.Application.SetValue(key, value, SettingSaveMode.Dirty);
			}
		}

		private static double Clamp(double value, double min, double max)
		{
			return Math.Max(min, Math.Min(max, value));
		}
	}
}
