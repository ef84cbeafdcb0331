/*
 * Tests the settings pages by creating them the way SettingsForm does and finding their controls
 * by field name. Each test checks that a control shows the current runtime setting and writes its
 * changes back to it, with the unit conversion between the control and the setting.
 * RuntimeSettings.Application is shared by every test, so each change is undone, either by setting
 * the control back or in a finally block. The Advanced page test works on a separate Settings
 * instance and the Filter page test reloads the stored filters, which checks that the page saved
 * them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Switcher.Configuration;
using Switcher.UI.Controls;
using Switcher.UI.Settings;
using Switcher.Windowing;
using Xunit;

namespace Switcher.Tests
{
    public class SettingsPagesTests
    {
        // SettingsForm builds each page with its parameterless constructor.
        private static TPage CreatePage<TPage>() where TPage : Control
        {
            // Activator.CreateInstance with only a type calls the public parameterless constructor
            // and throws if there is none.
            return (TPage)Activator.CreateInstance(typeof(TPage));
        }

        private static TControl Find<TControl>(Control page, string name) where TControl : Control
        {
            // Passing true searches nested containers too; if no control has the name, indexing
            // the empty result throws and fails the test.
            return (TControl)page.Controls.Find(name, true)[0];
        }

        [Fact]
        public void GeneralPageCheckBoxesShowAndChangeTheirOwnSettings()
        {
            SwitcherSettings settings = RuntimeSettings.Application;
            // The lambdas read the setting each time they are called, so each call sees the value
            // after the checkbox change.
            Dictionary<string, Func<bool>> boxes = new Dictionary<string, Func<bool>>
            {
                { "_showTrayIconCheckBox", () => settings.ShowTrayIcon },
                { "_windowEnableNumbersCheckBox", () => settings.WindowEnableNumbers },
                { "_searchBeginUponTypingCheckBox", () => settings.SearchBeginUponTyping },
                { "_viewRememberLastUsedCheckBox", () => settings.ViewRememberLastUsed },
                { "_filterRememberLastSessionCheckBox", () => settings.FilterRememberLastSession },
            };

            using (GeneralSettingsEditor page = CreatePage<GeneralSettingsEditor>())
            {
                foreach (KeyValuePair<string, Func<bool>> box in boxes)
                {
                    CheckBox checkBox = Find<CheckBox>(page, box.Key);
                    bool before = box.Value();
                    // The page must start out showing the stored setting.
                    Assert.Equal(before, checkBox.Checked);

                    // Changing the checkbox writes the setting at once, with no save step in
                    // between.
                    checkBox.Checked = !before;
                    Assert.Equal(!before, box.Value());

                    // Setting the box back restores the shared setting for later tests.
                    checkBox.Checked = before;
                    Assert.Equal(before, box.Value());
                }
            }
        }

        [Fact]
        public void AppearancePageControlsWriteTheirSettingsInTheSettingsUnits()
        {
            SwitcherSettings settings = RuntimeSettings.Application;
            double opacity = settings.DesktopOpacity;
            ScreenEdge edge = settings.DockViewDockEdge;
            double duration = settings.AnimationTransitionDuration;
            double zoom = settings.WindowSelectedZoom;
            ContentAlignment alignment = settings.SearchWindowAlignment;
            double dockSize = settings.DockViewDockSize;
            // Choose a value that differs from the current one, for example Right when the edge is
            // Left and Left otherwise, so that a write can be seen.
            ScreenEdge otherEdge = edge == ScreenEdge.Left ? ScreenEdge.Right : ScreenEdge.Left;
            ContentAlignment otherAlignment = alignment == ContentAlignment.BottomRight ? ContentAlignment.TopLeft : ContentAlignment.BottomRight;

            try
            {
                // A dock as high as the screen shows as 100 percent.
                settings.SetValue(SwitcherSettingKey.DockViewDockSize, 1.0, SettingSaveMode.Dirty);
                // The page is created after the dock size is set, so it reads 1.0.
                using (AppearanceSettingsEditor page = CreatePage<AppearanceSettingsEditor>())
                {
                    // The track bar shows the dock size as a percentage, so 1.0 reads as 100.
                    Assert.Equal(100, Find<TrackBar>(page, "_dockSizeTrackBar").Value);
                    // A track bar value of 35 is stored as an opacity of 0.35.
                    Find<TrackBar>(page, "_desktopOpacityTrackBar").Value = 35;
                    Find<ComboBox>(page, "_dockEdgeComboBox").SelectedValue = otherEdge;
                    // The up-down shows milliseconds and the setting holds seconds, so 750 becomes
                    // 0.75.
                    Find<NumericUpDown>(page, "_transitionDurationUpDown").Value = 750;
                    Find<NumericUpDown>(page, "_selectedZoomUpDown").Value = 1.35m;
                    // The region is the chosen alignment cast to RectangleRegion, and the assert
                    // below expects the setting to read back as that same alignment.
                    Find<RectangleRegionButton>(page, "_searchAlignmentButton").Value = (RectangleRegion)otherAlignment;
                }

                // Comparing to six decimal places allows for rounding in the conversion to double.
                Assert.Equal(0.35, settings.DesktopOpacity, 6);
                Assert.Equal(otherEdge, settings.DockViewDockEdge);
                Assert.Equal(0.75, settings.AnimationTransitionDuration, 6);
                Assert.Equal(1.35, settings.WindowSelectedZoom, 6);
                Assert.Equal(otherAlignment, settings.SearchWindowAlignment);
            }
            finally
            {
                // All six values are restored, including the dock size set at the start of the try
                // block.
                settings.SetValue(SwitcherSettingKey.DesktopOpacity, opacity, SettingSaveMode.Dirty);
                settings.SetValue(SwitcherSettingKey.DockViewDockEdge, edge, SettingSaveMode.Dirty);
                settings.SetValue(SwitcherSettingKey.AnimationTransitionDuration, duration, SettingSaveMode.Dirty);
                settings.SetValue(SwitcherSettingKey.WindowSelectedZoom, zoom, SettingSaveMode.Dirty);
                settings.SetValue(SwitcherSettingKey.SearchWindowAlignment, alignment, SettingSaveMode.Dirty);
                settings.SetValue(SwitcherSettingKey.DockViewDockSize, dockSize, SettingSaveMode.Dirty);
            }
        }

        [Fact]
        public void AdvancedPageResetsAChangedSettingToItsDefault()
        {
            // A new Settings instance is used inside the page's lifetime, so the shared runtime
            // settings are left alone.
            using (CreatePage<AdvancedSettingsEditor>())
            {
                // The page's grid resets a property through the descriptor that its provider
                // gives the settings class.
                Switcher.Properties.Settings settings = new Switcher.Properties.Settings();
                PropertyDescriptor zoom = TypeDescriptor.GetProperties(settings)["WindowSelectedZoom"];
                // 1.5 differs from the default, so the descriptor reports the property as
                // resettable.
                zoom.SetValue(settings, 1.5);
                Assert.True(zoom.CanResetValue(settings));

                zoom.ResetValue(settings);

                // After the reset the value equals the default 1.1, so it no longer reports as
                // resettable.
                Assert.Equal(1.1, settings.WindowSelectedZoom);
                Assert.False(zoom.CanResetValue(settings));
            }
        }

        [Fact]
        public void FilterPageStoresExcludeMinimizedInTheGlobalFilters()
        {
            using (FilterSettingsEditor page = CreatePage<FilterSettingsEditor>())
            {
                CheckBox checkBox = Find<CheckBox>(page, "_excludeMinimizedCheckBox");
                // The box's expected state is whether ExcludeMinimizedFilter is among the global
                // filters.
                bool before = RuntimeSettings.Filter.Global.Contains(typeof(ExcludeMinimizedFilter));
                Assert.Equal(before, checkBox.Checked);

                checkBox.Checked = !before;
                // Reloading from the stored setting shows the page saved the filters, not only
                // changed the live collection.
                RuntimeSettings.Filter.Load();
                Assert.Equal(!before, RuntimeSettings.Filter.Global.Contains(typeof(ExcludeMinimizedFilter)));

                // Setting the box back removes or re-adds the filter, so the global filters end as
                // they began.
                checkBox.Checked = before;
                Assert.Equal(before, RuntimeSettings.Filter.Global.Contains(typeof(ExcludeMinimizedFilter)));
            }
        }
    }
}
