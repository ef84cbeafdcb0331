/*
 * Edits how switcher windows look, one window state at a time, and writes every change straight
 * into the shared runtime settings. The constructor builds the controls, wraps each one in a typed
 * value object and attaches change handlers, then registers LoadStateData with the application
 * settings. The state picked in the toolbar combo box decides which SwitcherWindowVisual in
 * RuntimeSettings.Visual.Window is read and written. LoadStateData pushes that object's values
 * into the wrappers. Each handler copies a changed value back into the same object, then refreshes
 * the preview and saves. A handler writes only when the value differs from the model, so pushing
 * the model's own values back into the controls writes nothing.
 */
namespace Switcher.UI.Settings
{
	using System;
	using System.Windows.Forms;
	using Switcher.Configuration;
	using System.Drawing;
	using Switcher.Visuals;
	using Switcher.UI.Controls;

	public partial class WindowVisualSettingsEditor : UserControl
	{
		/// <summary>
		/// The order of these calls matters. SetupUI selects a state before the
		/// SelectedIndexChanged handler exists, so LoadStateData cannot run while the wrapper
		/// fields are still null. SetupSettings comes last because LoadStateData assigns to those
		/// wrappers.
		/// </summary>
		public WindowVisualSettingsEditor()
		{
			InitializeComponent();
			SetupUI();
			SetupUIValues();
			SetupSettings();
		}

		private void SetupUI()
		{
			AddVisualState(SwitcherWindowVisualState.Normal);
			AddVisualState(SwitcherWindowVisualState.Selected);
			// CurrentVisualState reads SelectedItem, so a state has to be selected before any
			// handler or LoadStateData runs.
			_stateComboBox.SelectedItem = SwitcherWindowVisualState.Normal;

			// The preview box comes from a field initializer and fills the host panel in the right
			// pane of the split container.
			_previewBox.Dock = DockStyle.Fill;
			_previewHostPanel.Controls.Add(_previewBox);

			// Each entry becomes a menu item in the macro drop-down next to the label text box.
			// Clicking it appends the macro token to the label text.
			AddTextMacro("{filename}", "Filename of the program.");
			AddTextMacro("{icon}", "Window icon.");
			AddTextMacro("{icon:16,16}", "Small window icon.");
			AddTextMacro("{number}", "Number shortcut key.");
			AddTextMacro("{memory}", "Memory used in megabytes.");
			AddTextMacro("{process}", "Process name.");
			AddTextMacro("{title}", "Window title.");
		}

		/// <summary>
		/// Registers one state in two places: the state combo box and the "Copy to" menu. Each
		/// call's lambda captures its own state, so every menu item targets the state it was
		/// created for.
		/// </summary>
		private void AddVisualState(SwitcherWindowVisualState state)
		{
			_stateComboBox.Items.Add(state);
			_copyToDropDownButton.DropDown.Items.Add(state.ToString()).Click += delegate {
				// The copy source is the state selected when the item is clicked, not when it was
				// created. Copying a state onto itself is skipped without a prompt.
				if (CurrentVisualState != state)
				{
					var dialog = new TaskDialog();
					dialog.MainInstruction = "Are you sure you want to replace " + state.ToString() + " with " + CurrentVisualState.ToString() + "?";
					dialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
					dialog.DefaultButton = (int)DialogResult.No;
					dialog.MainIcon = TaskDialog.WarningIcon;
					// Settings change only when the dialog returns OK and Yes was the chosen
					// button. Choosing No, the default, leaves both states untouched.
					if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedButton == (int)DialogResult.Yes)
					{
						// The target gets whatever Clone returns, not the CurrentVisual instance
						// itself. The target always differs from the displayed state, so the
						// editor's controls need no reload.
						RuntimeSettings.Visual.Window[state] = (SwitcherWindowVisual)CurrentVisual.Clone();
						RuntimeSettings.Visual.Save();
					}
				}
			};
		}

		private void AddTextMacro(string text, string description)
		{
			// The menu text is the token, a space, then the description. Only the token is
			// inserted.
			_labelTextMacroButton.DropDownItems.Add(text + " " + description).Click += delegate {
				var val = _labelTextBoxValue.Value;
				// Text that is empty or only whitespace is replaced outright. For example, "  "
				// becomes "{title}", while "{icon}" becomes "{icon} {title}".
				if (val.Trim().Length == 0)
				{
					val = text;
				}
				else
				{
					val = val + " " + text;
				}
				// The new text is written through the wrapper, so it reaches the model the same
				// way as text the user types.
				_labelTextBoxValue.Value = val;
			};
		}

		private void SetupUIValues()
		{
			// Switching states reloads every control from that state's visual. No data is copied
			// between states.
			_stateComboBox.SelectedIndexChanged += delegate {
				LoadStateData();
			};

			// Each wrapper binds one control to a typed value. Padding uses Int32 wrappers.
			// Angles, radii and thickness use Single wrappers. The designer caps padding, radius
			// and thickness track bars at 25 and the angle track bars at 360.
			_labelCheckBoxValue = new CheckBoxValue(_labelCheckBox);
			_labelTextBoxValue = new TextBoxValue(_labelTextBox);
			_labelColorButtonValue = new ColorButtonValue(_labelColorButton);
			_labelFontButtonValue = new FontButtonValue(_labelFontButton);
			_labelAlignmentButtonValue = new ContentAlignmentButtonValue(_labelAlignmentButton);
			_labelPaddingTrackBarValue = new Int32TrackBarValue(_labelPaddingTrackBar);
			_labelStretchHorizontalCheckBoxValue = new CheckBoxValue(_labelStretchHorizontalCheckBox);
			_labelStretchVerticalCheckBoxValue = new CheckBoxValue(_labelStretchVerticalCheckBox);
			_labelBackgroundCheckBoxValue = new CheckBoxValue(_labelBackgroundCheckBox);
			_labelBackgroundColor1ButtonValue = new ColorButtonValue(_labelBackgroundColor1Button);
			_labelBackgroundColor2ButtonValue = new ColorButtonValue(_labelBackgroundColor2Button);
			_labelBackgroundColorAngleTrackBarValue = new SingleTrackBarValue(_labelBackgroundColorAngleTrackBar);
			_labelBackgroundRadiusTrackBarValue = new SingleTrackBarValue(_labelBackgroundRadiusTrackBar);
			_labelBackgroundRoundedCornersButtonValue = new RoundedCornersButtonValue(_labelBackgroundRoundedCornersButton);
			_frameCheckBoxValue = new CheckBoxValue(_frameCheckBox);
			_frameRadiusTrackBarValue = new SingleTrackBarValue(_frameRadiusTrackBar);
			_borderCheckBoxValue = new CheckBoxValue(_borderCheckBox);
			_borderThicknessTrackBarValue = new SingleTrackBarValue(_borderThicknessTrackBar);
			_borderColor1ButtonValue = new ColorButtonValue(_borderColor1Button);
			_borderColor2ButtonValue = new ColorButtonValue(_borderColor2Button);
			_borderColorAngleTrackBarValue = new SingleTrackBarValue(_borderColorAngleTrackBar);
			_backgroundCheckBoxValue = new CheckBoxValue(_backgroundCheckBox);
			_backgroundColor1ButtonValue = new ColorButtonValue(_backgroundColor1Button);
			_backgroundColor2ButtonValue = new ColorButtonValue(_backgroundColor2Button);
			_backgroundColorAngleTrackBarValue = new SingleTrackBarValue(_backgroundColorAngleTrackBar);
			_numberCheckBoxValue = new CheckBoxValue(_numberCheckBox);
			_numberColorButtonValue = new ColorButtonValue(_numberColorButton);
			_numberFontButtonValue = new FontButtonValue(_numberFontButton);
			_numberAlignmentButtonValue = new ContentAlignmentButtonValue(_numberAlignmentButton);
			_numberPaddingTrackBarValue = new Int32TrackBarValue(_numberPaddingTrackBar);
			_numberBackgroundCheckBoxValue = new CheckBoxValue(_numberBackgroundCheckBox);
			_numberBackgroundColor1ButtonValue = new ColorButtonValue(_numberBackgroundColor1Button);
			_numberBackgroundColor2ButtonValue = new ColorButtonValue(_numberBackgroundColor2Button);
			_numberBackgroundColorAngleTrackBarValue = new SingleTrackBarValue(_numberBackgroundColorAngleTrackBar);
			_numberBackgroundRadiusTrackBarValue = new SingleTrackBarValue(_numberBackgroundRadiusTrackBar);

			// The panel's Enabled follows the checkbox outside the equality check, so the panel
			// stays in sync even when the model already holds that value. The handlers for the
			// other checkboxes that have panels follow the same pattern.
			_labelCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				_labelPanel.Enabled = e.NewValue;
				if (CurrentVisual.Label.Visible != e.NewValue)
				{
					CurrentVisual.Label.Visible = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelTextBoxValue.Changed += delegate(ObservableValueEventArgs<string> e)
			{
				if (CurrentVisual.Label.Text != e.NewValue)
				{
					CurrentVisual.Label.Text = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelColorButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Label.Color != e.NewValue)
				{
					CurrentVisual.Label.Color = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelFontButtonValue.Changed += delegate(ObservableValueEventArgs<Font> e)
			{
				if (CurrentVisual.Label.Font != e.NewValue)
				{
					CurrentVisual.Label.Font = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelAlignmentButtonValue.Changed += delegate(ObservableValueEventArgs<ContentAlignment> e)
			{
				if (CurrentVisual.Label.Alignment != e.NewValue)
				{
					CurrentVisual.Label.Alignment = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelPaddingTrackBarValue.Changed += delegate(ObservableValueEventArgs<int> e)
			{
				if (CurrentVisual.Label.Padding != e.NewValue)
				{
					CurrentVisual.Label.Padding = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelStretchHorizontalCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				if (CurrentVisual.Label.StretchHorizontal != e.NewValue)
				{
					CurrentVisual.Label.StretchHorizontal = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelStretchVerticalCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				if (CurrentVisual.Label.StretchVertical != e.NewValue)
				{
					CurrentVisual.Label.StretchVertical = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			// The frame panel holds the border and background sections. Disabling it greys out
			// their controls too, while their own checkbox values stay as they are.
			_frameCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				_framePanel.Enabled = e.NewValue;
				if (CurrentVisual.Frame.Visible != e.NewValue)
				{
					CurrentVisual.Frame.Visible = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_frameRadiusTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Frame.Radius != e.NewValue)
				{
					CurrentVisual.Frame.Radius = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelBackgroundCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				_labelBackgroundPanel.Enabled = e.NewValue;
				if (CurrentVisual.Label.BackgroundVisible != e.NewValue)
				{
					CurrentVisual.Label.BackgroundVisible = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelBackgroundColor1ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Label.BackgroundColor1 != e.NewValue)
				{
					CurrentVisual.Label.BackgroundColor1 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelBackgroundColor2ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Label.BackgroundColor2 != e.NewValue)
				{
					CurrentVisual.Label.BackgroundColor2 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelBackgroundColorAngleTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Label.BackgroundColorAngle != e.NewValue)
				{
					CurrentVisual.Label.BackgroundColorAngle = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelBackgroundRadiusTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Label.BackgroundRadius != e.NewValue)
				{
					CurrentVisual.Label.BackgroundRadius = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_labelBackgroundRoundedCornersButtonValue.Changed += delegate(ObservableValueEventArgs<RoundedCorners> e)
			{
				if (CurrentVisual.Label.BackgroundRoundedCorners != e.NewValue)
				{
					CurrentVisual.Label.BackgroundRoundedCorners = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			// Border and frame background are separate flags on Frame. Each can be off while
			// Frame.Visible stays on.
			_borderCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				_borderPanel.Enabled = e.NewValue;
				if (CurrentVisual.Frame.BorderVisible != e.NewValue)
				{
					CurrentVisual.Frame.BorderVisible = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_borderThicknessTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Frame.BorderThickness != e.NewValue)
				{
					CurrentVisual.Frame.BorderThickness = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_borderColor1ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Frame.BorderColor1 != e.NewValue)
				{
					CurrentVisual.Frame.BorderColor1 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_borderColor2ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Frame.BorderColor2 != e.NewValue)
				{
					CurrentVisual.Frame.BorderColor2 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_borderColorAngleTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Frame.BorderColorAngle != e.NewValue)
				{
					CurrentVisual.Frame.BorderColorAngle = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_backgroundCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				_backgroundPanel.Enabled = e.NewValue;
				if (CurrentVisual.Frame.BackgroundVisible != e.NewValue)
				{
					CurrentVisual.Frame.BackgroundVisible = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_backgroundColor1ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Frame.BackgroundColor1 != e.NewValue)
				{
					CurrentVisual.Frame.BackgroundColor1 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_backgroundColor2ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Frame.BackgroundColor2 != e.NewValue)
				{
					CurrentVisual.Frame.BackgroundColor2 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_backgroundColorAngleTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Frame.BackgroundColorAngle != e.NewValue)
				{
					CurrentVisual.Frame.BackgroundColorAngle = e.NewValue;
					UpdatePreviewAndSave();
				}
			};

			// The number section mirrors the label section without text, stretch or rounded-corner
			// options.
			_numberCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				_numberPanel.Enabled = e.NewValue;
				if (CurrentVisual.Number.Visible != e.NewValue)
				{
					CurrentVisual.Number.Visible = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberColorButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Number.Color != e.NewValue)
				{
					CurrentVisual.Number.Color = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberFontButtonValue.Changed += delegate(ObservableValueEventArgs<Font> e)
			{
				if (CurrentVisual.Number.Font != e.NewValue)
				{
					CurrentVisual.Number.Font = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberAlignmentButtonValue.Changed += delegate(ObservableValueEventArgs<ContentAlignment> e)
			{
				if (CurrentVisual.Number.Alignment != e.NewValue)
				{
					CurrentVisual.Number.Alignment = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberPaddingTrackBarValue.Changed += delegate(ObservableValueEventArgs<int> e)
			{
				if (CurrentVisual.Number.Padding != e.NewValue)
				{
					CurrentVisual.Number.Padding = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberBackgroundCheckBoxValue.Changed += delegate(ObservableValueEventArgs<bool> e)
			{
				_numberBackgroundPanel.Enabled = e.NewValue;
				if (CurrentVisual.Number.BackgroundVisible != e.NewValue)
				{
					CurrentVisual.Number.BackgroundVisible = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberBackgroundColor1ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Number.BackgroundColor1 != e.NewValue)
				{
					CurrentVisual.Number.BackgroundColor1 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberBackgroundColor2ButtonValue.Changed += delegate(ObservableValueEventArgs<Color> e)
			{
				if (CurrentVisual.Number.BackgroundColor2 != e.NewValue)
				{
					CurrentVisual.Number.BackgroundColor2 = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberBackgroundColorAngleTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Number.BackgroundColorAngle != e.NewValue)
				{
					CurrentVisual.Number.BackgroundColorAngle = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
			_numberBackgroundRadiusTrackBarValue.Changed += delegate(ObservableValueEventArgs<float> e)
			{
				if (CurrentVisual.Number.BackgroundRadius != e.NewValue)
				{
					CurrentVisual.Number.BackgroundRadius = e.NewValue;
					UpdatePreviewAndSave();
				}
			};
		}

		private void SetupSettings()
		{
			// LoadStateData is the method handed over together with this control, so it is the
			// routine used to re-read the current state's visual.
			RuntimeSettings.Application.RegisterAndRunComponentUpdateHandler(this, LoadStateData);
		}

		private void LoadStateData()
		{
			// CurrentVisual is read once here, so every control and the preview are filled from
			// the same object even if the selection changes during the call.
			var visual = CurrentVisual;
			// The preview holds the same object the handlers modify, so UpdatePreviewAndSave needs
			// only a redraw, not a new assignment.
			_previewBox.Visual = visual;

			var labelVisual = visual.Label;
			var numberVisual = visual.Number;
			var frameVisual = visual.Frame;

			// Each assignment goes through a wrapper whose handler compares against this same
			// visual. Values equal to the model therefore cause no save.
			_labelCheckBoxValue.Value = labelVisual.Visible;
			_labelTextBoxValue.Value = labelVisual.Text;
			_labelColorButtonValue.Value = labelVisual.Color;
			_labelFontButtonValue.Value = labelVisual.Font;
			_labelAlignmentButtonValue.Value = labelVisual.Alignment;
			_labelPaddingTrackBarValue.Value = labelVisual.Padding;
			_labelStretchHorizontalCheckBoxValue.Value = labelVisual.StretchHorizontal;
			_labelStretchVerticalCheckBoxValue.Value = labelVisual.StretchVertical;
			_labelBackgroundCheckBoxValue.Value = labelVisual.BackgroundVisible;
			_labelBackgroundColor1ButtonValue.Value = labelVisual.BackgroundColor1;
			_labelBackgroundColor2ButtonValue.Value = labelVisual.BackgroundColor2;
			_labelBackgroundColorAngleTrackBarValue.Value = labelVisual.BackgroundColorAngle;
			_labelBackgroundRadiusTrackBarValue.Value = labelVisual.BackgroundRadius;
			_labelBackgroundRoundedCornersButtonValue.Value = labelVisual.BackgroundRoundedCorners;

			_frameCheckBoxValue.Value = frameVisual.Visible;
			_frameRadiusTrackBarValue.Value = frameVisual.Radius;
			_borderCheckBoxValue.Value = frameVisual.BorderVisible;
			_borderThicknessTrackBarValue.Value = frameVisual.BorderThickness;
			_borderColor1ButtonValue.Value = frameVisual.BorderColor1;
			_borderColor2ButtonValue.Value = frameVisual.BorderColor2;
			_borderColorAngleTrackBarValue.Value = frameVisual.BorderColorAngle;
			_backgroundCheckBoxValue.Value = frameVisual.BackgroundVisible;
			_backgroundColor1ButtonValue.Value = frameVisual.BackgroundColor1;
			_backgroundColor2ButtonValue.Value = frameVisual.BackgroundColor2;
			_backgroundColorAngleTrackBarValue.Value = frameVisual.BackgroundColorAngle;

			_numberCheckBoxValue.Value = numberVisual.Visible;
			_numberColorButtonValue.Value = numberVisual.Color;
			_numberFontButtonValue.Value = numberVisual.Font;
			_numberAlignmentButtonValue.Value = numberVisual.Alignment;
			_numberPaddingTrackBarValue.Value = numberVisual.Padding;
			_numberBackgroundCheckBoxValue.Value = numberVisual.BackgroundVisible;
			_numberBackgroundColor1ButtonValue.Value = numberVisual.BackgroundColor1;
			_numberBackgroundColor2ButtonValue.Value = numberVisual.BackgroundColor2;
			_numberBackgroundColorAngleTrackBarValue.Value = numberVisual.BackgroundColorAngle;
			_numberBackgroundRadiusTrackBarValue.Value = numberVisual.BackgroundRadius;
		}

		private void UpdatePreviewAndSave()
		{
			// The redraw comes first, so the preview shows the edit even while the save is still
			// running.
			_previewBox.Refresh();
			// This saves all of RuntimeSettings.Visual, not just the edited state. Every accepted
			// change triggers one save, so a track bar moved across several values saves once per
			// value that differs.
			RuntimeSettings.Visual.Save();
		}

		private SwitcherWindowVisual CurrentVisual
		{
			// This is looked up again on every access rather than cached. A handler therefore
			// writes into whichever state is selected when the change arrives.
			get { return RuntimeSettings.Visual.Window[CurrentVisualState]; }
		}

		private SwitcherWindowVisualState CurrentVisualState
		{
			// The cast relies on the combo box holding only the values added by AddVisualState.
			get { return (SwitcherWindowVisualState)_stateComboBox.SelectedItem; }
		}
	}
}
